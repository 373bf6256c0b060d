using ALROLIO.HW.Data;

namespace ALROLIO.HW
{
    /// <summary>
    /// The management object HardwareEntry forwards its calls to: the class HardwareCore under the
    /// names HardwareEntry uses.
    /// </summary>
    internal class CManage : HardwareCore
    {
        public Channel[] GetAllChannels()
        {
            return GetChannels();
        }

        public Adapter[] GetAllAdapters()
        {
            return GetAdapters();
        }

        /// <summary>
        /// True when adapter detection finds an adapter on the given port.
        /// </summary>
        public bool TestComPortAdapterManual(byte comPortNumber)
        {
            return AdapterExists(comPortNumber);
        }
    }
}
