/*
 * A grid row that wraps either a Lock or a named placeholder whose Lock is null. Selected raises
 * change notification.
 */
using ALROLIO.Common;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.Common.SelectLock
{
    public class LockExtension: NotificationObject
    {
        readonly string _name = string.Empty;

        bool _selected;

        public LockExtension(Lock lockData)
        {
            Lock = lockData;
        }

        public LockExtension(string name)
        {
            _name = name;
            Lock = null;
        }

        public Lock Lock { get; }

        public string Name => Lock == null ? _name : Lock.Name;

        /// <summary>
        /// NullSerialNumber is read through the Lock type, so it works even though the property is
        /// null here.
        /// </summary>
        public string SerialNumber => Lock == null ? SerialNumberFormatter.ToString(Lock.NullSerialNumber, ".") : Lock.SerialNumber;

        public bool Selected
        {
            get => _selected;
            set
            {
                _selected = value;
                RaisePropertyChanged(nameof(Selected));
            }
        }
    }
}
