/*
 * Reports whether another process already holds a named event, and lets the caller signal that
 * process's window. The constructor opens or creates a named manual-reset event, and IsRunning is
 * true only if the event already existed. Activate looks up a window by the exact text given to
 * the constructor through Win32API.FindWindow and sends it MessageID. Dispose closes the event
 * handle.
 */
using System;
using 
System.Collections.Generic;
using System.Threading;

namespace SyvaBex.Common
{
    public class SingleInstance : IDisposable
    {
        /// <summary>
        /// Message number that Activate sends to the found window.
        /// </summary>
        public const uint MessageID = 0x7F58;

        EventWaitHandle instanceEvent;
        bool running;
        string windowText = "";

        public SingleInstance(string eventName, string windowText)
        {
            try
            {
                this.windowText = windowText;
                bool createdNew = false;
                instanceEvent = new EventWaitHandle(false, EventResetMode.ManualReset, eventName, out createdNew);
                // createdNew is false when a handle with this name is already open elsewhere,
                // which marks a second instance.
                if(!createdNew)
                {
                    running = true;
                }
            }
            catch {
                // If the first attempt throws, the event is opened without the createdNew check,
                // so running stays false.
                try
                {
                    instanceEvent = new EventWaitHandle(false, EventResetMode.ManualReset, eventName);
                }
                catch { }
            }
        }

        public bool IsRunning
        {
            get
            {
                return running;
            }
        }

        public void Activate()
        {
            try
            {
                IntPtr hW = Win32API.FindWindow(null, this.windowText);
                if (hW != IntPtr.Zero)
                {
                    Win32API.SendMessage (hW, MessageID, 0, IntPtr.Zero); 
                }
            }
            catch { }
        }

        public void Dispose()
        {
            try
            {
                if (instanceEvent != null)
                {
                    instanceEvent.Close();
                }
            }
            catch { }
        }
    }
}
