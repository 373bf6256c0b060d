using System;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.Dal.Entities
{
    /// <summary>
    /// Add (update) some methods and functionality for the <see cref="SwitchingTimeFunction"/>
    /// DB entity
    /// </summary>
    public static class SwitchingTimeFunctionExtension
    {

        /// <summary>
        /// Adjust switch timing function paratmerers
        /// </summary>
        public static void AdjustFunction(this SwitchingTimeFunction function, bool useRandomFunction, Int32 std, Int32 min, Int32 sec)
        {
            // Adjusting an undefined function is refused outright instead of writing partial
            // settings.
            if (!function.IsDefined)
            {
                throw new InvalidOperationException("A switching time function is not defined");
            }
            function.UseRandomFunction = useRandomFunction;
            // With the random function on, the cycle time fields keep their old values and std,
            // min and sec are ignored.
            if (!function.UseRandomFunction)
            {
                function.CycleTime_Std = std;
                function.CycleTime_Minutes = min;
                function.CycleTime_Seconds = sec;
            }
        }
    }
}
