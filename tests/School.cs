/*
 * Builds throwaway school databases for the tests. Each compact login gets a new folder under the
 * temp path, and that folder also becomes DatabaseLinks.Content.LocalPath. Each server login gets
 * a new schema name, with host and port taken from environment variables or local defaults. Open
 * logs in with such a row, which leaves the factory's static state pointing at the new school.
 * That shared static state is why the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using DatabaseInterface.Default;
using SelnoNor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Opens a new school database through MadresahDatabaseFactory.Login: a SQL Server Compact
    /// file under a temporary LocalPath, or a schema on the MariaDB server that .ci/run starts.
    /// </summary>
    public static class School
    {
        /// <summary>
        /// Back-end names that LoginRow and Open accept. Any value other than Server gives a
        /// compact database.
        /// </summary>
        public const string Local = "SqlCompact", Server = "MySql";

        public static string NewFolder()
        {
            // The "N" format is 32 hex digits with no dashes, so every call gets a new, empty
            // folder.
            var folder = Path.Combine(Path.GetTempPath(), "calreno-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Setting LocalPath is a side effect shared by every later call that reads
            // DatabaseLinks.Content.
            DatabaseLinks.Content.LocalPath = folder;
            return folder;
        }

        public static DefaultLogin LoginRow(string backEnd, string password = "school-pw")
        {
            if (backEnd == Server)
                return new DefaultLogin
                {
                    DatabaseType = DatabaseInterface.DatabaseTypeEnum.MySQL,
                    Location = "Server",
                    IP = Environment.GetEnvironmentVariable("CALRENO_MYSQL_HOST") ?? "127.0.0.1",
                    Port = Environment.GetEnvironmentVariable("CALRENO_MYSQL_PORT") ?? "3306",
                    DataSource = "calreno_" + Guid.NewGuid().ToString("N").Substring(0, 12),
                    UserName = "calreno",
                    Password = password,
                };
            return new DefaultLogin
            {
                DatabaseType = DatabaseInterface.DatabaseTypeEnum.SQLCompact,
                Location = "Local",
                DataSource = Path.Combine(NewFolder(), "school.sdf"),
                UserName = "Local",
                Password = password,
            };
        }

        public static DefaultLogin Open(string backEnd)
        {
            var login = LoginRow(backEnd);
            // Login must succeed here. A failure throws out of Open and fails the calling test.
            MadresahDatabaseFactory.Login(login);
            return login;
        }
    }
}
