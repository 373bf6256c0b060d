/*
 * Runs a caller-supplied action over a list of lock program items on a BackgroundWorker and shows
 * per-item results and overall progress. The caller sets ChangeCodeAction and calls SetProgItems;
 * OnInitView then builds the commands and starts the worker. DoWork calls the action for each item
 * and reports each outcome through ReportProgress, which the progress handler applies to the
 * matching row and to Progress. When the worker ends, the completion handler sets
 * _isOperationCompleted. That enables Close, disables Cancel and lets the window close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Locks
{
  internal class ChangeAdminCodeProgressDialogViewModel : DialogViewModel<ChangeAdminCodeProgressDialog, DataTransmissionViewModel>
  {
    #region Constructors

    public ChangeAdminCodeProgressDialogViewModel()
    {
      _bwChangeCodeBatch = new BackgroundWorker();
      _bwChangeCodeBatch.DoWork += _bwChangeCodeBatch_DoWork;
      _bwChangeCodeBatch.RunWorkerCompleted += _bwChangeCodeBatch_RunWorkerCompleted;
      _bwChangeCodeBatch.WorkerReportsProgress = true;
      _bwChangeCodeBatch.WorkerSupportsCancellation = true;
      _bwChangeCodeBatch.ProgressChanged += _bwChangeCodeBatch_ProgressChanged;
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// Filled by Unity property injection when the view model is resolved from the container.
    /// </summary>
    [Unity.Dependency]
    public IUINotificationsService UINotificationsService { get; set; }

    /// <summary>
    /// Invoked once per item on the worker thread. A BlException it throws marks only that item as
    /// failed, while any other exception ends the whole batch.
    /// </summary>
    public Action<ILockPrgItem> ChangeCodeAction { get; set; }

    public IList<ChangeCodeProgItem> ProgItems { get; private set; }

    #endregion Public Properties

    #region Commands

    public ICommand CloseCommand { get { return _closeCommand; } }

    public ICommand CancelCommand { get { return _cancelCommand; } }

    #endregion Commands

    #region Notifiable Properties

    public int Progress
    {
      get { return _progress; }
      set
      {
        if (_progress != value)
        {
          _progress = value;
          RaisePropertyChanged(nameof(Progress));
        }
      }
    }

    #endregion Notifiable Properties

    #region Public Methods

    public void SetProgItems(IEnumerable<ILockPrgItem> items)
    {
      ProgItems = items.Select(p => new ChangeCodeProgItem(p)).ToList();
    }

    #endregion Public Methods

    #region Non-public Methods

    /// <summary>
    /// The commands are created here, so CloseCommand and CancelCommand return null before this
    /// runs. ProgItems must already be set, because DoWork reads it as soon as the worker starts.
    /// </summary>
    protected override void OnInitView(ChangeAdminCodeProgressDialog view)
    {
      if (ChangeCodeAction == null)
      {
        throw new InvalidOperationException();
      }

      _closeCommand = new DelegateCommand(() => view.Close(), () => _isOperationCompleted);
      _cancelCommand = new DelegateCommand(() => _bwChangeCodeBatch.CancelAsync(), () => !_isOperationCompleted);

      _bwChangeCodeBatch.RunWorkerAsync();
    }

    /// <summary>
    /// Applies one item's outcome. UserState is the tuple of status text, success flag and row that
    /// DoWork built.
    /// </summary>
    private void _bwChangeCodeBatch_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      Tuple<string, bool, ChangeCodeProgItem> t = (Tuple<string, bool, ChangeCodeProgItem>)e.UserState;
      ChangeCodeProgItem progItem = t.Item3;

      progItem.Status = t.Item1;
      progItem.IsSuccess = t.Item2;

      Progress = e.ProgressPercentage;
    }

    /// <summary>
    /// Runs whether the batch finished, was cancelled or threw. Only an exception other than
    /// BlException reaches e.Error.
    /// </summary>
    private void _bwChangeCodeBatch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      _isOperationCompleted = true;
      RaiseCommandsCanExecuteChanged();

      if (e.Error != null)
      {
        ExceptionHelper.HandleUiNotify(e.Error);
      }
    }

    private void _bwChangeCodeBatch_DoWork(object sender, DoWorkEventArgs e)
    {
      for (int i = 0; i < ProgItems.Count; i++)
      {
        string actionItemStatus = LocksViewStrings.ChangeAdminCodeProgressDlg_SuccessMessage;
        bool isSuccess = true;

        ChangeCodeProgItem progItem = ProgItems[i];

        try
        {
          // Cancellation is checked before each item, so an item already started always completes.
          // Rows not yet reached keep a null status.
          if (_bwChangeCodeBatch.CancellationPending)
          {
            e.Cancel = true;
            break;
          }

          ChangeCodeAction(progItem.ProgItem);
        }
        catch (BlException ex)
        {
          isSuccess = false;
          actionItemStatus = string.Format(LocksViewStrings.ChangeAdminCodeProgressDlg_ErrorMessage, ex.Message);
        }

        // Example with 3 items: after i = 0 the value is 33, after i = 1 it is 66, and after i = 2
        // it is 100.
        int percentage = (int)((i + 1) / (double)ProgItems.Count * 100);
        _bwChangeCodeBatch.ReportProgress(percentage, Tuple.Create(actionItemStatus, isSuccess, progItem));
      }
    }

    private void RaiseCommandsCanExecuteChanged()
    {
      CommandManager.InvalidateRequerySuggested();

      _closeCommand.RaiseCanExecuteChanged();
      _cancelCommand.RaiseCanExecuteChanged();
    }

    #endregion Non-public Methods

    #region Fields

    private DelegateCommand _closeCommand;
    private DelegateCommand _cancelCommand;

    private BackgroundWorker _bwChangeCodeBatch;
    private int _progress;

    private bool _isOperationCompleted;

    #endregion Fields
  }
}
