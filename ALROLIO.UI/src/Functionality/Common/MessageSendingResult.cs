/*
 * Message sending results whose names follow the Simple MAPI error codes. No member is zero, so a
 * default value has no name, and 7 is also unused.
 */
using System.Net.Mail;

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
        /// These two sit outside the consecutive run and are declared in descending order.
        /// </summary>
        MapiENoLibrary = 999,
        MapiEInvalidParameter = 998,
    }
}
