/*
 * Holds the column definitions of a view over data objects, together with the FitColumns flag.
 */
using System.Collections.Generic;

namespace SyvaBex.Common
{
    /// <summary>
    /// Genera la definición de Columnas de una lista de DataObject
    /// </summary>
    
    public class DataObjectView
    {
        private List<DataObjectViewColumn> columns;
        public virtual DataObjectViewColumn[] GetColumns()
        {
            // Returns a new array on each call, so callers cannot change the stored columns.
            return columns.ToArray();
        }

        public virtual bool FitColumns
        {
            get { return fitColumns; }
            set { fitColumns = value; }
        }
        private bool fitColumns = true;

        public DataObjectView(DataObjectViewColumn[] columns, bool fitColumns)
        {
            // Copies the passed array, so later changes to it do not affect the view; a null array
            // throws ArgumentNullException.
            this.columns = new List<DataObjectViewColumn>(columns);
            this.fitColumns = fitColumns;
        }

        public DataObjectView(DataObjectViewColumn[] columns)
            :this(columns,true)
        {
        }
    }
}
