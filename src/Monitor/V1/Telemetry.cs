/*
 * A telemetry type that adds no members and defers all behavior to its base class.
 */
namespace privirex.Monitor.V1
{
    internal class Telemetry : TelemetryBase
    {
        /// <summary>
        /// Passes all six counts to the base constructor unchanged and in the same order.
        /// </summary>
        public Telemetry(int AdcChannels, int Rs485Channels, int OneWireChannels, int tempSensorsCnt, int fuelSensorsCnt, int weightAxisCnt) :
            base(AdcChannels, Rs485Channels, OneWireChannels, tempSensorsCnt, fuelSensorsCnt, weightAxisCnt)
        {
        }
    }
}
