/*
 * Entity for a user with access credentials: Transponder, EKey, RemoteKey and SmartDevice bytes,
 * two Biocode slots, an opening code, a right level, an optional Timer and a linked UserDetail.
 * Its IUser members are explicit and turn each null byte array into an empty array, so interface
 * callers never get null for those. First and last names live on UserDetail, and writing them
 * through IUser throws when there is no detail. OpeningCode is the stored form; NumOpeningCode is
 * a cached converted form, and each write to OpeningCode clears that cache.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ALROLIO.HW;
using ALROLIO.HW.Interfaces;
using ALROLIO.Common;
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Helpers;

namespace ALROLIO.Dal.Entities
{
    public class User : OrderedEntity<User>, IUser
    {
        /// <summary>
        /// One empty array per user, returned in place of null byte arrays by the IUser members.
        /// </summary>
        readonly byte[] _emptyBytes = new byte[0];

        /// <summary>
        /// _numOpeningCode caches the converted form of _openingCode and stays valid only until
        /// OpeningCode is set again.
        /// </summary>
        string _openingCode;
        string _numOpeningCode;
        UserDetail _userDetail;

        int IUser.UserId
        {
            get
            {
                return this.UserId;
            }
        }

        HW.Interfaces.ITimer IUser.Timer
        {
            get
            {
                return this.Timer;
            }
        }

        /// <summary>
        /// Reads give an empty string when there is no UserDetail; writes in that case throw
        /// InvalidOperationException, because there is nowhere to store the name.
        /// </summary>
        string IUser.FirstName
        {
            get
            {
                return (this.UserDetail != null) ? this.UserDetail.FirstName : string.Empty;
            }

            set
            {
                if (this.UserDetail == null)
                {
                    throw new InvalidOperationException("Cannot assign property");
                }
                    
                this.UserDetail.FirstName = value;
            }
        }

        string IUser.LastName
        {
            get
            {
                return (this.UserDetail != null) ? this.UserDetail.LastName : string.Empty;
            }
            set
            {
                if (this.UserDetail == null)
                {
                    throw new InvalidOperationException("Cannot assign property");
                }
                this.UserDetail.LastName = value;
            }
        }

        int IUser.TransponderType
        {
            get
            {
                return TransponderType;
            }
        }

        /// <summary>
        /// A stored null shows as an empty list here, and the same holds for every byte-array IUser
        /// member below.
        /// </summary>
        IList<byte> IUser.TransponderSerialNumber
        {
            get
            {
                return TransponderSerialNumber ?? _emptyBytes;
            }
        }

        IList<byte> IUser.TransponderCode
        {
            get
            {
                return TransponderCode ?? _emptyBytes;
            }
        }

        IList<byte> IUser.EKeySerialNumber
        {
            get
            {
                return EKeySerialNumber ?? _emptyBytes;
            }
        }

        IList<byte> IUser.EKeyCode
        {
            get
            {
                return EKeyCode ?? _emptyBytes;
            }
        }

        IList<byte> IUser.RemoteKeySerialNumber
        {
            get
            {
                return RemoteKeySerialNumber ?? _emptyBytes;
            }
        }

        IList<byte> IUser.RemoteKeyCode
        {
            get
            {
                return RemoteKeyCode ?? _emptyBytes;
            }
        }

        IList<byte> IUser.SmartDeviceSerialNumber
        {
            get
            {
                return SmartDeviceSerialNumber ?? _emptyBytes;
            }
        }

        IList<byte> IUser.SmartDeviceCode
        {
            get
            {
                return SmartDeviceCode ?? _emptyBytes;
            }
        }

        bool? IUser.IsFsPremium1
        {
            get
            {
                return IsFsPremium1;
            }
        }

        bool? IUser.IsFsPremium2
        {
            get
            {
                return IsFsPremium2;
            }
        }

        IList<byte> IUser.Biocode1
        {
            get
            {
                return Biocode1 ?? _emptyBytes;
            }
        }

        IList<byte> IUser.Biocode2
        {
            get
            {
                return Biocode2 ?? _emptyBytes;
            }
        }

        int IUser.SlotNr1
        {
            get
            {
                return SlotNr1;
            }
        }

        int IUser.SlotNr2
        {
            get
            {
                return SlotNr2;
            }
        }

        int IUser.FingerType1
        {
            get
            {
                return FingerType1;
            }
        }

        int IUser.FingerType2
        {
            get
            {
                return FingerType2;
            }
        }

        bool IUser.RightHand1
        {
            get
            {
                return RightHand1;
            }
        }

        bool IUser.RightHand2
        {
            get
            {
                return RightHand2;
            }
        }

        int IUser.Right
        {
            get
            {
                return Right;
            }
        }

        string IUser.OpeningCode
        {
            get
            {
                return OpeningCode;
            }
        }

        public int UserId { get; set; }
        
        [StringLength(50)]
        public string Name { get; set; }
        
        /// <summary>
        /// Required, and limited to six to eight characters.
        /// </summary>
        [StringLength(8,MinimumLength=6)]
        [Required]
        public string NickName { get; set; }
        
        public int Right { get; set; }
        
        [StringLength(100)]
        public string Description { get; set; }

        /// <summary>
        /// Setting this clears the cache, so NumOpeningCode is computed again on its next read.
        /// </summary>
        [StringLength(50)]
        public string OpeningCode
        {
            get
            {
                return _openingCode;
            }
            set
            {
                _openingCode = value;
                _numOpeningCode = null;
            }
        }

        /// <summary>
        /// A read converts OpeningCode with OpeningCodeConverter and keeps the result for later
        /// reads.
        /// </summary>
        [NotMapped]
        public string NumOpeningCode
        {
            get
            {
                return _numOpeningCode ?? (_numOpeningCode = OpeningCodeConverter.SymbolsToNumbers(OpeningCode));
            }
            set
            {
                // Input made only of digits is converted to symbols before it is stored; anything
                // else, including null, is stored as given. An empty string counts as digits only,
                // because All returns true when there are no characters.
                bool isNumeric = value != null && value.All(c => Char.IsDigit(c));
                OpeningCode = isNumeric ? OpeningCodeConverter.NumbersToSymbols(value) : value;
            }
        }

        public int TransponderType { get; set; }
        public byte[] TransponderSerialNumber { get; set; }
        public byte[] TransponderCode { get; set; }
        public byte[] EKeySerialNumber { get; set; }
        public byte[] EKeyCode { get; set; }
        
        public byte[] RemoteKeySerialNumber { get; set; }
        public byte[] RemoteKeyCode { get; set; }
        
        /// <summary>
        /// RemoteKeyLockId and SmartDeviceKey have no IUser counterpart.
        /// </summary>
        public int? RemoteKeyLockId { get; set; }
        
        public byte[] SmartDeviceSerialNumber { get; set; }
        public byte[] SmartDeviceCode { get; set; }
        public string SmartDeviceKey { get; set; }

        /// <summary>
        /// Two parallel slot sets. Each has a biocode, a premium flag, a slot number, a hand flag,
        /// a finger type and a compare result; all of these except the IsFs...CompareSucceeded
        /// flags are exposed through IUser.
        /// </summary>
        public byte[] Biocode1 { get; set; }
        public bool? IsFsPremium1 { get; set; }
        public int SlotNr1 { get; set; }
        public bool RightHand1 { get; set; }
        public int FingerType1 { get; set; }
        public bool? IsFs1CompareSucceeded { get; set; }

        public byte[] Biocode2 { get; set; }
        public bool? IsFsPremium2 { get; set; }
        public int SlotNr2 { get; set; }
        public bool RightHand2 { get; set; }
        public int FingerType2 { get; set; }
        public bool? IsFs2CompareSucceeded { get; set; }

        /// <summary>
        /// Foreign key for Timer; null means no timer is assigned.
        /// </summary>
        [ForeignKey("Timer")]
        public virtual int? TimerId { get; set; }
        public virtual Timer Timer { get; set; }

        [ForeignKey("UserDetail")]
        public virtual int? UserDetailId { get; set; }
        /// <summary>
        /// Setting a detail also points its User back at this user, so both sides stay linked;
        /// assigning null removes only this side of the link.
        /// </summary>
        public virtual UserDetail UserDetail
        {
            get
            {
                return _userDetail;
            }

            set
            {
                _userDetail = value;
                if (_userDetail != null)
                    _userDetail.User = this;
            }
        }

        public virtual IList<UserGroup> UserGroups { get; set; }

        /// <summary>
        /// Not mapped; it casts Right to and from the AccessRight enum, so Right holds the stored
        /// number.
        /// </summary>
        [NotMapped]
        public AccessRight AccessRight 
        {
            get
            {
                return (AccessRight)this.Right;
            }
            set
            {
                this.Right = (int)value;
            }
        }

        /// <summary>
        /// First and last names joined by one space, or an empty string when there is no
        /// UserDetail. If a detail exists but both names are null, the result is a single space,
        /// because C# string concatenation treats null as empty.
        /// </summary>
        [NotMapped]
        public string DisplayName
        {
            get 
            {
                return (this.UserDetail != null) ? this.UserDetail.FirstName + " " + this.UserDetail.LastName : string.Empty;
            }
        }

        /// <summary>
        /// VirtualUserHelper decides this on each read.
        /// </summary>
        [NotMapped]
        public bool IsVirtual
        {
            get
            {
                return VirtualUserHelper.IsUserVirtual(this);
            }
        }

        /// <summary>
        /// Protected; it starts with an empty UserGroups list, so a new user has a collection to
        /// add to.
        /// </summary>
        protected User()
        {
            UserGroups = new List<UserGroup>();
        }
    }
}
