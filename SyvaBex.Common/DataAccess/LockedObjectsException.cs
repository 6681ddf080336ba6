/*
 * Reports a locking failure. When LockedObjects builds it from an existing lock row, it carries
 * that row's LockInfo so callers can see who holds the lock, while the public constructors leave
 * LockInfo null.
 */
using System;
using SyvaBex.Common.Security;
using SyvaBex.Common.Properties;

namespace SyvaBex.Common.DataAccess
{
    public class LockedObjectsException : Exception
    {
        private LockInfo lockInfo;

        public LockedObjectsException()
        { }

        public LockedObjectsException(string message)
            : base(message)
        { }

        public LockedObjectsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Uses the fixed lock message from the resources.
        /// </summary>
        internal LockedObjectsException(LockInfo lockInfo)
            : base(Resources.strLockedException)
        {
            this.lockInfo = lockInfo;
        }

        public LockInfo LockInfo
        {
            get { return lockInfo; }
        }

        /// <summary>
        /// Chains to the message-only constructor and then attaches the lock row.
        /// </summary>
        internal LockedObjectsException(LockInfo lockInfo, string message)
            : this(message)
        { 
            this.lockInfo=lockInfo; 
        }
    }
}
