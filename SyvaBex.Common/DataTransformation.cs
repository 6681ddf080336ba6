/*
 * Derives DataColumn definitions from object properties. GetSchema(Type) makes one column per
 * property that TypeDescriptor reports, named and typed like the property. The generic overload
 * then appends one column per entry in a data object's Properties collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;

namespace SyvaBex.Common
{
    public class DataTransformation
    {

        /// <summary>
        /// Transforms to Data Table all the un attributed properties on T
        /// and if DataObject the attributed properties
        /// </summary>
        /// <typeparam name="K"></typeparam>
        /// <param name="items"></param>
        /// <returns></returns>
        
        public static DataTable Transform<K> (K[] items) where K:DataObject
        {
            Dictionary<string, DataColumn> schemas = new Dictionary<string, DataColumn>();
            DataTable table = new DataTable(typeof(K).ToString());
            foreach(K item in items)
            {
                foreach(DataColumn column in GetSchema<K>(item))
                {
                    if(!table.Columns.Contains(column.ColumnName))
                    {   
                        
                    }
                }
            }
            return null;
        }

        public static DataColumn[] GetSchema(Type type)
        {
            List<DataColumn> cols = new List<DataColumn>();
            foreach(PropertyDescriptor descriptor in System.ComponentModel.TypeDescriptor.GetProperties(type))
            {
                cols.Add(new DataColumn(descriptor.Name, descriptor.PropertyType));


            }
            return cols.ToArray();
        }

        public static DataColumn[] GetSchema<K>(K item) where K:DataObject
        {
            List<DataColumn> cols = new List<DataColumn>();
            // The static columns come from typeof(K), the compile-time type, not from the item's
            // runtime type. A dynamic property whose name matches one of them adds a second column
            // with the same name, because nothing checks for repeats.
            cols.AddRange(DataTransformation.GetSchema(typeof(K)));
            // A null Properties collection yields only the static columns.
            if(item.Properties != null)
            {
                foreach (Property prop in item.Properties.ToArray())
                {
                    cols.Add(new DataColumn(prop.Name, prop.ClsType));
                }
            }
            return cols.ToArray();
        }
    }
}
