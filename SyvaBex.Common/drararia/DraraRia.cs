/*
 * Declares native entry points: CreateShellLink from drararia.dll, plus window and message
 * functions from user32.dll. The first five match the set in Win32API.
 */
using System;
using System.Runtime.InteropServices;

namespace SyvaBex.Common.drararia
{
    public static class DraraRia
    {
        [DllImport("drararia.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CreateShellLink(string linkPath, string filePath, string description);

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(IntPtr wnd);

        [DllImport("user32.dll")]
        public static extern int SetActiveWindow(IntPtr wnd);

        [DllImport("user32.dll")]
        public static extern int ShowWindow(IntPtr wnd, int nShow);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr wnd, uint msg, uint wparam, IntPtr lparam);

        /// <summary>
        /// Returns at once when the window belongs to another thread; for a window of the calling
        /// thread it waits as SendMessage does.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendNotifyMessage(IntPtr wnd, uint msg, uint wparam, IntPtr lparam);

        /// <summary>
        /// Queues msg for the window and returns without waiting; nonzero means it was posted.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int PostMessage(IntPtr wnd, uint msg, uint wparam, IntPtr lparam);

        /// <summary>
        /// Targets a thread id rather than a window handle.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int PostThreadMessage(int threadId, uint msg, uint wparam, IntPtr lparam);
    } 
}
