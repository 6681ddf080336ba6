/*
 * Groups enums shared across the program with P/Invoke declarations for native window calls.
 * PaperFormat attaches display text to each member through DescriptionAttribute. WindowCommand and
 * WindowMessage hold the numeric Win32 constants that window and message calls expect. Win32API
 * binds one export of drararia.dll and five user32.dll functions, and FindWindow yields the IntPtr
 * handle that the other user32 calls take.
 */
using System;
using System.Runtime.InteropServices;

namespace SyvaBex.Common
{
    /// <summary>
    /// Numbered 0 to 31 in order, with Custom closing the list at 31; the Description text can be
    /// read by reflection to get a display name.
    /// </summary>
    public enum PaperFormat
    {
        [System.ComponentModel.Description("A0 (1189 x 841 mm)")]A0 = 0,
        [System.ComponentModel.Description("A1 (841 x 594 mm)")]A1 = 1,
        [System.ComponentModel.Description("A2 (594 x 420 mm)")]A2 = 2,
        [System.ComponentModel.Description("A3 (297 x 420 mm)")]A3 = 3,
        [System.ComponentModel.Description("A4 (210 x 297 mm)")]A4 = 4,
        [System.ComponentModel.Description("A5 (148 x 210 mm)")]A5 = 5,
        [System.ComponentModel.Description("A6 (105 x 148 mm)")]A6 = 6,
        [System.ComponentModel.Description("ANSI A (8.5 x 11 in)")]ANSI_A = 7,
        [System.ComponentModel.Description("ANSI B (17 x 11 in)")]ANSI_B = 8,
        [System.ComponentModel.Description("ANSI C (22 x 17 in)")]ANSI_C = 9,
        [System.ComponentModel.Description("ANSI D (34 x 22 in)")]ANSI_D = 10,
        [System.ComponentModel.Description("ANSI E (44 x 34 in)")]ANSI_E = 11,
        [System.ComponentModel.Description("ANSI F (40 x 28 in)")]ANSI_F = 12,
        [System.ComponentModel.Description("ANSI G (22.5 x 11 in)")]ANSI_G = 13,
        [System.ComponentModel.Description("ANSI H (44 x 28 in)")]ANSI_H = 14,
        [System.ComponentModel.Description("ANSI J (55 x 34 in)")]ANSI_J = 15,
        [System.ComponentModel.Description("B4 (250 x 354 mm)")]B4 = 16,
        [System.ComponentModel.Description("B5 (182 x 257 mm)")]B5 = 17,
        [System.ComponentModel.Description("Envelope (110 x 230 mm)")]Envelope = 18,
        [System.ComponentModel.Description("Executive (7.25 x 10.5 in)")]Executive = 19,
        [System.ComponentModel.Description("German Legal Fanfold (8.5 x 13 in)")]GermanLegalFanfold = 20,
        [System.ComponentModel.Description("German Standard Fanfold (8.5 x 12 in)")]GermanStdFanfold = 21,
        [System.ComponentModel.Description("US Standard Fanfold (14.875 x 11 in)")]USStdFanfold = 22,
        [System.ComponentModel.Description("ANSI Folio (8.5 x 13 in)")]ANSI_Folio = 23,
        [System.ComponentModel.Description("ANSI Ledger (17 x 11 in)")]ANSI_Ledger = 24,
        [System.ComponentModel.Description("ANSI Legal (8.5 x 14 in)")]ANSI_Legal = 25,
        [System.ComponentModel.Description("ANSI Letter (8.5 x 11 in)")]ANSI_Letter = 26,
        [System.ComponentModel.Description("ANSI Note (8.5 x 11 in)")]ANSI_Note = 27,
        [System.ComponentModel.Description("ANSI Statement (5.5 x 8.5 in)")]ANSI_Statement = 28,
        [System.ComponentModel.Description("Quarto (215 x 275 mm)")]Quarto = 29,
        [System.ComponentModel.Description("Tabloid (11 x 17 mm)")]Tabloid = 30,
        [System.ComponentModel.Description("Custom")]Custom = 31
    }

    public enum PaperOrientation
    {
        Portrait = 0,
        Landscape = 1
    }

    /// <summary>
    /// Kinds of property value; Any (4) is a fifth value beside the four concrete types, not a
    /// combined mask.
    /// </summary>
    public enum PropertyType
    {
        Text = 0,
        Numeric = 1,
        YesNo = 2,
        Date = 3,
        Any = 4
    }

    /// <summary>
    /// Values match the Win32 GW_ commands, so they can be cast to the command argument GetWindow
    /// takes.
    /// </summary>
    public enum WindowCommand
    {
        GW_HWNDFIRST = 0,
        GW_HWNDLAST = 1,
        GW_HWNDNEXT = 2,
        GW_HWNDPREV = 3,
        GW_OWNER = 4,
        GW_CHILD = 5
    }

    /// <summary>
    /// Win32 message identifiers; cast them to uint before passing them as the msg argument of
    /// SendMessage.
    /// </summary>
    public enum WindowMessage
    {
        WM_CLOSE = 0x0010,
        WM_MOUSEMOVE = 0x200

    }

    /// <summary>
    /// Field order left, top, right, bottom follows the Win32 RECT, so reordering the four ints
    /// breaks marshaling.
    /// </summary>
    internal struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    public static class Win32API 
    {
        #region Win32 API methods

        /// <summary>
        /// Strings are marshaled as UTF-16 with StdCall, and the int result comes straight from the
        /// native export.
        /// </summary>
        [DllImport("drararia.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CreateShellLink(string linkPath, string filePath, string description);

        /// <summary>
        /// No CharSet is set, so strings marshal as ANSI; the call returns IntPtr.Zero when no
        /// window matches.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(IntPtr wnd);

        [DllImport("user32.dll")]
        public static extern int SetActiveWindow(IntPtr wnd);

        [DllImport("user32.dll")]
        public static extern int ShowWindow(IntPtr wnd, int nShow);

        /// <summary>
        /// Blocks until the target window's procedure has handled msg; the int is that procedure's
        /// result.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr wnd, uint msg, uint wparam, IntPtr lparam);
        #endregion
    }
}
