/*
 * Pages an in-memory list of user view models for display. The full list is held privately and
 * exposed read-only, while CurrentUsers holds a fresh collection for the page at PageIndex. Add
 * and Remove update the full list, then either move PageIndex or refresh the current page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ALROLIO.Common;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.Users
{
    public class PagedUsersSource : NotificationObject
    {
        public PagedUsersSource(IEnumerable<UserViewModel> users, int pageSize)
        {
            _allUsers = new List<UserViewModel>(users);
            AllUsers = new ReadOnlyCollection<UserViewModel>(_allUsers);
            PageSize = pageSize;
            LoadCurrentUsers(0);
        }

        public ReadOnlyCollection<UserViewModel> AllUsers { get; private set; }

        private readonly List<UserViewModel> _allUsers;

        private ObservableCollection<UserViewModel> _currentUsers;
        public ObservableCollection<UserViewModel> CurrentUsers
        {
            get { return _currentUsers; }
            private set { SetProperty(ref _currentUsers, value, "CurrentUsers"); }
        }

        public int TotalUsersCount { get { return _allUsers.Count; } }

        public int PageSize { get; private set; }

        private int _pageIndex;
        public int PageIndex
        {
            get { return _pageIndex; }
            set
            {
                if (_pageIndex == value) return;
                _pageIndex = value;
                // The page is loaded before PageIndex is announced, so handlers of that change
                // already see the matching CurrentUsers.
                LoadCurrentUsers(_pageIndex);
                RaisePropertyChanged("PageIndex");
            }
        }

        /// <summary>
        /// Example: 25 users with page size 10 give ceiling(2.5) - 1 = 2. With no users it is -1.
        /// </summary>
        private int LastPageIndex { get { return (int)Math.Ceiling((double)TotalUsersCount / PageSize) - 1; } }

        public void Add(UserViewModel user)
        {
            Add(new []{user});
        }
        public void Add(IEnumerable<UserViewModel> users)
        {
            _allUsers.AddRange(users);
            RaisePropertyChanged("TotalUsersCount");
            // If the added users reach past the current page, the view jumps to the last page.
            // Otherwise the current page is the last one and the new users are appended to it.
            if (PageIndex < LastPageIndex)
                PageIndex = LastPageIndex;
            else
                CurrentUsers.AddRange(users);
        }

        public void Remove(UserViewModel user)
        {
            Remove(new[] { user });
        }

        public void Remove(IEnumerable<UserViewModel> users)
        {
            foreach (var user in users)
                _allUsers.Remove(user);
            RaisePropertyChanged("TotalUsersCount");
            // Removing the last users drops PageIndex to -1, which leaves CurrentUsers null until
            // an Add moves PageIndex back to 0.
            if (PageIndex > LastPageIndex)
                PageIndex = LastPageIndex;
            else
                LoadCurrentUsers(PageIndex);
        }

        public UserViewModel SelectUserPage(User user)
        {
            int index = AllUsers.FindIndex(u => u.User == user);
            // Integer division picks the page: index 23 with page size 10 gives page 2.
            PageIndex = index / PageSize;
            return AllUsers[index];
        }

        private void LoadCurrentUsers(int pageIndex)
        {
            // Cleared first so that a negative index leaves CurrentUsers null.
            CurrentUsers = null;
            if (pageIndex < 0)
                return;

            var page = AllUsers.Skip(pageIndex * PageSize).Take(PageSize).ToList();
            CurrentUsers = new ObservableCollection<UserViewModel>(page);
        }
    }
}
