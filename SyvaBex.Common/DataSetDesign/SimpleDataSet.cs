/*
 * Holds a DataSet that can be bound to a DataGridView and saved as XML inside a Data element. The
 * schema is written alongside the data, so column types survive a round trip. Column widths are
 * read from each column's extended properties and summed per table.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;

using System.Windows.Forms;

using SyvaBex.Common.DataAccess;


namespace SyvaBex.Common.DataSetDesign
{
    public class SimpleDataSet : DataObject
    {
        private DataSet dataSet = new System.Data.DataSet("NewDataSet");
        private DataGridView grid;

        public DataSet DataSet
        {
            get { return dataSet; }
        }

        public DataGridView DataGrid
        {
            get { return grid; }
            set 
            { 
                grid = value; 
                // Binds the grid to the whole DataSet rather than to one table.
                grid.DataSource = dataSet;
            }
        }

        public string[] TableNames
        {
            get
            {
                string[] names = new string[dataSet.Tables.Count];
                for(int i=0;i<names.Length;i++)
                {
                    names[i] = dataSet.Tables[i].TableName;
                }
                return names;
            }
        }

        /// <summary>
        /// A missing width entry counts as 0. Any exception, such as a null table or a non-numeric
        /// width, makes the whole total 0.
        /// </summary>
        public int GetTotalWidth(DataTable table)
        {
            try
            {
                int width = 0;
                foreach (DataColumn dc in table.Columns)
                {
                    width += GetWidthOf(dc);
                }
                return width;
            }
            catch { return 0; }
        }

        public int GetWidthOf(DataColumn dc)
        {
            // For example, a column named Price is looked up under the key "Column#PriceWidth".
            string widthKey = string.Format("Column#{0}Width", dc.ColumnName);
            if (dc.ExtendedProperties.ContainsKey(widthKey))
            {
                return Convert.ToInt32(dc.ExtendedProperties[widthKey]);
            }
            else
            {
                return 0;
            }
        }

        public override void ReadFromXml(XmlElement e)
        {
            ElementReader er = new ElementReader(e);

            // Without a Data child, the DataSet is left as it is.
            if (e["Data"] != null)
            {
                using (StringReader tr = new StringReader(e["Data"].InnerXml))
                {
                    dataSet.ReadXml(tr);
                    foreach (DataTable dt in dataSet.Tables)
                    {
                        // Table names are trimmed after loading, so " Orders " becomes "Orders".
                        dt.TableName = dt.TableName.Trim();
                    }
                }
            }
        }

        public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
        {
            using (ElementWriter ew = new ElementWriter(writer, writeElement ? "DataSet" : ""))
            {
                writer.WriteStartElement("Data");
                // WriteSchema keeps the column types, so ReadFromXml can rebuild typed tables.
                dataSet.WriteXml(writer, XmlWriteMode.WriteSchema);
                writer.WriteEndElement();
            }
        }
    }
}
