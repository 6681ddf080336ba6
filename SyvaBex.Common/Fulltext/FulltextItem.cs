/*
 * Represents one row of the FT table, keyed by ItemID, with its property bag kept as XML in xProps
 * and its document content stored separately. The owning FulltextManager inserts and updates the
 * row and its properties. SetFulltext writes DocSpec together with either the binary FText column
 * or the Unicode NFText column directly through the manager's connection, in its own transaction.
 * The item needs a manager and a non-zero ItemID before any SetFulltext call.
 */
using System;
using System.Text;
using SyvaBex.Common;
using SyvaBex.Common.DataAccess;
using System.Xml;

namespace SyvaBex.Common.Fulltext
{
    public class FulltextItem:DbDataObject
    {
        private int itemID;

        public int ItemID
        {
            get { return itemID; }
            set { itemID = value; }
        }
        /// <summary>
        /// Reduces DocSpec to a lowercase extension before saving: null or empty gives .txt,
        /// Report.PDF gives .pdf, pdf gives .pdf, and .TXT becomes .txt. The UPDATE only touches an
        /// existing row, so the row must already be inserted; if it is missing, nothing changes and
        /// no error is raised.
        /// </summary>
        public void SetFulltext(string docSpec, byte[] data)
        {
            // Treats zero as the ID of an unsaved item and rejects it.
            if(itemID==0)
                throw new System.InvalidOperationException();
                
            if(string.IsNullOrEmpty(docSpec))
            {
                docSpec=".txt";
            }
            else
            {
                int pos=docSpec.LastIndexOf('.');
                // A leading dot (pos 0) leaves the value unchanged apart from the lowercasing
                // below.
                if(pos>0)
                    docSpec=docSpec.Substring(pos);
                else
                    if(pos<0)
                        docSpec="."+docSpec;
                docSpec=docSpec.ToLower();
            }

            using(DbExecute dbe=manager.ConnectionManager.CreateDbExecute())
            {
                dbe.BeginTransaction();
                try
                {
                    dbe.ExecuteNonQuery("update FT set DocSpec=@DocSpec, FText=@FText where ItemID=@ItemID", new string[] { "@DocSpec", "@FText", "@ItemID" }, docSpec, data, itemID);
                    dbe.CommitTransaction();
                }
                catch
                {
                    dbe.RollbackTransaction();
                    throw;
                }
                finally
                {
                    dbe.EndTransaction();
                }
            }
        }

        /// <summary>
        /// Applies the same normalisation and rules as the byte[] overload, but stores the text in
        /// NFText and leaves FText untouched.
        /// </summary>
        public void SetFulltext(string docSpec, string data)
        {
            if (itemID == 0)
                throw new System.InvalidOperationException();

            if (string.IsNullOrEmpty(docSpec))
            {
                docSpec = ".txt";
            }
            else
            {
                int pos = docSpec.LastIndexOf('.');
                if (pos > 0)
                    docSpec = docSpec.Substring(pos);
                else
                    if (pos < 0)
                        docSpec = "." + docSpec;
                docSpec = docSpec.ToLower();
            }

            using (DbExecute dbe = manager.ConnectionManager.CreateDbExecute())
            {
                dbe.BeginTransaction();
                try
                {
                    dbe.ExecuteNonQuery("update FT set DocSpec=@DocSpec, NFText=@NFText where ItemID=@ItemID", new string[] { "@DocSpec", "@NFText", "@ItemID" }, docSpec, data, itemID);
                    dbe.CommitTransaction();
                }
                catch
                {
                    dbe.RollbackTransaction();
                    throw;
                }
                finally
                {
                    dbe.EndTransaction();
                }
            }
        }

        public void SetFulltext(string data)
        {
            SetFulltext(null, data);
        }

        public void SetFulltext(byte[] data)
        {
            SetFulltext(null, data);
        }

        /// <summary>
        /// Filled by FromDbReader from xProps and saved through the manager's insert and update
        /// parameters.
        /// </summary>
        PropertyDictionary props=new PropertyDictionary();

        public override PropertyDictionary Properties
        {
            get
            {
                return props;
            }
        }

        /// <summary>
        /// Set by FulltextManager.InitDataObject, and SetFulltext uses it to reach the connection.
        /// </summary>
        private FulltextManager manager;

        public FulltextManager Manager
        {
            get
            {
                return manager;
            }
            set
            {
                manager=value;
            }
        }

        /// <summary>
        /// Starts empty and changes only when a reader row carries a DocSpec column. SetFulltext
        /// does not update it.
        /// </summary>
        private string docSpec="";

        public string DocSpec
        {
            get
            {
                return docSpec;
            }
        }

        /// <summary>
        /// The select command returns only ItemID and xProps, so DocSpec is read on its own and
        /// stays as it was when the column is missing.
        /// </summary>
        public override void FromDbReader(DbReader dbr)
        {
            itemID=dbr.GetInt32("ItemID");
            // Malformed or missing xProps leaves an empty property bag instead of failing the
            // read.
            try
            {
                props.FromXml(dbr.GetString("xProps"));
            }
            catch
            {
                props.Clear();
            }
            try
            {
                docSpec=dbr.GetString("DocSpec");
            }
            catch
            {
            }
        }

        public override int DbDataObjectID
        {
            get { return itemID; }
        }

        public override string DisplayName
        {
            get { return itemID.ToString(); }
        }

        public override void ReadFromXml(XmlElement e)
        {
        }

        public override void WriteToXml(XmlWriter writer, bool writeElement)
        {
        }
    }
}
