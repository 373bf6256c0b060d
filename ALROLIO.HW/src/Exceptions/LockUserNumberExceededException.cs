/*
 * Signals that a lock would receive more users than it allows. Besides the localized message, it
 * exposes the limit and the attempted count as properties that are set once in the constructor and
 * read-only afterwards.
 */
using ALROLIO.Localization;

namespace ALROLIO.HW.Exceptions
{
    public class LockUserNumberExceededException : AlrolioHardwareException
    {
        public int UserLimit { get; private set; }

        public int UserCount { get; private set; }

        public LockUserNumberExceededException(int userLimit, int userCount)
            : base(Translation.HW_TooManyMaintanceUsersOnLockException)
        {
            this.UserLimit = userLimit;
            this.UserCount = userCount;
        }
    }
}
