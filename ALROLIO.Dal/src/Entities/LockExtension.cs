namespace ALROLIO.Dal.Entities
{
    /// <summary>
    /// Extensions methods for business logic relation with lock type.
    /// </summary>    
    public static class LockExtension
    {
        /// <summary>
        /// Get indication is ALROLIO control timer enabled.
        /// </summary>
        /// <remarks>
        /// Property <see cref="Lock.ALROLIOControlTimerEnabled"/> has to be from the same time enabled.
        /// But may be not.
        /// This protects business logic from DB corrupted data or 3-rd party app error
        /// </remarks>
        public static bool IsALROLIOControlTimerEnabled(this Lock lk, ALROLIOUnitType lockType)
        {
            // Only the lock type decides this; the Lock argument is ignored, so its stored timer
            // flag cannot switch timers on for other unit types.
            return lockType == ALROLIOUnitType.STE;
        }
    }
}
