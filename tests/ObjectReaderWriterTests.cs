using System;
using System.Globalization;
using System.Threading;
using System.Xml;
using SyvaBex.Types;
using Xunit;

namespace SyvaBex.Tests
{
    public class ObjectReaderWriterTests
    {
        /// <summary>
        /// The culture is restored in finally, so a failing assert cannot leave de-DE or th-TH on
        /// the thread for later tests.
        /// </summary>
        static void InCulture(string name, Action action)
        {
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try { action(); }
            finally { Thread.CurrentThread.CurrentCulture = before; }
        }

        [Fact]
        public void MissingSettingsReadTheirFractionalDefaults()
        {
            // de-DE writes 1.5 as "1,5". A default that passed through culture-sensitive text
            // would come back changed.
            InCulture("de-DE", () =>
            {
                SettingsSection section = new SettingsSection();
                Assert.Equal(1.5, section.ReadDouble("Missing", 1.5));
                Assert.Equal(2.25f, section.ReadFloat("Missing", 2.25f));
                Assert.Equal(0.75m, section.ReadDecimal("Missing", 0.75m));
            });
        }

        [Fact]
        public void MissingXmlDatesReadTheirDefaultsUnderAnotherCalendar()
        {
            // th-TH uses the Buddhist calendar by default, where 2024 is 2567. A culture-bound
            // round trip would move the year.
            InCulture("th-TH", () =>
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<Section/>");
                ObjectReaderWriter reader = ObjectReaderWriter.CreateXmlReader(doc.DocumentElement);
                DateTime def = new DateTime(2024, 1, 2, 10, 20, 30);
                Assert.Equal(def.Date, reader.ReadDate("Missing", def));
                Assert.Equal(def, reader.ReadDateTime("Missing", def));
            });
        }
    }
}
