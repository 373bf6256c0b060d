/*
 * Pairs a port name with its COM port number stored as a byte.
 */
namespace ALROLIO.HW.Data
{
    public class ComPort
    {
        public string Name { get; set; }
        public byte ComPortNumber { get; set; }
    }
}
