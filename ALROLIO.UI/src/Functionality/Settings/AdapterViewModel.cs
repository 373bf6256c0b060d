/*
 * Wraps a hardware Adapter for data binding, with every property read passed straight through to
 * the wrapped object. Only Name can be written, and a write raises a change notification only when
 * the value actually differs. RaiseNameChanged lets a caller announce a Name change made on the
 * Adapter directly, without going through the setter.
 */
using ALROLIO.Common;
using System.Reflection;
using ALROLIO.HW.Data;

namespace ALROLIO.UI.Functionality.Settings
{
    public class AdapterViewModel : NotifyPropertyChanged
    {
        private Adapter _adapter;

        public AdapterViewModel(Adapter adapter)
        {
            _adapter = adapter;
        }

        public Adapter Adapter
        {
            get { return _adapter; }
        }

        public byte[] SerialNumber
        {
            get { return _adapter.SerialNumber; }
        }

        public string Name
        {
            get { return _adapter.Name; }
            set
            {
                if (_adapter.Name != value)
                {
                    _adapter.Name = value;
                    // Inside the setter, GetCurrentMethod returns "set_Name"; dropping the first
                    // four characters leaves "Name", the bound property.
                    RaisePropertyChanged(MethodBase.GetCurrentMethod().Name.Substring(4));
                }
            }
        }

        public void RaiseNameChanged()
        {
            RaisePropertyChanged("Name");
        }

        public byte ComPortNumber
        {
            get { return _adapter.ComPortNumber; }
        }

        public AdapterType AdapterType
        {
            get { return _adapter.AdapterType; }
        }

        public bool Connected
        {
            get { return _adapter.Connected; }
        }
    }
}
