/*
 * Base view model for client screens that keeps two connection targets, a local database and a SQL
 * Server one, and a flag that chooses between them. ClientConnectionSettings reads that flag to
 * build a settings object from the matching connection string and password, so derived classes
 * must keep _localPassword and _sqlPassword in step with the strings they set. The two change
 * commands are created lazily and forward to abstract methods that subclasses implement. Saving is
 * switched off for every client view built on it.
 */
using System.Windows.Input;
using ALROLIO.Common.Application;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Clients
{
    using IConnectionSettings = ALROLIO.Common.Application.IConnectionSettings;
    
    public abstract partial class ClientViewModel : FunctionalityViewModel
    {
        #region Members

        /// <summary>
        /// Created on first access by the matching command property and reused afterwards, so every
        /// binding gets the same instance.
        /// </summary>
        private ICommand _changeLocalConnectionCommand;
        private ICommand _changeSqlConnectionCommand;

        private string _localConnection;
        private string _sqlConnection;
        private bool _isLocalConnection;

        /// <summary>
        /// Protected so subclasses can store the password that goes with each connection string;
        /// changes to these raise no property notification.
        /// </summary>
        protected string _localPassword;
        protected string _sqlPassword;

        #endregion

        #region Constructor

        protected ClientViewModel()
        {
            // Starts in local mode, so ClientConnectionSettings takes the local string and
            // password until a view flips the flag.
            IsLocalConnection = true;
        }

        #endregion

        #region Public

        public override bool IsSaveCommandEnabled
        {
            get { return false; }
        }

        public ICommand ChangeLocalConnectionCommand
        {
            get
            {
                if (_changeLocalConnectionCommand == null)
                    _changeLocalConnectionCommand = new DelegateCommand(ChangeLocalConnectionExecute);

                return _changeLocalConnectionCommand;
            }
        }

        public ICommand ChangeSqlConnectionCommand
        {
            get
            {
                if (_changeSqlConnectionCommand == null)
                    _changeSqlConnectionCommand = new DelegateCommand(ChangeSqlConnectionExecute);

                return _changeSqlConnectionCommand;
            }
        }

        public string LocalConnection
        {
            get { return _localConnection; }
            set
            {
                // Notifies bindings only when the value actually changes, which avoids redundant
                // refreshes; the other two setters below follow the same rule.
                if (_localConnection != value)
                {
                    _localConnection = value;
                    RaisePropertyChanged("LocalConnection");
                }
            }
        }

        public string SqlConnection
        {
            get { return _sqlConnection; }
            set
            {
                if (_sqlConnection != value)
                {
                    _sqlConnection = value;
                    RaisePropertyChanged("SqlConnection");
                }
            }
        }

        public bool IsLocalConnection
        {
            get { return _isLocalConnection; }
            set
            {
                if (_isLocalConnection != value)
                {
                    _isLocalConnection = value;
                    RaisePropertyChanged("IsLocalConnection");
                }
            }
        }

        public bool IsSqlServerEnabled
        {
            // Delegates to ClientsHelper, which disables SQL Server when the application runs from
            // removable media.
            get { return ClientsHelper.IsSqlServerEnabled; }
        }

        public IConnectionSettings ClientConnectionSettings
        {
            get 
            {
                // A new object is built on each read, so it always matches the current flag; e.g.
                // with IsLocalConnection false it takes SqlConnection and _sqlPassword and sets
                // LocalDatabaseMode to false.
                return new ALROLIO.Common.Application.ConnectionSettings()
                {
                    ConnectionString = IsLocalConnection ? LocalConnection : SqlConnection,
                    Password = IsLocalConnection ? _localPassword : _sqlPassword,
                    LocalDatabaseMode = IsLocalConnection
                };
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Invoked through ChangeLocalConnectionCommand and ChangeSqlConnectionCommand; derived
        /// classes supply the actual change.
        /// </summary>
        protected abstract void ChangeLocalConnectionExecute();

        protected abstract void ChangeSqlConnectionExecute();

        #endregion
    }
}
