using System;
using System.Linq;
using System.Security.Cryptography;

namespace ALROLIO.HW
{
    /// <summary>
    /// Base of the class HardwareCore, whose parts (HardwareCore.cs,
    /// HardwareCore.GuestCardsAndFingerprints.cs, HardwareCore.Export.cs, Library.cs,
    /// HardwarePluginSimulation.cs, SimulatedLockProgrammer.cs, DataExchangePreparation.cs) call
    /// these helpers without declaring them.
    /// </summary>
    internal class HardwareCoreBase
    {
        /// <summary>
        /// True when both arrays hold the same bytes.
        /// </summary>
        protected static bool IsByteEqual(byte[] first, byte[] second)
        {
            return first.SequenceEqual(second);
        }

        /// <summary>
        /// MD5 of the data as upper-case hex without dashes (the 16-byte checksum the enrolment
        /// unit sends with a fingerprint template; the checksums that name and describe the export
        /// files).
        /// </summary>
        protected static string GetMd5Hex(byte[] data)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "");
            }
        }

        /// <summary>
        /// Maps a user right (0 standard, 1 superuser, 2 timer, 3 doorbell, 4 super duper, 5 timer
        /// AL) to the key type byte the lock expects, as UserDataSet does; other rights count as
        /// superuser.
        /// </summary>
        protected static byte Data_RightConvert(byte right)
        {
            switch (right)
            {
                case 0: return 0;
                case 1: return 12;
                case 2: return 6;
                case 3: return 4;
                case 4: return 13;
                case 5: return 10;
                default: return 12;
            }
        }
    }
}
