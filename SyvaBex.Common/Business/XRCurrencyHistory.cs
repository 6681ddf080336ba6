using System;
using System.Collections.Generic;


using System.IO;

using System.Xml;

using System.Globalization;

namespace SyvaBex.Common.Business {
    /// <summary>
    /// this class permits currency history management
    /// </summary>
    public class XRCurrencyHistory : DataObject {
        /// <summary>
        /// Source of fresh rates; its main currency is fixed when the history is created.
        /// </summary>
        private XRCurrencyProvider provider;
        private string baseFolder;
        /// <summary>
        /// Kept newest first, so dates[0] is always the latest stored day.
        /// </summary>
        private List<DateTime> dates = new List<DateTime>();
        private List<XRCurrency> rates = new List<XRCurrency>();
        private XRCurrency mainCurrency;

        /// <summary>
        /// Loads the file list and the newest day's rates; any I/O or parse error leaves the
        /// history empty instead of throwing.
        /// </summary>
        public XRCurrencyHistory(XRCurrencyProvider provider, string baseFolder) {
            this.provider = provider;
            this.baseFolder = baseFolder;
            mainCurrency = provider.MainCurrency;
            //initialize history
            try {
                ReadHistory();
                if (dates.Count > 0)
                    ReadHistory(dates[0]);
            } catch {
            }
        }
        #region private methods

        private void SortDates() {
            dates.Sort(delegate(DateTime dt1, DateTime dt2)
            {
                int result = 0;
                if (dt1 < dt2)
                    result = -1;
                else
                    if (dt1 > dt2)
                    result = 1;

                // Inverts the ascending comparison to give a descending order.
                result *= -1;
                return result;
            });
        }
        #endregion

        /// <summary>
        /// Every *.xml file in the folder must be named yyyy-MM-dd, otherwise ParseExact throws and
        /// the list stays partly filled.
        /// </summary>
        public void ReadHistory() {
            dates.Clear();
            foreach (string file in Directory.GetFiles(baseFolder, "*.xml")) {
                string sdate = Path.GetFileNameWithoutExtension(file);
                DateTime date = DateTime.ParseExact(sdate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                dates.Add(date);
            }
            SortDates();
        }
        /// <summary>
        /// Replaces the current rates with those saved for that day.
        /// </summary>
        public void ReadHistory(DateTime date) {
            string file = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".xml";
            file = Path.Combine(baseFolder, file);
            FromFile(file);
        }
        public void Actualize() {
            provider.Actualize();
            // Only a publishing date newer than the latest stored one is added, so a repeated call
            // on the same day writes nothing.
            if (dates.Count == 0 || provider.Date > dates[0]) {
                dates.Add(provider.Date);
                SortDates();
                //set current rates
                rates.Clear();
                rates.AddRange(provider.Rates);
                //save ath date
                string file = provider.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".xml";
                file = Path.Combine(baseFolder, file);
                // The file holds only rates; the date lives in the file name.
                ToFile(file,ConformanceLevel.Document,false);
            }
        }
        /// <summary>
        /// Converts through the main currency. For example, with EUR at 5 and USD at 4, 10 EUR
        /// becomes 50 RON and then 12.5 USD.
        /// </summary>
        public decimal Convert(string src, string dst, decimal value) {
            if (src.ToUpper() != mainCurrency.CurrencyID)
                Find(src);

            XRCurrency dest = (dst.ToUpper() == mainCurrency.CurrencyID) ? mainCurrency : Find(dst);

            decimal m = ToMain(src, value);
            return m / dest.RealRate;
        }
        /// <summary>
        /// The parameter is the source currency; returns value times its real rate.
        /// </summary>
        public decimal ToMain(string src, decimal value) {
            XRCurrency source = (src.ToUpper() == mainCurrency.CurrencyID) ? mainCurrency : Find(src);
            return source.RealRate * value;
        }
        /// <summary>
        /// Returns null when the currency is not loaded. Callers then throw NullReferenceException
        /// on RealRate.
        /// </summary>
        public XRCurrency Find(string ci) {
            return rates.Find(
                delegate(XRCurrency x) {
                    if (x.CurrencyID == ci.ToUpper().Trim())
                        return true;
                    return false;
                }
                );
        }

        #region public properties
        public DateTime[] Dates {
            get {
                return dates.ToArray();
            }
        }
        public XRCurrency[] Rates {
            get {
                return rates.ToArray();
            }
        }
        #endregion
        #region DataObject's methods
        
        /// <summary>
        /// reads from an xml
        /// </summary>
        /// <param name="e"></param>
        public override void ReadFromXml(System.Xml.XmlElement e) {
            DataAccess.ElementReader er = new SyvaBex.Common.DataAccess.ElementReader(e);

            rates.Clear();
            // MainCurrency in the file is not read back; the main currency always comes from the
            // provider.
            foreach (XmlElement el in e["Currencies"].GetElementsByTagName("XRCurrency")) {
                XRCurrency cur = new XRCurrency();
                cur.ReadFromXml(el);
                rates.Add(cur);
            }
        }
        /// <summary>
        /// to write in an output stream
        /// </summary>
        /// <param name="writer"></param>
        public override void WriteToXml(System.Xml.XmlWriter writer,bool writeElement) {
            using (DataAccess.ElementWriter ew = new SyvaBex.Common.DataAccess.ElementWriter(writer,writeElement ? "XRCurrencyHistory" : "")) {
                writer.WriteStartElement("MainCurrency");
                mainCurrency.WriteToXml(writer, false);
                writer.WriteEndElement();

                writer.WriteStartElement("Currencies");
                foreach (XRCurrency cur in rates) {
                    cur.WriteToXml(writer, true);
                }
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
