/*
 * Backs the key edit dialog for an e-key, which has a serial number and a key. The dialog edits
 * raw text properties through bindings, and Data converts between those strings and EKeyData byte
 * arrays with KeyHelper. KeyItems tells the dialog which fields to build, what to label them and
 * which input mask to apply.
 */
using ALROLIO.Localization.LocalizationFiles.UI;
using System.Collections.Generic;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Users.Keys
{
    internal class EditEkeyDialogViewModel : DialogViewModelCommon<EditKeyDialog>, IEditKeyDialogViewModel
    {
        public string Title { get; set; }
        public string SerialNumberRaw { get; set; }
        public string KeyRaw { get; set; }

        /// <summary>
        /// Each read builds a new EKeyData from the current text. Assigning Data replaces both text
        /// fields.
        /// </summary>
        public Common.Keys.EKeyData Data
        {
            get
            {
                return new Common.Keys.EKeyData()
                {
                    SerialNumber = Common.Keys.KeyHelper.ToBytes(SerialNumberRaw),
                    Key = Common.Keys.KeyHelper.ToBytes(KeyRaw)
                };

            }
            set
            {
                SerialNumberRaw = Common.Keys.KeyHelper.ToString(value.SerialNumber);
                KeyRaw = Common.Keys.KeyHelper.ToString(value.Key);
            }
        }

        public IList<KeyItem> KeyItems
        {
            get
            {
                // RawProperty must name a property of this class exactly, because the dialog binds
                // to it by that string. The serial number mask accepts four colon-separated hex
                // bytes such as "0A:1B:2C:3D". The key mask accepts sixteen.
                return new KeyItem[]
                {
                    new KeyItem{
                        Label = ScanQrCodeDialogStrings.EkeyResultLabel_Sn,
                        RawProperty = "SerialNumberRaw",
                        Pattern = "([0-9A-F]{2}:){3}[0-9A-F]{2}"
                    },
                     new KeyItem{
                        Label = ScanQrCodeDialogStrings.EkeyResultLabel_Key,
                        RawProperty = "KeyRaw",
                        Pattern = "([0-9A-F]{2}:){15}[0-9A-F]{2}"
                    },
                };
            }
        }
    }
}
