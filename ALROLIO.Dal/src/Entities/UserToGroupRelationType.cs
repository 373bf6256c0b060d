/*
 * Describes how a user is tied to a group by finger count, code or a combination of both.
 * Extension methods give each value a sort rank, two localized texts from UsersViewStrings, and a
 * matching UserToLockRelationType in the hardware interface layer. Each method is a standalone
 * switch, so a new member needs a case in every one.
 */
using ALROLIO.HW.Interfaces;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.Dal.Entities
{
    /// <summary>
    /// The numeric values are not the display order; SortValue supplies the order separately.
    /// </summary>
    public enum UserToGroupRelationType
    {
        None = 0,
        OneFinger = 1,
        TwoFingers = 2,
        Code = 3,
        CodeAndTwoFingers = 4,
        CodeAndOneFinger = 5
    }

    public static class UserToGroupRelationTypeExtension
    {
        
        /// <summary>
        /// Ranks Code ahead of finger-only members and puts combinations last, so sorting differs
        /// from the numeric order. For example, Code (3) ranks 1 and OneFinger (1) ranks 2. Any
        /// value outside the enum, such as (UserToGroupRelationType)9, ranks -1 and sorts before
        /// None.
        /// </summary>
        public static int SortValue(this UserToGroupRelationType type)
        {
            switch (type)
            {
                case UserToGroupRelationType.None:
                    return 0;
                case UserToGroupRelationType.Code:
                    return 1;
                case UserToGroupRelationType.OneFinger:
                    return 2;
                case UserToGroupRelationType.TwoFingers:
                    return 3;
                case UserToGroupRelationType.CodeAndOneFinger:
                    return 4;
                case UserToGroupRelationType.CodeAndTwoFingers:
                    return 5;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Returns the localized UI label for each member. TwoFingers uses the BothFingers string.
        /// An undefined value throws InvalidCastException instead of returning a fallback.
        /// </summary>
        public static string Format(this UserToGroupRelationType type)
        {
            switch (type)
            {
                case UserToGroupRelationType.Code:
                    return UsersViewStrings.UserToGroupRelationType_Code;
                case UserToGroupRelationType.OneFinger:
                    return UsersViewStrings.UserToGroupRelationType_OneFinger;
                case UserToGroupRelationType.TwoFingers:
                    return UsersViewStrings.UserToGroupRelationType_BothFingers;
                case UserToGroupRelationType.CodeAndTwoFingers:
                    return UsersViewStrings.UserToGroupRelationType_CodeTwoFingers;
                case UserToGroupRelationType.CodeAndOneFinger:
                    return UsersViewStrings.UserToGroupRelationType_CodeOneFinger;
                case UserToGroupRelationType.None:
                    return UsersViewStrings.UserToGroupRelationType_None;
                default:
                    throw new System.InvalidCastException();
            }
        }

        /// <summary>
        /// Mirrors Format but returns the image-text strings, with the same member-to-key pairing
        /// and the same exception for undefined values.
        /// </summary>
        public static string FormatToImageText(this UserToGroupRelationType type)
        {
            switch (type)
            {
                case UserToGroupRelationType.Code:
                    return UsersViewStrings.UserToGroupRelationTypeImageText_Code;
                case UserToGroupRelationType.OneFinger:
                    return UsersViewStrings.UserToGroupRelationTypeImageText_OneFinger;
                case UserToGroupRelationType.TwoFingers:
                    return UsersViewStrings.UserToGroupRelationTypeImageText_BothFingers;
                case UserToGroupRelationType.CodeAndTwoFingers:
                    return UsersViewStrings.UserToGroupRelationTypeImageText_CodeTwoFingers;
                case UserToGroupRelationType.CodeAndOneFinger:
                    return UsersViewStrings.UserToGroupRelationTypeImageText_CodeOneFinger;
                case UserToGroupRelationType.None:
                    return UsersViewStrings.UserToGroupRelationTypeImageText_None;
                default:
                    throw new System.InvalidCastException();
            }
        }

        /// <summary>
        /// Converts to the hardware-layer type one member at a time. None has no case here.
        /// </summary>
        public static UserToLockRelationType ToHWUserToLockRelationType(this UserToGroupRelationType type)
        {
            switch (type)
            {
                case UserToGroupRelationType.Code:
                    return UserToLockRelationType.Code;
                case UserToGroupRelationType.OneFinger:
                    return UserToLockRelationType.OneFinger;
                case UserToGroupRelationType.TwoFingers:
                    return UserToLockRelationType.TwoFingers;
                case UserToGroupRelationType.CodeAndTwoFingers:
                    return UserToLockRelationType.CodeAndTwoFingers;
                case UserToGroupRelationType.CodeAndOneFinger:
                    return UserToLockRelationType.CodeAndOneFinger;
                // None reaches this default along with undefined values and throws, so callers
                // must exclude None before converting.
                default:
                    throw new System.InvalidCastException();
            }

        }
    }

}
