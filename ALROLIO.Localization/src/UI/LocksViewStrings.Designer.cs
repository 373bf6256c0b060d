namespace ALROLIO.Localization.LocalizationFiles.UI
{
    using System;
    using System.IO;
    using System.Globalization;
    using System.Resources;
    using System.Linq;
    using System.Reflection.Emit;
    using System.Xml.Linq;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static class LocksViewStrings
    {
        public static string QrScan => __ResourceManager.ReadString("QrScan");

        public static string AesCodeEditorCaption => __ResourceManager.ReadString("AesCodeEditorCaption");

        public static string WrongQrCodeInfo => __ResourceManager.ReadString("WrongQrCodeInfo");

        public static string AesCodeWrongFormat => __ResourceManager.ReadString("AesCodeWrongFormat");

        public static string OrderNumberAttributeCaption => __ResourceManager.ReadString("OrderNumberAttributeCaption");

        public static string LockNameAttributeCaption => __ResourceManager.ReadString("LockNameAttributeCaption");

        public static string UnitNameAttributeCaption => __ResourceManager.ReadString("UnitNameAttributeCaption");

        public static string SerialNumberAttributeCaption => __ResourceManager.ReadString("SerialNumberAttributeCaption");

        public static string MacAddressAttributeCaption => __ResourceManager.ReadString("MacAddressAttributeCaption");

        public static string TimerAdjustmentAttributeCaption => __ResourceManager.ReadString("TimerAdjustmentAttributeCaption");

        public static string CalendarAdjustmentAttributeCaption => __ResourceManager.ReadString("CalendarAdjustmentAttributeCaption");

        public static string BlockCodeChangeEnabledAttributeCaption => __ResourceManager.ReadString("BlockCodeChangeEnabledAttributeCaption");

        public static string UseCurrentPcDateAttributeCaption => __ResourceManager.ReadString("UseCurrentPcDateAttributeCaption");

        public static string UseDaylightSavingTimeAdjustmentAttributeCaption => __ResourceManager.ReadString("UseDaylightSavingTimeAdjustmentAttributeCaption");

        public static string PriorityAttributeCaption => __ResourceManager.ReadString("PriorityAttributeCaption");

        public static string LockTypeAttributeCaption => __ResourceManager.ReadString("LockTypeAttributeCaption");

        public static string PermanentTimerAttributeCaption => __ResourceManager.ReadString("PermanentTimerAttributeCaption");

        public static string OffsetTimerAttributeCaption => __ResourceManager.ReadString("OffsetTimerAttributeCaption");

        public static string VerificationStatusAttributeCaption => __ResourceManager.ReadString("VerificationStatusAttributeCaption");

        public static string TransmissionStatusAttributeCaption => __ResourceManager.ReadString("TransmissionStatusAttributeCaption");

        public static string BatteryStatusAttributeCaption => __ResourceManager.ReadString("BatteryStatusAttributeCaption");

        public static string ProgrammingModeCaptionAttributeCaption => __ResourceManager.ReadString("ProgrammingModeCaptionAttributeCaption");

        public static string DoorModeAttributeCaption => __ResourceManager.ReadString("DoorModeAttributeCaption");

        public static string IncludeToPrgBatchCaption => __ResourceManager.ReadString("IncludeToPrgBatchCaption");

        public static string ForceFullProgCaption => __ResourceManager.ReadString("ForceFullProgCaption");

        public static string DeleteLockItemCaption => __ResourceManager.ReadString("DeleteLockItemCaption");

        public static string DeleteAllLockItemsCaption => __ResourceManager.ReadString("DeleteAllLockItemsCaption");

        public static string AutoConfigurationItemCaption => __ResourceManager.ReadString("AutoConfigurationItemCaption");

        public static string ManualConfigurationItemCaption => __ResourceManager.ReadString("ManualConfigurationItemCaption");

        public static string CreateLockCommandCaption => __ResourceManager.ReadString("CreateLockCommandCaption");

        public static string DeleteLockCommandCaption => __ResourceManager.ReadString("DeleteLockCommandCaption");

        public static string LockAutoConfigurationCommandcaption => __ResourceManager.ReadString("LockAutoConfigurationCommandcaption");

        public static string LockManualConfigurationCommandCaption => __ResourceManager.ReadString("LockManualConfigurationCommandCaption");

        public static string AdjustmentItemCaption => __ResourceManager.ReadString("AdjustmentItemCaption");

        public static string ReadHistoryItemCaption => __ResourceManager.ReadString("ReadHistoryItemCaption");

        public static string ChangeAdminCodeItemCaption => __ResourceManager.ReadString("ChangeAdminCodeItemCaption");

        public static string ProgrammingLockBatchCommandCaption => __ResourceManager.ReadString("ProgrammingLockBatchCommandCaption");

        public static string ReadHistoryLockBatchCommandCaption => __ResourceManager.ReadString("ReadHistoryLockBatchCommandCaption");

        public static string ChangeAdminLockBatchCommandCaption => __ResourceManager.ReadString("ChangeAdminLockBatchCommandCaption");

        public static string ProgrammingLockComboCommandCaption => __ResourceManager.ReadString("ProgrammingLockComboCommandCaption");

        public static string ReadHistoryLockComboCommandCaption => __ResourceManager.ReadString("ReadHistoryLockComboCommandCaption");

        public static string ChangeAdminLockComboCommandCaption => __ResourceManager.ReadString("ChangeAdminLockComboCommandCaption");

        public static string ExportLocksCommandCaption => __ResourceManager.ReadString("ExportLocksCommandCaption");

        public static string ExportLocksToolTipText => __ResourceManager.ReadString("ExportLocksToolTipText");

        public static string LockSingleSelectionCaption => __ResourceManager.ReadString("LockSingleSelectionCaption");

        public static string LockMultiplySelectionCaption => __ResourceManager.ReadString("LockMultiplySelectionCaption");

        public static string ProgrammingLockCommandCaption => __ResourceManager.ReadString("ProgrammingLockCommandCaption");

        public static string ReadHistoryLockCommandCaption => __ResourceManager.ReadString("ReadHistoryLockCommandCaption");

        public static string ChangeAdminLockCommandCaption => __ResourceManager.ReadString("ChangeAdminLockCommandCaption");

        public static string ProgrammingLockBatchToolTipText => __ResourceManager.ReadString("ProgrammingLockBatchToolTipText");

        public static string ReadHistoryLockBatchToolTipText => __ResourceManager.ReadString("ReadHistoryLockBatchToolTipText");

        public static string ChangeAdminLockBatchToolTipText => __ResourceManager.ReadString("ChangeAdminLockBatchToolTipText");

        public static string ProgrammingLockToolTipText => __ResourceManager.ReadString("ProgrammingLockToolTipText");

        public static string ReadHistoryLockToolTipText => __ResourceManager.ReadString("ReadHistoryLockToolTipText");

        public static string ChangeAdminLockToolTipText => __ResourceManager.ReadString("ChangeAdminLockToolTipText");

        public static string InitializeAllLocksConfirmation => __ResourceManager.ReadString("InitializeAllLocksConfirmation");

        public static string InitializeAllLocksCompletedMessage => __ResourceManager.ReadString("InitializeAllLocksCompletedMessage");

        public static string InitializeAllLocksCommandCaption => __ResourceManager.ReadString("InitializeAllLocksCommandCaption");

        public static string CreateLockItemCaption => __ResourceManager.ReadString("CreateLockItemCaption");

        public static string SaveButtonCaption => __ResourceManager.ReadString("SaveButtonCaption");

        public static string UnitTypeSTECaption => __ResourceManager.ReadString("UnitTypeSTECaption");

        public static string UnitTypeAWECaption => __ResourceManager.ReadString("UnitTypeAWECaption");

        public static string UnitTypeKeyPadCaption => __ResourceManager.ReadString("UnitTypeKeyPadCaption");

        public static string UnitTypeFpKeyPadCaption => __ResourceManager.ReadString("UnitTypeFpKeyPadCaption");

        public static string UnitTypeReadUnitCaption => __ResourceManager.ReadString("UnitTypeReadUnitCaption");

        public static string UnitTypeSafeUnitCaption => __ResourceManager.ReadString("UnitTypeSafeUnitCaption");

        public static string UnitTypeFaceUnitCaption => __ResourceManager.ReadString("UnitTypeFaceUnitCaption");

        public static string UnitTypeUnspecifiedCaption => __ResourceManager.ReadString("UnitTypeUnspecifiedCaption");

        public static string SerialNumberUnspecifiedCaption => __ResourceManager.ReadString("SerialNumberUnspecifiedCaption");

        public static string ManualConfigurationDlg_LockNameCaption => __ResourceManager.ReadString("ManualConfigurationDlg_LockNameCaption");

        public static string ManualConfigurationDlg_UnitNameCaption => __ResourceManager.ReadString("ManualConfigurationDlg_UnitNameCaption");

        public static string ManualConfigurationDlg_BasicOptionsCaption => __ResourceManager.ReadString("ManualConfigurationDlg_BasicOptionsCaption");

        public static string ManualConfigurationDlg_PowerOptionsCaption => __ResourceManager.ReadString("ManualConfigurationDlg_PowerOptionsCaption");

        public static string ManualConfigurationDlg_AdjustmentOptionsCaption => __ResourceManager.ReadString("ManualConfigurationDlg_AdjustmentOptionsCaption");

        public static string ManualConfigurationDlg_ConfigurationCaption => __ResourceManager.ReadString("ManualConfigurationDlg_ConfigurationCaption");

        public static string ManualConfigurationDlg_CreateNewLockCaption => __ResourceManager.ReadString("ManualConfigurationDlg_CreateNewLockCaption");

        public static string ManualConfigurationDlg_EnergySavingModeCaption => __ResourceManager.ReadString("ManualConfigurationDlg_EnergySavingModeCaption");

        public static string ManualConfigurationDlg_UnitTypeCaption => __ResourceManager.ReadString("ManualConfigurationDlg_UnitTypeCaption");

        public static string ManualConfigurationDlg_DeleteUnitConfirmation => __ResourceManager.ReadString("ManualConfigurationDlg_DeleteUnitConfirmation");

        public static string ManualConfigurationDlg_CancelConfirmation => __ResourceManager.ReadString("ManualConfigurationDlg_CancelConfirmation");

        public static string ManualConfigurationDlg_AddUnitCommandCaption => __ResourceManager.ReadString("ManualConfigurationDlg_AddUnitCommandCaption");

        public static string ManualConfigurationDlg_AddUnitCommandToolTip => __ResourceManager.ReadString("ManualConfigurationDlg_AddUnitCommandToolTip");

        public static string ManualConfigurationDlg_ScanQrCode => __ResourceManager.ReadString("ManualConfigurationDlg_ScanQrCode");

        public static string ManualConfigurationDlg_FindReadUnitCommandCaption => __ResourceManager.ReadString("ManualConfigurationDlg_FindReadUnitCommandCaption");

        public static string ManualConfigurationDlg_FindReadUnitCommandToolTip => __ResourceManager.ReadString("ManualConfigurationDlg_FindReadUnitCommandToolTip");

        public static string ManualConfigurationDlg_FindKeyPadCommandCaption => __ResourceManager.ReadString("ManualConfigurationDlg_FindKeyPadCommandCaption");

        public static string ManualConfigurationDlg_FindKeyPadCommandToolTip => __ResourceManager.ReadString("ManualConfigurationDlg_FindKeyPadCommandToolTip");

        public static string ManualConfigurationDlg_FindFaceUnitCommandCaption => __ResourceManager.ReadString("ManualConfigurationDlg_FindFaceUnitCommandCaption");

        public static string ManualConfigurationDlg_FindFaceUnitCommandToolTip => __ResourceManager.ReadString("ManualConfigurationDlg_FindFaceUnitCommandToolTip");

        public static string ManualConfigurationDlg_RemoveUnitCommandCaption => __ResourceManager.ReadString("ManualConfigurationDlg_RemoveUnitCommandCaption");

        public static string ManualConfigurationDlg_RemoveUnitCommandToolTip => __ResourceManager.ReadString("ManualConfigurationDlg_RemoveUnitCommandToolTip");

        public static string ManualConfigurationDlg_ChangeUnitCommandCaption => __ResourceManager.ReadString("ManualConfigurationDlg_ChangeUnitCommandCaption");

        public static string ManualConfigurationDlg_ChangeUnitCommandToolTip => __ResourceManager.ReadString("ManualConfigurationDlg_ChangeUnitCommandToolTip");

        public static string ManualConfigurationDlg_FindUnitButtonCaption => __ResourceManager.ReadString("ManualConfigurationDlg_FindUnitButtonCaption");

        public static string ManualConfigurationDlg_DetectedTypeOfUnitIsWrongMessage => __ResourceManager.ReadString("ManualConfigurationDlg_DetectedTypeOfUnitIsWrongMessage");

        public static string ManualConfigurationDlg_DetectedTypeOfUnitIsDifferMessage => __ResourceManager.ReadString("ManualConfigurationDlg_DetectedTypeOfUnitIsDifferMessage");

        public static string ManualConfigurationDlg_DetectedTypeOfUnitIsSafeUnitErrorMessage => __ResourceManager.ReadString("ManualConfigurationDlg_DetectedTypeOfUnitIsSafeUnitErrorMessage");

        public static string ManualConfigurationDlg_NetworkAdapterCaption => __ResourceManager.ReadString("ManualConfigurationDlg_NetworkAdapterCaption");

        public static string ManualConfigurationDlg_HardwareInteractionOptionsCaption => __ResourceManager.ReadString("ManualConfigurationDlg_HardwareInteractionOptionsCaption");

        public static string ManualConfigurationDlg_ALROLIOControlTimerCaption => __ResourceManager.ReadString("ManualConfigurationDlg_ALROLIOControlTimerCaption");

        public static string ManualConfigurationDlg_SwitchingTimeFunctionBoxCaption => __ResourceManager.ReadString("ManualConfigurationDlg_SwitchingTimeFunctionBoxCaption");

        public static string ManualConfigurationDlg_AutoConfigurationButtonCaption => __ResourceManager.ReadString("ManualConfigurationDlg_AutoConfigurationButtonCaption");

        public static string ManualConfigurationDlg_AdditionalOptionsCaption => __ResourceManager.ReadString("ManualConfigurationDlg_AdditionalOptionsCaption");

        public static string ManualConfigurationDlg_SafeLockOptionsCaption => __ResourceManager.ReadString("ManualConfigurationDlg_SafeLockOptionsCaption");

        public static string ManualConfigurationDlg_IndoorOutdoorOptionsCaption => __ResourceManager.ReadString("ManualConfigurationDlg_IndoorOutdoorOptionsCaption");

        public static string ManualConfigurationDlg_KeypadForIndoorApplicationCaption => __ResourceManager.ReadString("ManualConfigurationDlg_KeypadForIndoorApplicationCaption");

        public static string ManualConfigurationDlg_DelayTimeCaption => __ResourceManager.ReadString("ManualConfigurationDlg_DelayTimeCaption");

        public static string ManualConfigurationDlg_ControlUnitsCaption => __ResourceManager.ReadString("ManualConfigurationDlg_ControlUnitsCaption");

        public static string ManualConfigurationDlg_SerialNumberSafeUnitCreateError => __ResourceManager.ReadString("ManualConfigurationDlg_SerialNumberSafeUnitCreateError");

        public static string ManualConfigurationDlg_SerialNumberSafeUnitTypeReplaceConfirmation => __ResourceManager.ReadString("ManualConfigurationDlg_SerialNumberSafeUnitTypeReplaceConfirmation");

        public static string ManualConfigurationDlg_SerialNumberNotSafeUnitTypeReplaceConfirmation => __ResourceManager.ReadString("ManualConfigurationDlg_SerialNumberNotSafeUnitTypeReplaceConfirmation");

        public static string ManualConfigurationDlg_UnknownUnitTypeErrorMessage => __ResourceManager.ReadString("ManualConfigurationDlg_UnknownUnitTypeErrorMessage");

        public static string UnitSerialNumberCaption => __ResourceManager.ReadString("UnitSerialNumberCaption");

        public static string UnitSerialNumberVerifyCommandCaption => __ResourceManager.ReadString("UnitSerialNumberVerifyCommandCaption");

        public static string UnitSerialNumberVerifyCommandToolTip => __ResourceManager.ReadString("UnitSerialNumberVerifyCommandToolTip");

        public static string SwitchingTimeFunction_UseRandomFunctionCaption => __ResourceManager.ReadString("SwitchingTimeFunction_UseRandomFunctionCaption");

        public static string SwitchingTimeFunction_StdCaption => __ResourceManager.ReadString("SwitchingTimeFunction_StdCaption");

        public static string SwitchingTimeFunction_MinutesCaption => __ResourceManager.ReadString("SwitchingTimeFunction_MinutesCaption");

        public static string SwitchingTimeFunction_SecondsCaption => __ResourceManager.ReadString("SwitchingTimeFunction_SecondsCaption");

        public static string SwitchingTimeFunction_ManualFunctionCaption => __ResourceManager.ReadString("SwitchingTimeFunction_ManualFunctionCaption");

        public static string RawLockNameString => __ResourceManager.ReadString("RawLockNameString");

        public static string NullAttributeString => __ResourceManager.ReadString("NullAttributeString");

        public static string DoorModeUnspecifiedCaption => __ResourceManager.ReadString("DoorModeUnspecifiedCaption");

        public static string DoorModeRoomDoorCaption => __ResourceManager.ReadString("DoorModeRoomDoorCaption");

        public static string DoorModeAdditionalEntranceCaption => __ResourceManager.ReadString("DoorModeAdditionalEntranceCaption");

        public static string DeleteLockConfirmationText => __ResourceManager.ReadString("DeleteLockConfirmationText");

        public static string DeleteAllLocksConfirmationText => __ResourceManager.ReadString("DeleteAllLocksConfirmationText");

        public static string HistoryDisplayingFilter => __ResourceManager.ReadString("HistoryDisplayingFilter");

        public static string ErrLoadHistory => __ResourceManager.ReadString("ErrLoadHistory");

        public static string ErrLockUserLimitExceeded => __ResourceManager.ReadString("ErrLockUserLimitExceeded");

        public static string HistoryGridColumn_UserName => __ResourceManager.ReadString("HistoryGridColumn_UserName");

        public static string HistoryGridColumn_Date => __ResourceManager.ReadString("HistoryGridColumn_Date");

        public static string HistoryGridColumn_Time => __ResourceManager.ReadString("HistoryGridColumn_Time");

        public static string HistoryGridColumn_History => __ResourceManager.ReadString("HistoryGridColumn_History");

        public static string HistoryLoadButtonCaption => __ResourceManager.ReadString("HistoryLoadButtonCaption");

        public static string HistoryPasswordDialogText => __ResourceManager.ReadString("HistoryPasswordDialogText");

        public static string ReadHistoryBeforeLockProgrammingConfirmationText => __ResourceManager.ReadString("ReadHistoryBeforeLockProgrammingConfirmationText");

        public static string ReadHistoryConfirmationText => __ResourceManager.ReadString("ReadHistoryConfirmationText");

        public static string ChangeAdminCodeDialogTitle => __ResourceManager.ReadString("ChangeAdminCodeDialogTitle");

        public static string ChangeAdminCodeDlg_OldCodeCaption => __ResourceManager.ReadString("ChangeAdminCodeDlg_OldCodeCaption");

        public static string ChangeAdminCodeDlg_NewCodeCaption => __ResourceManager.ReadString("ChangeAdminCodeDlg_NewCodeCaption");

        public static string ChangeAdminCodeDlg_ConfirmNewCodeCaption => __ResourceManager.ReadString("ChangeAdminCodeDlg_ConfirmNewCodeCaption");

        public static string ChangeAdminCodeProgressDlg_Title => __ResourceManager.ReadString("ChangeAdminCodeProgressDlg_Title");

        public static string ChangeAdminCodeProgressDlg_CloseButtonCaption => __ResourceManager.ReadString("ChangeAdminCodeProgressDlg_CloseButtonCaption");

        public static string ChangeAdminCodeProgressDlg_CancelButtonCaption => __ResourceManager.ReadString("ChangeAdminCodeProgressDlg_CancelButtonCaption");

        public static string ChangeAdminCodeProgressDlg_GridColumnName => __ResourceManager.ReadString("ChangeAdminCodeProgressDlg_GridColumnName");

        public static string ChangeAdminCodeProgressDlg_GridColumnSerialNumber => __ResourceManager.ReadString("ChangeAdminCodeProgressDlg_GridColumnSerialNumber");

        public static string ChangeAdminCodeProgressDlg_GridColumnStatus => __ResourceManager.ReadString("ChangeAdminCodeProgressDlg_GridColumnStatus");

        public static string ChangeAdminCodeProgressDlg_SuccessMessage => __ResourceManager.ReadString("ChangeAdminCodeProgressDlg_SuccessMessage");

        public static string ChangeAdminCodeProgressDlg_ErrorMessage => __ResourceManager.ReadString("ChangeAdminCodeProgressDlg_ErrorMessage");

        public static string StartLockPrgDialogTitle => __ResourceManager.ReadString("StartLockPrgDialogTitle");

        public static string StartLockPrgDlg_OverwriteFingerscansCaption => __ResourceManager.ReadString("StartLockPrgDlg_OverwriteFingerscansCaption");

        public static string StartLockPrgDlg_SaveHistoryStartsFromCaption => __ResourceManager.ReadString("StartLockPrgDlg_SaveHistoryStartsFromCaption");

        public static string StartLockPrgDlg_EnterAdminCodeCaption => __ResourceManager.ReadString("StartLockPrgDlg_EnterAdminCodeCaption");

        public static string StartLockPrgDlg_EnterReadHistoryPasswordCaption => __ResourceManager.ReadString("StartLockPrgDlg_EnterReadHistoryPasswordCaption");

        public static string StartLockPrgDlg_SelectProgrammerCaption => __ResourceManager.ReadString("StartLockPrgDlg_SelectProgrammerCaption");

        public static string StartLockPrgDlg_LockNameCaption => __ResourceManager.ReadString("StartLockPrgDlg_LockNameCaption");

        public static string StartLockPrgDlg_LockNumberCaption => __ResourceManager.ReadString("StartLockPrgDlg_LockNumberCaption");

        public static string StartLockPrgDlg_LockBatchNamevalue => __ResourceManager.ReadString("StartLockPrgDlg_LockBatchNamevalue");

        public static string StartLockPrgDlg_AdapterSerialNumberStringSeparator => __ResourceManager.ReadString("StartLockPrgDlg_AdapterSerialNumberStringSeparator");

        public static string StartLockPrgDlg_AdapterCaptionTemplate => __ResourceManager.ReadString("StartLockPrgDlg_AdapterCaptionTemplate");

        public static string StartLockPrgDlg_EmptyDateString => __ResourceManager.ReadString("StartLockPrgDlg_EmptyDateString");

        public static string StartLockPrgDlg_UsePredefinedAdaptersItemText => __ResourceManager.ReadString("StartLockPrgDlg_UsePredefinedAdaptersItemText");

        public static string StartLockPrgDlg_UseTimeDelayCaption => __ResourceManager.ReadString("StartLockPrgDlg_UseTimeDelayCaption");

        public static string StartLockPrgDlg_TimeDelayDateCaption => __ResourceManager.ReadString("StartLockPrgDlg_TimeDelayDateCaption");

        public static string StartLockPrgDlg_TimeDelayHoursCaption => __ResourceManager.ReadString("StartLockPrgDlg_TimeDelayHoursCaption");

        public static string StartLockPrgDlg_TimeDelayMinutesCaption => __ResourceManager.ReadString("StartLockPrgDlg_TimeDelayMinutesCaption");

        public static string StartGuestCardProgrammingTitle => __ResourceManager.ReadString("StartGuestCardProgrammingTitle");

        public static string DialogCommandCancelCaption => __ResourceManager.ReadString("DialogCommandCancelCaption");

        public static string DialogCommandApplyChanges => __ResourceManager.ReadString("DialogCommandApplyChanges");

        public static string DialogCommandStartLockPrgCaption => __ResourceManager.ReadString("DialogCommandStartLockPrgCaption");

        public static string DialogCommandOKCaption => __ResourceManager.ReadString("DialogCommandOKCaption");

        public static string LockDataTransmissionProgressDialogTitle => __ResourceManager.ReadString("LockDataTransmissionProgressDialogTitle");

        public static string TransmissionProgressDialog_VerificationStatusDetailsCaption => __ResourceManager.ReadString("TransmissionProgressDialog_VerificationStatusDetailsCaption");

        public static string TransmissionProgressDialog_TransmissionStatusDetailsCaption => __ResourceManager.ReadString("TransmissionProgressDialog_TransmissionStatusDetailsCaption");

        public static string TransmissionProgressDialog_UnitsProgressBarCaption => __ResourceManager.ReadString("TransmissionProgressDialog_UnitsProgressBarCaption");

        public static string TransmissionProgressDialog_ChannelsProgressBarCaption => __ResourceManager.ReadString("TransmissionProgressDialog_ChannelsProgressBarCaption");

        public static string TransmissionProgressDialog_DataVerificationFailedConfirmation => __ResourceManager.ReadString("TransmissionProgressDialog_DataVerificationFailedConfirmation");

        public static string TransmissionProgressDialog_WrongSerialNumberMessage => __ResourceManager.ReadString("TransmissionProgressDialog_WrongSerialNumberMessage");

        public static string TransmissionProgressDialog_TimeDelayCaption => __ResourceManager.ReadString("TransmissionProgressDialog_TimeDelayCaption");

        public static string TransmissionProgressDialog_UnitWasSkippedDueToVerErrorMessage => __ResourceManager.ReadString("TransmissionProgressDialog_UnitWasSkippedDueToVerErrorMessage");

        public static string TransmissionProgressDialog_WrongAdminCodeForTransmissionMessage => __ResourceManager.ReadString("TransmissionProgressDialog_WrongAdminCodeForTransmissionMessage");

        public static string TransmissionProgressDialog_VerificationPassedMessage => __ResourceManager.ReadString("TransmissionProgressDialog_VerificationPassedMessage");

        public static string TransmissionProgressDialog_CancelTransmissionConfirmation => __ResourceManager.ReadString("TransmissionProgressDialog_CancelTransmissionConfirmation");

        public static string TransmissionProgressDialog_StageCaption_Initialization => __ResourceManager.ReadString("TransmissionProgressDialog_StageCaption_Initialization");

        public static string TransmissionProgressDialog_StageCaption_DataVerification => __ResourceManager.ReadString("TransmissionProgressDialog_StageCaption_DataVerification");

        public static string TransmissionProgressDialog_StageCaption_DataTransmission => __ResourceManager.ReadString("TransmissionProgressDialog_StageCaption_DataTransmission");

        public static string TransmissionProgressDialog_StageCaption_Finished => __ResourceManager.ReadString("TransmissionProgressDialog_StageCaption_Finished");

        public static string TransmissionProgressDialog_StageCaption_Canceled => __ResourceManager.ReadString("TransmissionProgressDialog_StageCaption_Canceled");

        public static string TransmissionProgressDialog_StageCaption_Failed => __ResourceManager.ReadString("TransmissionProgressDialog_StageCaption_Failed");

        public static string TransmissionProgressDialog_EnterNewAdminCodeTitle => __ResourceManager.ReadString("TransmissionProgressDialog_EnterNewAdminCodeTitle");

        public static string TransmissionProgressDialog_DataTransmissionCompletedMessage => __ResourceManager.ReadString("TransmissionProgressDialog_DataTransmissionCompletedMessage");

        public static string TransmissionProgressDialog_RequestNewAdminCodeMessage => __ResourceManager.ReadString("TransmissionProgressDialog_RequestNewAdminCodeMessage");

        public static string TransmissionProgressDialog_RSSIBoundTitle => __ResourceManager.ReadString("TransmissionProgressDialog_RSSIBoundTitle");

        public static string TransmissionProgressDialog_LQIBoundTitle => __ResourceManager.ReadString("TransmissionProgressDialog_LQIBoundTitle");

        public static string TransmissionProgressDialog_TransmissionIndicators_ValueAxisTitle => __ResourceManager.ReadString("TransmissionProgressDialog_TransmissionIndicators_ValueAxisTitle");

        public static string TransmissionProgressDialog_TransmissionIndicators_TimeAxisTitle => __ResourceManager.ReadString("TransmissionProgressDialog_TransmissionIndicators_TimeAxisTitle");

        public static string TransmissionProgressDialog_TransmissionIndicators_RSSITitle => __ResourceManager.ReadString("TransmissionProgressDialog_TransmissionIndicators_RSSITitle");

        public static string TransmissionProgressDialog_TransmissionIndicators_LQITitle => __ResourceManager.ReadString("TransmissionProgressDialog_TransmissionIndicators_LQITitle");

        public static string TransmissionProgressDialog_TransmissionIndicators_ShowRSSICaption => __ResourceManager.ReadString("TransmissionProgressDialog_TransmissionIndicators_ShowRSSICaption");

        public static string TransmissionProgressDialog_TransmissionIndicators_ShowLQICaption => __ResourceManager.ReadString("TransmissionProgressDialog_TransmissionIndicators_ShowLQICaption");

        public static string TransmissionProgressDialog_TransmitIndicatorsTabCaption => __ResourceManager.ReadString("TransmissionProgressDialog_TransmitIndicatorsTabCaption");

        public static string TransmissionProgressDilaog_StatusDetailsTabCaption => __ResourceManager.ReadString("TransmissionProgressDilaog_StatusDetailsTabCaption");

        public static string TransmissionProgressDilaog_ProgrammingModeDeltaCaption => __ResourceManager.ReadString("TransmissionProgressDilaog_ProgrammingModeDeltaCaption");

        public static string TransmissionProgressDilaog_ProgrammingModeFullCaption => __ResourceManager.ReadString("TransmissionProgressDilaog_ProgrammingModeFullCaption");

        public static string TransmissionProgressDilaog_CompletedStatusCaption => __ResourceManager.ReadString("TransmissionProgressDilaog_CompletedStatusCaption");

        public static string LockVerificationStatusDisplayText_Failed => __ResourceManager.ReadString("LockVerificationStatusDisplayText_Failed");

        public static string LockVerificationStatusDisplayText_NotVerified => __ResourceManager.ReadString("LockVerificationStatusDisplayText_NotVerified");

        public static string LockVerificationStatusDisplayText_Passed => __ResourceManager.ReadString("LockVerificationStatusDisplayText_Passed");

        public static string LockVerificationStatusDisplayText_WrongCode => __ResourceManager.ReadString("LockVerificationStatusDisplayText_WrongCode");

        public static string TransmissionStatusDisplayText_Wait => __ResourceManager.ReadString("TransmissionStatusDisplayText_Wait");

        public static string TransmissionStatusDisplayText_Error => __ResourceManager.ReadString("TransmissionStatusDisplayText_Error");

        public static string TransmissionStatusDisplayText_Completed => __ResourceManager.ReadString("TransmissionStatusDisplayText_Completed");

        public static string TransmissionStatusDisplayText_Skipped => __ResourceManager.ReadString("TransmissionStatusDisplayText_Skipped");

        public static string SearchUnitDialogTitle => __ResourceManager.ReadString("SearchUnitDialogTitle");

        public static string SearchUnitDialog_CancelSearchConfirmation => __ResourceManager.ReadString("SearchUnitDialog_CancelSearchConfirmation");

        public static string SearchUnitDialog_Searching => __ResourceManager.ReadString("SearchUnitDialog_Searching");

        public static string StartReadoutHistoryDialogTitle => __ResourceManager.ReadString("StartReadoutHistoryDialogTitle");

        public static string StartUnitSearchDialogTitle => __ResourceManager.ReadString("StartUnitSearchDialogTitle");

        public static string ChannelNameAttributeCaption => __ResourceManager.ReadString("ChannelNameAttributeCaption");

        public static string AdminCodeStatusAttributeCaption => __ResourceManager.ReadString("AdminCodeStatusAttributeCaption");

        public static string RSSIAttributeCaption => __ResourceManager.ReadString("RSSIAttributeCaption");

        public static string SearchUnitDialog_RefreshCoomandToolTip => __ResourceManager.ReadString("SearchUnitDialog_RefreshCoomandToolTip");

        public static string SearchUnitDialog_SearchCompltedStatusCaption => __ResourceManager.ReadString("SearchUnitDialog_SearchCompltedStatusCaption");

        public static string AutomaticLockConfiguration_LockAlreadyConfiguredConfirmation => __ResourceManager.ReadString("AutomaticLockConfiguration_LockAlreadyConfiguredConfirmation");

        public static string UnitConfigurationDialogTitle => __ResourceManager.ReadString("UnitConfigurationDialogTitle");

        public static string UnitConfigurationDlg_UnitNameCaption => __ResourceManager.ReadString("UnitConfigurationDlg_UnitNameCaption");

        public static string UnitConfigurationDlg_UnitTypeCaption => __ResourceManager.ReadString("UnitConfigurationDlg_UnitTypeCaption");

        public static string UnitConfigurationDlg_ChangeCodeButtonCaption => __ResourceManager.ReadString("UnitConfigurationDlg_ChangeCodeButtonCaption");

        public static string UnitParametersCannotBeAppliedMessage => __ResourceManager.ReadString("UnitParametersCannotBeAppliedMessage");

        public static string CheckUnitParametrsDialogTitle => __ResourceManager.ReadString("CheckUnitParametrsDialogTitle");

        public static string CheckUnitParametersDialog_UnitIsBeingSearchedMessage => __ResourceManager.ReadString("CheckUnitParametersDialog_UnitIsBeingSearchedMessage");

        public static string CheckUnitParametersDialog_UnitIsNotFoundMessage => __ResourceManager.ReadString("CheckUnitParametersDialog_UnitIsNotFoundMessage");

        public static string CheckUnitParametersDialog_UnitIsFoundMessage => __ResourceManager.ReadString("CheckUnitParametersDialog_UnitIsFoundMessage");

        public static string ChangeLockAdminCode_OldCodeError => __ResourceManager.ReadString("ChangeLockAdminCode_OldCodeError");

        public static string ChangeLockAdminCode_UnitTypeError => __ResourceManager.ReadString("ChangeLockAdminCode_UnitTypeError");

        public static string ChangeLockAdminCode_SuccessMessage => __ResourceManager.ReadString("ChangeLockAdminCode_SuccessMessage");

        public static string ChangeLockAdminCode_ChangeButtonCaption => __ResourceManager.ReadString("ChangeLockAdminCode_ChangeButtonCaption");

        public static string GuestCardsView_ProgramByDefaultCaption => __ResourceManager.ReadString("GuestCardsView_ProgramByDefaultCaption");

        public static string GuestCardsView_ProgramCaption => __ResourceManager.ReadString("GuestCardsView_ProgramCaption");

        public static string GuestCardsView_VisitorsGroupsGroupCaption => __ResourceManager.ReadString("GuestCardsView_VisitorsGroupsGroupCaption");

        public static string GuestCardsView_VisitorsGroupNumberLabel => __ResourceManager.ReadString("GuestCardsView_VisitorsGroupNumberLabel");

        public static string GuestCardsView_VisitorsGroupNoteLabel => __ResourceManager.ReadString("GuestCardsView_VisitorsGroupNoteLabel");

        public static string GuestCardsView_RemoveGroupCommandCaption => __ResourceManager.ReadString("GuestCardsView_RemoveGroupCommandCaption");

        public static string GuestCardsView_AddGroupCommandCaption => __ResourceManager.ReadString("GuestCardsView_AddGroupCommandCaption");

        public static string GuestCardsView_AccessTimeGroupCaption => __ResourceManager.ReadString("GuestCardsView_AccessTimeGroupCaption");

        public static string GuestCardsView_AccessTimeStartLabel => __ResourceManager.ReadString("GuestCardsView_AccessTimeStartLabel");

        public static string GuestCardsView_AccessTimeEndLabel => __ResourceManager.ReadString("GuestCardsView_AccessTimeEndLabel");

        public static string GuestCardsView_ProgramCardsCommandCaption => __ResourceManager.ReadString("GuestCardsView_ProgramCardsCommandCaption");

        public static string GuestCardsView_AccessPeriodGroupCaption => __ResourceManager.ReadString("GuestCardsView_AccessPeriodGroupCaption");

        public static string GuestCardsView_SelectLocksByNameLabel => __ResourceManager.ReadString("GuestCardsView_SelectLocksByNameLabel");

        public static string GuestCardsView_SelectLocksCommandCaption => __ResourceManager.ReadString("GuestCardsView_SelectLocksCommandCaption");

        public static string GuestCardsView_ClearLocksSelectionCommandCaption => __ResourceManager.ReadString("GuestCardsView_ClearLocksSelectionCommandCaption");

        public static string GuestCardsView_ProgramByDefaultColumnFilter_All => __ResourceManager.ReadString("GuestCardsView_ProgramByDefaultColumnFilter_All");

        public static string GuestCardsView_ProgramByDefaultColumnFilter_Program => __ResourceManager.ReadString("GuestCardsView_ProgramByDefaultColumnFilter_Program");

        public static string GuestCardsView_ProgramByDefaultColumnFilter_DontProgram => __ResourceManager.ReadString("GuestCardsView_ProgramByDefaultColumnFilter_DontProgram");

        public static string GuestCardsView_ProgramColumnFilter_All => __ResourceManager.ReadString("GuestCardsView_ProgramColumnFilter_All");

        public static string GuestCardsView_ProgramColumnFilter_Program => __ResourceManager.ReadString("GuestCardsView_ProgramColumnFilter_Program");

        public static string GuestCardsView_ProgramColumnFilter_DontProgram => __ResourceManager.ReadString("GuestCardsView_ProgramColumnFilter_DontProgram");

        public static string GuestCardsView_InGroupColumnFilter_All => __ResourceManager.ReadString("GuestCardsView_InGroupColumnFilter_All");

        public static string GuestCardsView_InGroupColumnFilter_Included => __ResourceManager.ReadString("GuestCardsView_InGroupColumnFilter_Included");

        public static string GuestCardsView_InGroupColumnFilter_NotIncluded => __ResourceManager.ReadString("GuestCardsView_InGroupColumnFilter_NotIncluded");

        public static string GuestCardsView_ProgrammingIsCompletedMessage => __ResourceManager.ReadString("GuestCardsView_ProgrammingIsCompletedMessage");

        public static string GuestCardsView_CreateGroupBeforeProgrammingConfirmation => __ResourceManager.ReadString("GuestCardsView_CreateGroupBeforeProgrammingConfirmation");

        public static string GuestCardsView_CardProgrammingMessage => __ResourceManager.ReadString("GuestCardsView_CardProgrammingMessage");

        public static string GuestCardsView_CreateNewVisitorsGroupConfirmation => __ResourceManager.ReadString("GuestCardsView_CreateNewVisitorsGroupConfirmation");

        public static string GuestCardsView_DeleteVisitorsGroupConfirmation => __ResourceManager.ReadString("GuestCardsView_DeleteVisitorsGroupConfirmation");

        public static string DataTransmission_AdapterIsNotAvailable => __ResourceManager.ReadString("DataTransmission_AdapterIsNotAvailable");

        public static string CsvPrintMenuItemCaption => __ResourceManager.ReadString("CsvPrintMenuItemCaption");

        public static string CsvPrintSuccessMessage => __ResourceManager.ReadString("CsvPrintSuccessMessage");

        public static string CsvPrintDataFileName => __ResourceManager.ReadString("CsvPrintDataFileName");

        public static string ImportLocksFromAnotherClientMenuCaption => __ResourceManager.ReadString("ImportLocksFromAnotherClientMenuCaption");

        public static string ErrImportLocksDataAnotherClient => __ResourceManager.ReadString("ErrImportLocksDataAnotherClient");

        public static string BlankLockName => __ResourceManager.ReadString("BlankLockName");

        public static string BlankSerialNumberName => __ResourceManager.ReadString("BlankSerialNumberName");

        public static string SafeUnitCreationError => __ResourceManager.ReadString("SafeUnitCreationError");

        public static string GuestCardsProgrammingError => __ResourceManager.ReadString("GuestCardsProgrammingError");

        public static string LocksList_VirtualUsersCountError => __ResourceManager.ReadString("LocksList_VirtualUsersCountError");

        public static string LockEdit_VirtualUsersCountError => __ResourceManager.ReadString("LockEdit_VirtualUsersCountError");

        public static string LockEdit_VirtualUsersNicknameError => __ResourceManager.ReadString("LockEdit_VirtualUsersNicknameError");

        public static string LocksImport_UsersAdjustmentConfirmation => __ResourceManager.ReadString("LocksImport_UsersAdjustmentConfirmation");

        public static string ScanQrCode_Caption => __ResourceManager.ReadString("ScanQrCode_Caption");

        public static string NoWebCamera_Error => __ResourceManager.ReadString("NoWebCamera_Error");

        public static string DeltaCounterExceedOneLockConfirmation => __ResourceManager.ReadString("DeltaCounterExceedOneLockConfirmation");

        public static string DeltaCounterExceedManyLocksConfirmation => __ResourceManager.ReadString("DeltaCounterExceedManyLocksConfirmation");

        public static string WrongScanUnitTypeMessage => __ResourceManager.ReadString("WrongScanUnitTypeMessage");

        public static string LocksPagerCaption => __ResourceManager.ReadString("LocksPagerCaption");

        private static class __ResourceManager
        {
            private static readonly string _applicationDirectory;

            private static XDocument _defaultLangDoc;
            private static XElement _defaultLangDocRoot;
            private static string _defaultCultureName;
            private static string _defaultCultureResFile;

            private static XDocument _currentLangDoc;
            private static XElement _currentLangDocRoot;
            private static string _currentCultureName;
            private static string _currentCultureResFile;

            private const string ResourceFileName = "LocksViewStrings";
            private const string ResourceRelativeFolder = @"LocalizationFiles\UI";

            private const string RootElement = "Strings";
            private const string ItemTextAttribute = "Text";
            private const string ValueElementName = "Value";
            private const string DefaultCultureAttribute = "DefaultCulture";

            private const string ReadItemError = "Error while reading the item '{0}'";
            private const string ReadFileError = "Error while reading the file '{0}'";

            static __ResourceManager()
            {
                _applicationDirectory = AppDomain
                    .CurrentDomain
                    .GetAssemblies()
                    .Where(assembly => !assembly.IsDynamic && !(assembly is AssemblyBuilder) && assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder" && assembly.CodeBase.EndsWith(".exe"))
                    .Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath))
                    .FirstOrDefault();

                Initialize();
            }

            private static void Initialize()
            {
                try
                {
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, $"{ResourceFileName}.xml");
                    _defaultLangDoc = XDocument.Load(_defaultCultureResFile);
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);
                    _currentCultureName = CultureInfo.CurrentUICulture.Name;

                    if (string.Compare(_currentCultureName, _defaultCultureName, true) == 0)
                    {
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else
                    {
                        _currentCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, $"{ResourceFileName}.{_currentCultureName}.xml");
                    }

                    _currentLangDoc = null;
                    _currentLangDocRoot = null;
                    if (File.Exists(_currentCultureResFile))
                    {
                        try
                        {
                            _currentLangDoc = XDocument.Parse(File.ReadAllText(_currentCultureResFile));
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (Exception)
                {
                    _defaultLangDoc = null;
                }
            }

            public static string ReadString(string itemName)
            {
                try
                {
                    string error;
                    string postfix;

                    XElement itemElement = ReadItem(itemName, out error, out postfix);

                    if (error != null)
                    {
                        return error;
                    }

                    string result = (string)itemElement.Attribute(ItemTextAttribute);

                    if (postfix != null)
                    {
                        result = result + " " + postfix;
                    }

                    return result;
                }
                catch (Exception)
                {
                    return string.Format(ReadItemError, itemName);
                }
            }

            public static string[] ReadStrings(string itemName)
            {
                try
                {
                    string error;
                    string postfix;

                    XElement itemElement = ReadItem(itemName, out error, out postfix);

                    if (error != null)
                    {
                        return new[] { error };
                    }

                    string[] result = itemElement.Elements(ValueElementName).Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();

                    if (postfix != null)
                    {
                        for (int i = 0; i < result.Length; i++)
                        {
                            result[i] = result[i] + " " + postfix;
                        }
                    }

                    return result;
                }
                catch (Exception)
                {
                    return new[] { string.Format(ReadItemError, itemName) };
                }
            }

            private static XElement ReadItem(string itemName, out string error, out string postfix)
            {
                if (_currentCultureName != CultureInfo.CurrentUICulture.Name)
                {
                    Initialize();
                }

                error = null;
                postfix = null;

                if (_defaultLangDocRoot == null)
                {
                    error = string.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }

                if (_currentLangDocRoot == null || _currentLangDocRoot.Element(itemName) == null)
                {
                    return _defaultLangDocRoot.Element(itemName);
                }

                return _currentLangDocRoot.Element(itemName);
            }
        }
    }

}
