using ALROLIO.HW.Data;

namespace ALROLIO.HW
{
    /// <summary>
    /// The management object HardwareEntry forwards its calls to: the class d under the names
    /// HardwareEntry uses.
    /// </summary>
    internal class CManage : d
    {
        public Channel[] GetAllChannels()
        {
            return __nab4a78e7d170a1d5a43d304d();
        }

        public Adapter[] GetAllAdapters()
        {
            return __n134754371a27225b03fea874();
        }

        /// <summary>
        /// True when adapter detection finds an adapter on the given port.
        /// </summary>
        public bool TestComPortAdapterManual(byte comPortNumber)
        {
            return __n41ada064598cacdc267014e0(comPortNumber);
        }
    }
}
