/*
 * Copies a database into a new SQL Server database and can then point the installer settings at
 * the copy. MigrateData builds both connection strings and asks GenerateScript for one script that
 * creates the target, switches to it and recreates the source schema and data. The script is cut
 * into batches at the separator, and ExecuteCommands runs them in order on one connection opened
 * against master. Known error numbers from either side are mapped to localized messages before the
 * exception propagates.
 */
using System;
using System.Data.SqlClient;
using System.Data.Sql;
using ALROLIO.Common.Application;
using ErikEJ.SqlCeScripting;
using Unity;
using ALROLIO.Installation.Settings;
using System.Data.Common;
using System.Text;
using System.Data.SqlServerCe;
using ExceptionHandling = ALROLIO.Common.ExceptionHandling;

namespace ALROLIO.SqlMigration
{
    public class SqlMigrationService : ISqlMigrationService
    {
        /// <summary>
        /// Marks batch boundaries. GenerateScript writes it and MigrateData splits on it, so both
        /// must use this same value.
        /// </summary>
        private readonly string _batchSeparator = "GO" + Environment.NewLine;

        #region Properties

        /// <summary>
        /// Filled in by Unity property injection. It must be set before MigrateData runs with
        /// switchToGeneratedDb true.
        /// </summary>
        [Dependency]
        public IInstallerSettings InstallerSettings { get; set; }

        #endregion

        #region Implementation of ISqlMigrationService

        public void MigrateData(string sourceConnectionString, string sourcePassword, string targetConnectionString, string targetPassword, bool switchToGeneratedDb)
        {
            SqlConnectionStringBuilder sourceConnStrBuilder = new SqlConnectionStringBuilder(sourceConnectionString);
            sourceConnStrBuilder.Password = sourcePassword;

            SqlConnectionStringBuilder targetConnStrBuilder = new SqlConnectionStringBuilder(targetConnectionString);
            // Under integrated security the target password is left unset here and is not stored
            // in the settings below.
            if (!targetConnStrBuilder.IntegratedSecurity)
            {
                targetConnStrBuilder.Password = targetPassword;
            }

            // The target name comes from the target connection's Initial Catalog, so that catalog
            // must not already exist on the server.
            var script = GenerateScript(sourceConnStrBuilder.ConnectionString, targetConnStrBuilder.InitialCatalog);

            var commands = script.Split(new string[]{ _batchSeparator }, StringSplitOptions.RemoveEmptyEntries);
            ExecuteCommands(commands, targetConnStrBuilder);

            if (switchToGeneratedDb)
            {
                InstallerSettings.LocalDatabaseMode = false;
                // The original target string is saved, not the builder's. ExecuteCommands has
                // changed the builder's catalog to master by this point.
                InstallerSettings.ConnectionString = targetConnectionString;
                if (!targetConnStrBuilder.IntegratedSecurity)
                {
                    InstallerSettings.Password = targetPassword;
                }
            }
        }

        #endregion

        #region Private Methods

        private void ExecuteCommands(System.Collections.Generic.IEnumerable<string> commands, SqlConnectionStringBuilder connStrBuilder)
        {
            // Remvoe selecting of target catalog from connection string
            // because this will raise exception if catalog is absent.
            string newDbName = connStrBuilder.InitialCatalog;
            string dataSource = connStrBuilder.DataSource;
            // This changes the caller's builder. The USE batch in the script then moves the same
            // open connection to the new database, so all batches must run in order on this one
            // connection.
            connStrBuilder.InitialCatalog = "master";
            try
            {
                using (SqlConnection con = new SqlConnection(connStrBuilder.ConnectionString))
                {
                    con.Open();
                    foreach (var com in commands)
                    {
                        var cmd = new SqlCommand(com, con);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SqlException ex)
            {
                // Known error numbers get a localized message that names the server or database
                // where the message expects one. Any other number, or a helper call that returns,
                // falls through to the rethrow.
                if (ex.Number == 53)
                {
                    ExceptionHandling.ExceptionHelper.HandleBlRethrow(ex, string
                            .Format(ALROLIO.Localization.LocalizationFiles.Shell.MigrationShellStrings.ServerUnavailableError, dataSource));
                }
                else if (ex.Number == 1801)
                {
                    ExceptionHandling.ExceptionHelper.HandleBlRethrow(ex, string
                            .Format(ALROLIO.Localization.LocalizationFiles.Shell.MigrationShellStrings.DatabaseNameExistsError, newDbName));
                }
                else if (ex.Number == 18456)
                {
                    ExceptionHandling.ExceptionHelper.HandleBlRethrow(ex, ALROLIO.Localization.LocalizationFiles.Shell.MigrationShellStrings.LoginFailedError);
                }

                // A bare throw keeps the original SqlException and its stack trace.
                throw;
            }
        }

        private string GenerateScript(string connectionString, string targetDbName)
        {
            StringBuilder sb = new StringBuilder();
            // Closing brackets are doubled so the name stays inside one bracketed identifier, e.g.
            // a]b becomes [a]]b]. A null name becomes an empty string.
            string quotedDbName = (targetDbName ?? string.Empty).Replace("]", "]]");

            // CREATE DATABASE
            sb.AppendLine(String.Format("CREATE DATABASE [{0}]", quotedDbName));
            sb.AppendLine(_batchSeparator);

            // USE created target database
            sb.AppendLine(String.Format("USE [{0}]", quotedDbName));
            sb.AppendLine(_batchSeparator);

            // This extra batch goes at the very end, so the EdmMetadata table is dropped only
            // after the generated script has recreated it.
            var sb2 = new StringBuilder();
            sb2.AppendLine("DROP TABLE [EdmMetadata]");
            sb2.AppendLine(_batchSeparator);
            try
            {
                using (DBRepository rep = new DBRepository(connectionString))
                {
                    Generator gen = new Generator(rep);
                    // Table content is generated before keys, indexes and foreign keys, so the
                    // data is inserted before those constraints exist.
                    gen.GenerateTable(true);
                    gen.GenerateTableContent(false);
                    gen.GeneratePrimaryKeys();
                    gen.GenerateIndex();
                    gen.GenerateForeignKeys();

                    return sb.ToString() + gen.GeneratedScript + sb2.ToString();
                }
            }
            catch (SqlCeException ex)
            {
                // Native error numbers from the source database map to the file-corrupted,
                // file-not-found and wrong-password messages. Other numbers are rethrown
                // unchanged.
                if (ex.NativeError == 25017)
                {
                    ExceptionHandling.ExceptionHelper.HandleBlRethrow(ex, ALROLIO.Localization.LocalizationFiles.Shell.MigrationShellStrings.DatabaseFileCorruptedError);
                }
                else if (ex.NativeError == 25046)
                {
                    ExceptionHandling.ExceptionHelper.HandleBlRethrow(ex, ALROLIO.Localization.LocalizationFiles.Shell.MigrationShellStrings.DatabaseFileNotFoundError);
                }
                else if (ex.NativeError == 25028)
                {
                    ExceptionHandling.ExceptionHelper.HandleBlRethrow(ex, ALROLIO.Localization.LocalizationFiles.Shell.MigrationShellStrings.DatabaseIncorrectPasswordError);
                }

                throw;
            }
        }

        #endregion
    }
}
