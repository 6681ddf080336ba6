/*
 * Keeps a database table of tree nodes of type T, built on the generic data object manager. Every
 * SQL text comes from a resource script with the literal "DbTree" swapped for the subclass's
 * TableName, and it runs as plain text rather than as a stored procedure. Install creates the
 * table when it is missing, or adds the CustomData column to an existing table, all inside one
 * transaction. IsInstalled checks for both the table and that column. Nodes whose ParentNodeID is
 * 0 are roots, and children are looked up by matching ParentNodeID through the base Find.
 */
using System;
using SyvaBex.Common.Properties;
using SyvaBex.Common.DataAccess;
using System.Data;

namespace SyvaBex.Common.DbTree {
  public abstract class DbTreeManager<T> : DbDataObjectManager<T> where T : DbTreeNode, new() {
    protected override CommandType GetCommandTypeFor(DbOperation operation) {
      return CommandType.Text;
    }

    protected override void Install() {
      using (DbExecute exec = ConnectionManager.CreateDbExecute()) {
        exec.BeginTransaction();
        try {

          // GetTable returns null when the table is absent, which picks the full-install branch.
          InformationSchemaTable informationSchemaTable = ConnectionManager.InformationSchema.GetTable(TableName);
          if (informationSchemaTable == null) {
            // Every occurrence of "DbTree" in the script is replaced, so a TableName of "Folders"
            // renames all of them to "Folders".
            string sql = Resources.sql_dbtree_install.Replace("DbTree", TableName);
            // SQL Server Compact has no xml column type, so ntext takes its place; this replaces
            // every "xml" substring in the script.
            if (ConnectionManager.ConnectionType == DbConnectionType.SQLServerCompact)
              sql = sql.Replace("xml", "ntext");

            exec.ExecuteBatch(sql);
          }
          else {
            // add CustomData column
            if (!informationSchemaTable.IsColumnExists("CustomData")) {
              // The default of '' lets a NOT NULL column be added to a table that already has
              // rows.
              string sql = String.Format("alter table {0} add CustomData xml not null default ''", TableName);
              if (ConnectionManager.ConnectionType == DbConnectionType.SQLServerCompact)
                sql = sql.Replace("xml", "ntext");
              exec.ExecuteNonQuery(sql);
            }
          }
          // end of installation
          exec.CommitTransaction();
        }
        catch (Exception ex) {
          // A failing rollback is swallowed so that the exception from the install step is the one
          // rethrown.
          try {
            exec.RollbackTransaction();
          }
          catch { }
          throw ex;
        }
        finally {
          // EndTransaction runs after either a commit or a rollback.
          exec.EndTransaction();
        }
      }
    }

    protected override string SelectFilter {
      get { return ""; }
    }

    protected override string SelectCommand {
      get { return Resources.sql_dbtree_select.Replace("DbTree", TableName); }
    }

    protected override string InsertCommand {
      get { return Resources.sql_dbtree_insert.Replace("DbTree", TableName); }
    }

    protected override string UpdateCommand {
      get { return Resources.sql_dbtree_update.Replace("DbTree", TableName); }
    }

    protected override string DeleteCommand {
      get { return Resources.sql_dbtree_delete.Replace("DbTree", TableName); }
    }

    protected override bool IsInstalled {
      get {
        // The && short-circuits, so GetTable is only called for an existing table. A table without
        // CustomData counts as not installed, which makes Install run again and add the column.
        return
          ConnectionManager.InformationSchema.IsTableExists(TableName) &&
          ConnectionManager.InformationSchema.GetTable(TableName).IsColumnExists("CustomData");
      }
    }

    #region implementation

    protected DbTreeManager(DbConnectionManager dbConnectionManager)
      : base(dbConnectionManager) {

    }

    protected abstract string TableName {
      get;
    }

    public override string PrimaryKeyColumn {
      get { return "NodeID"; }
    }

    public override void InitDataObject(T dataObject) {
      throw new Exception("The method or operation is not implemented.");
    }

    #region Public Methods

    /// <summary>
    /// Get all direct childs of a given node
    /// </summary>
    public T[] GetChildsOf(T node) {
      if (node == null)
        throw new ArgumentNullException("node");

      return GetNodesByParentID(node.NodeID);
    }
    /// <summary>
    /// Creates a new instance of tree node and initializes it to default values
    /// </summary>
    public T CreateChildNode(T node) {
      T result = new T();
      // A null node yields a root, with ParentNodeID 0. NodeID is left at 0, so the node has no
      // identity until it is stored.
      result.ParentNodeID = node == null ? 0 : node.NodeID;
      return result;
    }

    public T CreateRootNode() {
      return CreateChildNode(null);
    }

    public T[] GetRootNodes() {
      // This relies on 0 being the parent marker for roots.
      return GetNodesByParentID(0);
    }
    #endregion

    #region Private Methods

    private T[] GetNodesByParentID(int parentNodeID) {
      return
        Find(new String[] { "ParentNodeID" }, new object[] { parentNodeID }, false, true, true);
    }
    #endregion
    #endregion
  }
}
