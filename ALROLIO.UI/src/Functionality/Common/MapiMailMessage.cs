/*
 * Sends one message with a single attachment through the Windows Simple MAPI function
 * MAPISendMail. The public class holds recipient, subject and attachment path; Send hands them to
 * the nested native helper, which copies a file descriptor and a recipient descriptor into
 * unmanaged memory and links them from a MapiMessage. The call asks for both the logon prompt and
 * the compose dialog, so the user sees the message before it leaves. The integer MAPI return code
 * is cast to MessageSendingResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALROLIO.UI.Functionality.Common {
    public class MapiMailMessage {
        #region Properties

        public string Recepient { get; set; }

        public string Subject { get; set; }

        public string Attachment { get; set; }

        #endregion

        public MessageSendingResult Send() {
            // The raw MAPI return code is cast directly, so MessageSendingResult values have to
            // line up with the codes MAPISendMail returns.
            return (MessageSendingResult) NativeMailMessage.SendMail(Attachment, Subject, Recepient);
        }

        #region Constructors and Destructor

        /// <summary>
        /// Attachment is left null here; it has to be set before Send, since its file name is read
        /// while building the descriptor.
        /// </summary>
        public MapiMailMessage() {
            Recepient = string.Empty;
            Subject = string.Empty;
        }
        #endregion

        class NativeMailMessage {
            public const int MAPI_LOGON_UI = 0x00000001;

            private const int MAPI_DIALOG = 0x00000008;

            /// <summary>
            /// CharSet.Ansi marshals the string fields of the structures below as ANSI text.
            /// </summary>
            [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
            public static extern int MAPISendMail(
                IntPtr lhSession,
                IntPtr ulUIParam,
                MapiMessage lpMessage,
                int flFlags,
                int ulReserved
            );




            /// <summary>
            /// Builds a MapiMessage with exactly one attachment and one recipient, each copied into
            /// a block from AllocHGlobal, and returns the native result code unchanged.
            /// </summary>
            public static int SendMail(string strAttachmentFileName, string strSubject, string to) {
                var session = new IntPtr(0);
                var hwnd = new IntPtr(0);
                var msg = new MapiMessage();
                msg.subject = strSubject;

                // The unmanaged block is sized for one MapiFileDesc, matching fileCount 1 below.
                var fileDescSize = Marshal.SizeOf(typeof(MapiFileDesc));
                var fileDescPtr = Marshal.AllocHGlobal(fileDescSize);

                var lp = (long) fileDescPtr;

                var fileDesc = new MapiFileDesc();
                fileDesc.position = -1;
                string strFile = strAttachmentFileName;
                fileDesc.name = Path.GetFileName(strFile);
                fileDesc.path = strFile;

                // Copies the managed descriptor into the fresh block; false because the block
                // holds no earlier structure to release.
                Marshal.StructureToPtr(fileDesc, (IntPtr) lp, false);

                msg.files = fileDescPtr;
                msg.fileCount = 1;

                var recipDescList = new List<MapiRecipDesc>();

                var recipDesc = new MapiRecipDesc();
                recipDesc.recipClass = 1;
                recipDesc.name = to;
                recipDescList.Add(recipDesc);

                var recipSize = Marshal.SizeOf(typeof(MapiRecipDesc));
                // Room is made for every entry in recipDescList, and the loop writes each one at
                // the next recipSize offset; with one recipient it runs once.
                IntPtr recips = Marshal.AllocHGlobal(recipDescList.Count*recipSize);
                long rp = (long) recips;

                foreach (MapiRecipDesc curRecip in recipDescList) {
                    Marshal.StructureToPtr(curRecip, (IntPtr) rp, false);
                    rp += recipSize;
                }

                msg.recips = recips;
                // Hard-coded to 1, which matches the single entry added above.
                msg.recipCount = 1;

                // Zero session and window handles; MAPI_LOGON_UI allows a logon prompt and
                // MAPI_DIALOG shows the compose window.
                int ret = MAPISendMail(session, hwnd, msg, MAPI_DIALOG | MAPI_LOGON_UI, 0);            
                return (ret);
            }

            /// <summary>
            /// Sequential layout means the field order must match the native MAPI structure
            /// exactly; reordering or adding fields breaks the call.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public class MapiMessage {
                public int reserved;
                public string subject;
                public string noteText;
                public string messageType;
                public string dateReceived;
                public string conversationID;
                public int flags;
                public IntPtr originator;
                public int recipCount;
                public IntPtr recips;
                public int fileCount;
                public IntPtr files;
            }

            [StructLayout(LayoutKind.Sequential)]
            public class MapiFileDesc {
                public int reserved;
                public int flags;
                public int position;
                public string path;
                public string name;
                public IntPtr type;
            }

            [StructLayout(LayoutKind.Sequential)]
            public class MapiRecipDesc {
                public int reserved;
                public int recipClass;
                public string name;
                public string address;
                public int eIDSize;
                public IntPtr entryID;
            }
        }
    }
}
