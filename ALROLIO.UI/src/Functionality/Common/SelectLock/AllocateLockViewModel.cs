/*
 * Lists the locks from the injected service, followed by a trailing placeholder entry with no lock
 * that stands for no allocation. The row matching AllocatedLockId starts checked, and the
 * placeholder starts checked when there is none. The allocate command closes the dialog with true
 * only when the checked row differs from the current allocation. Callers then read SelectedLock,
 * where null means the placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Unity;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common.SelectLock
{
    class AllocateLockViewModel:DialogViewModelCommon<AllocateLockDialog>
    {
        [Dependency]public ILocksDataService DataService { get; set; }

        public int? AllocatedLockId { get; set; }

        List<LockExtension> _locks;
        public List<LockExtension> DataSource
        {
            get
            {
                // The list is built on the first read and then cached. AllocatedLockId must be set
                // before that read, and later service refreshes do not rebuild the list.
                if (_locks == null)
                {
                    IEnumerable<LockExtension> items = DataService.Locks.Select(CreateLockExtension);
                    // The placeholder has a null Lock and is selected only when no lock is
                    // allocated.
                    _locks = items.Concat(
                        new[] { new LockExtension(UsersViewStrings.AllocateLockDialog_FakeLockName) { Selected = !AllocatedLockId.HasValue } }).ToList();
                }

                return _locks;
            }
        }

        public Dal.Entities.Lock SelectedLock => DataSource.FirstOrDefault(e => e.Selected)?.Lock;

        readonly Lazy<ICommand> _allocateClicked;
        readonly Lazy<ICommand> _cancelClicked;

        public AllocateLockViewModel()
        {
            _allocateClicked = new Lazy<ICommand>(() => new DelegateCommand(AllocateCommandExecute, AllocateCommandCanExecute));
            _cancelClicked = new Lazy<ICommand>(() => new DelegateCommand(CancelCommandExecute));
        }

        protected override void OnInitView(AllocateLockDialog view)
        {
            base.OnInitView(view);

            // RefreshData runs here, so it affects the list only if DataSource has not been read
            // yet.
            DataService.RefreshData();
        }

        private bool AllocateCommandCanExecute()
        {
            var currentLock = SelectedLock;
            // With AllocatedLockId 5, checking lock 5 disables the command and checking lock 7
            // enables it. With no allocation, checking the placeholder disables it.
            return DataSource.Any(l => l.Selected) &&
                   !(currentLock == null ? !AllocatedLockId.HasValue : currentLock.LockId == AllocatedLockId);
        }

        private void AllocateCommandExecute()
        {
            CloseDialog(true);
        }

        public ICommand AllocateCommand => _allocateClicked.Value;

        private void CancelCommandExecute()
        {
            CloseDialog(false);
        }

        public ICommand CancelCommand => _cancelClicked.Value;

        /// <summary>
        /// A null lock is never preselected.
        /// </summary>
        LockExtension CreateLockExtension(Dal.Entities.Lock e) => new LockExtension(e)
        {
            Selected = e != null && e.LockId == AllocatedLockId
        };
    }
}
