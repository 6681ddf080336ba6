using System;
using System.IO;
using SyvaBex.Types;

namespace SyvaBex.Scan2PDF
{
    /// <summary>
    /// Scan2PDF's user settings. Every key is registered with its default before Load, because a
    /// section reads back only the keys it already holds. Dispose saves.
    /// </summary>
    public class AppSettings : SyvaBex.Types.AppSettings, IDisposable
    {
        public AppSettings()
            : base("Scan2PDF", "Scan2PDF.xml")
        {
            General.WriteBool("AutoSave", false);
            // %DATE% and %TIME% are stored as literal text; they match the DATE and TIME entries
            // offered by ConfigForm's variable list.
            General.WriteString("AutoFileName", "Scan_%DATE%_%TIME%");
            // The default folder is resolved when the object is built, e.g. Documents\Scan2PDF for
            // the current user; nothing here creates it.
            General.WriteString("AutoFolder", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Scan2PDF"));
            General.WriteBool("AutoSaveOnly", false);
            General.WriteString("LastFileName", "");
            General.WriteString("LastSaveFolder", "");
            General.WriteString("LastAttName", "");
            General.WriteBool("AlwaysSelectDevice", false);
            General.WriteBool("UseCommonUI", false);
            General.WriteBool("OpenDocument", true);
            General.WriteBool("AskPdfInfo", false);
            General.WriteString("PageSize", "");
            // ConfigForm uses Lang as the index into its four-item language list, so 0 selects the
            // first entry.
            General.WriteInt32("Lang", 0);

            ScannerSection.WriteInt32("Resolution", 150);
            ScannerSection.WriteInt32("Brightness", 0);
            ScannerSection.WriteInt32("Contrast", 0);
            ScannerSection.WriteInt32("FileType", 0);

            PdfSection.WriteString("Title", "");
            PdfSection.WriteString("Subject", "");
            PdfSection.WriteString("Author", "");
            PdfSection.WriteString("Keywords", "");
            PdfSection.WriteBool("Pdfa1b", false);
        }

        /// <summary>
        /// Each access looks the section up by name again. Keys read below must match those
        /// registered in the constructor, or Load does not read them back.
        /// </summary>
        SettingsSection General
        {
            get { return User.GetSection("General"); }
        }

        public SettingsSection PdfSection
        {
            get { return User.GetSection("Pdf"); }
        }

        public SettingsSection ScannerSection
        {
            get { return User.GetSection("Scanner"); }
        }

        public bool AutoSave
        {
            get { return General.ReadBool("AutoSave", false); }
            set { General.WriteBool("AutoSave", value); }
        }

        public string AutoFileName
        {
            get { return General.ReadString("AutoFileName"); }
            set { General.WriteString("AutoFileName", value); }
        }

        public string AutoFolder
        {
            get { return General.ReadString("AutoFolder"); }
            set { General.WriteString("AutoFolder", value); }
        }

        public bool AutoSaveOnly
        {
            get { return General.ReadBool("AutoSaveOnly", false); }
            set { General.WriteBool("AutoSaveOnly", value); }
        }

        public string LastFileName
        {
            get { return General.ReadString("LastFileName"); }
            set { General.WriteString("LastFileName", value); }
        }

        public string LastSaveFolder
        {
            get { return General.ReadString("LastSaveFolder"); }
            set { General.WriteString("LastSaveFolder", value); }
        }

        public string LastAttName
        {
            get { return General.ReadString("LastAttName"); }
            set { General.WriteString("LastAttName", value); }
        }

        public bool AlwaysSelectDevice
        {
            get { return General.ReadBool("AlwaysSelectDevice", false); }
            set { General.WriteBool("AlwaysSelectDevice", value); }
        }

        public bool UseCommonUI
        {
            get { return General.ReadBool("UseCommonUI", false); }
            set { General.WriteBool("UseCommonUI", value); }
        }

        public bool OpenDocument
        {
            // OpenDocument is the only flag that defaults to true. This fallback and the
            // constructor value must change together.
            get { return General.ReadBool("OpenDocument", true); }
            set { General.WriteBool("OpenDocument", value); }
        }

        public bool AskPdfInfo
        {
            get { return General.ReadBool("AskPdfInfo", false); }
            set { General.WriteBool("AskPdfInfo", value); }
        }

        public string PageSize
        {
            get { return General.ReadString("PageSize"); }
            set { General.WriteString("PageSize", value); }
        }

        public int Lang
        {
            get { return General.ReadInt32("Lang", 0); }
            set { General.WriteInt32("Lang", value); }
        }

        /// <summary>
        /// Dispose only saves, so a using block around the settings writes them on exit, and each
        /// further call saves again.
        /// </summary>
        public void Dispose()
        {
            Save();
        }
    }
}
