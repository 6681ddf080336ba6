/*
 * Stores named XML configuration blobs in a Configurations table and creates that table on
 * construction if it is missing. GetConfiguration reads a blob, and when the name has no row it
 * inserts an empty one. PutConfiguration only updates, so a name must be read once before its
 * first write.
 */
using System;

using SyvaBex.Common;
using SyvaBex.Common.DataAccess;
using SyvaBex.Common.DataSetDesign;

namespace SyvaBex.Common
{
    public class DbConfiguration
    {
        private DbConnectionManager dbConnectionManager;

        public DbConfiguration(DbConnectionManager dbConnectionManager)
        {
            this.dbConnectionManager = dbConnectionManager;

            using (DbExecute db = dbConnectionManager.CreateDbExecute())
            {
                // Any failure while checking for or creating the table is swallowed, so errors
                // surface only on later queries.
                try
                {
                    if (!dbConnectionManager.InformationSchema.IsTableExists("Configurations"))
                    {
                        db.ExecuteNonQuery("create table Configurations (Name nvarchar(100) primary key not null, Data xml not null)");
                    }
                }
                catch { }
            }
        }

        internal string GetConfiguration(string name)
        {
            using (DbExecute db = dbConnectionManager.CreateDbExecute())
            {
                object result = db.ExecuteScalar("select Data from Configurations where Name=@Name",
                    new string[] { "@Name" },
                    new object[] {name } 
                    );

                // A missing row gives null, and both null and DBNull fall through to inserting an
                // empty entry.
                if (result != DBNull.Value && result != null)
                {
                    return Convert.ToString(result);
                }
                else
                {
                    // This row is what PutConfiguration later updates; without it, the update
                    // would match nothing.
                    db.ExecuteNonQuery("insert into Configurations (Name,Data)values(@Name,@Data)",
                        new string[] { "@Name","@Data" },
                        new object[] { name, "" });

                    return "";
                }
            }
        }

        internal void PutConfiguration(string name, string xml)
        {
            using (DbExecute db = dbConnectionManager.CreateDbExecute())
            {
                // Only existing rows change, so a name that was never read through
                // GetConfiguration is not stored.
                db.ExecuteNonQuery("update Configurations set Data=@Data where Name=@Name",
                    new string[] { "@Data", "@Name" },
                    new object[] { xml, name });
            }
        }
    }
}
