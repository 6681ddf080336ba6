/*
 * Lets a user design the tables of a SimpleDataSet, with one tab per table and a
 * TableDesignerControl filling each tab. Assigning SimpleDataSet rebuilds every tab and enables
 * the Add Table button. That button's handler adds a new, uniquely named DataTable to the set and
 * opens a tab for it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Data;

using SyvaBex.Common;
using SyvaBex.Common.UI.Controls;

namespace SyvaBex.Common.DataSetDesign
{
    public partial class SimpleDataSetDesignerControl : BasicUserControl
    {
        private SimpleDataSet sds;
        private SyvaBex.Common.UI.Controls.CustomTabControl tab;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Button btnNewTable;

        public SimpleDataSetDesignerControl()
        {
            InitializeComponent();
            // Removes the placeholder pages that InitializeComponent created.
            tab.TabPages.Clear();
            btnNewTable.Click += delegate(object sender, EventArgs e)
            {
                // The name uses the current table count, so a set with two tables gets "Table2";
                // a name already taken moves on to the next free number.
                string tableName = string.Format("Table{0}", sds.DataSet.Tables.Count);
                for (int n = sds.DataSet.Tables.Count + 1; sds.DataSet.Tables.Contains(tableName); n++)
                    tableName = string.Format("Table{0}", n);

                DataTable dt = new DataTable(tableName);
                sds.DataSet.Tables.Add(dt);

                TabPage tp = new TabPage(dt.TableName + "    ");
                TableDesignerControl tdc = new TableDesignerControl();
                tdc.Table = dt;
                tdc.Dock = DockStyle.Fill;
                tp.Controls.Add(tdc);
                tab.TabPages.Add(tp);
            };
            // Stays disabled until a set is assigned, because the click handler dereferences sds.
            btnNewTable.Enabled = false;
        }

        /// <summary>
        /// Hidden from the property grid and left out of designer-generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public SimpleDataSet SimpleDataSet
        {
            get { return sds; }
            set
            {
                // Assigning null clears all tabs and disables Add Table. Any other value rebuilds
                // the tabs from scratch, one per table in the set.
                btnNewTable.Enabled = value != null;
                sds = value;
                tab.TabPages.Clear();

                if (sds != null)
                {
                    foreach (DataTable dt in sds.DataSet.Tables)
                    {
                        TabPage tp = new TabPage(dt.TableName + "     ");
                        TableDesignerControl tdc = new TableDesignerControl();
                        tdc.Table = dt;
                        tdc.Dock = DockStyle.Fill;
                        tp.Controls.Add(tdc);
                        tab.TabPages.Add(tp);
                    }
                }
            }
        }
    }
}
