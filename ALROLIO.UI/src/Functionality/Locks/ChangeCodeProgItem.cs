/*
 * Row model for the progress dialog. It exposes a lock program item's name and serial number,
 * holds its Status text and IsSuccess flag, and raises change notifications so the grid updates as
 * results arrive.
 */
using ALROLIO.Common;
using ALROLIO.Common.Modules.Common;

namespace ALROLIO.UI.Functionality.Locks
{
  internal class ChangeCodeProgItem : NotificationObject
  {
    public ChangeCodeProgItem(ILockPrgItem progItem)
    {
      _progItem = progItem;
    }

    public ILockPrgItem ProgItem
    {
      get { return _progItem; }
    }

    public string Name
    {
      get { return _progItem.Name; }
    }

    public string SerialNumber
    {
      get { return _progItem.SerialNumber; }
    }

    /// <summary>
    /// Set by the progress handler; stays null for items the batch never reached.
    /// </summary>
    public string Status
    {
      get { return _status; }
      set
      {
        if (_status != value)
        {
          _status = value;
          RaisePropertyChanged(nameof(Status));
        }
      }
    }

    public bool IsSuccess
    {
      get { return _isSuccess; }
      set
      {
        if (_isSuccess != value)
        {
          _isSuccess = value;
          RaisePropertyChanged(nameof(IsSuccess));
        }
      }
    }

    private ILockPrgItem _progItem;
    private string _status;
    private bool _isSuccess;
  }
}
