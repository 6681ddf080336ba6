using System;
using System.Collections.Generic;

using System.Text;
using System.IO;

using System.Xml;

using System.Net;
using System.Security.Principal;

namespace SyvaBex.Common.Business
{
    /// <summary>
    /// This class gets currency information from <a href="http://www.bnro.ro/nbrfxrates.xml">http://www.bnro.ro/nbrfxrates.xml</a>  and can be passed to the XRCurrencyHistory class.
    /// </summary>
    public class BNRXRCurrencyProvider : XRCurrencyProvider
    {
        /// <summary>
        /// Rates parsed by the last successful Actualize; cleared again when a download or parse
        /// fails.
        /// </summary>
        private List<XRCurrency> result = new List<XRCurrency>();
        /// <summary>
        /// The main currency is the reference for every other rate, so its own rate and multiplier
        /// are both 1.
        /// </summary>
        private XRCurrency main = new XRCurrency("RON", true, 1M, 1);       //main currency is RON and its rate is 1 by definition
        /// <summary>
        /// Until Actualize succeeds, Date reports the construction time rather than a publishing
        /// date.
        /// </summary>
        private DateTime lastDate = DateTime.Now;
        private static string url = @"http://www.bnro.ro/nbrfxrates.xml";

        #region ctor

        public BNRXRCurrencyProvider() { }

        #endregion
        #region private methods

        /// <summary>
        /// Reads the response line by line; a read error keeps the lines already read instead of
        /// failing.
        /// </summary>
        string DownloadXml(string url)
        {
            HttpWebRequest httprequest = WebRequest.Create(url) as HttpWebRequest;

            httprequest.Method = "GET";
            // Timeout is in milliseconds, so 4000 means four seconds.
            httprequest.Timeout = 4000;                         //4 seconds timeout
            httprequest.KeepAlive = true;                       //keep alive
            httprequest.AllowAutoRedirect = true;               //allow auto-redirect
            StringBuilder sb = new StringBuilder();
            using (Stream str = httprequest.GetResponse().GetResponseStream())
            using (StreamReader sr = new StreamReader(str))
            {
                string line = "";
                try
                {
                    while ((line = sr.ReadLine()) != null)
                    {
                        sb.AppendLine(line);
                    }
                }
                catch { }               //read what is read
            }
            return sb.ToString();
        }
        /// <summary>
        /// Returns the raw bytes so that XmlDocument can detect the encoding from the XML
        /// declaration.
        /// </summary>
        private static byte[] ForceDownloadData(string url)
        {
            WebRequest request = WebRequest.Create(url);
            //initial reqeust settings
            request.Method = "GET";
            request.ImpersonationLevel = TokenImpersonationLevel.Anonymous;

            //get the response stream
            using (WebResponse resp = request.GetResponse())
            using (Stream str = resp.GetResponseStream())
            {
                //arbitrary buffer size
                int bufferSize = 1024;
                int bytes = 0;

                //used memory stream in order to build an empty target for the data
                using (MemoryStream ms = new MemoryStream())
                {
                    //create buffer
                    byte[] buff = new byte[bufferSize];

                    //read from str, write to ms
                    try
                    {
                        // A read error ends the loop quietly and returns the bytes received so
                        // far, which may be a truncated document.
                        while ((bytes = str.Read(buff, 0, bufferSize)) > 0)
                        {
                            ms.Write(buff, 0, bytes);
                        }
                    }
                    catch
                    {
                    }

                    return ms.ToArray();
                }
            }
        }
        #endregion
        #region overrides

        /// <summary>
        /// Replaces the rates with the ones currently published; on any failure the rates are
        /// emptied and the exception is rethrown.
        /// </summary>
        public override void Actualize()
        {
            try
            {
                byte[] data = ForceDownloadData(url);

                XmlDocument doc = new XmlDocument();
                // No resolver, so the feed cannot pull in external entities or DTDs.
                doc.XmlResolver = null;

                using (MemoryStream mem = new MemoryStream(data))
                    doc.Load(mem);

                XmlElement dc = doc.DocumentElement;

                string date = dc["Header"]["PublishingDate"].InnerText;
                string orig = dc["Body"]["OrigCurrency"].InnerText;
                // Rates are read as values of the main currency, so a feed quoted in another base
                // currency is rejected.
                if (orig != main.CurrencyID)
                    throw new InvalidOperationException();

                // The publishing date later names the history file, so its format must stay
                // yyyy-MM-dd.
                lastDate = DateTime.ParseExact(date, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                //fill rates
                this.result.Clear();
                foreach (XmlElement el in dc["Body"]["Cube"].GetElementsByTagName("Rate"))
                {
                    try
                    {
                        string cur = el.Attributes["currency"].Value;
                        // A multiplier of 100 with a value of 5.5 means 100 units cost 5.5, which
                        // gives a real rate of 0.055.
                        string multiplier = el.HasAttribute("multiplier") ? el.Attributes["multiplier"].Value : "1";//we assume there is no multiplier (some rates may have a price multiplier; normally this is used for rates that are below 0.1
                        string textValue = el.InnerText;
                        // Invariant culture is used because the feed writes decimals with a dot
                        // whatever the local culture.
                        XRCurrency curr = new XRCurrency(cur, false, decimal.Parse(textValue, System.Globalization.CultureInfo.InvariantCulture), int.Parse(multiplier));
                        this.result.Add(curr);
                    }
                    catch
                    {
                    }
                } //end foreach
            }
            catch (Exception ex)
            {
                // Date and rates are reset together so that a failed download never pairs old
                // rates with a new date.
                lastDate = DateTime.Now;
                result.Clear();
                throw ex;
            }
        }

        /// <summary>
        /// date of the last rates that were loaded from web; 
        /// </summary>
        public override DateTime Date
        {
            get { return lastDate; }
        }
        public override XRCurrency[] Rates
        {
            get { return result.ToArray(); }
        }
        public override XRCurrency MainCurrency
        {
            get { return main; }
        }

        /// <summary>
        /// Static, so changing it redirects every provider instance.
        /// </summary>
        public static string Url
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }
        #endregion
    }
}
