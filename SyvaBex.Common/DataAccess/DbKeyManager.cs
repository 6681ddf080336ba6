/*
 * Hands out increasing integer keys from a one-row UniqueKeys table. Construction creates that
 * table seeded with 1000 when it is missing, and on SQL Server it also runs a resource script when
 * get_next_key is absent. GetNextKey calls that stored procedure on SQL Server; on other databases
 * it reads the stored value and writes back that value plus one inside a transaction.
 */
using System;
using System.Data;
using SyvaBex.Common.Properties;

namespace SyvaBex.Common.DataAccess
{
  public class DbKeyManager
  {
    DbConnectionManager connectionManager;

    internal DbKeyManager(DbConnectionManager connectionManager)
    {
      this.connectionManager = connectionManager;

      // The table check runs first, so the single seed row exists before any key is requested.
      if (!connectionManager.InformationSchema.IsTableExists("UniqueKeys"))
      {
        Install();
      }
      if (!connectionManager.InformationSchema.IsRoutineExists("get_next_key"))
      {
        //install routine only for SQLServer
        if (connectionManager.ConnectionType == DbConnectionType.SQLServer)
        {
          using (DbExecute db = connectionManager.CreateDbExecute())
          {
            db.ExecuteBatch(Resources.sql_uniquekeys_install);
          }
        }
      }
    }

    private void Install()
    {
      using (DbExecute db = connectionManager.CreateDbExecute())
      {
        string sqlInstallKeys = "create table UniqueKeys(CurrentKey int not null)";
        db.ExecuteNonQuery(sqlInstallKeys);
        sqlInstallKeys = "insert into UniqueKeys(CurrentKey) values(1000)";
        db.ExecuteNonQuery(sqlInstallKeys);
      }
    }

    public int GetNextKey()
    {
      // The lock only serializes callers sharing this instance inside one process; other processes
      // rely on the database transaction or procedure.
      lock (this)
      {
        using (DbExecute db = connectionManager.CreateDbExecute())
        {
          if (connectionManager.ConnectionType == DbConnectionType.SQLServer)
          {
            int key = Convert.ToInt32(db.ExecuteScalar("get_next_key", CommandType.StoredProcedure));
            return key;
          }
          else
          {
            //transaction must be set for other databases
            try
            {
              db.BeginTransaction();
              // The value read is the key returned, so keys start at the seed: reading 1000 stores
              // 1001 and returns 1000.
              int key = Convert.ToInt32(db.ExecuteScalar("select CurrentKey from UniqueKeys"));
              db.ExecuteNonQuery("update UniqueKeys set CurrentKey = @CurrentKey", new string[] { "@CurrentKey" }, new object[] { key + 1 });
              db.CommitTransaction();
              return key;
            }
            catch
            {
              // Rolling back keeps CurrentKey unchanged when the read or update fails, so the same
              // key is offered again on the next call.
              db.RollbackTransaction();
              throw;
            }
            finally
            {
              // EndTransaction runs on success and on failure alike, after the commit or rollback.
              db.EndTransaction();
            }
          }
        }
      }
    }
  }
}
