/*
 * Main window of a scanning tool that pulls pages from WIA scanners, keeps each page as a
 * temporary JPEG, and assembles them into a PDF with iTextSharp for saving, previewing or mailing.
 * OnLoad fills the option lists from stored settings and starts the WIA device manager, whose
 * connect and disconnect events keep the device list current. StartScan acquires one page per call
 * and hands it to ProcessImageFile, which appends it to scannedFiles. Save, preview and e-mail
 * each rebuild the PDF from that list into a temporary file tracked by currentPdf. The saved and
 * autoSaved flags link these steps, and OnClosed writes the settings back and deletes the
 * temporary files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using WIA;
using SyvaBex.Common;
using SyvaBex.Common.Email;
using SyvaBex.Scan2PDF.Properties;
using SyvaBex.Info;
using System.IO;
using System.Drawing.Imaging;

namespace SyvaBex.Scan2PDF
{
    public class MainForm : Form
    {
        #region Constants

        /// <summary>
        /// Windows session-end messages; WndProc answers them itself so that closing during logoff
        /// or shutdown skips the confirmation prompt.
        /// </summary>
        public const int WM_QUERYENDSESSION = 0x0011;
        public const int WM_ENDSESSION = 0x0016;

        /// <summary>
        /// Format identifiers passed to WIA; StartScan requests WiaFormatJPG in both of its
        /// acquisition paths.
        /// </summary>
        public const string WiaFormatBMP = "{B96B3CAB-0728-11D3-9D7B-0000F81EF32E}";
        public const string WiaFormatPNG = "{B96B3CAF-0728-11D3-9D7B-0000F81EF32E}";
        public const string WiaFormatGIF = "{B96B3CB0-0728-11D3-9D7B-0000F81EF32E}";
        public const string WiaFormatJPG = "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}";
        public const string WiaFormatTIF = "{B96B3CB1-0728-11D3-9D7B-0000F81EF32E}";

        #endregion

        #region Data

        /// <summary>
        /// Settings object handed in by the caller; OnClosed writes to it and then disposes it, so
        /// it must not be used after the form has closed.
        /// </summary>
        private AppSettings appSettings;

        /// <summary>
        /// WIA Device Manager
        /// </summary>
        private DeviceManagerClass deviceManager;

        /// <summary>
        /// List of supported FormatIDs
        /// </summary>
        public string[] FormatIDs
        {
            get;
            private set;
        }

        /// <summary>
        /// Document saved?
        /// </summary>
        bool saved;

        /// <summary>
        /// Document auto saved?
        /// </summary>
        bool autoSaved;

        /// <summary>
        /// Set by btnConfig_Click just before Close so that OnClosing skips the "really close?"
        /// question.
        /// </summary>
        public bool ChangeLanguage
        {
            get;
            set;
        }

        /// <summary>
        /// Set by WndProc when the session is ending; OnClosing then closes without asking.
        /// </summary>
        public bool EndSession
        {
            get;
            set;
        }

        /// <summary>
        /// Temporary path of the most recently built PDF, or empty when there is none;
        /// DeleteCurrentPdf removes the file and resets it.
        /// </summary>
        string currentPdf = "";

        /// <summary>
        /// Temporary JPEG paths in scan order; this order becomes the page order in CreatePdf, and
        /// ClearScannedFiles deletes the files.
        /// </summary>
        List<string> scannedFiles = new List<string>();

        /// <summary>
        /// Target chosen by the first auto-save after autoSaved was reset; later saves of the same
        /// batch overwrite this file.
        /// </summary>
        string autoSavedFile = "";

        #endregion

        /// <summary>
        /// Both flags start false, so a normal close always asks for confirmation.
        /// </summary>
        public MainForm(AppSettings appSettings)
        {
            InitializeComponent();

            this.appSettings = appSettings;

            ChangeLanguage = false;

            EndSession = false;
        }

        #region Form

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The combo boxes must be filled before the SelectedIndex assignments below, because
            // those assignments index into these entries.
            cmbIntent.Items.Add(new WiaIntent(Resources.strColor, WiaImageIntent.ColorIntent));
            cmbIntent.Items.Add(new WiaIntent(Resources.strGrayscale, WiaImageIntent.GrayscaleIntent));
            cmbIntent.Items.Add(new WiaIntent(Resources.strBlackWhite, WiaImageIntent.TextIntent));
            cmbPageSize.Items.Add(new ImageSize(Resources.strDefaultPaper));
            foreach (Paper paper in Paper.GetFormats(false, 0, 0))
                cmbPageSize.Items.Add(new ImageSize(paper));

            chkAlwaysSelect.Checked = appSettings.AlwaysSelectDevice;
            chkUseCommonUI.Checked = appSettings.UseCommonUI;
            chkOpenAfterSave.Checked = appSettings.OpenDocument;
            chkAskDocumentInfo.Checked = appSettings.AskPdfInfo;
            // IndexOf returns -1 when the stored resolution is not one of the listed values, and
            // Math.Max turns that into the first entry; for example, a stored 450 that is not
            // listed selects index 0.
            cmbResolution.SelectedIndex = Math.Max(0, cmbResolution.Items.IndexOf(appSettings.ScannerSection.ReadInt32("Resolution", 150).ToString()));
            updBrightness.Value = appSettings.ScannerSection.ReadInt32("Brightness", 0);
            updContrast.Value = appSettings.ScannerSection.ReadInt32("Contrast", 0);
            // Stored as an index into the three intent entries added above (color, grayscale,
            // black and white), matching what OnClosed writes back as SelectedIndex.
            cmbIntent.SelectedIndex = appSettings.ScannerSection.ReadInt32("FileType", 0);
            // The stored page-size text is matched exactly; no match falls back to index 0, the
            // default-paper entry.
            cmbPageSize.SelectedIndex = Math.Max(0, cmbPageSize.FindStringExact(appSettings.PageSize));

            deviceManager = new DeviceManagerClass();
            deviceManager.OnEvent += new _IDeviceManagerEvents_OnEventEventHandler(deviceManager_OnEvent);
            // Registers two WIA event IDs for every device ("*"); deviceManager_OnEvent treats the
            // first as a connection and the second as a disconnection.
            deviceManager.RegisterEvent("{A28BBADE-64B6-11D2-A231-00C04FA31809}", "*");
            deviceManager.RegisterEvent("{143E4E83-6497-11D2-A231-00C04FA31809}", "*");
            foreach (DeviceInfo info in deviceManager.DeviceInfos)
                cmbDevice.Items.Add(new WiaDevice(info));
            if (cmbDevice.Items.Count > 0)
                cmbDevice.SelectedIndex = 0;

            // Sets the empty status text, marks the empty batch as saved and sets the initial
            // button states.
            OnClearScannedFiles();
        }

        private void EnableScanButtons()
        {
            // Scanning needs at least one listed device, and adding pages also needs an existing
            // page; save, preview and e-mail only need pages.
            bool hasDevices = cmbDevice.Items.Count > 0;
            btnStartScan.Enabled = hasDevices;
            btnContinueAddPages.Enabled = hasDevices && scannedFiles.Count > 0;
            btnSaveAs.Enabled = scannedFiles.Count > 0;
            btnPreview.Enabled = scannedFiles.Count > 0;
            btnEmail.Enabled = scannedFiles.Count > 0;
        }

        /// <summary>
        /// WIA Device Manager event
        /// </summary>
        /// <param name="EventID">The event identification.</param>
        /// <param name="DeviceID">The device identification.</param>
        /// <param name="ItemID">The item identification.</param>
        private void deviceManager_OnEvent(string EventID, string DeviceID, string ItemID)
        {
            // On connect, a device that is already listed only refreshes the buttons. Otherwise it
            // is looked up in DeviceInfos, added, and selected only when nothing was selected
            // before, so the user's current choice is kept.
            if (EventID == "{A28BBADE-64B6-11D2-A231-00C04FA31809}")
            {
                // Device connected.
                foreach (WiaDevice dev in cmbDevice.Items)
                    if (dev.DeviceID == DeviceID)
                    {
                        EnableScanButtons();
                        return;
                    }

                foreach (DeviceInfo info in deviceManager.DeviceInfos)
                    if (info.DeviceID == DeviceID)
                    {
                        int index = cmbDevice.Items.Add(new WiaDevice(info));
                        if (cmbDevice.SelectedIndex == -1)
                        {
                            cmbDevice.SelectedIndex = index;
                        }
                        EnableScanButtons();
                        return;
                    }

                EnableScanButtons();
            }
            else if (EventID == "{143E4E83-6497-11D2-A231-00C04FA31809}")
            {
                // Device disconnected.
                WiaDevice disconnecteddevice = null;
                // On disconnect, the matching entry is found by DeviceID and removed.
                foreach (WiaDevice dev in cmbDevice.Items)
                    if (dev.DeviceID == DeviceID)
                    {
                        disconnecteddevice = dev;
                        break;
                    }

                if (disconnecteddevice != null)
                {
                    cmbDevice.Items.Remove(disconnecteddevice);
                    // Removing the selected entry leaves SelectedIndex at -1, so the first
                    // remaining device, if any, is selected instead.
                    if (cmbDevice.SelectedIndex == -1)
                        if (cmbDevice.Items.Count > 0)
                            cmbDevice.SelectedIndex = 0;

                }
                EnableScanButtons();
            }

            EnableScanButtons();
        }

        #region Scanned files

        /// <summary>
        /// Sums the sizes of all scanned files and returns kilobytes rounded to two decimals; for
        /// example, 102400 + 51200 + 20480 bytes = 174080 / 1024 = 170.00. An empty list gives 0,
        /// and any failure, such as a file that has disappeared, also gives 0.
        /// </summary>
        private double GetEstimatedDocSize()
        {
            double docSize = 0;

            try
            {
                foreach (string s in scannedFiles)
                {
                    FileInfo finfo = new FileInfo(s);
                    docSize += finfo.Length;
                }
                docSize /= 1024;

                docSize = Math.Round(docSize, 2);
            }
            catch
            {
                docSize = 0;
            }

            return docSize;
        }

        protected virtual void OnFileScanned(string file)
        {
            // The count and the size are read after the new path was added, so the label already
            // includes the new page.
            labelScannedFiles.Text = string.Format(Resources.strLabelScannedFiles, scannedFiles.Count, GetEstimatedDocSize());

            btnContinueAddPages.Enabled = scannedFiles.Count > 0;
            btnSaveAs.Enabled = scannedFiles.Count > 0;
            btnEmail.Enabled = scannedFiles.Count > 0;
            btnPreview.Enabled = scannedFiles.Count > 0;
            // A new page makes the batch unsaved, so Start Scan will offer to save it before
            // discarding it.
            saved = false;

            EnableScanButtons();
        }

        protected virtual void OnClearScannedFiles()
        {
            labelScannedFiles.Text = string.Format(Resources.strLabelScannedFiles, 0, 0);

            btnContinueAddPages.Enabled = false;
            btnSaveAs.Enabled = false;
            btnEmail.Enabled = false;
            btnPreview.Enabled = false;
            // An empty batch has nothing to lose, so it counts as saved.
            saved = true;

            EnableScanButtons();
        }


        protected void ClearScannedFiles()
        {
            // The files are deleted before Clear because the list is the only record of these
            // temporary paths.
            foreach (string s in scannedFiles)
                Utils.SafeDeleteFile(s);

            scannedFiles.Clear();

            OnClearScannedFiles();
        }

        #endregion

        #endregion

        /// <summary>
        /// Processes image file
        /// </summary>
        /// <param name="imageFile"></param>
        private void ProcessImageFile(ImageFile imageFile)
        {
            string fileExtension = "jpg";
            ImageFormat imageFormat = ImageFormat.Jpeg;

            // The path is reserved before the try block so that the catch block can delete a
            // partly written file; on any failure the page is dropped and scannedFiles stays
            // unchanged.
            string filePath = Utils.GetTempFilePath(fileExtension);
            try
            {
                // The WIA data is decoded and saved again through System.Drawing, so every page on
                // disk is a JPEG whatever the device returned. JPEG data is written as it came, so
                // that it keeps its resolution, which libgdiplus (Mono) drops when it saves.
                byte[] imageData = imageFile.FileData.get_BinaryData() as byte[];
                using (MemoryStream ms = new MemoryStream(imageData))
                {
                    using (System.Drawing.Image img = System.Drawing.Image.FromStream(ms))
                    {
                        if (img.RawFormat.Equals(ImageFormat.Jpeg))
                            File.WriteAllBytes(filePath, imageData);
                        else
                            img.Save(filePath, imageFormat);
                    }
                }

                // Add to our scanned files
                scannedFiles.Add(filePath);

                // Called after the add, so the label and buttons see the new count.
                OnFileScanned(filePath);
            }
            catch (Exception)
            {
                Utils.SafeDeleteFile(filePath);
            }
        }

        /// <summary>
        /// Creates PDF document from files
        /// </summary>
        /// <param name="imageFiles">Images to put in PDF</param>
        /// <param name="width">Width in mm</param>
        /// <param name="height">Height in mm</param>
        /// <returns>Path to file.</returns>
        private string CreatePdf(string[] imageFiles, float width, float height)
        {
            // The stamp decision is made once per PDF and controls both the Creator/Producer text
            // and the image drawn on every page.
            bool stamp = ShouldAddStamp();

            string pdfFile = "";

            pdfFile = Utils.GetTempFilePath("pdf");

            // Metadata starts from the stored values. When the ask option is on and the dialog
            // returns OK, the edited values are used and saved; on Cancel the stored values are
            // used and the PDF is still built.
            string pdfTitle = appSettings.PdfSection.ReadString("Title");
            string pdfSubject = appSettings.PdfSection.ReadString("Subject");
            string pdfAuthor = appSettings.PdfSection.ReadString("Author");
            string pdfKeywords = appSettings.PdfSection.ReadString("Keywords");
            bool pdfa1b = appSettings.PdfSection.ReadBool("Pdfa1b");
            if (chkAskDocumentInfo.Checked)
            {
                PdfInfoForm frm = new PdfInfoForm();

                frm.PdfTitle = pdfTitle;
                frm.PdfSubject = pdfSubject;
                frm.PdfAuthor = pdfAuthor;
                frm.PdfKeywords = pdfKeywords;
                frm.PdfA1b = pdfa1b;

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    pdfTitle = frm.PdfTitle;
                    pdfSubject = frm.PdfSubject;
                    pdfAuthor = frm.PdfAuthor;
                    pdfKeywords = frm.PdfKeywords;
                    pdfa1b = frm.PdfA1b;

                    // Save settings
                    appSettings.PdfSection.WriteString("Title", pdfTitle);
                    appSettings.PdfSection.WriteString("Subject", pdfSubject);
                    appSettings.PdfSection.WriteString("Author", pdfAuthor);
                    appSettings.PdfSection.WriteString("Keywords", pdfKeywords);
                    appSettings.PdfSection.WriteBool("Pdfa1b", pdfa1b);
                }
            }

            // Create PDF with iTextSharp
            iTextSharp.text.Document doc = new iTextSharp.text.Document();
            iTextSharp.text.pdf.PdfWriter pdfWriter;

            // The writer owns the output stream for the temporary PDF; the file is only complete
            // after doc.Close below.
            pdfWriter = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, new FileStream(pdfFile, FileMode.Create));

            pdfWriter.Info.Put(iTextSharp.text.pdf.PdfName.Title, new iTextSharp.text.pdf.PdfString(pdfTitle));
            pdfWriter.Info.Put(iTextSharp.text.pdf.PdfName.Subject, new iTextSharp.text.pdf.PdfString(pdfSubject));
            pdfWriter.Info.Put(iTextSharp.text.pdf.PdfName.Author, new iTextSharp.text.pdf.PdfString(pdfAuthor));
            pdfWriter.Info.Put(iTextSharp.text.pdf.PdfName.Keywords, new iTextSharp.text.pdf.PdfString(pdfKeywords));
            if (stamp)
            {
                pdfWriter.Info.Put(iTextSharp.text.pdf.PdfName.Creator, new iTextSharp.text.pdf.PdfString("Scan2PDF(DEMO) - http://www.scan2pdf.example"));
                pdfWriter.Info.Put(iTextSharp.text.pdf.PdfName.Producer, new iTextSharp.text.pdf.PdfString("Scan2PDF(DEMO) - http://www.scan2pdf.example"));
            }
            else
            {
                pdfWriter.Info.Put(iTextSharp.text.pdf.PdfName.Creator, new iTextSharp.text.pdf.PdfString("Scan2PDF - http://www.scan2pdf.example"));
                pdfWriter.Info.Put(iTextSharp.text.pdf.PdfName.Producer, new iTextSharp.text.pdf.PdfString("Scan2PDF - http://www.scan2pdf.example"));
            }

            // Check PDF/A checkbox.
            if (pdfa1b)
            {
                // PDF/A conformance is set before doc.Open, which is needed for iTextSharp to
                // apply it.
                pdfWriter.PdfxConformance = iTextSharp.text.pdf.PdfWriter.PDFA1B;
            }

            doc.Open();

            // Output intent for PDF/A
            if (pdfa1b)
            {
                // PDF/A requires an output intent: the bundled sRGB ICC profile is embedded
                // without its Alternate entry, and the catalog's OutputIntents array refers to it.
                iTextSharp.text.pdf.PdfDictionary outi = new iTextSharp.text.pdf.PdfDictionary(iTextSharp.text.pdf.PdfName.Outputintent);
                outi.Put(iTextSharp.text.pdf.PdfName.Outputconditionidentifier, new iTextSharp.text.pdf.PdfString("sRGB IEC61966-2.1"));
                outi.Put(iTextSharp.text.pdf.PdfName.Info, new iTextSharp.text.pdf.PdfString("sRGB IEC61966-2.1"));
                outi.Put(iTextSharp.text.pdf.PdfName.S, iTextSharp.text.pdf.PdfName.GtsPdfa1);
                iTextSharp.text.pdf.IccProfile icc = iTextSharp.text.pdf.IccProfile.GetInstance(Properties.Resources.srgb_profile);
                iTextSharp.text.pdf.PdfIccBased ib = new iTextSharp.text.pdf.PdfIccBased(icc);
                ib.Remove(iTextSharp.text.pdf.PdfName.Alternate);
                outi.Put(iTextSharp.text.pdf.PdfName.Destoutputprofile, pdfWriter.AddToBody(ib).IndirectReference);
                pdfWriter.ExtraCatalog.Put(iTextSharp.text.pdf.PdfName.Outputintents, new iTextSharp.text.pdf.PdfArray(outi));
            }

            iTextSharp.text.Image stampImage = null;
            if (stamp)
            {
                // Loaded once and reused for every page.
                stampImage = iTextSharp.text.Image.GetInstance(Properties.Resources.stamp);
            }

            for (int i = 0; i < imageFiles.Length; i++)
            {
                string imageFile = imageFiles[i];
                iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(imageFile);
                image.SetAbsolutePosition(0, 0);

                // Converts pixels to PDF points through the image resolution; for example, 2480 px
                // at 300 dpi is 2480 / 300 × 72 ≈ 595.2 pt, so every page takes the size of its
                // own image.
                float _width = image.Width / image.DpiX * 72f;
                float _height = image.Height / image.DpiY * 72f;

                image.ScaleAbsolute(_width, _height);

                // SetPageSize applies to the next page, so it has to come before NewPage for this
                // image's page to get this size.
                doc.SetPageSize(new iTextSharp.text.Rectangle(_width, _height));
                doc.NewPage();

                // The image is placed at 0,0 at its full page size, so it covers the whole page.
                pdfWriter.DirectContent.AddImage(image);

                if (stampImage != null)
                {
                    float _stampHeight = stampImage.Height / stampImage.DpiY * 72f;
                    // The stamp's left edge is 20 pt from the page's left edge, and its top edge
                    // is 45 pt below the page top; for example, with an 842 pt page and a 50 pt
                    // stamp, y = 842 − (50 + 45) = 747.
                    stampImage.SetAbsolutePosition(20, _height - (_stampHeight + 45));

                    pdfWriter.DirectContent.AddImage(stampImage);
                }
            }

            // Create metadata
            if (pdfa1b)
            {
                // XMP metadata is created from the writer's info before Close, which PDF/A output
                // needs.
                pdfWriter.CreateXmpMetadata();
            }

            doc.Close();

            return pdfFile;
        }

        private void StartScan()
        {
            // Both start as null so that the finally block releases only the COM objects that were
            // actually created.
            CommonDialogClass commonDialog = null;
            ImageFile imageFile = null;

            try
            {
                // The WIA dialog path lets WIA choose the device (always when chkAlwaysSelect is
                // checked) and its settings; the form's resolution, intent, brightness, contrast
                // and page size are not applied on this path.
                if (chkUseCommonUI.Checked)
                {
                    commonDialog = new CommonDialogClass();
                    imageFile = commonDialog.ShowAcquireImage(
                        WiaDeviceType.ScannerDeviceType, WiaImageIntent.UnspecifiedIntent, WiaImageBias.MaximizeQuality, WiaFormatJPG, chkAlwaysSelect.Checked, false, false);
                }
                else
                {
                    WiaDevice device = cmbDevice.SelectedItem as WiaDevice;
                    if (device == null)
                    {
                        // No selected device is turned into an exception so that it reaches the
                        // same error message as any other scan failure.
                        throw new Exception();
                    }

                    device.ReInit();

                    // The same resolution, in dpi, is used for both axes and for the extent
                    // calculation below.
                    int resolution = int.Parse(cmbResolution.Text);

                    device.ItemProperties.SetPropValue("Horizontal Resolution", resolution);
                    device.ItemProperties.SetPropValue("Vertical Resolution", resolution);
                    device.ItemProperties.SetPropValue("Current Intent", ((WiaIntent)cmbIntent.SelectedItem).Value);
                    // The form's values are multiplied by 10 before they reach the device; for
                    // example, 5 becomes 50.
                    device.ItemProperties.SetPropValue("Brightness", ((int)updBrightness.Value) * 10);
                    device.ItemProperties.SetPropValue("Contrast", ((int)updContrast.Value) * 10);

                    ImageSize selSize = cmbPageSize.SelectedItem as ImageSize;
                    if (selSize != null)
                    {
                        if (!selSize.IsAutomatic)
                        {
                            // Page sizes are treated as millimetres and converted to pixels at the
                            // chosen resolution; for example, 210 mm at 300 dpi is 210 / 25.4 ×
                            // 300 ≈ 2480.3, which the int cast truncates to 2480. An automatic
                            // size leaves the device's extent unchanged.
                            float width_px = selSize.Width / 25.4f * resolution;
                            float height_px = selSize.Height / 25.4f * resolution;

                            device.ItemProperties.SetPropValue("Horizontal Extent", (int)width_px);
                            device.ItemProperties.SetPropValue("Vertical Extent", (int)height_px);
                        }
                    }

                    commonDialog = new CommonDialogClass();

                    // Fix busy cursor
                    Application.UseWaitCursor = true;
                    // DoEvents lets the wait cursor appear before ShowTransfer blocks the UI
                    // thread; the finally block always restores the cursor.
                    Application.DoEvents();
                    try
                    {
                        imageFile = commonDialog.ShowTransfer(device.Item, WiaFormatJPG, false) as ImageFile;
                    }
                    finally
                    {
                        Application.UseWaitCursor = false;
                    }
                }

                // A null result, such as a cancelled dialog, adds no page.
                if (imageFile != null)
                {
                    ProcessImageFile(imageFile);
                }
            }
            catch (Exception Ex)
            {
                // Any failure is shown to the user; pages scanned earlier stay in the list.
                Utils.DisplayError(Resources.strScanFailed, Ex);
            }
            finally
            {
                // The WIA COM objects are released here instead of waiting for finalization.
                if (imageFile != null && System.Runtime.InteropServices.Marshal.IsComObject(imageFile))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(imageFile);
                }

                if (commonDialog != null && System.Runtime.InteropServices.Marshal.IsComObject(commonDialog))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(commonDialog);
                }
            }

        }
        #region Buttons

        private void btnStartScan_Click(object sender, EventArgs e)
        {
            if (!saved)
            {
                // When the current batch is unsaved and the user chooses to save, only Save As
                // runs and no scan starts, so the user must press Start Scan again. Answering No
                // discards the pages.
                if (Utils.AskYesNo(Resources.strAskSave))
                {
                    btnSaveAs.PerformClick();
                    return;
                }
            }

            // A new batch must not overwrite the previous batch's auto-save file, so the next save
            // picks a new file name.
            autoSaved = false;
            ClearScannedFiles();

            StartScan();
        }

        private void DeleteCurrentPdf()
        {
            if (!string.IsNullOrEmpty(currentPdf))
            {
                Utils.SafeDeleteFile(currentPdf);
            }

            currentPdf = "";
        }

        private void ProcessAutoSave(string file)
        {
            // With auto-save off, nothing is copied and autoSaved and autoSavedFile keep their
            // values.
            if (!appSettings.AutoSave)
            {
                return;
            }

            // After the first auto-save of a batch, each later save overwrites the same file, so
            // one batch keeps one auto-save file.
            if (autoSaved)
            {
                // Just overwrite already selected file
                if (!string.IsNullOrEmpty(autoSavedFile))
                {
                    long size = 0;
                    Utils.SafeCopyFileEx(file, autoSavedFile, true, out size);
                }

                return;
            }

            // The name template is resolved with a PAPERSIZE variable taken from the page-size
            // box, and characters not allowed in file names are removed; an empty result skips
            // auto-save and leaves autoSaved false.
            string fileName = appSettings.AutoFileName;
            VariableSolver variables = new VariableSolver(true);
            variables.Add("PAPERSIZE", cmbPageSize.Text);
            fileName = variables.Solve(fileName);
            fileName = Utils.ReplaceNotAllowed(fileName, "");
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            string folderName = appSettings.AutoFolder;
            // The folder template is resolved with the same variables and created if needed before
            // the copy.
            folderName = variables.Solve(folderName);
            Utils.SafeCreateDirectory(folderName);

            fileName = Path.Combine(folderName, fileName + ".pdf");
            // GetUniquePath keeps the first auto-save of a batch from overwriting an existing
            // file.
            fileName = Utils.GetUniquePath(fileName);

            long copiedSize = 0;
            Utils.SafeCopyFileEx(file, fileName, true, out copiedSize);

            // Recorded only after a copy attempt, so later saves of this batch take the overwrite
            // branch above.
            autoSaved = true;
            autoSavedFile = fileName;
        }

        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            // The previous temporary PDF is removed first, because currentPdf can track only one
            // file.
            DeleteCurrentPdf();

            currentPdf = CreatePdf(scannedFiles.ToArray(), 210, 297);

            // The auto-save copy is made before the save dialog, so it exists even if the dialog
            // is cancelled.
            ProcessAutoSave(currentPdf);

            if (appSettings.AutoSaveOnly)
            {
                // In auto-save-only mode no dialog is shown, the batch counts as saved, and the
                // auto-saved copy is the one that gets opened.
                saved = true;
                if (chkOpenAfterSave.Checked)
                {
                    Utils.SafeOpenFile(autoSavedFile);
                }
                return;
            }

            // The dialog opens with the last used name and folder, which are updated below once a
            // path is chosen.
            string pdfFile = Utils.SelectSaveFile("PDF|*.pdf", appSettings.LastFileName, appSettings.LastSaveFolder);

            if (string.IsNullOrEmpty(pdfFile))
            {
                // A cancelled dialog deletes the temporary PDF and leaves saved unchanged.
                DeleteCurrentPdf();
                return;
            }

            appSettings.LastSaveFolder = Path.GetDirectoryName(pdfFile);
            appSettings.LastFileName = Path.GetFileNameWithoutExtension(pdfFile);

            long size = 0;
            // Success requires both a successful copy and a non-empty result.
            if (Utils.SafeCopyFileEx(currentPdf, pdfFile, true, out size) && size > 0)
            {
                // Open saved file
                if (chkOpenAfterSave.Checked)
                {
                    Utils.SafeOpenFile(pdfFile);
                }

                saved = true;
            }
            else
            {
                Utils.DisplayError(Resources.strSaveFaied);
            }

            // The temporary PDF is deleted whether the copy succeeded or failed.
            DeleteCurrentPdf();
        }

        private void btnContinueAddPages_Click(object sender, EventArgs e)
        {
            // The page list is kept; resetting autoSaved means the next save of the longer batch
            // goes to a new auto-save file.
            autoSaved = false;
            saved = false;

            StartScan();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The prompt is skipped when the session is ending or the language is being changed;
            // answering No cancels the close.
            if (!EndSession && !ChangeLanguage && !Utils.AskYesNo(Resources.strAskClose, "SyvaBex - Scan2PDF"))
            {
                e.Cancel = true;
            }

            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            appSettings.AlwaysSelectDevice = chkAlwaysSelect.Checked;
            appSettings.UseCommonUI = chkUseCommonUI.Checked;
            appSettings.OpenDocument = chkOpenAfterSave.Checked;
            appSettings.AskPdfInfo = chkAskDocumentInfo.Checked;

            // Writes back the same keys that OnLoad reads, so the next start restores these
            // choices.
            appSettings.ScannerSection.WriteInt32("Resolution", int.Parse(cmbResolution.Text));
            appSettings.ScannerSection.WriteInt32("Brightness", (int)(updBrightness.Value));
            appSettings.ScannerSection.WriteInt32("Contrast", (int)(updContrast.Value));
            appSettings.ScannerSection.WriteInt32("FileType", cmbIntent.SelectedIndex);
            appSettings.PageSize = cmbPageSize.Text;

            // Temporary page files and any temporary PDF are deleted when the form closes.
            ClearScannedFiles();
            DeleteCurrentPdf();

            // Disposed only after all settings writes above, including the ones in
            // ClearScannedFiles' path.
            appSettings.Dispose();

            base.OnClosed(e);
        }

        private void btnEmail_Click(object sender, EventArgs e)
        {
            // An empty or cancelled name stops before any PDF is built.
            string fileName = InputBoxForm.GetFileName(Resources.strAttName, appSettings.LastAttName);
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            appSettings.LastAttName = fileName;

            DeleteCurrentPdf();

            currentPdf = CreatePdf(scannedFiles.ToArray(), 210, 297);

            ProcessAutoSave(currentPdf);

            // The send runs in a callback handed to ABitLater.Execute with 300, after this handler
            // has returned.
            ABitLater.Execute((timer, args) =>
                {
                    try
                    {
                        MAPI mapi = MailEngine.CreateMAPI(true, this.Handle);

                        SyvaBex.Common.Email.Message m = new SyvaBex.Common.Email.Message();
                        // The attachment is named after the user's input plus ".pdf" and points to
                        // the temporary PDF that currentPdf refers to when the callback runs.
                        m.Attachments.Add(new Attachment(fileName + ".pdf", currentPdf));

                        mapi.Send(m);
                    }
                    catch
                    {
                        // Any failure while creating the mail client or sending is reported with
                        // one generic message.
                        Utils.DisplayError(Resources.strFailedToSendMail);
                    }
                }, 300);

            // The batch is marked saved as soon as the send has been scheduled, before the send
            // result is known.
            saved = true;
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            // The preview opens the temporary PDF itself; it stays on disk until the next
            // DeleteCurrentPdf, and saved is not changed.
            DeleteCurrentPdf();

            currentPdf = CreatePdf(scannedFiles.ToArray(), 210, 297);

            if (!Utils.SafeOpenFile(currentPdf))
            {
                Utils.DisplayError(Resources.strFailedToOpenDocument);
            }
        }
        #endregion

        #region Validation

        private void cmbDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            WiaDevice wiaDevice = cmbDevice.SelectedItem as WiaDevice;

            if (wiaDevice == null)
            {
                // No device.
                return;
            }

        }
        #endregion

        #region PDF Info

        private void btnPDFInfo_Click(object sender, EventArgs e)
        {
            // Edits the stored metadata only; CreatePdf reads these values the next time it builds
            // a PDF.
            PdfInfoForm frm = new PdfInfoForm();

            frm.PdfTitle = appSettings.PdfSection.ReadString("Title");
            frm.PdfSubject = appSettings.PdfSection.ReadString("Subject");
            frm.PdfAuthor = appSettings.PdfSection.ReadString("Author");
            frm.PdfKeywords = appSettings.PdfSection.ReadString("Keywords");
            frm.PdfA1b = appSettings.PdfSection.ReadBool("Pdfa1b");

            // On Cancel, the stored settings stay unchanged.
            if (frm.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            appSettings.PdfSection.WriteString("Title", frm.PdfTitle);
            appSettings.PdfSection.WriteString("Subject", frm.PdfSubject);
            appSettings.PdfSection.WriteString("Author", frm.PdfAuthor);
            appSettings.PdfSection.WriteString("Keywords", frm.PdfKeywords);
            appSettings.PdfSection.WriteBool("Pdfa1b", frm.PdfA1b);

        }
        #endregion

        #region Activation

        private void btnAbout_Click(object sender, EventArgs e)
        {
            ProductActivation.ShowActivationForm();
        }

        public bool ShouldAddStamp()
        {
            // Without a valid license, every built PDF gets the stamp image and the DEMO creator
            // text.
            return !ProductActivation.HasValidLicense;
        }

        #endregion

        private void btnConfig_Click(object sender, EventArgs e)
        {
            ConfigForm frm = new ConfigForm(appSettings);
            if (frm.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The flag is set before Close so that OnClosing does not ask for confirmation.
            if (frm.ShouldChangeLanguage)
            {
                ChangeLanguage = true;
                this.Close();
            }

        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_QUERYENDSESSION)
            {
                // Returning 1 allows the session to end. The message is not passed to the base
                // handler, and EndSession makes the following close skip the prompt.
                m.Result = (IntPtr)1;
                EndSession = true;
                return;
            }

            if (m.Msg == WM_ENDSESSION)
            {
                // Handled the same way as the query message, so the closing form does not ask for
                // confirmation.
                m.Result = (IntPtr)1;
                EndSession = true;
                return;
            }

            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.chkAlwaysSelect = new System.Windows.Forms.CheckBox();
            this.chkUseCommonUI = new System.Windows.Forms.CheckBox();
            this.groupHeaderControl1 = new SyvaBex.Common.UI.Controls.GroupHeaderControl();
            this.groupHeaderControl2 = new SyvaBex.Common.UI.Controls.GroupHeaderControl();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.labelScannedFiles = new System.Windows.Forms.ToolStripStatusLabel();
            this.chkOpenAfterSave = new System.Windows.Forms.CheckBox();
            this.chkAskDocumentInfo = new System.Windows.Forms.CheckBox();
            this.btnAbout = new System.Windows.Forms.Button();
            this.btnPDFInfo = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnContinueAddPages = new System.Windows.Forms.Button();
            this.btnEmail = new System.Windows.Forms.Button();
            this.btnSaveAs = new System.Windows.Forms.Button();
            this.btnStartScan = new System.Windows.Forms.Button();
            this.groupHeaderControl3 = new SyvaBex.Common.UI.Controls.GroupHeaderControl();
            this.cmbIntent = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbResolution = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbDevice = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.updBrightness = new System.Windows.Forms.NumericUpDown();
            this.updContrast = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnConfig = new System.Windows.Forms.Button();
            this.cmbPageSize = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // chkAlwaysSelect
            // 
            resources.ApplyResources(this.chkAlwaysSelect, "chkAlwaysSelect");
            this.chkAlwaysSelect.Name = "chkAlwaysSelect";
            this.chkAlwaysSelect.UseVisualStyleBackColor = true;
            // 
            // chkUseCommonUI
            // 
            resources.ApplyResources(this.chkUseCommonUI, "chkUseCommonUI");
            this.chkUseCommonUI.Name = "chkUseCommonUI";
            this.chkUseCommonUI.UseVisualStyleBackColor = true;
            // 
            // groupHeaderControl1
            // 
            resources.ApplyResources(this.groupHeaderControl1, "groupHeaderControl1");
            this.groupHeaderControl1.BackColor = System.Drawing.Color.Transparent;
            this.groupHeaderControl1.EndColor = System.Drawing.SystemColors.InactiveCaption;
            this.groupHeaderControl1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.groupHeaderControl1.HyperlinkUrl = "";
            this.groupHeaderControl1.IsHyperlink = false;
            this.groupHeaderControl1.Name = "groupHeaderControl1";
            this.groupHeaderControl1.StartColor = System.Drawing.SystemColors.ActiveCaption;
            this.groupHeaderControl1.TabStop = false;
            // 
            // groupHeaderControl2
            // 
            resources.ApplyResources(this.groupHeaderControl2, "groupHeaderControl2");
            this.groupHeaderControl2.BackColor = System.Drawing.Color.Transparent;
            this.groupHeaderControl2.EndColor = System.Drawing.SystemColors.InactiveCaption;
            this.groupHeaderControl2.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.groupHeaderControl2.HyperlinkUrl = "";
            this.groupHeaderControl2.IsHyperlink = false;
            this.groupHeaderControl2.Name = "groupHeaderControl2";
            this.groupHeaderControl2.StartColor = System.Drawing.SystemColors.ActiveCaption;
            this.groupHeaderControl2.TabStop = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelScannedFiles});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // labelScannedFiles
            // 
            this.labelScannedFiles.Name = "labelScannedFiles";
            resources.ApplyResources(this.labelScannedFiles, "labelScannedFiles");
            // 
            // chkOpenAfterSave
            // 
            resources.ApplyResources(this.chkOpenAfterSave, "chkOpenAfterSave");
            this.chkOpenAfterSave.Checked = true;
            this.chkOpenAfterSave.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOpenAfterSave.Name = "chkOpenAfterSave";
            this.chkOpenAfterSave.UseVisualStyleBackColor = true;
            // 
            // chkAskDocumentInfo
            // 
            resources.ApplyResources(this.chkAskDocumentInfo, "chkAskDocumentInfo");
            this.chkAskDocumentInfo.Name = "chkAskDocumentInfo";
            this.chkAskDocumentInfo.UseVisualStyleBackColor = true;
            // 
            // btnAbout
            // 
            resources.ApplyResources(this.btnAbout, "btnAbout");
            this.btnAbout.Image = global::SyvaBex.Scan2PDF.Properties.Resources.Question2_24;
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.UseVisualStyleBackColor = true;
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // btnPDFInfo
            // 
            resources.ApplyResources(this.btnPDFInfo, "btnPDFInfo");
            this.btnPDFInfo.Image = global::SyvaBex.Scan2PDF.Properties.Resources.Document24;
            this.btnPDFInfo.Name = "btnPDFInfo";
            this.btnPDFInfo.UseVisualStyleBackColor = true;
            this.btnPDFInfo.Click += new System.EventHandler(this.btnPDFInfo_Click);
            // 
            // btnPreview
            // 
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Image = global::SyvaBex.Scan2PDF.Properties.Resources.previews;
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnContinueAddPages
            // 
            resources.ApplyResources(this.btnContinueAddPages, "btnContinueAddPages");
            this.btnContinueAddPages.Image = global::SyvaBex.Scan2PDF.Properties.Resources._continue;
            this.btnContinueAddPages.Name = "btnContinueAddPages";
            this.btnContinueAddPages.UseVisualStyleBackColor = true;
            this.btnContinueAddPages.Click += new System.EventHandler(this.btnContinueAddPages_Click);
            // 
            // btnEmail
            // 
            resources.ApplyResources(this.btnEmail, "btnEmail");
            this.btnEmail.Image = global::SyvaBex.Scan2PDF.Properties.Resources.Mail;
            this.btnEmail.Name = "btnEmail";
            this.btnEmail.UseVisualStyleBackColor = true;
            this.btnEmail.Click += new System.EventHandler(this.btnEmail_Click);
            // 
            // btnSaveAs
            // 
            resources.ApplyResources(this.btnSaveAs, "btnSaveAs");
            this.btnSaveAs.Image = global::SyvaBex.Scan2PDF.Properties.Resources.save2;
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.UseVisualStyleBackColor = true;
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // btnStartScan
            // 
            resources.ApplyResources(this.btnStartScan, "btnStartScan");
            this.btnStartScan.Image = global::SyvaBex.Scan2PDF.Properties.Resources.scan2;
            this.btnStartScan.Name = "btnStartScan";
            this.btnStartScan.UseVisualStyleBackColor = true;
            this.btnStartScan.Click += new System.EventHandler(this.btnStartScan_Click);
            // 
            // groupHeaderControl3
            // 
            resources.ApplyResources(this.groupHeaderControl3, "groupHeaderControl3");
            this.groupHeaderControl3.BackColor = System.Drawing.Color.Transparent;
            this.groupHeaderControl3.EndColor = System.Drawing.SystemColors.InactiveCaption;
            this.groupHeaderControl3.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.groupHeaderControl3.HyperlinkUrl = "";
            this.groupHeaderControl3.IsHyperlink = false;
            this.groupHeaderControl3.Name = "groupHeaderControl3";
            this.groupHeaderControl3.StartColor = System.Drawing.SystemColors.ActiveCaption;
            this.groupHeaderControl3.TabStop = false;
            // 
            // cmbIntent
            // 
            this.cmbIntent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIntent.FormattingEnabled = true;
            resources.ApplyResources(this.cmbIntent, "cmbIntent");
            this.cmbIntent.Name = "cmbIntent";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbResolution
            // 
            this.cmbResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResolution.FormattingEnabled = true;
            this.cmbResolution.Items.AddRange(new object[] {
            resources.GetString("cmbResolution.Items"),
            resources.GetString("cmbResolution.Items1"),
            resources.GetString("cmbResolution.Items2"),
            resources.GetString("cmbResolution.Items3"),
            resources.GetString("cmbResolution.Items4"),
            resources.GetString("cmbResolution.Items5"),
            resources.GetString("cmbResolution.Items6")});
            resources.ApplyResources(this.cmbResolution, "cmbResolution");
            this.cmbResolution.Name = "cmbResolution";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cmbDevice
            // 
            this.cmbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDevice.FormattingEnabled = true;
            resources.ApplyResources(this.cmbDevice, "cmbDevice");
            this.cmbDevice.Name = "cmbDevice";
            this.cmbDevice.SelectedIndexChanged += new System.EventHandler(this.cmbDevice_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // updBrightness
            // 
            resources.ApplyResources(this.updBrightness, "updBrightness");
            this.updBrightness.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.updBrightness.Name = "updBrightness";
            // 
            // updContrast
            // 
            resources.ApplyResources(this.updContrast, "updContrast");
            this.updContrast.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.updContrast.Name = "updContrast";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::SyvaBex.Scan2PDF.Properties.Resources.Arrow_Previous1;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::SyvaBex.Scan2PDF.Properties.Resources.Arrow2___Right;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SyvaBex.Scan2PDF.Properties.Resources.Arrow_Next;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btnConfig
            // 
            resources.ApplyResources(this.btnConfig, "btnConfig");
            this.btnConfig.Image = global::SyvaBex.Scan2PDF.Properties.Resources.Properties24;
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // cmbPageSize
            // 
            this.cmbPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPageSize.FormattingEnabled = true;
            resources.ApplyResources(this.cmbPageSize, "cmbPageSize");
            this.cmbPageSize.Name = "cmbPageSize";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbPageSize);
            this.Controls.Add(this.btnConfig);
            this.Controls.Add(this.btnAbout);
            this.Controls.Add(this.btnPDFInfo);
            this.Controls.Add(this.updContrast);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.updBrightness);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbDevice);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbResolution);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbIntent);
            this.Controls.Add(this.groupHeaderControl3);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.chkAskDocumentInfo);
            this.Controls.Add(this.chkOpenAfterSave);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnContinueAddPages);
            this.Controls.Add(this.btnEmail);
            this.Controls.Add(this.btnSaveAs);
            this.Controls.Add(this.groupHeaderControl2);
            this.Controls.Add(this.groupHeaderControl1);
            this.Controls.Add(this.chkUseCommonUI);
            this.Controls.Add(this.chkAlwaysSelect);
            this.Controls.Add(this.btnStartScan);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnStartScan;
        private System.Windows.Forms.CheckBox chkAlwaysSelect;
        private System.Windows.Forms.CheckBox chkUseCommonUI;
        private SyvaBex.Common.UI.Controls.GroupHeaderControl groupHeaderControl1;
        private SyvaBex.Common.UI.Controls.GroupHeaderControl groupHeaderControl2;
        private System.Windows.Forms.Button btnSaveAs;
        private System.Windows.Forms.Button btnEmail;
        private System.Windows.Forms.Button btnContinueAddPages;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel labelScannedFiles;
        private System.Windows.Forms.CheckBox chkOpenAfterSave;
        private System.Windows.Forms.CheckBox chkAskDocumentInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Button btnPreview;
        private SyvaBex.Common.UI.Controls.GroupHeaderControl groupHeaderControl3;
        private System.Windows.Forms.ComboBox cmbIntent;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbResolution;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbDevice;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown updBrightness;
        private System.Windows.Forms.NumericUpDown updContrast;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnPDFInfo;
        private System.Windows.Forms.Button btnAbout;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.ComboBox cmbPageSize;
        private System.Windows.Forms.Label label6;

        #endregion
    }
}
