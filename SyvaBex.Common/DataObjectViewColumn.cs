/*
 * Describes one view column: name, header text, visibility, width and property type, all fixed at
 * construction. The chained constructors fill in defaults of width -1, PropertyType.Text, visible
 * true and a header equal to the name. Equality and hashing use header, name, width and
 * visibility, but not Type.
 */
using System;

namespace SyvaBex.Common
{
    /// <summary>
    /// Definición de una columna de vista de DataObject 
    /// </summary>
    public class DataObjectViewColumn:IEquatable<DataObjectViewColumn>
    {
        private string columName;
        private string headerText;
        private int width;
        private bool visible;
        private PropertyType type;

        public DataObjectViewColumn(
            string columName,
            string headerText,
            bool visible,
            int width,
            PropertyType type
            )
        {
            this.columName = columName;
            this.headerText = headerText;
            this.width = width;
            this.visible = visible;
            this.type = type;
        }

        public DataObjectViewColumn(
            string columnName,
            string headerText,
            bool visible
            )
            : this(columnName, headerText, visible, -1,PropertyType.Text)
        {
        }
        public DataObjectViewColumn(
            string columnName,
            string headerText)
            : this(columnName, headerText, true)
        {
        }
        /// <summary>
        /// Example: new DataObjectViewColumn("Price") gives header "Price", visible true, width -1
        /// and type Text.
        /// </summary>
        public DataObjectViewColumn(
            string columnName)
            : this(columnName, columnName)
        {
        }

        public DataObjectViewColumn(
            string columnName,
            string headerText,
            int width,
            PropertyType type)
            : this(columnName, headerText, true, width,type)
        {
        }

        public DataObjectViewColumn(
            string columnName,
            string headerText,
            PropertyType type)
            : this(columnName, headerText, -1, type)
        {
        }

        public string Name
        {
            get { return columName; }
        }
        public string HeaderText
        {
            get { return headerText; }
        }
        public int Width
        {
            get { return width; }
        }
        public bool Visible
        {
            get
            {
                return visible;
            }
        }

        public PropertyType Type
        {
            get { return type; }
        }
        /// <summary>
        /// Returns the header text, so wherever ToString is used the column shows as its header.
        /// </summary>
        public override string ToString()
        {
            return headerText; ;
        }

        #region IEquatable<DataObjectViewColumn> Members

        public bool Equals(DataObjectViewColumn other)
        {
            return (
                other.headerText == headerText &&
                other.columName == columName &&
                other.width == width &&
                other.visible == visible
                );
        }

        #endregion

        public override bool Equals(object obj)
        {
            // Any object that is not a column, including null, compares unequal.
            return (obj is DataObjectViewColumn && this.Equals(obj as DataObjectViewColumn));
        }

        public override int GetHashCode()
        {
            // Hashes a string built from the same four fields that Equals compares, so equal
            // columns share a hash. Example: header "Price", name "price", width 80 and visible
            // true hash "Priceprice80True".
            return string.Format("{0}{1}{2}{3}", headerText, columName, width, visible).GetHashCode();
        }
    }
}
