using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Xml;
using SyvaBex.Common;
using SyvaBex.Common.DataAccess;
using SyvaBex.Common.DbTree;
using SyvaBex.Common.Fulltext;
using SyvaBex.Common.Security;
using Xunit;

namespace SyvaBex.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Records every statement in Sql; Rows supplies the result of each query and Fails picks
        /// the statements that throw.
        /// </summary>
        private class Db : DbConnectionManager
        {
            public readonly List<string> Sql = new List<string>();
            /// <summary>
            /// By default, schema queries return one table, Nodes, whose only column is NodeID; any
            /// other query returns an empty table.
            /// </summary>
            public Func<string, DataTable> Rows = Schema;
            public Predicate<string> Fails = sql => false;

            public Db(DbConnectionType type) : base(type, "", false, true) { }

            public override DbConnection GetConnection(bool open) { return new Conn(this); }

            private static DataTable Schema(string sql)
            {
                DataTable t = new DataTable();
                if (sql.Contains("INFORMATION_SCHEMA.TABLES"))
                {
                    foreach (string c in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" })
                        t.Columns.Add(c);
                    t.Rows.Add("db", "dbo", "Nodes", "TABLE");
                }
                else if (sql.Contains("INFORMATION_SCHEMA.COLUMNS"))
                {
                    t.Columns.Add("COLUMN_NAME");
                    t.Rows.Add("NodeID");
                }
                return t;
            }
        }

        private class Conn : DbConnection
        {
            private readonly Db db;
            public Conn(Db db) { this.db = db; }
            public override string ConnectionString { get; set; }
            public override string Database { get { return ""; } }
            public override string DataSource { get { return ""; } }
            public override string ServerVersion { get { return ""; } }
            public override ConnectionState State { get { return ConnectionState.Open; } }
            public override void ChangeDatabase(string databaseName) { }
            public override void Close() { }
            public override void Open() { }
            protected override DbTransaction BeginDbTransaction(IsolationLevel level) { return new Tran(this); }
            protected override DbCommand CreateDbCommand() { return new Cmd(db); }
        }

        private class Tran : DbTransaction
        {
            private readonly Conn conn;
            public Tran(Conn conn) { this.conn = conn; }
            protected override DbConnection DbConnection { get { return conn; } }
            public override IsolationLevel IsolationLevel { get { return IsolationLevel.ReadCommitted; } }
            public override void Commit() { }
            public override void Rollback() { }
        }

        private class Cmd : DbCommand
        {
            private readonly Db db;
            /// <summary>
            /// Used only for its parameter collection, since DbParameterCollection is abstract.
            /// </summary>
            private readonly SqlCommand holder = new SqlCommand();
            public Cmd(Db db) { this.db = db; }
            public override string CommandText { get; set; }
            public override int CommandTimeout { get; set; }
            public override CommandType CommandType { get; set; }
            public override bool DesignTimeVisible { get; set; }
            public override UpdateRowSource UpdatedRowSource { get; set; }
            protected override DbConnection DbConnection { get; set; }
            protected override DbParameterCollection DbParameterCollection { get { return holder.Parameters; } }
            protected override DbTransaction DbTransaction { get; set; }
            public override void Cancel() { }
            public override void Prepare() { }
            protected override DbParameter CreateDbParameter() { return new SqlParameter(); }
            /// <summary>
            /// Readers are built from whatever Rows returns for the recorded text.
            /// </summary>
            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return db.Rows(Run()).CreateDataReader(); }
            public override int ExecuteNonQuery() { Run(); return 1; }
            /// <summary>
            /// Scalars are always null and non-queries always report one row.
            /// </summary>
            public override object ExecuteScalar() { Run(); return null; }

            private string Run()
            {
                // Recorded before the failure check, so statements that throw still show in Sql.
                db.Sql.Add(CommandText);
                if (db.Fails(CommandText))
                    throw new DataException(CommandText);
                return CommandText;
            }
        }

        private class FilteredFulltext : FulltextManager
        {
            public FilteredFulltext(DbConnectionManager db) : base(db) { }
            /// <summary>
            /// The manager's SelectFilter is the outermost condition in every expected WHERE clause
            /// below.
            /// </summary>
            protected override string SelectFilter { get { return "ItemID>0"; } }
        }

        private class Node : DbTreeNode
        {
            public override void ReadFromXml(XmlElement e) { }
            public override void WriteToXml(XmlWriter writer, bool writeElement) { }
        }

        private class Tree : DbTreeManager<Node>
        {
            public Tree(DbConnectionManager db) : base(db) { }
            protected override string TableName { get { return "Nodes"; } }
            protected override DbParam[] GetDbParamsFor(Node node, DbOperation operation) { return new DbParam[0]; }
        }

        [Fact]
        public void AttributeReaderReadsTypedValuesFromAttributes()
        {
            XmlDocument doc = new XmlDocument();
            // Values sit in attributes, not child elements; the date uses slashes and the price a
            // dot.
            doc.LoadXml("<Item On=\"True\" Count=\"7\" Date=\"2021/03/04\" Price=\"12.5\" />");
            ElementReader reader = new ElementReader(doc.DocumentElement, true);

            Assert.True(reader.GetBool("On"));
            Assert.Equal(7, reader.GetInt32("Count"));
            Assert.Equal(new DateTime(2021, 3, 4), reader.GetDateTime("Date"));
            Assert.Equal(12.5m, reader.GetDecimal("Price"));
        }

        [Fact]
        public void DisablingAUserKeepsItsOtherRights()
        {
            User user = new User();
            user.CanInsert = true;
            // Turning off CanConnect alone makes the user disabled; re-enabling restores connect
            // but keeps CanInsert.
            user.CanConnect = false;
            Assert.True(user.Disabled);
            Assert.True(user.CanInsert);

            user.Disabled = false;
            Assert.False(user.Disabled);
            Assert.True(user.CanConnect);
            Assert.True(user.CanInsert);

            User admin = new User();
            // Enabling an admin must not drop IsAdmin.
            admin.IsAdmin = true;
            admin.Disabled = false;
            Assert.True(admin.IsAdmin);
        }

        [Fact]
        public void FindBuildsWellFormedWhereClauses()
        {
            Db db = new Db(DbConnectionType.SQLServer);
            FulltextManager ft = new FilteredFulltext(db);
            ft.Filter = "DocSpec<>''";

            ft.Find(new string[] { "ItemID" }, new object[] { 5 }, false, true, false);
            // Each part is bracketed: SelectFilter, then Filter, then the column conditions, with
            // the value passed as @ItemID.
            Assert.Equal("select ItemID,xProps from FT WHERE ((ItemID>0) AND ((DocSpec<>'') AND ((ItemID=@ItemID))))", db.Sql[db.Sql.Count - 1]);

            // With no columns the condition group disappears; the extra clause is ANDed outside
            // the brackets.
            ft.Find(new string[0], new object[0], false, true, false, "ItemID<9", true, null);
            Assert.Equal("select ItemID,xProps from FT WHERE ((ItemID>0) AND ((DocSpec<>''))) AND (ItemID<9)", db.Sql[db.Sql.Count - 1]);

            // Null columns with the fifth argument true leave only the extra clause, without
            // SelectFilter or Filter.
            ft.Find(null, null, false, true, true, "ItemID<9", true, null);
            Assert.Equal("select ItemID,xProps from FT WHERE ItemID<9", db.Sql[db.Sql.Count - 1]);
        }

        [Fact]
        public void LoadedFulltextItemKeepsItsProperties()
        {
            Db db = new Db(DbConnectionType.SQLServer);
            PropertyDictionary props = new PropertyDictionary();
            props.Add("Title", "Scan");
            DataTable rows = new DataTable();
            rows.Columns.Add("ItemID", typeof(int));
            rows.Columns.Add("xProps");
            // Properties travel as XML in the xProps column.
            rows.Rows.Add(3, props.ToXml());
            // Every query, whatever its text, returns this one row.
            db.Rows = sql => rows;

            FulltextItem item = new FulltextManager(db).GetObjectByID(3);

            Assert.Equal("Scan", item.Properties["Title"].Value);
        }

        [Fact]
        public void FailedFulltextUpdateThrows()
        {
            Db db = new Db(DbConnectionType.SQLServer);
            FulltextItem item = new FulltextManager(db).Create();
            item.ItemID = 3;
            // Only update statements fail; both the text and the binary overload must pass the
            // error on.
            db.Fails = sql => sql.StartsWith("update FT");

            Assert.Throws<DataException>(() => item.SetFulltext(".txt", "text"));
            Assert.Throws<DataException>(() => item.SetFulltext(".pdf", new byte[] { 1 }));
        }

        [Fact]
        public void CompactTreeUpgradeAddsCustomDataAsNtext()
        {
            Db db = new Db(DbConnectionType.SQLServerCompact);
            // Any statement with " xml " fails, so the compact upgrade must end with an ntext
            // column.
            db.Fails = sql => sql.Contains(" xml ");

            // Building the manager runs the schema check; the schema lists only NodeID, so
            // CustomData has to be added.
            new Tree(db);

            Assert.Contains("alter table Nodes add CustomData ntext not null default ''", db.Sql);
        }
    }
}
