/*
 * Progress payload with a stage and two object-typed fields that receivers must cast to the
 * expected types.
 */
using ALROLIO.HW.Interfaces;

namespace ALROLIO.Common.Modules.BlServices
{
    public class UnitsInteractionProgressNotifyArg
    {
        public ProgressNotifyStages Stage { get; set; }
        public object UnitData { get; set; }
        public object ChannelData { get; set; }
    }
}
