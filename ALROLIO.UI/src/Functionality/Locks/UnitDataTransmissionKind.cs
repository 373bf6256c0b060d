/*
 * Kinds of data transfer to units, from programming to searches; internal to the assembly.
 */
namespace ALROLIO.UI.Functionality.Locks
{
    enum UnitDataTransmissionKind
    {
        Programming,
        ReadoutHistory,
        SearchLocks,
        SearchReadUnit,
        SearchKeyPad,
        SearchFaceUnit,
        GuestCardProgramming
    }
}
