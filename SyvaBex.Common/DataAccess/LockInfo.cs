/*
 * Holds one row of the LockedObjects table (which object is locked, by which user ID, when and
 * from which machine), read once from a DbReader positioned on that row. The locking user itself
 * is looked up on demand.
 */
using System;
using System.Text;
using SyvaBex.Common.Security;

namespace SyvaBex.Common.DataAccess
{
    public class LockInfo
    {
        private int dbDataObjectID;
        private int userID;
        private DateTime lockedDate;
        private string lockedFrom;
        private DbConnectionManager dbcm;

        internal LockInfo(DbConnectionManager dbcm, DbReader dbr)
        {
            dbDataObjectID = dbr.GetInt32("DbDataObjectID");
            userID = dbr.GetInt32("LockedBy");
            lockedDate = dbr.GetDateTime("LockedDate");
            lockedFrom = dbr.GetString("LockedFrom");
            this.dbcm = dbcm;
        }

        public int DbDataObjectID
        {
            get { return dbDataObjectID; }
        }

        public int LockedByID
        {
            get { return userID; }
        }

        public DateTime LockedDate
        {
            get { return lockedDate; }
        }

        public string LockedFrom
        {
            get { return lockedFrom; }
        }

        /// <summary>
        /// Asks the connection manager's UserManager for the user on every read rather than caching
        /// the result.
        /// </summary>
        public User LockedBy
        {
            get
            {
                return dbcm.UserManager.GetUserByID(userID);
            }
        }
    }
}
