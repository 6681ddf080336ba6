using System;

using System.Text;

namespace SyvaBex.Common.Business {
    /// <summary>
    /// this class defines a currency
    /// </summary>
    public class XRCurrency : DataObject {
        
        /// <summary>
        /// Rate is the price of Multiplier units expressed in the main currency.
        /// </summary>
        private bool isMain;
        private decimal rate;
        private string currencyID = "";
        private int multiplier = 1;

        public XRCurrency() {
            
        }
        public XRCurrency(string currencyID, bool isMain, decimal rate, int multiplier) {
            // IDs are trimmed and upper-cased here, but the property setter and ReadFromXml store
            // them as given.
            this.currencyID = currencyID.Trim().ToUpper();
            this.isMain = isMain;
            this.rate = rate;
            this.multiplier = multiplier;
        }
          #region DataObject's methods
        
        /// <summary>
        /// reads from an xml
        /// </summary>
        /// <param name="e"></param>
        public override void ReadFromXml(System.Xml.XmlElement e) {
            DataAccess.ElementReader er = new SyvaBex.Common.DataAccess.ElementReader(e);

            currencyID = er.GetString("CurrencyID");
            isMain = er.GetBool("IsMain");
            rate = er.GetDecimal("Rate");
            // Files without a Multiplier element read as 1.
            multiplier = er.GetInt32("Multiplier", 1);
        }
        /// <summary>
        /// to write in an output stream
        /// </summary>
        /// <param name="writer"></param>
        public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement) {
            using (DataAccess.ElementWriter ew = new SyvaBex.Common.DataAccess.ElementWriter(writer, writeElement ? "XRCurrency" : "")) {
                ew.WriteString("CurrencyID", currencyID);
                ew.WriteBool("IsMain", isMain);
                ew.WriteDecimal("Rate", rate);
                ew.WriteInt32("Multiplier", multiplier);
            }
        }


        #endregion
        #region public properties
        public string CurrencyID { get { return currencyID; } set { currencyID = value; } }
        public bool IsMain { get { return isMain; } set { isMain = value; } }
        public decimal Rate { get { return rate; } set { rate = value; } }
        /// <summary>
        /// Value of one unit in the main currency; a rate of 5.5 with a multiplier of 100 gives
        /// 0.055. A multiplier of 0 throws DivideByZeroException.
        /// </summary>
        public decimal RealRate { 
            get {
                return rate / multiplier;
            }
        }
        public int Multiplier { get { return multiplier; } set { multiplier = value; } }
        /// <summary>
        /// Identity is the currency ID alone, so the same currency with different rates compares as
        /// equal.
        /// </summary>
        public override int GetHashCode() {
            return currencyID.GetHashCode();
        }
        public override bool Equals(object obj) {
            XRCurrency other = obj as XRCurrency;
            if (other == null)
                return false;
            return other.currencyID == currencyID;
        }
        /// <summary>
        /// Shows the multiplier only when it is above 1, for example "100 HUF", otherwise just the
        /// ID.
        /// </summary>
        public string MultiplierDisplayName {
            get {
                string result = "";
                if (multiplier > 1)
                    result = result + multiplier.ToString() + " ";
                result += currencyID;
                return result;
            }
        }
        #endregion
    }
}
