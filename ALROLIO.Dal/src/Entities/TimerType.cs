/*
 * Lists three timer kinds, implicitly numbered 0, 1, 2 in declaration order.
 */
using System.ComponentModel.DataAnnotations;

namespace ALROLIO.Dal.Entities
{
    public enum TimerType
    {
        /// <summary>
        /// Being 0, User is the default for an unset TimerType.
        /// </summary>
        User,
        Permanent,
        ALROLIOControl,
    }
}
