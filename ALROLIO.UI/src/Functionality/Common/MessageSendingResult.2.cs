/*
 * Result codes for sending a message, with names taken from MAPI errors. No member is zero, so
 * default(MessageSendingResult) matches no named value, and 7 is skipped in the 1–26 run.
 */
using System.Windows.Forms;
using ALROLIO.Utils;

namespace ALROLIO.UI.Functionality.Common
{
    public enum MessageSendingResult
    {
        MapiUserAbort = 1,
        MapiEFailure = 2,
        MapiELoginFailure = 3,
        MapiEDiskFull = 4,
        MapiEInsufficientMemory = 5,
        MapiEBlkTooSmall = 6,
        MapiETooManySessions = 8,
        MapiETooManyFiles = 9,
        MapiETooManyRecipients = 10,
        MapiEAttachmentNotFound = 11,
        MapiEAttachmentOpenFailure = 12,
        MapiEAttachmentWriteFailure = 13,
        MapiEUnknownRecipient = 14,
        MapiEBadReciptype = 15,
        MapiENoMessages = 16,
        MapiEInvalidMessage = 17,
        MapiETextTooLarge = 18,
        MapiEInvalidSession = 19,
        MapiETypeNotSupported = 20,
        MapiEAmbiguousRecipient = 21,
        MapiEMessageInUse = 22,
        MapiENetworkFailure = 23,
        MapiEInvalidEditfields = 24,
        MapiEInvalidRecips = 25,
        MapiENotSupported = 26,

        /// <summary>
        /// These two values sit well apart from the 1–26 range, and 999 is declared before 998.
        /// </summary>
        MapiENoLibrary = 999,
        MapiEInvalidParameter = 998,
    }

}
