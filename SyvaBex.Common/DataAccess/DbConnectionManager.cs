/*
 * Builds and hands out ADO.NET connections for one connection string and type, and owns the
 * per-database helpers (key manager, user manager, locked-object registry, schema reader), each
 * constructed with a reference back to this instance. Queries go through GetConnection, which
 * CreateDbExecute wraps around an opened connection, and the helpers call back into it the same
 * way. Database maintenance (list, create, back up, restore, shrink, change login mode) runs plain
 * SQL, with names and paths escaped by QuoteName and QuoteLiteral. The static factories and
 * DbConnectionString build SQL Server connection strings from server, database and credentials.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using SyvaBex.Common.DataAccess;
using SyvaBex.Common.Security;
using SyvaBex.Common.Properties;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;

namespace SyvaBex.Common.DataAccess
{
    public class DbConnectionManager
    {
        private string connectionString;
        private DbConnectionType connectionType;
        /// <summary>
        /// Null unless the constructor ran with init true; the same holds for userManager and
        /// lockedObjects.
        /// </summary>
        private DbKeyManager dbKeyManager;
        private UserManager userManager;
        private LockedObjects lockedObjects;
        /// <summary>
        /// Null when constructed with readInfoSchema false, so the InformationSchema property then
        /// returns null.
        /// </summary>
        private InformationSchema informationSchema;
        /// <summary>
        /// Set and cleared by ImpersonateLoggedOnUser and Revert under a lock on this instance,
        /// while IsImpersonated reads it without the lock.
        /// </summary>
        private bool impersonated;

        /// <summary>
        /// The helpers are built in a fixed order: the schema reader first, then the key manager,
        /// user manager and locked-object registry, and InitSecurity last once all three exist.
        /// Each helper gets this instance and may open connections through it inside its own
        /// constructor, so the connection string and type are stored before any helper is created.
        /// </summary>
        public DbConnectionManager(DbConnectionType connectionType, string connectionString, bool init, bool readInfoSchema)
        {
            this.connectionString = connectionString;
            this.connectionType = connectionType;

            if (readInfoSchema)
                informationSchema = new InformationSchema(this);

            if (init)
            {
                dbKeyManager = new DbKeyManager(this);
                userManager = new UserManager(this);
                lockedObjects = new LockedObjects(this);
                userManager.InitSecurity();
            }
        }

        public DbConnectionManager(DbConnectionType connectionType, string connectionString, bool init)
            : this(connectionType, connectionString, init, true)
        {
        }

        /// <summary>
        /// Both flags default to true, so constructing runs the LockedObjects table probe (and its
        /// install script if needed) and InitSecurity against the database.
        /// </summary>
        public DbConnectionManager(DbConnectionType connectionType, string connectionString)
            : this(connectionType, connectionString, true, true)
        {
        }

        /// <summary>
        /// Creates a new connection on each call. Only DbConnectionType.SQLServer is handled here,
        /// and every other type throws InvalidOperationException. With open true the connection is
        /// opened before it is returned, and the caller is responsible for disposing it.
        /// </summary>
        public virtual DbConnection GetConnection(bool open)
        {
            DbConnection conn = null;

            switch (connectionType)
            {
                case DbConnectionType.SQLServer: conn = new SqlConnection(connectionString); break;
                case DbConnectionType.SQLServerCompact: throw new System.InvalidOperationException("Use the DbConnectionManagerEx object");
                default: throw new System.InvalidOperationException("Use the DbConnectionManagerEx object");
            }

            if (open)
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
            }

            return conn;
        }

        /// <summary>
        /// Each call opens its own connection, so two DbExecute objects from this method never
        /// share a connection or a transaction.
        /// </summary>
        public DbExecute CreateDbExecute()
        {
            return new DbExecute(GetConnection(true));
        }

        /// <summary>
        /// Brackets an identifier for SQL Server and doubles every ']' so the name cannot end the
        /// brackets early; for example my]db becomes [my]]db], and null becomes [].
        /// </summary>
        internal static string QuoteName(string name)
        {
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Doubles single quotes for use inside a string literal but adds no outer quotes, which
        /// the callers write into their format strings; for example O'Brien becomes O''Brien, and
        /// null becomes an empty string.
        /// </summary>
        internal static string QuoteLiteral(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        #region " Database maintenance "

        /// <summary>
        /// Lists databases through the sp_databases procedure on the current connection. With
        /// extended true, each entry also carries the DATABASE_SIZE column, formatted for example
        /// as Sales(2048 bytes).
        /// </summary>
        public string[] GetDatabases(bool extended)
        {
            List<string> list = new List<string>();

            using (DbExecute dbe = CreateDbExecute())
            {
                using (DbReader dbr = dbe.ExecuteReader("sp_databases", CommandType.StoredProcedure))
                {
                    while (dbr.Read())
                    {
                        if (!extended)
                            list.Add(dbr.GetString("DATABASE_NAME"));
                        else
                            list.Add(string.Format("{0}({1} bytes)", dbr.GetString("DATABASE_NAME"), dbr.GetInt32("DATABASE_SIZE")));
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Compares the names case-insensitively by lowercasing both sides, and runs sp_databases
        /// again on every call.
        /// </summary>
        public bool IsDatabaseExists(string databaseName)
        {
            foreach (string dbName in GetDatabases(false))
                if (databaseName.ToLower() == dbName.ToLower())
                    return true;
            return false;
        }

        /// <summary>
        /// Opens its own connection with the catalog switched to master and the rest of the
        /// connection string unchanged, so the statement does not run inside the database it names.
        /// </summary>
        public void BackupSQLDatabase(string databaseName, string path)
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(ConnectionString);
            csb.InitialCatalog = "master";
            using (SqlConnection conn = new SqlConnection(csb.ToString()))
            {
                conn.Open();
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("backup database {0} to disk='{1}'", QuoteName(databaseName), QuoteLiteral(path));
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Connects to master in the same way as BackupSQLDatabase. SQL Server needs exclusive use
        /// of the target database for a restore, so no session may be using it.
        /// </summary>
        public void RestoreSQLDatabase(string databaseName, string path)
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(ConnectionString);
            csb.InitialCatalog = "master";
            using (SqlConnection conn = new SqlConnection(csb.ToString()))
            {
                conn.Open();
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("restore database {0} from disk='{1}'", QuoteName(databaseName), QuoteLiteral(path));
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Runs DBCC SHRINKDATABASE from master with the bracketed name as its only argument, so
        /// the server's default target free space applies.
        /// </summary>
        public void ShrinkSQLDatabase(string databaseName)
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(ConnectionString);
            csb.InitialCatalog = "master";
            using (SqlConnection conn = new SqlConnection(csb.ToString()))
            {
                conn.Open();
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = string.Format("dbcc shrinkdatabase ({0})", QuoteName(databaseName));
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// With no folder, the server puts the files in its default location. Otherwise the folder
        /// is checked with Directory.Exists on the machine running this code, and the data file
        /// path is built from it. For example, folder C:\Data\ with databaseName Sales and no
        /// fileName gives C:\Data\Sales.mdf, while fileName sales.dat is kept as it is. The
        /// database name also serves as the logical file name.
        /// </summary>
        public void CreateSQLDatabase(string databaseName, string folder, string fileName)
        {
            // An empty name also throws ArgumentNullException here, not ArgumentException.
            if (string.IsNullOrEmpty(databaseName))
                throw new ArgumentNullException("databaseName");

            if (string.IsNullOrEmpty(folder))
            {
                using (DbExecute dbe = CreateDbExecute())
                {
                    string sql = string.Format("create database {0}", QuoteName(databaseName));
                    dbe.ExecuteNonQuery(sql);
                }
            }
            else
            {
                if (!Directory.Exists(folder))
                    throw new FileNotFoundException(folder);

                if (string.IsNullOrEmpty(fileName))
                    fileName = databaseName;

                // Any dot counts as an extension, so .mdf is appended only to a name without one.
                int pos = fileName.LastIndexOf('.');
                if (pos < 0)
                    fileName += ".mdf";

                // TrimEnd prevents a doubled backslash when the folder already ends with one.
                string path = folder.TrimEnd('\\') + "\\" + fileName;

                using (DbExecute dbe = CreateDbExecute())
                {
                    string sql = string.Format("create database {0} on (name={0},filename='{1}')", QuoteName(databaseName), QuoteLiteral(path));
                    dbe.ExecuteNonQuery(sql);
                }
            }
        }

        public void CreateSQLDatabase(string databaseName, string folder)
        {
            CreateSQLDatabase(databaseName, folder, null);
        }

        /// <summary>
        /// Reads the Initial Catalog from the stored connection string without contacting the
        /// server, and gives an empty string when none is set.
        /// </summary>
        public string GetCurrentSQLDatabaseName()
        {
            return new SqlConnectionStringBuilder(connectionString).InitialCatalog;
        }

        /// <summary>
        /// Writes the LoginMode registry value through xp_instance_regwrite: 2 selects mixed SQL
        /// Server and Windows authentication, and 1 (any other mode) selects Windows authentication
        /// only. SQL Server reads this value when its service starts, so the change applies after a
        /// restart.
        /// </summary>
        public void ChangeAuthMode(SQLServerAuthMode mode)
        {
            using (DbExecute dbe = CreateDbExecute())
            {
                if (mode == SQLServerAuthMode.Mix)
                    dbe.ExecuteNonQuery("EXEC xp_instance_regwrite N'HKEY_LOCAL_MACHINE', N'Software\\Microsoft\\MSSQLServer\\MSSQLServer', N'LoginMode', REG_DWORD, 2");
                else
                    dbe.ExecuteNonQuery("EXEC xp_instance_regwrite N'HKEY_LOCAL_MACHINE', N'Software\\Microsoft\\MSSQLServer\\MSSQLServer', N'LoginMode', REG_DWORD, 1");
            }
        }
        #endregion

        public void ImpersonateLoggedOnUser()
        {
            lock (this)
            {
                impersonated = true;
            }
        }

        public void Revert()
        {
            lock (this)
            {
                impersonated = false;
            }
        }

        internal bool IsImpersonated
        {
            get
            {
                return impersonated;
            }
        }

        /// <summary>
        /// The setter only replaces the stored string. Connections already handed out keep the old
        /// string, while later GetConnection calls, including those made by the helpers that hold
        /// this instance, use the new one.
        /// </summary>
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public DbConnectionType ConnectionType
        {
            get { return connectionType; }
            set { connectionType = value; }
        }

        public DbKeyManager KeyManager
        {
            get { return dbKeyManager; }
        }

        public UserManager UserManager
        {
            get { return userManager; }
        }

        /// <summary>
        /// Refreshes the current user from the database on every read, so each access costs a round
        /// trip. Returns null when the manager was built without init.
        /// </summary>
        public User CurrentUser
        {
            get
            {
                if (userManager != null)
                {
                    userManager.Refresh(userManager.CurrentUser);
                    return userManager.CurrentUser;
                }
                return null;
            }
        }

        public LockedObjects LockedObjects
        {
            get { return lockedObjects; }
        }

        public InformationSchema InformationSchema
        {
            get
            {
                return informationSchema;
            }
        }

        /// <summary>
        /// Builds the manager with both init and readInfoSchema true, so the database is used
        /// before this returns.
        /// </summary>
        public static DbConnectionManager CreateSQLServer(string server, string database, bool integratedSecurity, string userName, string password)
        {
            return new DbConnectionManager(DbConnectionType.SQLServer,
                DbConnectionString.CreateSQLServer(server, database, integratedSecurity, userName, password));
        }

        /// <summary>
        /// Uses integrated security, so the empty credentials are never applied.
        /// </summary>
        public static DbConnectionManager CreateSQLServer(string server, string database)
        {
            return CreateSQLServer(server, database, true, "", "");
        }

        public static DbConnectionManager CreateSQLServer(string server, string database, string userName, string password)
        {
            return CreateSQLServer(server, database, false, userName, password);
        }
    }

    public static class DbConnectionString
    {
        /// <summary>
        /// User ID and Password are set only when integrated security is off. PersistSecurityInfo
        /// true keeps the password in the ConnectionString that an open SqlConnection reports.
        /// </summary>
        public static string CreateSQLServer(string server, string database, bool integratedSecurity, string userName, string password)
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
            csb.DataSource = server;
            csb.InitialCatalog = database;
            csb.IntegratedSecurity = integratedSecurity;
            if (!csb.IntegratedSecurity)
            {
                csb.UserID = userName;
                csb.Password = password;
            }
            csb.PersistSecurityInfo = true;
            return csb.ToString();
        }

        public static string CreateSQLServer(string server, string database)
        {
            return CreateSQLServer(server, database, true, "", "");
        }

        public static string CreateSQLServer(string server, string database, string userName, string password)
        {
            return CreateSQLServer(server, database, false, userName, password);
        }
    }
}
