/*
 * Defines three enum members with fixed values 0, 1 and 2.
 */
using ALROLIO.HW.LockProgramming;

namespace ALROLIO.HW.SerialComPort
{
    public enum WorTrType
    {
        WorUSB = 0,
        WorEG = 1,
        WorKEY = 2,
    }
}
