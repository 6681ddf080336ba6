/*
 * Drives Adobe Acrobat Reader as an external process to print PDF files. The static constructor
 * looks up the reader's executable once. Each print method first makes sure a reader process is
 * running, starting it minimized if needed, and then sends a print command over DDE to the
 * acroview application's control topic. Processes are found by name, and every Process object
 * fetched here is either disposed or passed to ProcessMonitor.FreeProcessResources. PdfPrinting
 * uses silent DDE printing when the reader was found, and otherwise asks the Windows shell to
 * print the file.
 */
using System.Diagnostics;
using SyvaBex.Common.Processes;
using System.IO;
using Microsoft.Win32;

namespace SyvaBex.Common
{
    /// <summary>
    /// Encapsula el control de Adobe Acrobat Reader
    /// Primero no realiza nada, ni siquiera inicializa Acrobat Reader hasta que pido algo
    /// de impresión
    /// </summary>
    public class AcroRd32
    {
        /// <summary>
        /// Nombre del ejecutable de Adobe Acrobat Reader
        /// </summary>
        public const string AcroRd32ExeFileName = "AcroRd32.exe";
        /// <summary>
        /// Nombre del ejecutable de Adobe Acrobat Reader
        /// </summary>
        public const string AcroRd32ExeName = "AcroRd32";
        /// <summary>
        /// Nombre de la aplicación con la que se realiza DDE hacia AcroRd32
        /// </summary>
        public const string DDEApplication = "acroview";
        /// <summary>
        /// El topico al que se envían los comandos DDE de AcroRd32
        /// </summary>
        public const string DDETopic = "control";


