/*
 * Maps attributes of a configuration section onto typed properties for the sitemap file, the HTML
 * and download folders, the default language, an under-construction flag and database connection
 * settings. Each getter reads the raw value and converts it to text.
 */
using System.Configuration;

namespace SyvaBex.Common.Web
{
    public class WebSiteConfigSection : ConfigurationSection
    {
        /// <summary>
        /// IsRequired makes the configuration system report an error when the section lacks this
        /// attribute.
        /// </summary>
        [ConfigurationProperty("SiteMapFile", IsRequired = true)]
        public string SiteMapFile
        {
            get { return this["SiteMapFile"].ToString(); }
            set { this["SiteMapFile"] = value; }
        }

        [ConfigurationProperty("HtmlFolder", IsRequired = true)]
        public string HtmlFolder
        {
            get { return this["HtmlFolder"].ToString(); }
            set { this["HtmlFolder"] = value;}
        }

        [ConfigurationProperty("DefaultLanguage", IsRequired = true)]
        public string DefaultLanguage
        {
            get { return this["DefaultLanguage"].ToString(); }
            set { this["DefaultLanguage"] = value; }
        }

        [ConfigurationProperty("UnderConstruction", IsRequired = true)]
        public bool UnderConstruction
        {
            // The value is converted to text and parsed back, so it reads as a bool only if its
            // text is "True" or "False" in any case. Any other text makes bool.Parse throw. The
            // setter stores the text form, which parses back the same way.
            get { return bool.Parse(this["UnderConstruction"].ToString()); }
            set { this["UnderConstruction"] = value.ToString(); }
        }

        /// <summary>
        /// This property and the ones after it are optional, unlike the four above.
        /// </summary>
        [ConfigurationProperty("DownloadFolder", IsRequired = false)]
        public string DownloadFolder
        {
            get { return this["DownloadFolder"].ToString(); }
            set { this["DownloadFolder"] = value; }
        }

        [ConfigurationProperty("ConnectionType", IsRequired = false)]
        public string ConnectionType
        {
            get { return this["ConnectionType"].ToString(); }
            set { this["ConnectionType"] = value; }
        }

        [ConfigurationProperty("DatabasePath", IsRequired = false)]
        public string DatabasePath
        {
            get { return this["DatabasePath"].ToString(); }
            set { this["DatabasePath"] = value; }
        }

        [ConfigurationProperty("ConnectionString", IsRequired = false)]
        public string ConnectionString
        {
            get { return this["ConnectionString"].ToString(); }
            set { this["ConnectionString"] = value; }
        }
    }
}
