using System;
using ALROLIO.Common;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Exceptions;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.Users
{
  /// <summary>
  /// The handlers that the commands of UsersViewModel.cs name. Each hands on to the helper of its
  /// group (DeleteExecute, PasteExecute, SearchExecute) with the IUserDataService call for its
  /// identifier.
  /// </summary>
  public partial class UsersViewModel
  {
    #region Delete

    private void DeleteEKeyExecute()
    {
      DeleteExecute(UserDataService.DeleteEkey, u => u.RaiseEKeyChanged());
    }

    private void DeleteTransponderExecute()
    {
      DeleteExecute(UserDataService.DeleteTransponder, u => u.RaiseTransponderChanged());
    }

    private void DeleteRemoteKeyExecute()
    {
      DeleteExecute(UserDataService.DeleteRemoteKey, u => u.RaiseRemoteKeyChanged());
    }

    private void DeleteSmartDeviceExecute()
    {
      DeleteExecute(UserDataService.DeleteSmartDevice, u => u.RaiseSmartDeviceChanged());
    }

    #endregion

    #region Paste

    private void PasteEKeyExecute()
    {
      PasteExecute(UserDataService.ReassignEKey, u => u.RaiseEKeyChanged());
    }

    private void PasteTransponderExecute()
    {
      PasteExecute(UserDataService.ReassignTransponder, u => u.RaiseTransponderChanged());
    }

    private void PasteRemoteKeyExecute()
    {
      PasteExecute(UserDataService.ReassignRemoteKey, u => u.RaiseRemoteKeyChanged());
    }

    private void PasteSmartDeviceExecute()
    {
      PasteExecute(UserDataService.ReassignSmartDevice, u => u.RaiseSmartDeviceChanged());
    }

    #endregion

    #region Search

    private void SearchEKeyExecute()
    {
      // The data service reads the key from the adapter and returns its owner, or null.
      SearchExecute(() => UserDataService.SearchUserByEKey());
    }

    private void SearchTransponderExecute()
    {
      SearchExecute(() => UserDataService.SearchUserByTransponder());
    }

    #endregion

    #region Fingerprint

    private void LearnFingerprintExecute(int fs)
    {
      // A first fingerprint without a slot needs a free slot number; the check comes before the
      // scan so no finger is swiped in vain.
      if (fs == FS1 && !SelectedUser.SlotNumberExists(FS1) && !UserDataService.HasFreeFsSlotNumbers())
      {
        UINotificationsService.ShowError(UsersViewStrings.SlotNrLearnNoSlotsErrorMessage);
        return;
      }

      // The second fingerprint is stored in the slot derived from the first one.
      if (fs == FS2)
      {
        UINotificationsService.ShowInformation(UsersViewStrings.FS2LearnMessage);
      }

      LearnFingerprintDialogViewModel dialogViewModel = null;
      if (!this.ActivateDialogViewModelCommon<LearnFingerprintDialogViewModel>(vm => dialogViewModel = vm))
      {
        return;
      }

      try
      {
        using (CursorOverrider.Wait())
        {
          if (fs == FS1)
            UserDataService.LearnFs1(SelectedUser.User, dialogViewModel.FingerprintData, (int)dialogViewModel.FingerType, dialogViewModel.FingerRightHand);
          else
            UserDataService.LearnFs2(SelectedUser.User, dialogViewModel.FingerprintData, (int)dialogViewModel.FingerType, dialogViewModel.FingerRightHand);

          SelectedUser.RaiseFsChanged(fs);
        }
      }
      catch (BlException ex)
      {
        UINotificationsService.ShowError(ex.Message);
      }
      catch (Exception ex)
      {
        ExceptionHelper.HandleUiNotify(ex);
      }
    }

    private void DeleteFingerprintExecute(int fs)
    {
      if (!this.UINotificationsService.RequireConfirmation(UsersViewStrings.FSDeleteConfirmation))
      {
        return;
      }

      try
      {
        using (CursorOverrider.Wait())
        {
          // As with the identifiers, the data service may ask about the group relations that use
          // this fingerprint; the view refreshes only when the deletion went ahead.
          var deleted = fs == FS1
            ? UserDataService.DeleteFs1(SelectedUser.User, DeleteRelationsConfirmation)
            : UserDataService.DeleteFs2(SelectedUser.User, DeleteRelationsConfirmation);

          if (deleted)
          {
            SelectedUser.RaiseFsChanged(fs);
          }
        }
      }
      catch (BlException ex)
      {
        UINotificationsService.ShowError(ex.Message);
      }
      catch (Exception ex)
      {
        ExceptionHelper.HandleUiNotify(ex);
      }
    }

    #endregion
  }
}
