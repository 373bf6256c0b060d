/*
 * Plain data holder for a channel: a byte id plus name and description texts.
 */
namespace ALROLIO.HW.Data
{
    public class Channel
    {
        public byte ChannelId { get; set; }

        public string ChannelName { get; set; }

        public string Description { get; set; }
    }
}
