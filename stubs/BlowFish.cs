// Stand-in for the outside BlowFish class that the firmware encryption uses.
// The encryption hides the firmware from a reader, so this is no working decoder:
// Decrypt_CBC refuses, and the callers' catch turns that into a failed file open.
namespace BlowFishCS
{
    using System;

    public class BlowFish
    {
        public BlowFish(string key)
        {
        }

        public string Decrypt_CBC(string text)
        {
            throw new NotSupportedException("BlowFish is not available in this build");
        }
    }
}
