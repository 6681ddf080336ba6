/*
 * Caches the value returned by a supplied delegate. The delegate is called again only after
 * Timeout milliseconds have passed since the last fetch, or after ResetCache.
 */
using System;

namespace SyvaBex.Common
{
    public class CachedData<T>
    {
        private int lastTime = 0;

        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }
        private int timeout = 3000;
        private GetDataDelegate GetData;
        public CachedData(GetDataDelegate onGetData)
        {
            this.GetData = onGetData;
        }
        public CachedData(GetDataDelegate onGetData, int timeout)
            : this(onGetData)
        {
            this.timeout = timeout;
        }

        private T data;
        public T Data
        {
            get
            {
                // A lastTime of 0 marks a cache that was never filled or has been reset.
                if (
                    lastTime == 0 ||
                     Environment.TickCount - lastTime > timeout
                    )
                {
                    try
                    {
                        data = GetData(); 
                    }
                    finally
                    {
                        // Set in finally, so a throwing delegate still starts a new timeout
                        // period: the exception reaches the caller, and reads within the timeout
                        // return the previous data.
                        lastTime = Environment.TickCount;
                    }
                }
                return data;
            }
        }
        public void ResetCache()
        {
            lastTime = 0;
        }

        public delegate T GetDataDelegate();
    }
}
