/*
 * Common identity of a unit: an optional channel, a name, a serial number and a MAC address. The
 * serial number and MAC address are each exposed as one string, as numbered string parts (four for
 * the serial number, six for the MAC address) and as a get-only byte array.
 */
namespace ALROLIO.Dal.Entities
{
    public interface ITSEUnitBaseEntity
    {
        /// <summary>
        /// значение должно быть в диапозоне от 0 до 15
        /// </summary>
        byte? ChannelId { get; set; }
        string Name { get; set; }
        string SerialNumber { get; set; }
        /// <summary>
        /// Only this member and MacAddress_n lack setters in this interface.
        /// </summary>
        byte[] SerialNumber_n { get;}
        string SerialNumber_q1 { get; set; }
        string SerialNumber_q2 { get; set; }
        string SerialNumber_q3 { get; set; }
        string SerialNumber_q4 { get; set; }
        string MacAddress { get; set; }
        byte[] MacAddress_n { get; }
        string MacAddress_q1 { get; set; }
        string MacAddress_q2 { get; set; }
        string MacAddress_q3 { get; set; }
        string MacAddress_q4 { get; set; }
        string MacAddress_q5 { get; set; }
        string MacAddress_q6 { get; set; }
    }
}
