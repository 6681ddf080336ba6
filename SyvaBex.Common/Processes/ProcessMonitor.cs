using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;

namespace SyvaBex.Common.Processes
{
    /// <summary>
    /// Event data passed to ProcessEvent handlers, naming which kind of event happened and the
    /// entry it concerns.
    /// </summary>
    public class ProcessMonitorEventArgs : EventArgs
    {
        private ProcessEntry entry = null;

        private ProcessMonitorEventType type;

        public ProcessMonitorEventArgs(ProcessMonitorEventType type, ProcessEntry entry)
        {
            this.type = type;
            this.entry = entry;
        }

        public ProcessMonitorEventType Type
        {
            get
            {
                return type;
            }
        }

        public ProcessEntry Entry
        {
            get
            {
                return entry;
            }
        }
    }

    /// <summary>
    /// Polls the process list every Period milliseconds on a background worker and raises
    /// ProcessEvent with a null sender on that worker thread.
    /// </summary>
    public static class ProcessMonitor
    {
        private static List<ProcessEntry> entries = new List<ProcessEntry>();

        private static int period = 2000;

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        static extern int GetWindowThreadProcessId(IntPtr windowHandle, out int processId);

        [DllImport("user32.dll")]
        static extern int GetWindowRect(IntPtr handle, out RECT rect);
        private struct RECT { public int left, top, right, bottom; }

        /// <summary>
        /// Adds newly seen processes, then credits the foreground process with the seconds of one
        /// period.
        /// </summary>
        private static void DoRefresh(object data)
        {
            try
            {
                foreach (Process p in Process.GetProcesses())
                {
                    try
                    {
                        // Add returns false when an equal entry is already tracked. The new
                        // Process object is then unused, so its handle is released here. Handles
                        // that were added are left open.
                        if(!Add(new ProcessEntry(p), true))
                        {
                            try
                            {
                                p.Close();
                            }
                            catch { }
                            p.Dispose();
                        }
                    }
                    catch
                    {
                        try
                        {
                            p.Close();
                        }
                        catch { }
                        p.Dispose();
                    }
                }
            }
            catch
            {
            }

            // get foreground process
            try
            {
                int foregroundPid = GetForegroundProcessId();

                if (foregroundPid != 0)
                {
                    // Every tracked entry whose id matches is credited and raises its own Activity
                    // event.
                    lock (entries)
                        foreach (ProcessEntry entry in entries)
                        {
                            if (entry.ProcessId == foregroundPid)
                            {
                                // Integer division. A period of 2000 adds 2 seconds, 1500 adds 1,
                                // and anything under 1000 adds 0.
                                entry.ActiveSeconds += period / 1000;

                                FireActivity(entry);
                            }
                        }
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Returns 0 when there is no foreground window or its owner can't be found. The caller
        /// treats 0 as no foreground process.
        /// </summary>
        private static int GetForegroundProcessId()
        {
            try
            {
                IntPtr handle = GetForegroundWindow();

                if (handle == IntPtr.Zero)
                    return 0;

                int pId = 0;

                if (GetWindowThreadProcessId(handle, out pId) != 0)
                    return pId;

                return 0;
            }
            catch
            {
                return 0;
            }
        }

        public static int Period
        {
            get
            {
                return period;
            }
            set
            {
                period = value;
            }
        }

        /// <summary>
        /// Each call starts a separate polling loop. Period is read again before every sleep, so a
        /// change takes effect on the next wait.
        /// </summary>
        public static void Startup()
        {
            BackgroundWorker worker = new BackgroundWorker();

            worker.DoWork += delegate(object sender, DoWorkEventArgs e)
            {
                while (true)
                {
                    DoRefresh(null);

                    // wait specified period
                    Thread.Sleep(period);
                }
            };

            // Reached only if the loop throws, for example when Thread.Sleep rejects a negative
            // period other than -1.
            worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                try
                {
                    BackgroundWorker bw = sender as BackgroundWorker;

                    if (bw != null)
                        bw.Dispose();
                }
                catch
                {
                }
            };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Pass fire as false to track an entry without raising Started.
        /// </summary>
        public static bool Add(ProcessEntry entry, bool fire)
        {
            try
            {
                lock (entries)
                    if (!entries.Contains(entry))
                    {
                        entries.Add(entry);

                        if (fire)
                            FireStart(entry);

                        return true;
                    }

                return false;
            }
            catch
            {
                return false;
            }
        }

        public static void Remove(ProcessEntry entry)
        {
            try
            {
                // Exited is raised only when the entry was actually in the list.
                lock (entries)
                    if (entries.Remove(entry))
                        FireExited(entry);
            }
            catch
            {
            }
        }
                
        private static EventHandler<ProcessMonitorEventArgs> _processEvent;

        public static event EventHandler<ProcessMonitorEventArgs> ProcessEvent
        {
            // A synchronized static accessor locks on the type object.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add 
            {
                _processEvent += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove 
            { 
                _processEvent -= value; 
            }
        }

        private static void FireStart(ProcessEntry entry)
        {
            try
            {
                // Handler exceptions are swallowed. A throwing handler also stops the handlers
                // after it from being called.
                if (_processEvent!=null)
                    _processEvent(null, new ProcessMonitorEventArgs(ProcessMonitorEventType.Started, entry));
            }
            catch
            {
            }
        }

        private static void FireExited(ProcessEntry entry)
        {
            try
            {
                if (_processEvent != null)
                    _processEvent(null, new ProcessMonitorEventArgs(ProcessMonitorEventType.Exited, entry));
            }
            catch
            {
            }
        }

        private static void FireActivity(ProcessEntry entry)
        {
            try
            {
                if (_processEvent != null)
                    _processEvent(null, new ProcessMonitorEventArgs(ProcessMonitorEventType.Activity, entry));
            }
            catch
            {
            }
        }

        public static void FreeProcessesResources(Process[] processes)
        {
            try
            {
                foreach (Process p in processes)
                    FreeProcessResources(p);
            }
            catch
            {
            }
        }

        public static void FreeProcessResources(Process p)
        {
            if (p == null)
                return;
                                                        
            // Close and Dispose are tried separately, so a failing Close still reaches Dispose.
            try
            {
                p.Close();
            }
            catch
            {
            }
            try
            {
                p.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Ends every process with this name. A process that can't be killed is skipped, and all
        /// handles are released afterwards.
        /// </summary>
        public static void Kill(string processName)
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(processName);

                foreach (Process p in processes)
                {
                    try { p.Kill(); }
                    catch { }
                }

                FreeProcessesResources(processes);
            }
            catch
            {
            }
        }
    }
}
