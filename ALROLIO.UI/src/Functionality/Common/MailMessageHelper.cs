/*
 * Packs files from one folder into a zip archive saved in that same folder, then opens a mail with
 * the archive attached through MapiMailMessage. The single-file overload wraps the name in a
 * one-element collection and calls the multi-file one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace ALROLIO.UI.Functionality.Common {
    public static class MailMessageHelper {
        public static void CreateZipAndEmailMessage(string file, string path, string zipFileName) {
            CreateZipAndEmailMessage(
                new System.Collections.ObjectModel.Collection<string> { file },
                path,
                zipFileName
            );
        }

        public static void CreateZipAndEmailMessage(
            IEnumerable<string> files,
            string path, string zipFileName
        ) {
            string zipfile = Path.Combine(path, zipFileName);

            using (ZipFile archive = new ZipFile()) {
                // Each name is resolved against path, and the empty directory argument puts every
                // entry at the archive root.
                files.ToList().ForEach(f => archive.AddFile(Path.Combine(path, f), string.Empty));
                archive.Save(zipfile);
            }

            // The recipient is a single space, not an address; the sending call opens a compose
            // dialog where the user can change it.
            var mail = new MapiMailMessage {
                Recepient = " ",
                Attachment = zipfile
            };
            // The result code returned by Send is discarded here.
            mail.Send();
        }
    }
}
