// Stand-in for WMI (Windows' device query service), which Mono does not implement: holds this
// machine's PnP entities in a list that its user fills, and answers a query of the form
// "Select * From <class> [WHERE <property>='<value>']" with the entities that match.
namespace System.Management
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class ManagementObject
    {
        internal readonly string ClassName;
        internal readonly IDictionary<string, object> Properties;

        public ManagementObject(string className, IDictionary<string, object> properties)
        {
            ClassName = className;
            Properties = properties;
        }

        public object GetPropertyValue(string propertyName)
        {
            return Properties[propertyName];
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            this.objects = objects.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        public void Dispose() { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        /// <summary>The machine's PnP entities; the launcher (or a test) fills it.</summary>
        public static readonly List<ManagementObject> Entities = new List<ManagementObject>();

        static readonly Regex query = new Regex(@"^\s*select\s+\*\s+from\s+(\w+)(?:\s+where\s+(\w+)\s*=\s*'([^']*)')?\s*$", RegexOptions.IgnoreCase);

        readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Match m = query.Match(queryString);
            if (!m.Success)
                throw new ArgumentException("Invalid query: " + queryString);
            return new ManagementObjectCollection(Entities.Where(e =>
                string.Equals(e.ClassName, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase) &&
                (!m.Groups[2].Success || Matches(e, m.Groups[2].Value, m.Groups[3].Value))));
        }

        static bool Matches(ManagementObject e, string property, string value)
        {
            object v;
            return e.Properties.TryGetValue(property, out v) && Convert.ToString(v) == value;
        }

        public void Dispose() { }
    }
}
