using System.ComponentModel;
using System.Windows;
using Unity;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.Installer;
using ALROLIO.UI.Common;

namespace ALROLIO.InstallationShell.Views
{
    public partial class InstallationCompletionView : IInstallationView
    {
        #region Fields
        /// <summary>
        /// Runs Install off the UI thread so the window stays responsive while the progress bar
        /// shows marquee.
        /// </summary>
        private readonly BackgroundWorker _bwCommitInstallation;
        private bool _canContinue;
        private bool _canReturn;
        #endregion

        #region UI Services Dependencies
        [Dependency]
        public IUINotificationsService UINotificationsService
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        public InstallationCompletionView()
        {
            InitializeComponent();
            _bwCommitInstallation = new BackgroundWorker();
            _bwCommitInstallation.DoWork += _bwCommitInstallation_DoWork;
            _bwCommitInstallation.RunWorkerCompleted += _bwCommitInstallation_RunWorkerCompleted;
        }
        #endregion

        #region Methods 
        //When operation that was performed in background (_bwCommitInstallation_DoWork) is completed  
        private void _bwCommitInstallation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //the progress bar is no longer in State = marquee (like in progress state)
            pbeCompletion.StyleSettings = new DevExpress.Xpf.Editors.ProgressBarStyleSettings();

            //it is need to display message relative to result of operation which is performed
            tblProgressLabel.Visibility = Visibility.Hidden;

            // The completed handler runs back on the UI thread that started the worker, so
            // controls can be touched here.
            if (e.Error == null)
            {
                //process is finished successfully
                pbeCompletion.Value = pbeCompletion.Maximum;
                UINotificationsService.ShowInformation(InstallerStrings.CompletionSuccessMessage);
            }
            else
            {
                //operation has failed
                pbeCompletion.Value = pbeCompletion.Minimum;
                ExceptionHelper.HandleLog(e.Error);
                // Business exceptions show their own message. Anything else shows the generic
                // failure text, and every error is logged first.
                var blEx = e.Error as BlException;
                if (blEx != null)
                {
                    UINotificationsService.ShowError(blEx.Message);
                }
                else
                {
                    UINotificationsService.ShowError(InstallerStrings.CompletionErrorMessage);
                }
            }
            // The application shuts down after success and after failure alike.
            Application.Current.Shutdown();
        }

        //the body of process which is performed in the thread etc. operations that take a lot of time are performed here, at the current moment operations:
        //- Install() and it intern calles migration for target DB.
        //So an process bar will be indefinite until the work in _bwCommitInstallation_DoWork is not finished
        private void _bwCommitInstallation_DoWork(object sender, DoWorkEventArgs e)
        {
            //Must be set thread, because when language is changed then update is perfomed and if not set CurrentCulture before than values
            //will be updated for new culture ok, but culture will be the same
            LangsManager.SetCurrentCulture(Context.CultureName);
            // An exception thrown here does not surface on this thread. It arrives as e.Error in
            // the completed handler.
            Core.Install(Navigator.IsVersionInitialized);
        }
        #endregion

        #region View properties implementation
        public override string Header
        {
            get
            {
                return InstallerStrings.CompletionViewHeader;
            }
        }

        public override void OnViewOpen()
        {
            tblViewText.Text = string.Format(InstallerStrings.CompletionViewText, InstallerStrings.MasterCompleteButtonCaption);
            // Reopening this page enables both buttons again.
            _canReturn = true;
            _canContinue = true;
        }

        public override void OnNext()
        {
            stkLabel.Visibility = Visibility.Collapsed;
            gridProgress.Visibility = Visibility.Visible;
            // Both buttons are disabled so that the wizard can't move and RunWorkerAsync can't be
            // called again while the worker is busy.
            _canContinue = false; 
            _canReturn = false; 

            _bwCommitInstallation.RunWorkerAsync();
        }

        public override bool CanContinue
        {
            get
            {
                return _canContinue;
            }
        }

        public override bool CanReturn
        {
            get
            {
                return _canReturn;
            } 
        }
        #endregion
    }
}
