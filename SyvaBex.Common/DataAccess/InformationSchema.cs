/*
 * Reads a snapshot of a database's catalog from the INFORMATION_SCHEMA views when an
 * InformationSchema is built, then answers lookups from memory. The constructor picks the SQL
 * Server or SQL Server Compact path from the connection manager's type and throws for any other
 * type. The SQL Server path reads base tables and their columns, views with their definitions and
 * used columns, and routine names. The Compact path reads only tables and columns, so its views
 * and routines stay empty. Table and view objects are built from one row, then given columns by
 * ReadColumns on the same DbExecute, and name lookups ignore case.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;

namespace SyvaBex.Common.DataAccess
{
    public class InformationSchemaView
    {
        private string catalog = "";
        private string schema = "";
        private string viewName = "";
        /// <summary>
        /// Filled only by ReadColumns; empty until the owning InformationSchema calls it.
        /// </summary>
        private List<InformationSchemaColumn> columns = new List<InformationSchemaColumn>();
        private string viewDef = "";

        /// <summary>
        /// Expects a row with these four columns, as selected by the INFORMATION_SCHEMA.VIEWS query
        /// in ReadSQLSchema.
        /// </summary>
        internal InformationSchemaView(DbReader dbr)
        {
            catalog = dbr.GetString("TABLE_CATALOG");
            schema = dbr.GetString("TABLE_SCHEMA");
            viewName = dbr.GetString("TABLE_NAME");
            viewDef = dbr.GetString("VIEW_DEFINITION");
        }

        public string Catalog
        {
            get { return catalog; }
        }

        public string Schema
        {
            get { return schema; }
        }

        public string ViewName
        {
            get { return viewName; }
        }

        /// <summary>
        /// Both sides are lowercased, so "OrderId" matches "orderid"; returns the first match, or
        /// null when none is found.
        /// </summary>
        public InformationSchemaColumn GetColumn(string colName)
        {
            foreach (InformationSchemaColumn column in columns)
                if (column.ColumnName.ToLower() == colName.ToLower())
                    return column;
            return null;
        }

        public bool IsColumnExists(string colName)
        {
            return (GetColumn(colName) != null);
        }

        public string ViewDefinition
        {
            get { return viewDef; }
        }

        /// <summary>
        /// Clears first, so a repeated call replaces the list instead of growing it. Each column
        /// from VIEW_COLUMN_USAGE is tagged with the view's own schema and catalog.
        /// </summary>
        internal void ReadColumns(DbExecute dbExecute)
        {
            columns.Clear();
            using (DbReader dbr = dbExecute.ExecuteReader(@"select COLUMN_NAME from INFORMATION_SCHEMA.VIEW_COLUMN_USAGE where VIEW_NAME=@ViewName",
                new string[] { "@ViewName" }, new object[] { viewName }))
            {
                while (dbr.Read())
                {
                    columns.Add(new InformationSchemaColumn(dbr.GetString("COLUMN_NAME"), schema, catalog));
                }
            }
        }

        public InformationSchemaColumn[] GetColumns()
        {
            return columns.ToArray();
        }
    }


    public class InformationSchemaTable
    {
        private string catalog = "";
        private string schema = "";
        private string tableName = "";
        private string tableType = "";
        private List<InformationSchemaColumn> columns = new List<InformationSchemaColumn>();

        internal InformationSchemaTable(DbReader dbr)
        {
            catalog = dbr.GetString("TABLE_CATALOG", null);
            schema = dbr.GetString("TABLE_SCHEMA", null);
            tableName = dbr.GetString("TABLE_NAME");
            tableType = dbr.GetString("TABLE_TYPE", null);
        }

        /// <summary>
        /// Filtering by name, schema and catalog keeps a table whose name also exists in another
        /// schema from picking up that table's columns.
        /// </summary>
        internal void ReadColumns(DbExecute dbExecute)
        {
            columns.Clear();
            using (DbReader dbr = dbExecute.ExecuteReader(@"select COLUMN_NAME from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME=@TableName and TABLE_SCHEMA=@TableSchema AND TABLE_CATALOG=@TableCatalog",
                new string[] { "@TableName", "@TableSchema", "@TableCatalog" }, new object[] { tableName, schema, catalog }))
            {
                while (dbr.Read())
                {
                    columns.Add(new InformationSchemaColumn(dbr.GetString("COLUMN_NAME"), schema, catalog));
                }
            }
        }

        /// <summary>
        /// Filters by table name only; ReadSQLCESchema uses this form.
        /// </summary>
        internal void ReadColumnsCE(DbExecute dbExecute)
        {
            columns.Clear();
            using (DbReader dbr = dbExecute.ExecuteReader(@"select COLUMN_NAME from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME=@TableName",
                new string[] { "@TableName" }, new object[] { tableName }))
            {
                while (dbr.Read())
                {
                    columns.Add(new InformationSchemaColumn(dbr.GetString("COLUMN_NAME"), schema, catalog));
                }
            }
        }

        public InformationSchemaColumn GetColumn(string columnName)
        {
            foreach (InformationSchemaColumn column in columns)
                if (column.ColumnName.ToLower() == columnName.ToLower())
                    return column;
            return null;
        }

        public bool IsColumnExists(string columnName)
        {
            return (GetColumn(columnName) != null);
        }

        public string Catalog
        {
            get { return catalog; }
        }

        public string Schema
        {
            get { return schema; }
        }

        public string TableName
        {
            get { return tableName; }
        }

        public string TableType
        {
            get { return tableType; }
        }

        public InformationSchemaColumn[] GetColumns()
        {
            return columns.ToArray();
        }
    }


    public class InformationSchema
    {
        DbConnectionManager dbConnectionManager;
        List<InformationSchemaTable> tables = new List<InformationSchemaTable>();
        List<InformationSchemaView> views = new List<InformationSchemaView>();
        List<string> routines = new List<string>();

        /// <summary>
        /// The catalog queries all run here, during construction, through one DbExecute that is
        /// disposed when they finish.
        /// </summary>
        internal InformationSchema(DbConnectionManager dbConnectionManager)
        {
            this.dbConnectionManager = dbConnectionManager;
            // Any other connection type throws InvalidOperationException with no message.
            if (dbConnectionManager.ConnectionType == DbConnectionType.SQLServer)
                this.ReadSQLSchema();
            else if (dbConnectionManager.ConnectionType == DbConnectionType.SQLServerCompact)
                this.ReadSQLCESchema();
            else
                throw new InvalidOperationException();
        }

        private void ReadSQLCESchema()
        {
            tables.Clear();
            views.Clear();
            using (DbExecute dbExecute = dbConnectionManager.CreateDbExecute())
            {
                // The Compact path selects TABLE_TYPE 'TABLE', the SQL Server path 'BASE TABLE'.
                using (DbReader dbr = dbExecute.ExecuteReader("select * from INFORMATION_SCHEMA.TABLES where TABLE_TYPE='TABLE'"))
                {
                    while (dbr.Read())
                    {
                        tables.Add(new InformationSchemaTable(dbr));
                    }
                }
                // Runs after the table reader is disposed, so the per-table column queries don't
                // overlap an open reader on the same DbExecute.
                foreach (InformationSchemaTable table in tables)
                    table.ReadColumnsCE(dbExecute);
            }
        }

        private void ReadSQLSchema()
        {
            tables.Clear();
            views.Clear();
            using (DbExecute dbExecute = dbConnectionManager.CreateDbExecute())
            {
                // 'BASE TABLE' keeps views, which INFORMATION_SCHEMA.TABLES also lists, out of the
                // table list.
                using (DbReader dbr = dbExecute.ExecuteReader("select * from INFORMATION_SCHEMA.TABLES where TABLE_TYPE='BASE TABLE'"))
                {
                    while (dbr.Read())
                    {
                        tables.Add(new InformationSchemaTable(dbr));
                    }
                }
                foreach (InformationSchemaTable table in tables)
                    table.ReadColumns(dbExecute);

                using (DbReader dbr = dbExecute.ExecuteReader("select TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, VIEW_DEFINITION from INFORMATION_SCHEMA.VIEWS"))
                {
                    while (dbr.Read())
                    {
                        views.Add(new InformationSchemaView(dbr));
                    }
                }
                // Same two-step order as for tables: list the views, close the reader, then query
                // each view's columns.
                foreach (InformationSchemaView view in views)
                    view.ReadColumns(dbExecute);

                using (DbReader dbr = dbExecute.ExecuteReader("select ROUTINE_NAME from INFORMATION_SCHEMA.ROUTINES"))
                {
                    while (dbr.Read())
                    {
                        // Stored lowercased so IsRoutineExists can match with Contains after
                        // lowercasing its argument.
                        routines.Add(dbr.GetString("ROUTINE_NAME").ToLower());
                    }
                }
            }
        }

        /// <summary>
        /// Linear, case-insensitive scan; null when the table isn't in the snapshot.
        /// </summary>
        public InformationSchemaTable GetTable(string tableName)
        {
            foreach (InformationSchemaTable table in tables)
                if (table.TableName.ToLower() == tableName.ToLower())
                    return table;
            return null;
        }

        public InformationSchemaView GetView(string viewName)
        {
            foreach (InformationSchemaView view in views)
                if (view.ViewName.ToLower() == viewName.ToLower())
                    return view;
            return null;
        }

        public bool IsTableExists(string tableName)
        {
            return (GetTable(tableName) != null);
        }

        public bool IsViewExists(string viewName)
        {
            return (GetView(viewName) != null);
        }

        /// <summary>
        /// On the Compact path the list is empty, so this returns false there.
        /// </summary>
        public bool IsRoutineExists(string routineName)
        {
            return routines.Contains(routineName.ToLower());
        }

        /// <summary>
        /// Returns a new array on each call; the table objects inside are shared, not copied.
        /// </summary>
        public InformationSchemaTable[] GetTables()
        {
            return tables.ToArray();
        }

        public InformationSchemaView[] GetViews()
        {
            return views.ToArray();
        }

        public string[] GetRoutines()
        {
            return routines.ToArray();
        }

        public void RebuildViews()
        {
            foreach (InformationSchemaView view in views)
            {
                // Each view gets its own DbExecute, disposed after its statement runs.
                using (DbExecute dbExecute = dbConnectionManager.CreateDbExecute())
                {
                    string definition = view.ViewDefinition.Trim();
                    int spacePos = definition.IndexOf(" ");
                    // Everything up to the first space is replaced by "ALTER", so "CREATE VIEW
                    // dbo.V AS SELECT 1" becomes "ALTER VIEW dbo.V AS SELECT 1". With no space,
                    // IndexOf gives -1, Substring(0) keeps the whole text, and the result is
                    // "ALTER " followed by it.
                    definition = "ALTER " + definition.Substring(spacePos + 1);
                    // A failure is swallowed so the remaining views are still altered, and nothing
                    // records which views failed.
                    try
                    {
                        dbExecute.ExecuteNonQuery(definition);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
