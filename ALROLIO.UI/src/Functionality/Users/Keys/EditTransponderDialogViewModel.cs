/*
 * Backs the key edit dialog for a transponder, which has a serial number, a key and a type. The
 * dialog edits raw text properties through bindings, and Data converts them to and from
 * TransponderData with KeyHelper. KeyItems tells the dialog which three fields to build and their
 * masks.
 */
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.Keys;
using ALROLIO.Localization.LocalizationFiles.UI;
using System.Collections.Generic;

namespace ALROLIO.UI.Functionality.Users.Keys
{
    internal class EditTransponderDialogViewModel : DialogViewModelCommon<EditKeyDialog>, IEditKeyDialogViewModel
    {
        public string Title { get; set; }

        public string SerialNumberRaw { get; set; }
        public string KeyRaw { get; set; }
        public string TypeRaw { get; set; }

        /// <summary>
        /// Each read builds a new TransponderData from the current text. The type is converted as a
        /// single byte, unlike the byte arrays for serial number and key.
        /// </summary>
        public TransponderData Data
        {
            get
            {
                return new TransponderData()
                {
                    SerialNumber = KeyHelper.ToBytes(SerialNumberRaw),
                    Key = KeyHelper.ToBytes(KeyRaw),
                    Type = KeyHelper.ToByte(TypeRaw)
                };

            }
            set
            {
                SerialNumberRaw = KeyHelper.ToString(value.SerialNumber);
                KeyRaw = KeyHelper.ToString(value.Key);
                TypeRaw = KeyHelper.ToString(value.Type);
            }
        }

        public IList<KeyItem> KeyItems
        {
            get
            {
                // RawProperty values must match this class's property names, because the dialog
                // binds by those strings. The serial number mask takes ten colon-separated hex
                // bytes and the key mask takes sixteen. The type mask takes one or two hex digits,
                // for example "7" or "1F".
                return new KeyItem[]
                {
                    new KeyItem{
                        Label = ScanQrCodeDialogStrings.TransponderResultLabel_Sn,
                        RawProperty = "SerialNumberRaw",
                        Pattern = "([0-9A-F]{2}:){9}[0-9A-F]{2}"
                    },
                     new KeyItem{
                        Label = ScanQrCodeDialogStrings.TransponderResultLabel_Key,
                        RawProperty = "KeyRaw",
                        Pattern = "([0-9A-F]{2}:){15}[0-9A-F]{2}"
                    },
                     new KeyItem{
                        Label = ScanQrCodeDialogStrings.TransponderResultLabel_Type,
                        RawProperty = "TypeRaw",
                        Pattern = "[0-9A-F]{1,2}"
                    },
                };
            }
        }
    }
}
