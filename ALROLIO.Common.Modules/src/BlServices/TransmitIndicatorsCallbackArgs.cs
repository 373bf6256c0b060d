/*
 * Holds one RSSI and LQI pair for TransmitIndicatorsCallback; private setters fix both values at
 * construction.
 */
namespace ALROLIO.Common.Modules.BlServices
{
    public class TransmitIndicatorsCallbackArgs
    {
        public TransmitIndicatorsCallbackArgs(int rssi, int lqi)
        {
            RSSI = rssi;
            LQI = lqi;
        }

        public int RSSI { get; private set; }
        public int LQI { get; private set; }
    }
}
