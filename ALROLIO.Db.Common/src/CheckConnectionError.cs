/*
 * Describes why a connection check failed, as a category plus an optional payload. The enum gives
 * each category an explicit integer, and the class pairs one category with a Data object. Static
 * factories build each kind; those that take a string store the database name, server or user in
 * Data, so a caller can name it in a message. The connection checkers return an instance on
 * failure and null when the check passes.
 */
namespace ALROLIO.Db.Common
{
    /// <summary>
    /// Values are set explicitly, so inserting a member elsewhere does not renumber the others.
    /// </summary>
    public enum CheckConnectionErrorType : int
    {
        ConnectionEmptyError = 0,
        ConnectionIncorrectError = 1,
        EnteredPathIsIncorrectError = 2,
        DatabaseFileExistsError = 3,
        DatabaseFileCorruptedError = 4,
        DatabaseFileNotFoundError = 5,
        DatabaseIncorrectPasswordError = 6,
        DatabaseNameExistsError = 7,
        ServerUnavailableError = 8,
        LoginFailedError = 9,
        OpenDatabaseError = 10,
        DatabaseFormatInvalidError = 11,
    }

    public class CheckConnectionError
    {
        public CheckConnectionError(CheckConnectionErrorType type, object data = null)
        {
            Type = type;
            Data = data;
        }

        public CheckConnectionErrorType Type { get; }

        /// <summary>
        /// Type is fixed at construction, while Data stays settable and is null for every factory
        /// that takes no argument.
        /// </summary>
        public object Data { get; set; }

        public static CheckConnectionError ConnectionEmptyError()
            => new CheckConnectionError(CheckConnectionErrorType.ConnectionEmptyError);

        public static CheckConnectionError ConnectionIncorrectError()
            => new CheckConnectionError(CheckConnectionErrorType.ConnectionIncorrectError);

        /// <summary>
        /// The string-taking factories differ only in what the string is: a database name here,
        /// then a server, a database and a user below.
        /// </summary>
        public static CheckConnectionError DatabaseNameExistsError(string database)
            => new CheckConnectionError(CheckConnectionErrorType.DatabaseNameExistsError, database);

        public static CheckConnectionError ServerUnavailableError(string server)
            => new CheckConnectionError(CheckConnectionErrorType.ServerUnavailableError, server);

        public static CheckConnectionError OpenDatabaseError(string database)
            => new CheckConnectionError(CheckConnectionErrorType.OpenDatabaseError, database);

        public static CheckConnectionError LoginFailedError(string user)
            => new CheckConnectionError(CheckConnectionErrorType.LoginFailedError, user);

        public static CheckConnectionError DatabaseFileCorruptedError()
            => new CheckConnectionError(CheckConnectionErrorType.DatabaseFileCorruptedError);

        public static CheckConnectionError DatabaseFileNotFoundError()
            => new CheckConnectionError(CheckConnectionErrorType.DatabaseFileNotFoundError);

        public static CheckConnectionError DatabaseIncorrectPasswordError()
            => new CheckConnectionError(CheckConnectionErrorType.DatabaseIncorrectPasswordError);

        public static CheckConnectionError DatabaseFormatInvalidError()
            => new CheckConnectionError(CheckConnectionErrorType.DatabaseFormatInvalidError);

        public static CheckConnectionError EnteredPathIsIncorrectError()
            => new CheckConnectionError(CheckConnectionErrorType.EnteredPathIsIncorrectError);

        public static CheckConnectionError DatabaseFileExistsError()
            => new CheckConnectionError(CheckConnectionErrorType.DatabaseFileExistsError);
    }
}
