/*
 * Gives each test its own database: the constructor makes a uniquely named temp folder, points the
 * AppDomain's DataDirectory at it, finds the folder holding stubs, and runs framework.sql and then
 * src/UID02187A.sql through Sql. Dispose deletes the folder. Tests run one at a time because
 * DataDirectory is shared by the whole AppDomain.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02187A.Tests
{
    /// <summary>Each test gets a fresh database made from the project's SQL files.</summary>
    public abstract class Database : IDisposable
    {
        protected readonly string _dir = Path.Combine(Path.GetTempPath(), "uid02187a-" + Guid.NewGuid().ToString("N"));

        protected Database()
        {
            Directory.CreateDirectory(_dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", _dir);
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs one parent per step. If no ancestor holds stubs, root becomes null and
            // Path.Combine throws.
            while (!Directory.Exists(Path.Combine(root, "stubs")))
                root = Path.GetDirectoryName(root);
            // Both scripts are joined into one string and sent as a single command, framework
            // first.
            Sql(File.ReadAllText(Path.Combine(root, "stubs", "framework.sql")) + File.ReadAllText(Path.Combine(root, "src", "UID02187A.sql")));
        }

        /// <summary>Runs SQL on its own connection; returns the first value, or "".</summary>
        protected static string Sql(string sql)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["IXLELIN"];
            using (DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection())
            {
                connection.ConnectionString = settings.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                // A null or DBNull scalar becomes "".
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }
    }
}
