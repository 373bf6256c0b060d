/*
 * Turns the result of a connection check into a localized message for display. A null error gives
 * null, so callers can pass an empty result straight through. Each known error type maps to its
 * own string. Any other type falls back to the generic connection-check message, so values added
 * to the error enum later still show some text.
 */
using System;
using ALROLIO.Db.Common;

namespace ALROLIO.UI.Functionality.Common.ChangeConnection
{
	using Localization = ALROLIO.Localization.LocalizationFiles.Shell;

	internal class ConnectionSelectHelper
	{
		/// <summary>
		/// A fixed three-asterisk text, shared as a public constant.
		/// </summary>
		public const string PasswordStub = "***";

		public static string ToString(CheckConnectionError error)
		{
			if (error == null)
			{
				return null;
			}
			switch (error.Type)
			{
				case CheckConnectionErrorType.EnteredPathIsIncorrectError:
					return Localization.MigrationShellStrings.EnteredPathIsIncorrectError;
				case CheckConnectionErrorType.DatabaseFileExistsError:
					return Localization.MigrationShellStrings.DatabaseFileExistsError;
				case CheckConnectionErrorType.DatabaseFileCorruptedError:
					return Localization.MigrationShellStrings.DatabaseFileCorruptedError;
				case CheckConnectionErrorType.DatabaseFileNotFoundError:
					return Localization.MigrationShellStrings.DatabaseFileNotFoundError;
				case CheckConnectionErrorType.DatabaseIncorrectPasswordError:
					return Localization.MigrationShellStrings.DatabaseIncorrectPasswordError;
				case CheckConnectionErrorType.DatabaseNameExistsError:
					return Localization.MigrationShellStrings.DatabaseNameExistsError;
				case CheckConnectionErrorType.ServerUnavailableError:
					return Localization.MigrationShellStrings.ServerUnavailableError;
				case CheckConnectionErrorType.LoginFailedError:
					return Localization.MigrationShellStrings.LoginFailedError;
				case CheckConnectionErrorType.OpenDatabaseError:
					return Localization.MigrationShellStrings.OpenDatabaseError;
				case CheckConnectionErrorType.DatabaseFormatInvalidError:
					return Localization.MigrationShellStrings.DatabaseFormatInvalidError;
				// Reached by every error type not listed above.
				default:
					return Localization.MigrationShellStrings.CheckConnectionError;
			}
		}
	}
}
