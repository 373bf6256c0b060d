/*
 * Keeps the full list of lock view models and exposes one fixed-size page of it as CurrentLocks
 * for binding. Setting PageIndex rebuilds CurrentLocks from AllLocks. Add, Remove and RemoveAll
 * update the full list first, raise TotalLocksCount, and then move to another page or reload the
 * current one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ALROLIO.Common;

namespace ALROLIO.UI.Functionality.Locks
{
  public class PagedLocksSource : NotificationObject
  {
    public PagedLocksSource(IEnumerable<LockViewModel> locks, int pageSize)
    {
      _AllLocks = new List<LockViewModel>(locks);

      AllLocks = new ReadOnlyCollection<LockViewModel>(_AllLocks);

      PageSize = pageSize;

      LoadCurrentLocks(0);
    }

    public ReadOnlyCollection<LockViewModel> AllLocks { get; }

    public ObservableCollection<LockViewModel> CurrentLocks
    {
      get { return _currentLocks; }
      private set { SetProperty(ref _currentLocks, value, nameof(CurrentLocks)); }
    }

    public int TotalLocksCount
    {
      get { return _AllLocks.Count; }
    }

    public int PageSize { get; }

    public int PageIndex
    {
      get { return _pageIndex; }
      set
      {
        if (_pageIndex == value)
          return;

        _pageIndex = value;

        LoadCurrentLocks(_pageIndex);
        RaisePropertyChanged(nameof(PageIndex));
      }
    }

    private int LastPageIndex
    {
      // Example: 25 locks with a page size of 10 give ceil(2.5) - 1 = 2; with no locks the result
      // is -1.
      get { return ((int)Math.Ceiling((double)TotalLocksCount / PageSize)) - 1; }
    }

    public void Add(LockViewModel lk)
    {
      Add(new LockViewModel[] { lk });
    }

    public void Add(IEnumerable<LockViewModel> locks)
    {
      _AllLocks.AddRange(locks);
      RaisePropertyChanged(nameof(TotalLocksCount));

      // If the current page is not the last one, the view jumps to the last page, where the new
      // locks now are. Otherwise they are appended to the page already shown.
      if (PageIndex < LastPageIndex)
      {
        PageIndex = LastPageIndex;
      }
      else
      {
        CurrentLocks.AddRange(locks);
      }
    }

    public void Remove(LockViewModel lk)
    {
      Remove(new LockViewModel[] { lk });
    }

    public void Remove(IEnumerable<LockViewModel> locks)
    {
      foreach (LockViewModel lock_ in locks)
        _AllLocks.Remove(lock_);

      RaisePropertyChanged(nameof(TotalLocksCount));

      // Removing locks can make the current page disappear, so the index is pulled back to the
      // last page. Once the list is empty, that index is -1.
      if (PageIndex > LastPageIndex)
      {
        PageIndex = LastPageIndex;
      }
      else
      {
        LoadCurrentLocks(PageIndex);
      }
    }

    public void RemoveAll()
    {
      _AllLocks.Clear();
      RaisePropertyChanged(nameof(TotalLocksCount));

      PageIndex = 0;
      CurrentLocks.Clear();
    }

    private void LoadCurrentLocks(int pageIndex)
    {
      // Cleared first, so a negative index such as -1 for an empty list leaves CurrentLocks null.
      CurrentLocks = null;

      if (pageIndex < 0)
        return;

      List<LockViewModel> page = AllLocks.Skip(pageIndex * PageSize).Take(PageSize).ToList();
      CurrentLocks = new ObservableCollection<LockViewModel>(page);
    }

    private readonly List<LockViewModel> _AllLocks;
    private ObservableCollection<LockViewModel> _currentLocks;
    private int _pageIndex;
  }
}
