using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.Dal.Entities
{
    /// <summary>
    /// User to group relation merge type
    /// </summary>
    [Flags]
    public enum UserToGroupRelationTypes
    {
        /// <summary>
        /// None type
        /// </summary>
        None = 0,
        /// <summary>
        /// By Pin
        /// </summary>
        Code = 1,
        /// <summary>
        /// By first bio sens
        /// </summary>
        Finger1 = 1 << 1,
        /// <summary>
        /// By second bio sens
        /// </summary>
        Finger2 = 1 << 2,
        /// <summary>
        /// By transponder
        /// </summary>
        Transponder = 1 << 3,
        /// <summary>
        /// By ekey
        /// </summary>
        EKey = 1 << 4,
        /// <summary>
        /// By IOS|Android
        /// </summary>
        SmartDevice = 1 << 5,
        /// <summary>
        /// By remote control
        /// </summary>
        RemoteKey = 1 << 6,
        /// <summary>
        /// Access modes of the user bound data that the previous release wrote in the ';' format,
        /// read back by the delta programming; the lock has no credential flag for them.
        /// </summary>
        NotPermitted = None,
        DeadSwitch = 1 << 7,
        PermanentDoorRelease = 1 << 8,
        ReleaseSwitch = 1 << 9,
        PermantDoorReleaseAndValveSwitching = 1 << 10,
        PermanentAccess = 1 << 11,
        /// <summary>
        /// Owner of the group (RelationsEditControl's owner/admin rule)
        /// </summary>
        IsOwner = 1 << 12,
        /// <summary>
        /// Administrator of the group; implies IsOwner
        /// </summary>
        IsAdmin = 1 << 13
    }

    /// <summary>
    /// Extension methods for UserToGroupRelationTypes
    /// </summary>
    public static class UserToGroupRelationTypesExtensions
    {
        /// <summary>
        /// Short names
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        public static string ToShortCaption(this UserToGroupRelationTypes types)
        {
            // Takes exactly one flag; a combined value reaches the default branch and throws, so
            // use ToShortCaptions for combinations.
            switch (types)
            {
                case UserToGroupRelationTypes.None:
                    return String.Empty;
                case UserToGroupRelationTypes.Code:
                    return UsersViewStrings.UserToGroupRelationTypesShort_Code;
                case UserToGroupRelationTypes.Finger1:
                    return UsersViewStrings.UserToGroupRelationTypesShort_Finger1;
                case UserToGroupRelationTypes.Finger2:
                    return UsersViewStrings.UserToGroupRelationTypesShort_Finger2;
                case UserToGroupRelationTypes.Transponder:
                    return UsersViewStrings.UserToGroupRelationTypesShort_Transponder;
                case UserToGroupRelationTypes.EKey:
                    return UsersViewStrings.UserToGroupRelationTypesShort_EKey;
                case UserToGroupRelationTypes.SmartDevice:
                    return UsersViewStrings.UserToGroupRelationTypesShort_SmartDevice;
                case UserToGroupRelationTypes.RemoteKey:
                    return UsersViewStrings.UserToGroupRelationTypesShort_RemoteKey;
                default:
                    throw new InvalidOperationException(String.Format("Type {0} not supported.", types));
            }
        }

        /// <summary>
        /// Short name combination
        /// </summary>
        /// <param name="types"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static string ToShortCaptions(this UserToGroupRelationTypes types, string separator = ",")
        {
            // Example: Finger1 | Code gives the Code caption, then the Finger1 caption, because
            // Order puts Code before Finger1.
            return types.Join(t => t.ToShortCaption(), separator);
        }

        /// <summary>
        /// Long names
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        public static string ToLongCaption(this UserToGroupRelationTypes types)
        {
            // Like ToShortCaption, this accepts None or a single flag only and throws on any
            // combination.
            switch (types)
            {
                case UserToGroupRelationTypes.None:
                    return String.Empty;
                case UserToGroupRelationTypes.Code:
                    return UsersViewStrings.UserToGroupRelationTypesLong_Code;
                case UserToGroupRelationTypes.Finger1:
                    return UsersViewStrings.UserToGroupRelationTypesLong_Finger1;
                case UserToGroupRelationTypes.Finger2:
                    return UsersViewStrings.UserToGroupRelationTypesLong_Finger2;
                case UserToGroupRelationTypes.Transponder:
                    return UsersViewStrings.UserToGroupRelationTypesLong_Transponder;
                case UserToGroupRelationTypes.EKey:
                    return UsersViewStrings.UserToGroupRelationTypesLong_EKey;
                case UserToGroupRelationTypes.SmartDevice:
                    return UsersViewStrings.UserToGroupRelationTypesLong_SmartDevice;
                case UserToGroupRelationTypes.RemoteKey:
                    return UsersViewStrings.UserToGroupRelationTypesLong_RemoteKey;
                default:
                    throw new InvalidOperationException(String.Format("Type {0} not supported.", types));
            }
        }

        /// <summary>
        /// Long names combination
        /// </summary>
        /// <param name="types"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static string ToLongCaptions(this UserToGroupRelationTypes types, string separator = ",")
        {
            return types.Join(t => t.ToLongCaption(), separator);
        }

        /// <summary>
        /// Sorting uses Order rather than bit value, so the display sequence is Code, Transponder,
        /// EKey, SmartDevice, RemoteKey, Finger1, Finger2.
        /// </summary>
        static string Join(this UserToGroupRelationTypes types, Func<UserToGroupRelationTypes, string> selector, string separator)
        {            
            // None splits into no items, so the result is an empty string.
            return String.Join(separator, types.Split().OrderBy(t => t.Order()).Select(selector));
        }

        /// <summary>
        /// Return casetype to list
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        public static IEnumerable<UserToGroupRelationTypes> Split(this UserToGroupRelationTypes types)
        {
            // None is skipped because HasFlag(None) is always true. Bits that match no named flag
            // are silently dropped.
            return Enum.GetValues(typeof(UserToGroupRelationTypes)).Cast<UserToGroupRelationTypes>()
                .Where(t => t != UserToGroupRelationTypes.None && types.HasFlag(t));
        }
        /// <summary>
        /// Merge cases
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        public static UserToGroupRelationTypes Merge(this IEnumerable<UserToGroupRelationTypes> types)
        {
            // An empty sequence yields None.
            return types.Aggregate(UserToGroupRelationTypes.None, (acc, val) => acc |= val);
        }

        /// <summary>
        /// Merge
        /// </summary>
        /// <param name="types"></param>
        /// <param name="otherTypes"></param>
        /// <returns></returns>
        public static UserToGroupRelationTypes Merge(this UserToGroupRelationTypes types, UserToGroupRelationTypes otherTypes)
        {
            return types | otherTypes;
        }

        /// <summary>
        /// Case sequence
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        public static int Order(this UserToGroupRelationTypes types)
        {
            // Sets the caption sequence; a newly added flag must get a case here, or Join throws
            // for it.
            switch (types)
            {
                case UserToGroupRelationTypes.None:
                    return 0;
                case UserToGroupRelationTypes.Code:
                    return 1;
                case UserToGroupRelationTypes.Transponder:
                    return 2;
                case UserToGroupRelationTypes.EKey:
                    return 3;
                case UserToGroupRelationTypes.SmartDevice:
                    return 4;
                case UserToGroupRelationTypes.RemoteKey:
                    return 5;
                case UserToGroupRelationTypes.Finger1:
                    return 6;
                case UserToGroupRelationTypes.Finger2:
                    return 7;
                default:
                    throw new InvalidOperationException(String.Format("Type {0} not supported.", types));
            }
        }

        /// <summary>
        /// Plain cast, so the bits must mean the same in both enums; keep the values aligned when
        /// adding a flag.
        /// </summary>
        public static UserToLockRelationTypes ToHwTypes(this UserToGroupRelationTypes types) => (UserToLockRelationTypes)types;

        public static UserToGroupRelationTypes RemoveFlag(this UserToGroupRelationTypes types, UserToGroupRelationTypes flag)
            => types & ~flag;
    }
}
