using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using SyvaBex.Info;

namespace SyvaBex.Scan2PDF
{
    static class Program
    {
        /// <summary>
        /// The cultures of the language list in ConfigForm, in its order.
        /// </summary>
        internal static readonly string[] Cultures = { "en", "de", "fr", "ro" };

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            ProductActivation.Init(4242, "Scan2PDF", "SyvaBex Solutions");

            // A language change closes the main window, which disposes its settings, and the
            // window is opened again in the new language with fresh settings.
            MainForm form;
            do
            {
                AppSettings appSettings = new AppSettings();
                appSettings.Load();
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(Cultures[appSettings.Lang]);

                form = new MainForm(appSettings);
                Application.Run(form);
            } while (form.ChangeLanguage);
        }
    }
}
