/*
 * Keeps a table-based registry of object locks, where a row in LockedObjects means the object with
 * that DbDataObjectID is locked by the user, time and machine recorded in the row. The constructor
 * makes sure the table exists. Each public method opens its own DbExecute, starts a transaction
 * and reads the current row through GetLockInfo on that same executor before it decides what to
 * do. The acting user always comes from the connection manager's CurrentUser.
 */
using System;
using SyvaBex.Common.Security;
using SyvaBex.Common.Properties;

namespace SyvaBex.Common.DataAccess
{
    public class LockedObjects
    {
        DbConnectionManager dbcm;

        /// <summary>
        /// Probes the table with a count query, and any failure of that probe, not only a missing
        /// table, is taken to mean the table is not installed. The install script then runs in one
        /// transaction. If the script fails, it is rolled back and the error is swallowed, so a
        /// failed install does not stop construction.
        /// </summary>
        internal LockedObjects(DbConnectionManager dbcm)
        {
            this.dbcm = dbcm;

            using (DbExecute dbe = dbcm.CreateDbExecute())
            {
                bool installed = true;
                try
                {
                    dbe.ExecuteScalar("select count(*) from LockedObjects");
                }
                catch
                {
                    installed = false;
                }

                if (!installed)
                {
                    try
                    {
                        dbe.BeginTransaction();
                        dbe.ExecuteBatch(Resources.sql_locked_install);
                        dbe.CommitTransaction();
                    }
                    catch
                    {
                        dbe.RollbackTransaction();
                    }
                    finally
                    {
                        dbe.EndTransaction();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the caller's DbExecute so the read belongs to the caller's transaction, and
        /// returns null when the object has no lock row.
        /// </summary>
        private LockInfo GetLockInfo(int dbDataObjectID, DbExecute dbExecute)
        {
            string sql = "select DbDataObjectID, LockedBy, LockedDate,LockedFrom from LockedObjects where DbDataObjectID=@DbDataObjectID";

            using (DbReader dbr = dbExecute.ExecuteReader(sql, new string[] { "@DbDataObjectID" }, dbDataObjectID))
            {
                if (dbr.Read())
                    return new LockInfo(dbcm, dbr);
                return null;
            }
        }

        /// <summary>
        /// Locking an object the current user already holds does nothing and commits nothing. Any
        /// failure, including a lock held by another user, is rethrown as a plain Exception with
        /// the lock message, and the LockedObjectsException carrying the LockInfo becomes its
        /// InnerException. Example: if object 42 is locked by user 7 and the current user is 9, the
        /// check throws, the catch rolls back and the error is wrapped.
        /// </summary>
        public void LockObject(int objectID)
        {
            using (DbExecute dbe = dbcm.CreateDbExecute())
            {
                dbe.BeginTransaction();
                try
                {
                    LockInfo lockInfo = GetLockInfo(objectID, dbe);
                    if (lockInfo != null)
                    {
                        if (lockInfo.LockedByID != dbcm.CurrentUser.UserID)
                            throw new LockedObjectsException(lockInfo);
                    }
                    else
                    {
                        string sql = "insert into LockedObjects(DbDataObjectID,LockedBy,LockedDate,LockedFrom)values(@DbDataObjectID,@LockedBy,@LockedDate,@LockedFrom)";
                        // The row records the local time and this machine's name.
                        int rows = dbe.ExecuteNonQuery(sql, new string[] { "@DbDataObjectID", "@LockedBy", "@LockedDate", "@LockedFrom" }, objectID, dbcm.CurrentUser.UserID, DateTime.Now, System.Environment.MachineName);
                        // Any count other than one inserted row is treated as a failure and rolled
                        // back by the catch below.
                        if (rows != 1)
                            throw new LockedObjectsException(Resources.strLockException);
                        dbe.CommitTransaction();
                    }
                }
                catch (Exception ex)
                {
                    // Rollback errors are swallowed so that the original error is the one that
                    // reaches the caller.
                    try
                    {
                        dbe.RollbackTransaction();
                    }
                    catch
                    { }
                    throw new Exception(Resources.strLockException, ex);
                }
                finally
                {
                    dbe.EndTransaction();
                }
            }
        }

        /// <summary>
        /// Unlocking an object that has no lock row does nothing. A lock held by another user, or a
        /// delete that does not remove exactly one row, ends in the catch, which wraps the error in
        /// a LockedObjectsException whose InnerException holds the original.
        /// </summary>
        public void UnlockObject(int objectID)
        {
            using (DbExecute dbe = dbcm.CreateDbExecute())
            {
                dbe.BeginTransaction();
                try
                {
                    LockInfo lockInfo = GetLockInfo(objectID, dbe);
                    if (lockInfo != null)
                    {
                        if (lockInfo.LockedByID != dbcm.CurrentUser.UserID)
                            throw new LockedObjectsException(lockInfo, Resources.strUnlockException);

                        string sql = "delete from LockedObjects where DbDataObjectID=@DbDataObjectID";
                        int rows = dbe.ExecuteNonQuery(sql, new string[] { "@DbDataObjectID" }, objectID);
                        if (rows != 1)
                            throw new LockedObjectsException(Resources.strUnlockException);

                        dbe.CommitTransaction();
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        dbe.RollbackTransaction();
                    }
                    catch
                    { }
                    throw new LockedObjectsException(Resources.strUnlockException, ex);
                }
                finally
                {
                    dbe.EndTransaction();
                }
            }
        }

        /// <summary>
        /// Reads inside a transaction that is ended without a commit. True means a lock row exists,
        /// whoever holds it.
        /// </summary>
        public bool IsLocked(int objectID)
        {
            using (DbExecute dbe = dbcm.CreateDbExecute())
            {
                dbe.BeginTransaction();
                try
                {
                    LockInfo lockInfo = GetLockInfo(objectID, dbe);
                    if (lockInfo == null)
                        return false;
                    return true;
                }
                finally
                {
                    dbe.EndTransaction();
                }
            }
        }

        /// <summary>
        /// Returns false both when the object is unlocked and when another user holds it.
        /// </summary>
        public bool IsLockedByMe(int objectID)
        {
            using (DbExecute dbe = dbcm.CreateDbExecute())
            {
                dbe.BeginTransaction();
                try
                {
                    LockInfo lockInfo = GetLockInfo(objectID, dbe);
                    if (lockInfo == null)
                        return false;
                    return dbcm.CurrentUser.UserID == lockInfo.LockedByID;
                }
                finally
                {
                    dbe.EndTransaction();
                }
            }
        }
    }
}
