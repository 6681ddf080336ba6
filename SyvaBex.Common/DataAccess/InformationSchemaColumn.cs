namespace SyvaBex.Common.DataAccess
{
    /// <summary>
    /// Column identity read from the information schema; values are set only through the internal
    /// constructor. The constructor takes them as column, schema, catalog.
    /// </summary>
    public class InformationSchemaColumn
    {
        private string catalog = "";
        private string schema = "";
        private string columnName = "";

        internal InformationSchemaColumn(string columnName, string schema, string catalog)
        {
            this.columnName = columnName;
            this.schema = schema;
            this.catalog = catalog;
        }

        public string Catalog
        {
            get { return catalog; }
        }

        public string Schema
        {
            get { return schema; }
        }

        public string ColumnName
        {
            get { return columnName; }
        }
    }
}