        /// <summary>
        /// Returns the first running process named AcroRd32, or null when none runs or the lookup
        /// throws. The caller owns the returned object. The finally block hands every other match,
        /// from index 1 on, to ProcessMonitor.FreeProcessResources.
        /// </summary>
        private static System.Diagnostics.Process GetAcroRd32Process()
        {
            try
            {
                System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(AcroRd32ExeName);
                try
                {
                    if (processes.Length > 0)
                    {
                        return processes[0];
                    }
                    else
                        return null;
                }
                finally
                {
                    for (int i = 1; i < processes.Length; i++)
                        ProcessMonitor.FreeProcessResources(processes[i]);
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// When no reader runs, this starts one minimized with no arguments and returns that
        /// result. When one runs, it passes that process's main window handle to
        /// Win32API.ShowWindow with 6. It returns true even if that step fails, for example when
        /// the process exited between the two lookups.
        /// </summary>
        private static bool StartIfNotStarted()
        {
            if (!IsStarted)
                return Start("", ProcessWindowStyle.Minimized);
            else
                try
                {
                    using (System.Diagnostics.Process p = GetAcroRd32Process())
                    {
                        Win32API.ShowWindow(p.MainWindowHandle, 6);

                    }
                }
                catch
                {
                }
            return true;
        }



        /// <summary>
        /// Filled in by the static constructor and empty when the reader was not found; changing it
        /// affects both Start and IsAcroRd32Installed.
        /// </summary>
        public static string AcroRd32Path
        {
            get;
            set;
        }
        public static bool IsAcroRd32Installed
        {
            get { return !string.IsNullOrEmpty(AcroRd32Path); }
        }

        /// <summary>
        /// Looks the process up again on every read, so the answer can change between calls; the
        /// process object used for the check is released before returning.
        /// </summary>
        public static bool IsStarted
        {
            get
            {
                Process p = GetAcroRd32Process();
                try
                {
                    return (p != null);
                }
                finally
                {
                    if (p != null)
                        ProcessMonitor.FreeProcessResources(p);
                }
            }
        }

        /// <summary>
        /// Reports success without doing anything when a reader already runs, in which case
        /// commandLine and windowStyle are ignored. An empty or missing AcroRd32Path makes the
        /// launch throw, which is caught and returned as false.
        /// </summary>
        public static bool Start(string commandLine, ProcessWindowStyle windowStyle)
        {
            if (IsStarted)
                return true;

            try
            {

                using (System.Diagnostics.Process p = new System.Diagnostics.Process())
                {

                    p.StartInfo = new ProcessStartInfo(AcroRd32Path, commandLine);
                    p.StartInfo.WindowStyle = windowStyle;
                    if (!p.Start())
                        return false;
                    // Waits up to 5000 ms for the new process to become idle, so DDE commands sent
                    // right after can be received. The wait's result is ignored, so a timeout
                    // still returns true. Disposing p releases only the handle, not the launched
                    // program.
                    p.WaitForInputIdle(5000);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Acts on every process named AcroRd32. With force it kills each one; otherwise it only
        /// asks each main window to close. Errors are swallowed per process, and nothing waits for
        /// the processes to end.
        /// </summary>
        public static void Exit(bool force)
        {
            Process[] processes = System.Diagnostics.Process.GetProcessesByName(AcroRd32ExeName);
            foreach (Process p in processes)
            {
                try
                {
                    if (force)
                        p.Kill();
                    else
                        p.CloseMainWindow();
                }
                catch
                {
                }
                ProcessMonitor.FreeProcessResources(p);
            }
        }

        /// <summary>
        /// Reads the default value of the App Paths key for AcroRd32.exe, first in the native view
        /// and then under Wow6432Node. The path is kept only if that file exists; any failure
        /// leaves AcroRd32Path empty.
        /// </summary>
        static AcroRd32()
        {
            AcroRd32Path = "";
            try
            {
                string r1 = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\AcroRd32.exe";
                string r2 = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\App Paths\AcroRd32.exe";
                string path = Registry.GetValue(r1, null, "") as string;
                if (string.IsNullOrEmpty(path))
                    path = Registry.GetValue(r2, null, "") as string;
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    AcroRd32Path = path;
                }
            }
            catch
            {
                AcroRd32Path = "";
            }
        }
        /// <summary>
        /// Imprime un archivo PDF con la impresora predeterminada
        /// </summary>
        /// <param name="filePath"></param>
        public static bool DDEFilePrint(string filePath)
        {
            if (!StartIfNotStarted())
                return false;
            try
            {
                using (DDEExec dde = new DDEExec(DDEApplication, DDETopic))
                {
                    // The path is wrapped in double quotes inside the FilePrint command, and 4000
                    // is passed as the timeout argument. Any exception while connecting or
                    // executing becomes false.
                    dde.DDEExecute(string.Format("[FilePrint(\"{0}\")]", filePath), 4000);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public static bool DDEFilePrintEx(string filePath)
        {
            if (!StartIfNotStarted())
                return false;
            try
            {
                using (DDEExec dde = new DDEExec(DDEApplication, DDETopic))
                {
                    dde.DDEExecute(string.Format("[FilePrintEx(\"{0}\")]", filePath), 4000);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public static bool DDEFilePrintSilentEx(string filePath)
        {
            if (!StartIfNotStarted())
                return false;
            try
            {
                using (DDEExec dde = new DDEExec(DDEApplication, DDETopic))
                {
                    // Same flow as DDEFilePrint; this is the command PdfPrinting.Print relies on.
                    dde.DDEExecute(string.Format("[FilePrintSilentEx(\"{0}\")]", filePath), 4000);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }

    public class PdfPrinting
    {
        public static bool Print(string filePath)
        {
            // The DDE route is taken only when the registry lookup found the reader.
            if(AcroRd32.IsAcroRd32Installed)
                return AcroRd32.DDEFilePrintSilentEx(filePath);
            else
                try
                {
                    // The shell's print verb hands the file to whatever application is registered
                    // to print its type. The result is that of Process.Start, which can be false
                    // when no new process starts; a file type with no print handler throws and
                    // yields false.
                    using (System.Diagnostics.Process p = new System.Diagnostics.Process())
                    {
                        p.StartInfo = new ProcessStartInfo();
                        p.StartInfo.FileName = filePath;
                        p.StartInfo.UseShellExecute = true;
                        p.StartInfo.Verb = "print";
                        p.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                        return p.Start();
                    }
                }
                catch
                {
                    return false;
                }
        }
    }
}
