using System;

namespace SyvaBex.Common.Email
{
    /// <summary>
    /// Base of the mail engines.
    /// </summary>
    public abstract class MailEngine
    {
        /// <summary>
        /// Lets the mail client show its compose window.
        /// </summary>
        public bool ShowUI { get; set; }

        /// <summary>
        /// The window that owns the mail client's dialogs.
        /// </summary>
        public IntPtr ParentWnd { get; set; }

        public abstract void Send(Message message);

        public static MAPI CreateMAPI(bool showUI, IntPtr parentWnd)
        {
            MAPI mapi = new MAPI();
            mapi.ShowUI = showUI;
            mapi.ParentWnd = parentWnd;
            return mapi;
        }
    }
}
