/*
 * Holds the description of an adapter: serial number, AES key for the network unit, name, COM port
 * number, type, versions and a connected flag.
 */
using ALROLIO.Versioning;

namespace ALROLIO.HW.Data
{
    public class Adapter
    {
        public byte[] SerialNumber { get; set; }

        public byte[] AESKeyNetworkunit { get; set; }
                
        public string Name { get; set; }
        
        public byte ComPortNumber { get; set; }

        public AdapterType AdapterType { get; set; }

        public AppVersion UsbDongleVersion { get; set; }
        public bool Connected { get; set; }
        public string AdapterVersion { get; set; }
    }
}
