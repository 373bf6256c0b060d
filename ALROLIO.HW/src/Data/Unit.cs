/*
 * Plain data record for one unit on a channel: channel id, serial and MAC bytes, AES code, unit
 * type, a code-success flag, and RSSI and LQI radio signal values.
 */
namespace ALROLIO.HW.Data
{
    public class Unit
    {
        public byte ChannelId { get; set; }

        public byte[] SerialNumber { get; set; }

        public byte[] MacAddress { get; set; }
        
        public byte[] AesCode { get; set; }
        
        public UnitType UnitType { get; set; }

        public bool CodeSuccess { get; set; }

        public byte Rssi { get; set; }

        public byte Lqi { get; set; }
    }
}
