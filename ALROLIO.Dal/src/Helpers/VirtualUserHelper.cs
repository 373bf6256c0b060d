/*
 * Builds and recognizes virtual users, whose names are a fixed prefix followed by a unit serial
 * number. BindVirtualUser sets the first name, last name, nick name and name from that prefix and
 * serial, and IsUserVirtual and IsBoundVirtualUser later match on Name. VerifyUsersNames keeps
 * real users from looking virtual by renaming their first names after the caller confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.Resources;

namespace ALROLIO.Dal.Helpers
{
    public class VirtualUserHelper
    {
        public const string VirtualUserName = "VU_";

        public const string NickNameAdjustment = "_";

        private static string VirtualUserNameReplacement
        {
            get { return VirtualUserName + NickNameAdjustment; }
        }

        public static string SerialNumberToName(string unitSerialNumber)
        {
            return VirtualUserName + unitSerialNumber;
        }

        public static string SerialNumberToName(byte[] unitSerialNumber)
        {
            // Formats the byte serial with "." as the separator argument, then adds the prefix.
            return SerialNumberToName(ALROLIO.Common.SerialNumberFormatter.ToString(unitSerialNumber, "."));
        }

        public static void BindVirtualUser(User user, string unitSerialNumber)
        {
            user.UserDetail.FirstName = VirtualUserName;
            user.UserDetail.LastName = unitSerialNumber;

            // Name equals SerialNumberToName(unitSerialNumber), so IsBoundVirtualUser matches this
            // user for the same serial.
            user.NickName = user.UserDetail.FirstName + user.UserDetail.LastName;
            user.Name = user.NickName;
        }

	    public static bool IsUserVirtual(User user)
	    {
		    // A null Name counts as not virtual.
		    return user.Name != null && user.Name.StartsWith(VirtualUserName);
	    }

        public static bool VerifyUsersNames(IEnumerable<User> users, string messageTemplate, Func<string, bool> confirmationFunc)
        {
            // A collision is a user whose IsVirtual is false and whose first name equals the
            // prefix exactly.
            var collidingNamedUsers = users
                .Where(u => !u.IsVirtual &&
                            u.UserDetail.FirstName == VirtualUserName).ToList();

            // Confirmation is requested only when collisions exist; the template receives the
            // prefix as {0} and the replacement as {1}. Declining returns false with nothing
            // changed.
            if (collidingNamedUsers.Count > 0 &&
                !confirmationFunc.Invoke(string.Format(messageTemplate
                    , VirtualUserName
                    , VirtualUserNameReplacement)))
            {
                return false;
            }

            foreach (var duplicity in collidingNamedUsers)
            {
                // Appends the underscore to the first name, so it no longer equals the prefix.
                duplicity.UserDetail.FirstName = VirtualUserNameReplacement;
            }

            return true;
        }

        public static bool IsBoundVirtualUser(User user, string unitSerialNumber)
        {
            return user.Name == SerialNumberToName(unitSerialNumber);
        }

        public static void AdjustNickName(User user)
        {
            user.NickName += NickNameAdjustment;
        }
    }
}
