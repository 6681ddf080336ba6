/*
 * Holds one tree node: its id, parent id, name, description and a property dictionary read from
 * XML. The node is filled from a database reader row. The copy constructor copies the fields and
 * puts the other node's properties into a new dictionary. DisplayName joins the name and
 * description.
 */
using System;
using SyvaBex.Common.DataAccess;

namespace SyvaBex.Common.DbTree {
  public abstract class DbTreeNode : DbDataObject {
    int nodeID = 0;
    int parentNodeID = 0;
    string name = "";
    string description = "";
    PropertyDictionary properties = null;

    public DbTreeNode() {
    }

    public DbTreeNode(DbTreeNode that)
      : this() {
      this.nodeID = that.nodeID;
      this.parentNodeID = that.parentNodeID;
      this.name = that.name;
      this.description = that.description;
      this.properties = new PropertyDictionary();
      this.properties.CopyFrom(that.properties, true);
    }

    #region ITreeNode Members

    public virtual int NodeID {
      get { return nodeID; }
      // NodeID can only be assigned while it is 0. Setting 5 and then 7 leaves 5. FromDbReader
      // writes the field directly and so bypasses this rule.
      set { if (nodeID == 0) nodeID = value; }
    }

    public virtual int ParentNodeID {
      get { return parentNodeID; }
      set { parentNodeID = value; }
    }

    public virtual string Name {
      get { return name; }
      set { name = value; }
    }

    public virtual string Description {
      get { return description; }
      set { description = value; }
    }

    public virtual string CustomData {
      get { return ""; }
      set { }
    }
    #endregion

    #region IDbDataObject Members

    public override PropertyDictionary Properties {
      get {
        return properties;
      }
    }

    public override void FromDbReader(DbReader dbr) {
      nodeID = dbr.GetInt32("NodeID");
      parentNodeID = dbr.GetInt32("ParentNodeID");
      name = dbr.GetString("Name");
      description = dbr.GetString("Description");

      // A null or empty xProps value becomes an empty Properties element, so parsing gives an
      // empty dictionary.
      string xml = dbr.GetString("xProps");
      if (String.IsNullOrEmpty(xml))
        xml = "<Properties />";

      properties = new PropertyDictionary();
      // XML parse errors are swallowed, and the row still loads with the new dictionary.
      try {
        properties.FromXml(xml);
      }
      catch { }
    }

    public override int DbDataObjectID {
      get { return nodeID; }
    }

    public override string DisplayName {
      get {
        // Name "A" with description "B" gives "A - B". Name "" with description "B" gives "B".
        // Name "A" with description "" gives "A".
        string result = name;
        if (!String.IsNullOrEmpty(result)) {
          if (!String.IsNullOrEmpty(description))
            result += " - " + description;
        }
        else
          result = description;

        return result;
      }
    }
    #endregion
  }
}
