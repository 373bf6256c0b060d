/*
 * Base view model for the user-relation screens. FunctionalityStarted refreshes the locks data and
 * builds the paged user source, so it must run before OnViewReady or any InvertedView change,
 * which read PagedUsersSource. On each refresh a subclass builds either the normal or the inverted
 * data source. RebuldViewRequest then passes the source and its column descriptions to the view so
 * the grid can be rebuilt. Page changes and toggling InvertedView trigger the same refresh. Saving
 * and CSV export are left to subclasses; the export action appears only when the version strategy
 * allows it.
 */
using ALROLIO.Common.Modules.BlServices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using ALROLIO.Dal.Entities;
using Unity;
using ALROLIO.Versioning;
using ALROLIO.Localization.LocalizationFiles.UI;
using System.Linq;
using System;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Users;

namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
	public abstract class RelationsViewModel : FunctionalityViewModel
	{
		/// <summary>
		/// Raised with the rows and columns the view should use to rebuild its grid.
		/// </summary>
		public event Action<ITypedBindingList, IList<ColumnDescription>> RebuldViewRequest;

		private PagedUsersSource _pagedUsersSource;

		private bool _invertedView;

		private ICommand _saveCommand;

		private ICommand _csvPrintCommand;

		[Dependency]
		public IUserDataService UserDataService { get; set; }

		[Dependency]
		public ILocksDataService LocksDataService { get; set; }
		
		[Dependency]
		public IUINotificationsService UINotificationsService { get; set; }

		[Dependency]
		public IVersionStrategy VersionStrategy { get; set; }

		[Dependency]
		public ISettingsService SettingsDataService { get; set; }
		
		public override void OnViewReady()
		{
			RefreshData();
		}

		public PagedUsersSource PagedUsersSource
		{
			get { return _pagedUsersSource; }
			set { this.SetProperty(ref _pagedUsersSource, value); }
		}

		public bool InvertedView
		{
			get { return _invertedView; }
			set
			{
				// Refreshes only when SetProperty reports that the value actually changed.
				if (this.SetProperty(ref _invertedView, value))
				{
					RefreshData();
				}
			}
		}

		public IEnumerable<UserToGroupRelationTypes> RelationTypes
		{
			get { return LocksDataService.AvailableRelationTypes; }
		}

		private void RefreshData()
		{
			// With no current page of users there is nothing to build, and no rebuild is
			// requested.
			if (PagedUsersSource.CurrentUsers != null)
			{
				var dataSourceData = InvertedView ? BuildInvertedDataSource() : BuildNormalDataSource();
				// Copied to a local so the null check and the call use the same delegate.
				var handler = RebuldViewRequest;
				if (handler != null)
				{
					handler(dataSourceData.DataSource, dataSourceData.ColumnDescriptions);
				}
			}
		}

		public override bool IsViewActionsButtonVisible
		{
			get { return VersionStrategy.IsCsvPrintAvailable; }
		}

		public override IList<ViewActionItem> ViewActionsButtonItems
		{
			get
			{
				var res = new List<ViewActionItem>();
				if (VersionStrategy.IsCsvPrintAvailable)
				{
					res.Add(new ViewActionItem
					{
						Caption = UsersViewStrings.CsvPrintMenuItemCaption,
						Command = CsvPrintCommand
					});
				}
				return res.ToArray();
			}
		}

		public override ICommand SaveCommand
		{
			// Created once on first read; its can-execute state comes from the subclass.
			get { return _saveCommand ?? (_saveCommand = new DelegateCommand(SaveExecute, SaveCanExecute)); }
		}

		public ICommand CsvPrintCommand
		{
			get
			{
				if (_csvPrintCommand == null)
				{
					_csvPrintCommand = new DelegateCommand(CsvPrintExecute);
				}
				return _csvPrintCommand;
			}
		}

		protected abstract RelationsDataSourceData BuildNormalDataSource();

		protected abstract RelationsDataSourceData BuildInvertedDataSource();

		protected abstract void SaveExecute();

		protected abstract bool SaveCanExecute();

		protected abstract void CsvPrintExecute();

		public override void FunctionalityStarted()
		{
			base.FunctionalityStarted();

			LocksDataService.RefreshData();

			// Each user entity is wrapped in a UserViewModel and paged by the page size from
			// settings.
			PagedUsersSource = new PagedUsersSource(UserDataService.Users.Select(u => new UserViewModel(u)),
				SettingsDataService.PageSize);
			PagedUsersSource.PropertyChanged += PropertyChangedEventHandler;
		}

		protected void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
		{
			// Rebuilds the grid only when the page index changes; other property changes on the
			// source are ignored.
			if (e.PropertyName == "PageIndex" || e.PropertyName == "PageIndex")
			{
				RefreshData();
			}
		}
	}
}
