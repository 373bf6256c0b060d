namespace ALROLIO.HW.Interfaces
{
    /// <summary>
    /// The lock images know one relation per user (code and up to two fingers); the media bits
    /// (transponder, e-key, smart device, remote key) are written from the user's data.
    /// </summary>
    public static class UserToLockRelationTypesExtensions
    {
        public static UserToLockRelationType ToRelationType(this UserToLockRelationTypes types)
        {
            bool code = (types & UserToLockRelationTypes.Code) != 0;
            int fingers = ((types & UserToLockRelationTypes.Finger1) != 0 ? 1 : 0) + ((types & UserToLockRelationTypes.Finger2) != 0 ? 1 : 0);
            switch (fingers)
            {
                case 1:
                    return code ? UserToLockRelationType.CodeAndOneFinger : UserToLockRelationType.OneFinger;
                case 2:
                    return code ? UserToLockRelationType.CodeAndTwoFingers : UserToLockRelationType.TwoFingers;
                default:
                    return UserToLockRelationType.Code;
            }
        }
    }
}
