/*
 * Holds a unit verification outcome: a pass flag, plus detected channel and unit type, both null
 * until set.
 */
namespace ALROLIO.UI.Functionality.Locks
{
    using ALROLIO.Dal.Entities;

    class VerifyUnitParametersResult
    {
        public VerifyUnitParametersResult()
        {
        }

        public byte? ChannelId { get; set; }


        public ALROLIOUnitType? UnitType { get; set; }


        public bool VerificationResult { get; set; }

    }

}
