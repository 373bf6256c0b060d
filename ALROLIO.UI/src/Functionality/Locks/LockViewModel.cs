/*
 * Binding wrapper around a Lock entity. Each property reads from and writes straight to the
 * entity, so edits made through the view model change the Lock itself. Setters compare against the
 * entity's current value and raise PropertyChanged only on a real change, so assigning the same
 * value again triggers no binding refresh. ProductType maps between the entity's stored integer
 * and the ALROLIOUnitType enum.
 */
using System;
using ALROLIO.Common;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.Locks
{
  public class LockViewModel : NotificationObject
  {
    /// <summary>
    /// A null entity is rejected here, so every property can dereference Lock without a check.
    /// </summary>
    public LockViewModel(Lock lk)
    {
      Lock = lk ?? throw new ArgumentNullException(nameof(lk));
    }

    /// <summary>
    /// Set once in the constructor; the wrapped entity cannot be swapped afterwards.
    /// </summary>
    public Lock Lock { get; private set; }

    public string Name
    {
      get { return Lock.Name; }
      set
      {
        if (Lock.Name != value)
        {
          Lock.Name = value;
          RaisePropertyChanged(nameof(Name));
        }
      }
    }

    public string SerialNumber
    {
      get { return Lock.SerialNumber; }
      set
      {
        if (Lock.SerialNumber != value)
        {
          Lock.SerialNumber = value;
          RaisePropertyChanged(nameof(SerialNumber));
        }
      }
    }

    public string AesCode
    {
      get { return Lock.AesCode; }
      set
      {
        if (Lock.AesCode != value)
        {
          Lock.AesCode = value;
          RaisePropertyChanged(nameof(AesCode));
        }
      }
    }

    /// <summary>
    /// Reads and writes ProductType_DB as an int, so the enum is stored by its numeric value.
    /// Setting the value already stored raises nothing.
    /// </summary>
    public ALROLIOUnitType ProductType
    {
      get { return (ALROLIOUnitType)Lock.ProductType_DB; }
      set
      {
        if (Lock.ProductType_DB != (int)value)
        {
          Lock.ProductType_DB = (int)value;
          RaisePropertyChanged(nameof(ProductType));
        }
      }
    }

    /// <summary>
    /// Computed on each read from the entity's ProductType through Format(); it has no setter.
    /// </summary>
    public string ProductTypeString
    {
      get { return Lock.ProductType.Format(); }
    }

    public bool TimerAdjustment
    {
      get { return Lock.TimerAdjustment; }
      set
      {
        if (Lock.TimerAdjustment != value)
        {
          Lock.TimerAdjustment = value;
          RaisePropertyChanged(nameof(TimerAdjustment));
        }
      }
    }

    public bool CalendarAdjustment
    {
      get { return Lock.CalendarAdjustment; }
      set
      {
        if (Lock.CalendarAdjustment != value)
        {
          Lock.CalendarAdjustment = value;
          RaisePropertyChanged(nameof(CalendarAdjustment));
        }
      }
    }

    public bool BlockCodeChangeEnabled
    {
      get { return Lock.BlockCodeChangeEnabled; }
      set
      {
        if (Lock.BlockCodeChangeEnabled != value)
        {
          Lock.BlockCodeChangeEnabled = value;
          RaisePropertyChanged(nameof(BlockCodeChangeEnabled));
        }
      }
    }

    public bool CurrentPcDate
    {
      get { return Lock.CurrentPcDate; }
      set
      {
        if (Lock.CurrentPcDate != value)
        {
          Lock.CurrentPcDate = value;
          RaisePropertyChanged(nameof(CurrentPcDate));
        }
      }
    }

    public bool DaylightSavingTimeAdjustment
    {
      get { return Lock.DaylightSavingTimeAdjustment; }
      set
      {
        if (Lock.DaylightSavingTimeAdjustment != value)
        {
          Lock.DaylightSavingTimeAdjustment = value;
          RaisePropertyChanged(nameof(DaylightSavingTimeAdjustment));
        }
      }
    }

    public int Priority
    {
      get { return Lock.Priority; }
      set
      {
        if (Lock.Priority != value)
        {
          Lock.Priority = value;
          RaisePropertyChanged(nameof(Priority));
        }
      }
    }

    /// <summary>
    /// Assigning the timer already held raises nothing. Otherwise the entity's timer reference is
    /// replaced and PermanentTimer is raised.
    /// </summary>
    public Timer PermanentTimer
    {
      get { return Lock.PermanentTimer; }
      set
      {
        if (Lock.PermanentTimer != value)
        {
          Lock.PermanentTimer = value;
          RaisePropertyChanged(nameof(PermanentTimer));
        }
      }
    }

    public OffsetTimer OffsetTimer
    {
      get { return Lock.OffsetTimer; }
      set
      {
        if (Lock.OffsetTimer != value)
        {
          Lock.OffsetTimer = value;
          RaisePropertyChanged(nameof(OffsetTimer));
        }
      }
    }

    /// <summary>
    /// As with the other setters, the entity is changed before the notification is raised, so
    /// handlers already see the new value.
    /// </summary>
    public DoorMode DoorModeTyped
    {
      get { return Lock.DoorModeTyped; }
      set
      {
        if (Lock.DoorModeTyped != value)
        {
          Lock.DoorModeTyped = value;
          RaisePropertyChanged(nameof(DoorModeTyped));
        }
      }
    }
  }
}
