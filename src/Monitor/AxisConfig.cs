/*
 * Describes the axle and sensor layouts that the monitor supports, each identified by a one-byte
 * code. getInstance maps a code to a subclass, and each subclass constructor sets the id, the axis
 * count and the sensor count. Callers read these values back through the getters. The *_S* layouts
 * use two sensors, and their axis count is the base count plus the suffix number.
 */
namespace privirex.Monitor
{
    public abstract class AxisConfig
    {
        /// <summary>
        /// Codes 0x01 to 0x0A each have a case in getInstance. NONE has no case, so it takes the
        /// fallback path.
        /// </summary>
        public const byte NONE = 0x00;
        public const byte AXIS_2 = 0x01;
        public const byte AXIS_2_S1 = 0x02;
        public const byte AXIS_2_S2 = 0x03;
        public const byte AXIS_2_S3 = 0x04;
        public const byte AXIS_3 = 0x05;
        public const byte AXIS_3_S1 = 0x06;
        public const byte AXIS_3_S2 = 0x07;
        public const byte AXIS_3_S3 = 0x08;
        public const byte AXIS_4 = 0x09;
        public const byte AXIS_5 = 0x0A;

        #region поля

        /// <summary>
        /// Starts at NONE, but every subclass constructor overwrites it with its own code.
        /// </summary>
        protected byte id = 0;
        protected int axis_cnt;
        protected int sensors_cnt;

        #endregion

        #region фабрики

        /// <summary>
        /// Any byte without a case, NONE included, gets an Axis_2. In that case getId() then
        /// returns AXIS_2 rather than the byte that was passed in. For example, getInstance(0x00)
        /// or getInstance(0x20) both give 2 axes and 1 sensor.
        /// </summary>
        public static AxisConfig getInstance(byte config)
            {
            switch (config)
            {
                case AxisConfig.AXIS_2:return new Axis_2();
                case AxisConfig.AXIS_2_S1: return new Axis_2_S1();
                case AxisConfig.AXIS_2_S2: return new Axis_2_S2();
                case AxisConfig.AXIS_2_S3: return new Axis_2_S3();
                case AxisConfig.AXIS_3: return new Axis_3();
                case AxisConfig.AXIS_3_S1: return new Axis_3_S1();
                case AxisConfig.AXIS_3_S2: return new Axis_3_S2();
                case AxisConfig.AXIS_3_S3: return new Axis_3_S3();
                case AxisConfig.AXIS_4: return new Axis_4();
                case AxisConfig.AXIS_5: return new Axis_5();
            }

            return new Axis_2();
        }        

        #endregion

        #region методы

        /// <summary>
        /// Number of axes in the layout. The range is 2 to 6, where 6 comes from Axis_3_S3. Six
        /// also matches the number of per-axis flags that WeightError decodes.
        /// </summary>
        public int getCount()
        {
            return axis_cnt;
        }

        public int getSensorsCount()
        {
            return sensors_cnt;
        }

        public byte getId()
        {
            return id;
        }

        #endregion
    }

    class Axis_2 : AxisConfig
    {
        public Axis_2()
        {
           id = AXIS_2; axis_cnt = 2; sensors_cnt = 1;
        }
    }

    class Axis_3 : AxisConfig
    {
        public Axis_3()
        {
            id = AXIS_3; axis_cnt = 3; sensors_cnt = 1;
        }
    }

    class Axis_4 : AxisConfig
    {
        public Axis_4()
        {
            id = AXIS_4; axis_cnt = 4; sensors_cnt = 1;
        }
    }

    class Axis_5 : AxisConfig
    {
        public Axis_5()
        {
            id = AXIS_5; axis_cnt = 5; sensors_cnt = 1;
        }
    }

    /// <summary>
    /// A suffix adds axes and switches to two sensors. Here AXIS_2_S1 gives 2+1=3 axes, and
    /// AXIS_3_S3 further down gives 3+3=6.
    /// </summary>
    class Axis_2_S1 : AxisConfig
    {
        public Axis_2_S1()
        {
            id = AXIS_2_S1; axis_cnt = 3; sensors_cnt = 2;
        }
    }

    class Axis_2_S2 : AxisConfig
    {
        public Axis_2_S2()
        {
            id = AXIS_2_S2; axis_cnt = 4; sensors_cnt = 2;
        }
    }

    class Axis_2_S3 : AxisConfig
    {
        public Axis_2_S3()
        {
            id = AXIS_2_S3; 
            axis_cnt = 5; 
            sensors_cnt = 2;
        }
    }

    class Axis_3_S1 : AxisConfig
    {
        public Axis_3_S1()
        {
            id = AXIS_3_S1; axis_cnt = 4; sensors_cnt = 2;
        }
    }

    class Axis_3_S2 : AxisConfig
    {
        public Axis_3_S2()
        {
            id = AXIS_3_S2; axis_cnt = 5; sensors_cnt = 2;
        }
    }

    class Axis_3_S3 : AxisConfig
    {
        public Axis_3_S3()
        {
            id = AXIS_3_S3; axis_cnt = 6; sensors_cnt = 2;
        }
    }
}
