/*
 * Looks up the details of a fiscal code and returns them as a name-to-value dictionary. GetInfoCIF
 * downloads a web page and cuts out the text from CifSearchStart to the next CifSearchEnd. It
 * passes that fragment to GetInfoCIFx, which reads it as XML and takes the first two cells of each
 * table row. GetInfoCIFOld instead shows MFinanteDialog on a separate STA thread and returns
 * whatever the dialog left in the shared result field. Failures give an empty dictionary, except
 * in GetInfoCIFOld, which returns null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Net;
using System.Web.Services.Protocols;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using SyvaBex.Common.Business.UI;

namespace SyvaBex.Common.Business
{
    public class Mfinante
    {        
        /// <summary>
        /// Both markers are public static, so any caller can change them for every instance;
        /// GetInfoCIF reads them on each call and searches for them in a lowercased copy of the
        /// page.
        /// </summary>
        public static string CifSearchStart = "<center>";
        public static string CifSearchEnd = "</center>";
        /// <summary>
        /// Shared between GetInfoCIFOld and the dialog thread: GetInfoCIFOld clears it before
        /// starting the thread and reads it only after the thread has ended.
        /// </summary>
        private Dictionary<string, string> result;

        /// <summary>
        /// If the dialog is cancelled, result stays null.
        /// </summary>
        private void Thread(object data)
        {                      
            try
            {
                // A null data argument throws here and ends in the catch, leaving result null.
                string cif = data.ToString();
                // ShowDialog needs a single-threaded apartment, which is why GetInfoCIFOld sets
                // the thread to STA before starting it.
                MFinanteDialog form = new MFinanteDialog();
                form.CIF = cif;
                if (form.ShowDialog() != DialogResult.OK)
                    return;

                result = form.resultDict;                
            }            
            catch 
            {
                result = null;
            }                              
        }


        /// <summary>
        /// Each key is a row's first cell and each value its second cell, uppercased, trimmed, with
        /// line breaks turned into spaces and passed through Utils.CollapseSpaces. For example,
        /// &lt;td&gt;Name&lt;/td&gt;&lt;td&gt; ab\r\ncd &lt;/td&gt; stores Name as AB CD. A later
        /// row with the same key overwrites the earlier one. Any failure, such as a row with fewer
        /// than two cells, clears the whole dictionary.
        /// </summary>
        public Dictionary<string, string> GetInfoCIFx(string xmlResult)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            try
            {
                if (!string.IsNullOrEmpty(xmlResult))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    
                    //xml-ul returnei de mfinante este invalid
                    xmlResult = xmlResult.Replace("&nbsp;", " ");

                    // The text must be well-formed XML: &nbsp; is replaced first because XML
                    // defines no such entity, and anything else that fails to parse ends in the
                    // catch with an empty dictionary.
                    doc.LoadXml(xmlResult);
                    // Only a table that is a direct child of the root element is read; for the
                    // fragment GetInfoCIF cuts out, that root is the center element.
                    if (doc.DocumentElement["table"] != null)
                    {
                        XmlElement xtable = doc.DocumentElement["table"];
                        foreach (XmlElement xtr in xtable.GetElementsByTagName("tr"))
                        {
                            XmlNodeList xtd = xtr.GetElementsByTagName("td");
                            result[xtd[0].InnerText] = (Utils.CollapseSpaces(xtd[1].InnerText.ToUpper().Trim().Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Trim()));
                        }
                    }
                }
            }
            catch
            {
                result.Clear();                
            }

            return result;
        }

                
        /// <summary>
        /// Any exception, including an error response from GetResponse, returns an empty
        /// dictionary.
        /// </summary>
        public Dictionary<string, string> GetInfoCIF(string cif)
        {
            try
            {                    
                string url = "http://www.mfinante.ro/infocodfiscal.html?cod=" + cif;            
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";

                string postData = "cod=" + cif;

                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] postBytes = encoding.GetBytes(postData);

                // set the content type of the data being posted to  
                request.ContentType = "application/x-www-form-urlencoded";
                String resultData = "";
                using (Stream stream = request.GetResponse().GetResponseStream())
                {                    
                    using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        resultData = reader.ReadToEnd();
                    }                    
                }
                
                if (!string.IsNullOrEmpty(resultData))
                {
                    string resultDataLower = resultData.ToLower();
                    int iStart = resultDataLower.IndexOf(CifSearchStart.ToLower());
                    if (iStart > 0)
                    {
                        int iEnd = resultDataLower.IndexOf(CifSearchEnd, iStart + 1);
                        if (iEnd > 0)
                        {
                            // For the page ab<center>x</center>yz, iStart is 2 and iEnd is 11. The
                            // first cut gives ab<center>x</center> and the second gives
                            // <center>x</center>, the fragment GetInfoCIFx parses.
                            resultData = resultData.Substring(0, iEnd) + CifSearchEnd;
                            resultData = resultData.Substring(iStart);
                        }
                        else
                        {
                            resultData = "";
                        }
                    }
                    else
                    {
                        resultData = "";
                    }
                }
                    
                return GetInfoCIFx(resultData);                    
            }
            catch
            {
                return new Dictionary<string, string>();
            }                
        }

        /// <summary>
        /// Runs the Thread method on a new STA thread and keeps the caller's message loop going
        /// with Application.DoEvents while waiting, sleeping 10 ms between checks; returns null
        /// when the dialog is cancelled or fails.
        /// </summary>
        public Dictionary<string, string> GetInfoCIFOld(string cif)
        {
            System.Threading.Thread t = new System.Threading.Thread(new ParameterizedThreadStart(Thread));
            t.SetApartmentState(ApartmentState.STA);
            result = null;
            t.Start(cif);

            // Waits until the dialog thread ends, so result holds what the dialog returned.
            while (t.IsAlive)
            {
                try
                {
                    System.Threading.Thread.Sleep(10);
                }
                catch
                { }
                try
                {
                    Application.DoEvents();
                }
                catch
                { }
            }

            return result;
        }

        public Mfinante()
        {
        }
    }

   
}
