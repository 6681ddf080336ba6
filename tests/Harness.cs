using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SyvaBex.Info;
using SyvaBex.Scan2PDF;

namespace SyvaBex.Tests
{
    /// <summary>
    /// Starts the program's own MainForm the way Program does, with its settings, the stand-in's
    /// scanner list and the mail outbox in a temporary folder.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "scan2pdf-test-" + Guid.NewGuid().ToString("N"));
        public AppSettings Settings;
        public MainForm Form;
        /// <summary>
        /// The texts of the message boxes shown so far; each is closed as soon as it is up.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Answers message boxes with their accept button (Yes, OK) instead of closing them.
        /// </summary>
        public bool AcceptMessageBoxes;
        Timer messageBoxes = new Timer();

        public Harness(params string[] scanners)
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "data"));
            Environment.SetEnvironmentVariable("SCAN2PDF_SCANNERS", ScannersFile);
            Environment.SetEnvironmentVariable("SCAN2PDF_OUTBOX", Outbox);
            File.WriteAllLines(ScannersFile, scanners.Length > 0 ? scanners : new[] { "Scanner A" });
            // The viewer that xdg-open would start only notes the file it was given.
            string bin = Path.Combine(Folder, "bin");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > \"" + Opened + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(bin, "xdg-open") + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            ProductActivation.Init(4242, "Scan2PDF", "SyvaBex Solutions");
            messageBoxes.Interval = 100;
            messageBoxes.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form.Visible && form.GetType().Name == "MessageBoxForm")
                    {
                        Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        if (AcceptMessageBoxes)
                            ((Button)form.AcceptButton).PerformClick();
                        else
                            form.Close();
                        return;
                    }
            };
            messageBoxes.Start();
            Start();
        }

        public string ScannersFile { get { return Path.Combine(Folder, "scanners.txt"); } }
        public string Outbox { get { return Path.Combine(Folder, "outbox"); } }
        public string Opened { get { return Path.Combine(Folder, "opened.txt"); } }
        public string SettingsFile { get { return Path.Combine(Folder, "data", "SyvaBex Solutions", "Scan2PDF", "Scan2PDF.xml"); } }

        public void Start()
        {
            Settings = new AppSettings();
            Settings.Load();
            Form = new MainForm(Settings);
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Closes the way a session end does, without the prompt; OnClosed saves the settings.
        /// </summary>
        public void Close()
        {
            Form.EndSession = true;
            Form.Close();
            Application.DoEvents();
        }

        public T Get<T>(string name) where T : Control
        {
            return (T)Form.Controls[name];
        }

        public void Click(string name)
        {
            Get<Button>(name).PerformClick();
            Application.DoEvents();
        }

        public void Select(string comboName, string startOfText)
        {
            ComboBox combo = Get<ComboBox>(comboName);
            foreach (object item in combo.Items)
                if (item.ToString().StartsWith(startOfText))
                    combo.SelectedItem = item;
        }

        public string Status
        {
            get { return Get<StatusStrip>("statusStrip1").Items[0].Text; }
        }

        public List<string> ScannedFiles
        {
            get { return (List<string>)typeof(MainForm).GetField("scannedFiles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form); }
        }

        /// <summary>
        /// Auto-save only, into the temporary folder, so that Save as shows no dialog.
        /// </summary>
        public string AutoSaveOnly(string fileName)
        {
            Settings.AutoSave = true;
            Settings.AutoSaveOnly = true;
            Settings.AutoFolder = Path.Combine(Folder, "auto");
            Settings.AutoFileName = fileName;
            Get<CheckBox>("chkOpenAfterSave").Checked = false;
            return Settings.AutoFolder;
        }

        /// <summary>
        /// Pumps messages until the condition holds, for at most ten seconds.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Answers the next shown form that matches, modal dialogs included: their message loop
        /// runs the timer.
        /// </summary>
        public static void Answer(Predicate<Form> matches, Action<Form> answer)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Visible && !(form is MainForm) && matches(form))
                    {
                        timer.Stop();
                        timer.Dispose();
                        answer(form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        public static void Answer<T>(Action<T> answer) where T : Form
        {
            Answer(form => form is T, form => answer((T)form));
        }

        public static void Press(Form form, string buttonName)
        {
            ((Button)form.Controls[buttonName]).PerformClick();
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
                Close();
            messageBoxes.Dispose();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
