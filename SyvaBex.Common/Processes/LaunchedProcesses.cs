/*
 * Brings an already running program to the front, or starts it. Launch uses the executable's file
 * name without extension as the process name, and starts the path only when FindActivate finds no
 * process with that name. Errors in both methods are swallowed, and FindActivate reports them as
 * false.
 */
using System;
using System.Diagnostics;
using System.IO;
using SyvaBex.Common.drararia;

namespace SyvaBex.Common.Processes
{
    public class LaunchedProcesses
    {
        public static bool FindActivate(string name)
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(name);
                if (processes.Length == 0)
                    return false;

                // Only the first matching process is used, and its main window is made foreground
                // and then active.
                IntPtr main = processes[0].MainWindowHandle;
                DraraRia.SetForegroundWindow(main);
                DraraRia.SetActiveWindow(main);

                return true;
            }
            catch
            {
                return false;
            }
            
        }

        public static void Launch(string path)
        {
            try
            {
                string procName = Path.GetFileNameWithoutExtension(path);

                if (FindActivate(procName))
                    return;

                
                using (Process process = Process.Start(path))
                {
                }
            }
            catch 
            {
            }
        }
    }
}
