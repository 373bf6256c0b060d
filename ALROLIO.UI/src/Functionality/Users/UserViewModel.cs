/*
 * Presents one User entity to the editing view and writes every edit straight through to it or to
 * its UserDetail. Most setters skip equal values, raise a change notification for the property and
 * for any formatted companion, and set HasChanges. The paired properties for slots 1 and 2 can
 * also be reached through methods that take an index of 0 or 1. The public Raise methods let
 * callers that have changed User by other means refresh the bindings. DeleteCode must be set
 * before the numeric code is cleared, and NickNameGenerator must be set before FirstName or
 * LastName change.
 */
using System;
using System.Linq;
using ALROLIO.Dal.Entities;
using ALROLIO.HW.Data;
using ALROLIO.UI.Functionality.Common.Keys;
using ALROLIO.Common;
using ALROLIO.Dal.Helpers;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.Users
{
    public class UserViewModel : NotificationObject
    {
        /// <summary>
        /// Backing field for HasChanges. Within this class it is only ever set back to false by the
        /// constructor, so clearing it after a save is left to callers through the public setter.
        /// </summary>
        bool _hasChanges = false;
        /// <summary>
        /// Mask character repeated by HiddenCode, one per character of the numeric code.
        /// </summary>
        const char DefaultPasswordChar = '●';
        /// <summary>
        /// The cut-mode flags and IsAllocationValid live only in this object. They are never
        /// written to User, and changing them leaves HasChanges untouched.
        /// </summary>
        bool _isTransponderInCutMode;
        bool _isEKeyInCutMode;
        bool _isRemoteKeyInCutMode;
        bool _isAllocationValid;
        bool _isSmartDeviceInCutMode;

        public UserViewModel(User user)
        {
            // Every property reads from User, so a null entity is rejected here rather than
            // failing on the first binding.
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            User = user;
            // The field is already false, so this raises no notification and only makes the
            // starting state explicit.
            HasChanges = false;
        }

        public User User { get; private set; }
        public UserNickNameGenerator NickNameGenerator { get; set; }

        public bool HasChanges
        {
            get { return _hasChanges; }
            set
            {
                // Notifies only on a real transition, so repeated edits do not raise HasChanges
                // again and again.
                if (_hasChanges != value)
                {
                    _hasChanges = value;
                    RaisePropertyChanged("HasChanges");
                }
            }
        }

        /// <summary>
        /// Typical setter: compare with the entity value, write through, notify, then mark dirty.
        /// An equal value leaves HasChanges unchanged.
        /// </summary>
        public int UserId
        {
            get { return User.UserId; }
            set
            {
                if (User.UserId != value)
                {
                    User.UserId = value;
                    RaisePropertyChanged("UserId");
                    HasChanges = true;
                }
            }
        }

        public string NickName
        {
            get { return User.NickName; }
            set
            {
                if (User.NickName != value)
                {
                    User.NickName = value;
                    RaisePropertyChanged("NickName");
                    HasChanges = true;
                }
            }
        }

        public Timer Timer
        {
            get
            {
                // A null timer on the entity is shown as the Timer.Empty sentinel, so bindings
                // never see null.
                return User.Timer == null ? Timer.Empty : User.Timer;
            }
            set
            {
                if (User.Timer != value)
                {
                    // The mapping is reversed on write: assigning the Timer.Empty instance stores
                    // null on the entity, and any other value is stored as given.
                    User.Timer = ReferenceEquals(value, Timer.Empty) ? null : value;
                    RaisePropertyChanged("Timer");
                    HasChanges = true;
                }
            }
        }

        public AccessRight AccessRight
        {
            get { return User.AccessRight; }
            set
            {
                if (User.AccessRight != value)
                {
                    User.AccessRight = value;
                    RaisePropertyChanged("AccessRight");
                    HasChanges = true;
                }
            }
        }

        public string Description
        {
            get { return User.Description; }
            set
            {
                if (User.Description != value)
                {
                    User.Description = value;
                    RaisePropertyChanged("Description");
                    HasChanges = true;
                }
            }
        }

        public string SymbolCode
        {
            // Read-only view of the entity's OpeningCode. It changes only when NumberCode or
            // RaiseCodeChanged re-announces it.
            get { return User.OpeningCode; }
        }

        public string NumberCode
        {
            get { return User.NumOpeningCode; }
            set
            {
                // Returning early on an equal value keeps HasChanges from being set by a no-op
                // assignment.
                if (User.NumOpeningCode == value)
                    return;

                // Clearing the code (null or empty) first asks DeleteCode with the entity. If it
                // returns false, the edit is dropped and nothing is stored or raised. DeleteCode
                // must be assigned, or invoking it throws.
                if (string.IsNullOrEmpty(value) && !DeleteCode(User))
                    return;

                User.NumOpeningCode = value;
                RaisePropertyChanged("NumberCode");
                // SymbolCode is announced together with NumberCode so the view re-reads
                // OpeningCode after the numeric code changes.
                RaisePropertyChanged("SymbolCode");
                HasChanges = true;
            }
        }

        public string ComboCode
        {
            // Both codes on separate lines. If either is null, string concatenation treats it as
            // empty.
            get { return User.OpeningCode + Environment.NewLine + User.NumOpeningCode; }
        }

        public string HiddenCode
        {
            // One mask character per digit. For example, "1234" becomes "●●●●", and a null code
            // gives an empty string.
            get { return NumberCode == null ? string.Empty : new string(DefaultPasswordChar, NumberCode.Length); }
        }

        /// <summary>
        /// For callers that changed the codes on User directly. It refreshes both code bindings and
        /// marks the model dirty.
        /// </summary>
        public void RaiseCodeChanged()
        {
            RaisePropertyChanged("NumberCode");
            RaisePropertyChanged("SymbolCode");
            HasChanges = true;
        }

        /// <summary>
        /// Callback consulted by the NumberCode setter when the code is cleared. A true result lets
        /// the clearing go ahead.
        /// </summary>
        public Func<User, bool> DeleteCode { get; set; }

        public string TransponderSerialNumber
        {
            get
            {
                // The type is formatted as two hex digits, followed by the dotted serial. For
                // example, type 5 with bytes 0A FF gives "#05-ID#0A.FF". With no serial number the
                // result is empty, whatever the type.
                return
                    User.TransponderSerialNumber != null
                    ? string.Format("#{0}-ID#{1}", User.TransponderType.ToString("X2"), FormatSn(User.TransponderSerialNumber))
                    : string.Empty;
            }
        }

        public void RaiseTransponderChanged()
        {
            RaisePropertyChanged("TransponderSerialNumber");
            HasChanges = true;
        }

        public bool IsTransponderInCutMode
        {
            get { return _isTransponderInCutMode; }
            set { SetProperty(ref _isTransponderInCutMode, value, "IsTransponderInCutMode"); }
        }

        public TransponderData TransponderData
        {
            get
            {
                // A new object is built on every read, so changing its properties does not reach
                // User. Assign a whole value back through the setter instead.
                return new TransponderData()
                {
                    SerialNumber = User.TransponderSerialNumber,
                    Key = User.TransponderCode,
                    Type = (byte)User.TransponderType
                };
            }
            set
            {
                // All three fields are overwritten without comparison, and HasChanges is always
                // set, even when the data is identical.
                User.TransponderSerialNumber = value.SerialNumber;
                User.TransponderCode = value.Key;
                User.TransponderType = value.Type;
                RaiseTransponderChanged();
            }
        }

        public string EKeySerialNumber
        {
            get { return FormatSn(User.EKeySerialNumber); }
        }

        public void RaiseEKeyChanged()
        {
            RaisePropertyChanged("EKeySerialNumber");
            HasChanges = true;
        }

        public bool IsEKeyInCutMode
        {
            get { return _isEKeyInCutMode; }
            set { SetProperty(ref _isEKeyInCutMode, value, "IsEKeyInCutMode"); }
        }

        public EKeyData EKeyData
        {
            get
            {
                // Built fresh on each read, like TransponderData. Edits reach User only through
                // the setter.
                return new EKeyData()
                {
                    SerialNumber = User.EKeySerialNumber,
                    Key = User.EKeyCode
                };
            }
            set
            {
                // Serial and key are both replaced, and RaiseEKeyChanged always marks the model
                // dirty.
                User.EKeySerialNumber = value.SerialNumber;
                User.EKeyCode = value.Key;

                RaiseEKeyChanged();
            }
        }

        public string RemoteKeySerialNumber
        {
            get { return FormatSn(User.RemoteKeySerialNumber); }
        }

        public void RaiseRemoteKeyChanged()
        {
            RaisePropertyChanged("RemoteKeySerialNumber");
            HasChanges = true;
        }

        public bool IsRemoteKeyInCutMode
        {
            get { return _isRemoteKeyInCutMode; }
            set { SetProperty(ref _isRemoteKeyInCutMode, value, "IsRemoteKeyInCutMode"); }
        }

        public bool IsAllocationValid
        {
            get { return _isAllocationValid; }
            set { SetProperty(ref _isAllocationValid, value, "IsAllocationValid"); }
        }

        public EKeyData RemoteKeyData
        {
            get
            {
                // The remote key shares the EKeyData shape: a serial number plus a key, read from
                // the remote-key fields of User.
                return new EKeyData()
                {
                    SerialNumber = User.RemoteKeySerialNumber,
                    Key = User.RemoteKeyCode
                };
            }
            set
            {
                // Overwrites both remote-key fields unconditionally and then marks the model
                // dirty.
                User.RemoteKeySerialNumber = value.SerialNumber;
                User.RemoteKeyCode = value.Key;

                RaiseRemoteKeyChanged();
            }
        }

        public string SmartDeviceSerialNumber
        {
            get { return FormatSn(User.SmartDeviceSerialNumber); }
        }

        public void RaiseSmartDeviceChanged()
        {
            RaisePropertyChanged("SmartDeviceSerialNumber");
            HasChanges = true;
        }

        public bool IsSmartDeviceInCutMode
        {
            get { return _isSmartDeviceInCutMode; }
            set { SetProperty(ref _isSmartDeviceInCutMode, value, "IsSmartDeviceInCutMode"); }
        }

        static string FormatSn(byte[] serialNumber)
        {
            // Each byte becomes two uppercase hex digits joined by dots. For example, {0x01, 0xAB,
            // 0x3C} gives "01.AB.3C". Both null and an empty array give an empty string.
            return serialNumber == null
                ? string.Empty
                : string.Join(".", serialNumber.Select(b => b.ToString("X2")));
        }

        public bool? GetIsFsPremium(int fs)
        {
            // Index 0 selects the ...1 property and index 1 the ...2 property, and any other index
            // throws ArgumentException. The other index-based Get and Set methods below use the
            // same mapping.
            switch (fs)
            {
                case 0:
                    return IsFsPremium1;
                case 1:
                    return IsFsPremium2;

                default:
                    throw new ArgumentException();
            }
        }

        public void SetIsFsPremium(int fs, bool? value)
        {
            switch (fs)
            {
                case 0:
                    IsFsPremium1 = value;
                    break;
                case 1:
                    IsFsPremium2 = value;
                    break;

                default:
                    throw new ArgumentException();
            }
        }

        public bool? IsFsPremium1
        {
            get
            {
                return User.IsFsPremium1;
            }
            set
            {
                if (User.IsFsPremium1 != value)
                {
                    User.IsFsPremium1 = value;
                    RaisePropertyChanged("IsFsPremium1");
                    // The formatted text is derived from this value, so it is announced too.
                    RaisePropertyChanged("IsFsPremium1Formatted");
                    HasChanges = true;
                }
            }
        }

        public bool? IsFsPremium2
        {
            get
            {
                return User.IsFsPremium2;
            }
            set
            {
                if (User.IsFsPremium2 != value)
                {
                    User.IsFsPremium2 = value;
                    RaisePropertyChanged("IsFsPremium2");
                    RaisePropertyChanged("IsFsPremium2Formatted");
                    HasChanges = true;
                }
            }
        }

        public string IsFsPremium1Formatted
        {
            get { return FormatIsFsPremium(IsFsPremium1); }
        }

        public string IsFsPremium2Formatted
        {
            get { return FormatIsFsPremium(IsFsPremium2); }
        }

        string FormatIsFsPremium(bool? isFsPremium)
        {
            // null gives an empty string, true gives "P" and false gives "S".
            if (isFsPremium == null)
                return string.Empty;

            return isFsPremium == true ? "P" : "S";
        }

        public void SetIsFsCompareSucceeded(int fs, bool? value)
        {
            switch (fs)
            {
                case 0:
                    IsFs1CompareSucceeded = value;
                    break;
                case 1:
                    IsFs2CompareSucceeded = value;
                    break;

                default:
                    throw new ArgumentException();
            }
        }

        public bool? IsFs1CompareSucceeded
        {
            get
            {
                return User.IsFs1CompareSucceeded;
            }
            set
            {
                if (User.IsFs1CompareSucceeded != value)
                {
                    User.IsFs1CompareSucceeded = value;
                    RaisePropertyChanged("IsFs1CompareSucceeded");
                    // Fs1CompareStatus is derived from this value and must be re-announced with
                    // it.
                    RaisePropertyChanged("Fs1CompareStatus");
                    HasChanges = true;
                }
            }
        }

        public string Fs1CompareStatus
        {
            get { return FormatFsCompareStatus(IsFs1CompareSucceeded); }
        }

        public bool? IsFs2CompareSucceeded
        {
            get
            {
                return User.IsFs2CompareSucceeded;
            }
            set
            {
                if (User.IsFs2CompareSucceeded != value)
                {
                    User.IsFs2CompareSucceeded = value;
                    RaisePropertyChanged("IsFs2CompareSucceeded");
                    RaisePropertyChanged("Fs2CompareStatus");
                    HasChanges = true;
                }
            }
        }

        public string Fs2CompareStatus
        {
            get { return FormatFsCompareStatus(IsFs2CompareSucceeded); }
        }

        private string FormatFsCompareStatus(bool? isFsCompareSucceeded)
        {
            // A null result maps to the localized "none" text. Otherwise it maps to the succeeded
            // or failed text.
            if (isFsCompareSucceeded == null)
                return UsersViewStrings.FSCompareStatusNone;

            return isFsCompareSucceeded.Value ? UsersViewStrings.FSCompareStatusSucceeded : UsersViewStrings.FSCompareStatusFailed;
        }

        /// <summary>
        /// The only public way to change a biocode, since the Biocode1 and Biocode2 setters are
        /// private.
        /// </summary>
        public void SetBiocode(int FS, byte[] value)
        {
            switch (FS)
            {
                case 0:
                    Biocode1 = value;
                    break;
                case 1:
                    Biocode2 = value;
                    break;
                default:
                    throw new ArgumentException();
            }
        }

        public byte[] GetBiocode(int FS)
        {
            switch (FS)
            {
                case 0:
                    return Biocode1;
                case 1:
                    return Biocode2;
                default:
                    throw new ArgumentException();
            }
        }

        public byte[] Biocode1
        {
            get { return User.Biocode1; }
            private set
            {
                // Stored without comparison, so every call notifies and sets HasChanges, even for
                // the same array.
                User.Biocode1 = value;
                RaisePropertyChanged("Biocode1");
                HasChanges = true;
            }
        }

        public byte[] Biocode2
        {
            get { return User.Biocode2; }
            private set
            {
                User.Biocode2 = value;
                RaisePropertyChanged("Biocode2");
                HasChanges = true;
            }
        }

        public string SlotNr1Formatted
        {
            get { return FormatSlotNumber(SlotNr1); }
        }

        public string SlotNr2Formatted
        {
            get { return FormatSlotNumber(SlotNr2); }
        }

        private string FormatSlotNumber(int num)
        {
            // Zero shows as blank. Other values are padded to four digits, so 7 gives "0007",
            // 12345 stays "12345", and -5 gives "-0005".
            if (num == 0)
                return string.Empty;

            return num.ToString("d4");
        }

        public int SlotNr1
        {
            get { return User.SlotNr1; }
            set
            {
                // Slot, finger type and hand setters neither compare nor set HasChanges.
                // RaiseFsChanged is the call that marks such an edit dirty.
                User.SlotNr1 = value;
                RaisePropertyChanged("SlotNr1");
                RaisePropertyChanged("SlotNr1Formatted");
            }
        }

        public int SlotNr2
        {
            get { return User.SlotNr2; }
            set
            {
                User.SlotNr2 = value;
                RaisePropertyChanged("SlotNr2");
                RaisePropertyChanged("SlotNr2Formatted");
            }
        }


        public bool SlotNumberExists(int FS)
        {
            // Zero is the "no slot" value, the same one FormatSlotNumber shows as blank.
            return GetSlotNr(FS) != 0;
        }

        public int GetSlotNr(int FS)
        {
            switch (FS)
            {
                case 0:
                    return SlotNr1;
                case 1:
                    return SlotNr2;
                default:
                    throw new ArgumentException();
            }
        }

        public void SetSlotNr(int FS, int value)
        {
            switch (FS)
            {
                case 0:
                    SlotNr1 = value;
                    break;
                case 1:
                    SlotNr2 = value;
                    break;
                default:
                    throw new ArgumentException();
            }

        }

        public FingerType FingerType1
        {
            get
            {
                // The entity stores the finger type as an int, which is cast to and from
                // FingerType with no range check.
                return (FingerType)User.FingerType1;
            }
            set
            {
                User.FingerType1 = (int)value;
                RaisePropertyChanged("FingerType1");
            }
        }

        public FingerType FingerType2
        {
            get
            {
                return (FingerType)User.FingerType2;
            }
            set
            {
                User.FingerType2 = (int)value;
                RaisePropertyChanged("FingerType2");
            }
        }

        public void SetFingerType(int FS, FingerType value)
        {
            switch (FS)
            {
                case 0:
                    FingerType1 = value;
                    break;
                case 1:
                    FingerType2 = value;
                    break;
                default:
                    throw new ArgumentException();
            }
        }

        public bool RightHand1
        {
            get
            {
                return User.RightHand1;
            }
            set
            {
                User.RightHand1 = value;
                RaisePropertyChanged("RightHand1");
            }
        }

        public bool RightHand2
        {
            get
            {
                return User.RightHand2;
            }
            set
            {
                User.RightHand2 = value;
                RaisePropertyChanged("RightHand2");
            }
        }

        public void SetRightHand(int FS, bool value)
        {
            switch (FS)
            {
                case 0:
                    RightHand1 = value;
                    break;
                case 1:
                    RightHand2 = value;
                    break;
                default:
                    throw new ArgumentException();
            }
        }

        #region Fingerprint responder or slot number edit

        public void RaiseFsChanged(int fs)
        {
            switch (fs)
            {
                case 0:
                    RaisePropertyChanged("SlotNr1Formatted");
                    RaisePropertyChanged("IsFsPremium1");
                    RaisePropertyChanged("IsFsPremium1Formatted");
                    RaisePropertyChanged("Fs1CompareStatus");
                    RaisePropertyChanged("IsFs1CompareSucceeded");
                    break;
                case 1:
                    RaisePropertyChanged("SlotNr2Formatted");
                    RaisePropertyChanged("IsFsPremium2");
                    RaisePropertyChanged("IsFsPremium2Formatted");
                    RaisePropertyChanged("Fs2CompareStatus");
                    RaisePropertyChanged("IsFs2CompareSucceeded");
                    break;
                default:
                    throw new ArgumentException();
            }            

            HasChanges = true;
        }

        #endregion

        #region User details

        public void GenerateNickName()
        {
            // FirstName and LastName call this on every change, so a missing generator makes those
            // setters throw after the name has already been stored.
            if (NickNameGenerator == null)
            {
                throw new InvalidOperationException("NickNameGenerator is not specified");
            }

            // The nick name goes through the NickName setter, so it notifies and sets HasChanges
            // only if the generated value differs.
            NickName = NickNameGenerator.GenerateNickName(FirstName, LastName);
        }

        public bool IsVirtual
        {
            get { return User.IsVirtual; }
        }

        public string FirstName
        {
            // The detail properties all dereference User.UserDetail, which must be non-null.
            get { return User.UserDetail.FirstName; }
            set
            {
                // Order matters: the name is stored and announced before the nick name is
                // regenerated from both current names.
                if (User.UserDetail.FirstName != value)
                {
                    User.UserDetail.FirstName = value;
                    RaisePropertyChanged("FirstName");
                    HasChanges = true;
                    GenerateNickName();
                }
            }
        }

        public string LastName
        {
            get { return User.UserDetail.LastName; }
            set
            {
                if (User.UserDetail.LastName != value)
                {
                    User.UserDetail.LastName = value;
                    RaisePropertyChanged("LastName");
                    HasChanges = true;
                    GenerateNickName();
                }
            }
        }

        public byte[] Photo
        {
            get { return User.UserDetail.Photo; }
            set
            {
                // For byte arrays, != compares references. A new array with the same content still
                // counts as a change.
                if (User.UserDetail.Photo != value)
                {
                    User.UserDetail.Photo = value;
                    RaisePropertyChanged("Photo");
                    HasChanges = true;
                }
            }
        }

        public DateTime? BirthDate
        {
            get { return User.UserDetail.BirthDate; }
            set
            {
                // Lifted nullable comparison: null versus a date, or two different dates, counts
                // as a change.
                if (User.UserDetail.BirthDate != value)
                {
                    User.UserDetail.BirthDate = value;
                    RaisePropertyChanged("BirthDate");
                    HasChanges = true;
                }
            }
        }

        public bool? MaleGender
        {
            get { return User.UserDetail.MaleGender; }
            set
            {
                if (User.UserDetail.MaleGender != value)
                {
                    User.UserDetail.MaleGender = value;
                    RaisePropertyChanged("MaleGender");
                    HasChanges = true;
                }
            }
        }

        public string Address
        {
            get { return User.UserDetail.Address; }
            set
            {
                if (User.UserDetail.Address != value)
                {
                    User.UserDetail.Address = value;
                    RaisePropertyChanged("Address");
                    HasChanges = true;
                }
            }
        }

        public string PhoneFirst
        {
            get { return User.UserDetail.PhoneFirst; }
            set
            {
                if (User.UserDetail.PhoneFirst != value)
                {
                    User.UserDetail.PhoneFirst = value;
                    RaisePropertyChanged("PhoneFirst");
                    HasChanges = true;
                }
            }
        }

        public string PhoneSecond
        {
            get { return User.UserDetail.PhoneSecond; }
            set
            {
                if (User.UserDetail.PhoneSecond != value)
                {
                    User.UserDetail.PhoneSecond = value;
                    RaisePropertyChanged("PhoneSecond");
                    HasChanges = true;
                }
            }
        }

        public string Email
        {
            get { return User.UserDetail.Email; }
            set
            {
                if (User.UserDetail.Email != value)
                {
                    User.UserDetail.Email = value;
                    RaisePropertyChanged("Email");
                    HasChanges = true;
                }
            }
        }

        public string Salutation
        {
            get { return User.UserDetail.Salutation; }
            set
            {
                if (User.UserDetail.Salutation != value)
                {
                    User.UserDetail.Salutation = value;
                    RaisePropertyChanged("Salutation");
                    HasChanges = true;
                }
            }
        }

        public string Detail1
        {
            get { return User.UserDetail.Detail1; }
            set
            {
                if (User.UserDetail.Detail1 != value)
                {
                    User.UserDetail.Detail1 = value;
                    RaisePropertyChanged("Detail1");
                    HasChanges = true;
                }
            }
        }

        public string Detail2
        {
            get { return User.UserDetail.Detail2; }
            set
            {
                if (User.UserDetail.Detail2 != value)
                {
                    User.UserDetail.Detail2 = value;
                    RaisePropertyChanged("Detail2");
                    HasChanges = true;
                }
            }
        }

        public string Detail3
        {
            get { return User.UserDetail.Detail3; }
            set
            {
                if (User.UserDetail.Detail3 != value)
                {
                    User.UserDetail.Detail3 = value;
                    RaisePropertyChanged("Detail3");
                    HasChanges = true;
                }
            }
        }

        public string Detail4
        {
            get { return User.UserDetail.Detail4; }
            set
            {
                if (User.UserDetail.Detail4 != value)
                {
                    User.UserDetail.Detail4 = value;
                    RaisePropertyChanged("Detail4");
                    HasChanges = true;
                }
            }
        }

        public string Detail5
        {
            get { return User.UserDetail.Detail5; }
            set
            {
                if (User.UserDetail.Detail5 != value)
                {
                    User.UserDetail.Detail5 = value;
                    RaisePropertyChanged("Detail5");
                    HasChanges = true;
                }
            }
        }

        public string Detail6
        {
            get { return User.UserDetail.Detail6; }
            set
            {
                if (User.UserDetail.Detail6 != value)
                {
                    User.UserDetail.Detail6 = value;
                    RaisePropertyChanged("Detail6");
                    HasChanges = true;
                }
            }
        }

        #endregion
    }
}
