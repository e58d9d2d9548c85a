/*
 * A telemetry type that passes its channel and sensor counts unchanged to TelemetryBase and adds
 * no members of its own.
 */
using privirex;
using privirex.Properties;

namespace privirex.Monitor.FLI
{
    class Telemetry : TelemetryBase
    {
        public Telemetry(int AdcChannels, int Rs485Channels, int OneWireChannels, int tempSensorsCnt, int fuelSensorsCnt, int weightAxisCnt) : base(AdcChannels, Rs485Channels, OneWireChannels, tempSensorsCnt, fuelSensorsCnt, weightAxisCnt)
        {

        }
    }
}
