/*
 * Builds the DbConnection that AlrolioContext runs on. In local mode this is a SQL Server CE
 * connection to a database file. Otherwise it is a SQL Server connection, allowed only when the
 * version strategy permits SQL Server. The settings' stored password is injected into either
 * connection string. GetDatabasePath decides which file the local connection, and the
 * file-existence check, point at.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;

using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Dal.Exceptions;
using ALROLIO.Db.Common.SqlCe;
using ALROLIO.Versioning;

namespace ALROLIO.Dal
{
	public static class ConnectionFactory
	{
		public static DbConnection CreateConnection(IConnectionSettings connSettings, IVersionStrategy versionStrategy)
		{
			// Without forceCreateDatabase, the local database file must already exist or an
			// exception is thrown.
			return CreateConnection(connSettings, versionStrategy, false);
		}

		public static DbConnection CreateConnection(IConnectionSettings connSettings, IVersionStrategy versionStrategy, bool forceCreateDatabase)
		{
			if (connSettings.LocalDatabaseMode)
				return CreateSqlCeConnection(connSettings, forceCreateDatabase);
			else
			{
				if (!versionStrategy.IsSqlServerAvailable)
					throw new DatabaseInitializationException("SQL Server is unavailable in the current version.");

				return CreateSqlConnection(connSettings);
			}
		}

		public static DbConnection CreateSqlConnection(IConnectionSettings connSettings)
		{
			try
			{
				SqlConnectionStringBuilder connStr = new SqlConnectionStringBuilder(connSettings.ConnectionString);

                // The password is added only for SQL authentication; with integrated security the
                // connection string is left without one.
                if (!connStr.IntegratedSecurity)
				    connStr.Password = connSettings.Password;

				return new SqlConnection(connStr.ConnectionString);
			}
			catch (FormatException e)
			{
				// A badly formatted value in the stored connection string is reported as invalid
				// settings, with the original exception kept as inner.
				throw new InvalidOperationException("Incorrect database settings.", e);
			}
		}

		public static DbConnection CreateSqlCeConnection(IConnectionSettings connSettings, bool forceCreateDatabase)
		{
			if (!forceCreateDatabase)
			{
				// The file check is skipped when the caller is about to create the database,
				// because the file does not exist yet.
				if (!CheckDatabaseFileCreated(connSettings))
					throw new DatabaseInitializationException("Can't connect to database file, it does not exist.");
			}

			DbConnection sqliteConnection = SqlCeProviderFactory.Instance.CreateConnection();
			sqliteConnection.ConnectionString = CreateSqlCeConnectionString(connSettings, connSettings.Password);

			return sqliteConnection;
		}

		public static string CreateSqlCeConnectionString(IConnectionSettings connSettings, string password)
		{
			return SqlCeConnectionHelper.CreateConnectionString(GetDatabasePath(connSettings), password);
		}

		public static bool CheckDatabaseFileCreated(IConnectionSettings connSettings)
		{
			return File.Exists(GetDatabasePath(connSettings));
		}

		private static string GetDatabasePath(IConnectionSettings connSettings)
		{
			// The stored connection string is parsed only to read its Data Source. An empty string
			// falls back to ALROLIO.sdf in the application data folder; otherwise the Data Source
			// value is used as the file path.
			SqlConnectionStringBuilder connStr = new SqlConnectionStringBuilder(connSettings.ConnectionString);
			if (string.IsNullOrEmpty(connStr.ConnectionString))
			{
				return string.Format(@"{0}\ALROLIO.sdf", DirectoryHelper.AlrolioAppDataFolder);
			}
			else
			{
				return connStr.DataSource;
			}
		}
	}
}
