using System;


namespace SyvaBex.Common.Business {
    /// <summary>
    /// Base for rate sources; implementations keep Date and Rates consistent after each Actualize.
    /// </summary>
    public abstract class XRCurrencyProvider {
        /// <summary>
        /// downloads rates from a specific url/file
        /// </summary>
        public abstract void Actualize();
        /// <summary>
        /// returns date of latest actualization
        /// </summary>
        public abstract DateTime Date {
            get;
        }
        /// <summary>
        /// gets currency rates from provider
        /// </summary>
        public abstract XRCurrency[] Rates {
            get;
        }
        /// <summary>
        /// gets the main currency for this provider
        /// </summary>
        public abstract XRCurrency MainCurrency {
            get;
        }
        /// <summary>
        /// gets true if the provider contains valid rates
        /// </summary>
        public virtual bool IsValid {
            get {
                // Empty until the first successful Actualize.
                return Rates.Length > 0 && MainCurrency != null;
            }
        }
        public XRCurrencyProvider() {
        }
    }
}
