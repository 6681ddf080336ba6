/*
 * A WinForms user control that lays out one editor row per entry of a PropertyDictionary on a
 * scrolling panel. Each row has a caption label, an editor chosen by the property's type, a
 * display-name combo, a one-character separator box and, in config mode, a delete button. Editors
 * write back to the Property held in their Tag when their Validated event fires. Assigning
 * Properties rebuilds every row, and ConfigOnly and ShowNameValSep are read only during that
 * rebuild, so they must be set first. The bottom text box edits the dictionary-wide separator, and
 * ResizeToFit uses the height reached by the last rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using SyvaBex.Common.Properties;

namespace SyvaBex.Common.UI.Controls
{
    public class PropertyListControl : BasicUserControl
    {
        /// <summary>
        /// When true, each row gets a delete button and 30 pixels of the row width are reserved for
        /// it.
        /// </summary>
        private bool configOnly = true;
        /// <summary>
        /// When false, the display-name combo and separator box are still created but hidden, and
        /// their width goes to the editor.
        /// </summary>
        private bool showNameValSep = true;
        #region UI

        /// <summary>
        /// The dictionary being edited; when null, the rebuild leaves the panel empty.
        /// </summary>
        private PropertyDictionary props;

        /// <summary>
        /// Discards all row controls and builds them again from props, both when Properties is
        /// assigned and after a row's delete button is clicked.
        /// </summary>
        private void ShowProps()
        {
            panelPropList.Controls.Clear();
            // Scrolling is reset so that rows placed from y = 3 start at the visible top of the
            // panel.
            panelPropList.AutoScrollPosition = new Point(0, 0);
            panelPropList.AutoScrollMinSize = new Size(0, 0);
            if (props == null)
                return;

            List<Control> toAnchor = new List<Control>();
            List<Control> toAnchorR = new List<Control>();

            Font font = new Font(this.Font, FontStyle.Regular);

            Property[] allProps = props.ToArray();
            int maxDescrW = 0;
            // An estimate of the total row height, using the same step as the layout loop
            // (separator box height plus 3). It only decides whether a vertical scrollbar will
            // take width.
            int propsH = 3;
            foreach (Property p in allProps)
            {
                propsH += txtPropSep.Height + 3;
                // Yes/no rows have no label because the check box shows the caption itself, so
                // their captions do not widen the label column.
                if (p.Type == PropertyType.YesNo)
                    continue;
                int pw = (int)Utils.MeasureText(p.Caption, font);
                if (maxDescrW < pw)
                    maxDescrW = pw;
            }
            // X becomes the label column width: the widest caption plus 10 pixels of padding.
            maxDescrW += 10;


            // Worked example: with a 418-pixel panel and X = 110, W = 308 - 30 (button) - 30
            // (separator) - 90 (name combo) = 158. Then w = 158 - 6*3 = 140, or 122 with a
            // scrollbar, or 140 + 126 = 266 when the name/value columns are hidden.
            int X = maxDescrW;
            int W = panelPropList.Width - X;
          int buttW = configOnly ? 30 : 0;
            W -= buttW;
            int sepW = 30;
            W -= sepW;
            int dnW = 90;
            W -= dnW;

            int x = 3;
            // The row has six 3-pixel gaps when the delete button is shown and five when it is
            // not.
            int w = W - (configOnly ? 6 : 5) * x;
            // Room for the vertical scrollbar that will appear once the rows are taller than the
            // panel.
            if (propsH > panelPropList.Height)
                w -= 18;
            if (!showNameValSep)
                w += dnW + sepW + 6;
            int y = x;

            foreach (Property p in allProps)
            {

                Label l = null;
                Button delButt = new Button();
                ComboBox dnCB = new ComboBox();
                // The separator box is created even when hidden, because its height sets the label
                // height and the row step.
                TextBox tSep = new TextBox();
                dnCB.Visible = showNameValSep;
                tSep.Visible = showNameValSep;
                dnCB.DropDownStyle = ComboBoxStyle.DropDownList;

                Control toP = null;

                switch (p.Type)
                {

                    case PropertyType.YesNo:
                        CheckBox chbox = new CheckBox();
                        chbox.Font = font;
                        chbox.Text = p.Caption;
                        // The box is checked only when the stored value is a boolean true; a
                        // missing value or any other type shows unchecked.
                        chbox.Checked = p.HasValue && p.Value.GetType() == typeof(bool) && (bool)p.Value;
                        chbox.Tag = p;
                        // Values reach the Property only when focus leaves a validated editor, not
                        // on every edit; this holds for every editor in the row.
                        chbox.Validated += delegate(object s1, EventArgs e1)
                        {
                            CheckBox cb = s1 as CheckBox;
                            (cb.Tag as Property).Value = cb.Checked;
                        };
                        // The editor column starts after the left margin, the label column and one
                        // gap.
                        chbox.Location = new Point(x + X + x, y);
                        chbox.BackColor = Color.Transparent;
                        toP = chbox;
                        break;

                    case PropertyType.Any:
                        // An Any property gets an editor only when it has a list of possible
                        // values.
                        if (p.PossibleValuesAny.Count > 0)
                        {
                            ComboBox cb = new ComboBox();
                            foreach (object o in p.PossibleValuesAny)
                                cb.Items.Add(o);
                            cb.AutoCompleteMode = AutoCompleteMode.Suggest;
                            cb.AutoCompleteSource = AutoCompleteSource.ListItems;
                            toAnchor.Add(cb);
                            // Selection is by the stored object itself, so a value that is not in
                            // the list leaves nothing selected, and leaving the box then keeps it.
                            cb.SelectedItem = p.Value;
                            cb.Location = new Point(x + X + x, y);
                            cb.Tag = p;
                            cb.Validated += delegate(object s2, EventArgs e2)
                            {
                                ComboBox cb2 = s2 as ComboBox;
                                Property pp = cb2.Tag as Property;
                                // Text typed that matches no list item leaves SelectedItem null,
                                // and the stored value is then left unchanged.
                                if (cb2.SelectedItem != null)
                                    pp.Value = cb2.SelectedItem;
                            };
                            cb.Width = w;
                            toP = cb;
                        }
                        break;

                    case PropertyType.Text:
                    case PropertyType.Numeric:
                        if (p.PossibleValues.Count > 0)
                        {
                            ComboBox cb = new ComboBox();
                            foreach (string s in p.PossibleValues)
                                cb.Items.Add(s);
                            cb.AutoCompleteMode = AutoCompleteMode.Suggest;
                            cb.AutoCompleteSource = AutoCompleteSource.ListItems;
                            toAnchor.Add(cb);
                            // Text properties with a fixed list store the typed text as a string;
                            // numeric ones parse it with the invariant culture, as the plain text
                            // box does.
                            cb.Text = p.HasValue ? Convert.ToString(p.Value, CultureInfo.InvariantCulture) : "";
                            cb.Location = new Point(x + X + x, y);
                            cb.Tag = p;
                            cb.Validated += delegate(object s2, EventArgs e2)
                            {
                                ComboBox cb2 = s2 as ComboBox;
                                Property pp = cb2.Tag as Property;
                                decimal d = 0;
                                if (pp.Type != PropertyType.Numeric)
                                    pp.Value = cb2.Text;
                                else if (decimal.TryParse(cb2.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                                    pp.Value = d;
                                else
                                    MessageBox.Show("The number format is not valid", "Properties", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            };
                            cb.Width = w;
                            toP = cb;
                        }
                        else
                        {
                            TextBox tb = new TextBox();
                            toAnchor.Add(tb);
                            tb.Text = p.HasValue ? Convert.ToString(p.Value, CultureInfo.InvariantCulture) : "";
                            tb.Location = new Point(x + X + x, y);
                            tb.Tag = p;
                            tb.Validated += delegate(object s2, EventArgs e2)
                            {
                                TextBox tb2 = s2 as TextBox;
                                Property pp = tb2.Tag as Property;
                                if (pp.Type == PropertyType.Numeric)
                                {
                                    decimal d = 0;
                                    // Shown and parsed with the invariant culture, so the decimal point
                                    // is always '.', whatever the user's regional settings are. On
                                    // failure the old value stays and the text is selected for
                                    // correction.
                                    if (decimal.TryParse(tb2.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                                        pp.Value = d;
                                    else
                                    {
                                        MessageBox.Show("The number format is not valid", "Properties", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        tb.SelectAll();
                                    }
                                }
                                else
                                    pp.Value = tb2.Text;
                            };
                            tb.Width = w;
                            toP = tb;
                        }
                        break;

                    case PropertyType.Date:
                        DateTimePicker dpick = new DateTimePicker();
                        dpick.Format = DateTimePickerFormat.Custom;
                        dpick.CustomFormat = "yyyy/MM/dd";
                        dpick.Tag = p;
                        // The DateTimePicker setter rejects dates outside its MinDate..MaxDate
                        // range. Such a value, or a non-date one, leaves the picker on its default
                        // date, and leaving the picker then writes that date back.
                        try
                        {
                            if (p.HasValue && p.Value.GetType() == typeof(DateTime))
                                dpick.Value = (DateTime)p.Value;
                        }
                        catch
                        { }
                        dpick.Validated += delegate(object s3, EventArgs e3)
                        {
                            DateTimePicker cb = s3 as DateTimePicker;
                            (cb.Tag as Property).Value = cb.Value;
                        };
                        dpick.Location = new Point(x + X + x, y);
                        // The date picker has a fixed width and is never anchored, so it does not
                        // stretch with the panel.
                        dpick.Width = 100;
                        toP = dpick;
                        break;
                }
                panelPropList.Controls.Add(toP);

                if (p.Type != PropertyType.YesNo)
                {
                    l = new Label();
                    l.BackColor = Color.Transparent;
                    l.AutoSize = false;
                    l.TextAlign = ContentAlignment.MiddleLeft;
                    l.Font = font;
                    l.Text = p.Caption + ":";
                    l.Location = new Point(x, y);
                    l.Width = X;
                    // The label uses the separator box's height so that its middle-left caption
                    // lines up with the editors in the row.
                    l.Height = tSep.Height;
                    panelPropList.Controls.Add(l);
                }

                // Every DisplayNameSpecification value is offered, and the property's current one
                // is selected by value.
                foreach (DisplayNameSpecification d in Enum.GetValues(typeof(DisplayNameSpecification)))
                    dnCB.Items.Add(d);
                dnCB.SelectedItem = p.Dns;
                dnCB.Tag = p;
                dnCB.Validated += delegate(object s4, EventArgs e4)
                {
                    ComboBox cb = s4 as ComboBox;
                    Property pp = cb.Tag as Property;
                    pp.Dns = (DisplayNameSpecification)cb.SelectedItem;
                };
                dnCB.Location = new Point(x + X + x + w + x, y);
                toAnchorR.Add(dnCB);
                dnCB.Width = dnW;
                // Tab skips the name, separator and delete controls, so it moves only between the
                // value editors.
                dnCB.TabStop = false;
                panelPropList.Controls.Add(dnCB);

                tSep.Text = p.Sep.ToString();
                tSep.MaxLength = 1;
                tSep.Tag = p;
                tSep.Validated += delegate(object s5, EventArgs e5)
                {
                    TextBox tb = s5 as TextBox;
                    Property pp = tb.Tag as Property;
                    // An empty box stores a space, so Sep always holds exactly one character.
                    if (tb.Text != "")
                        pp.Sep = tb.Text[0];
                    else
                        pp.Sep = ' ';
                };
                tSep.Location = new Point(x + X + x + w + x + dnW + x, y);
                toAnchorR.Add(tSep);
                tSep.Width = sepW;
                tSep.TabStop = false;
                panelPropList.Controls.Add(tSep);

                if (configOnly)
                {
                    delButt.Image = Resources.delete_16;
                    toAnchorR.Add(delButt);
                    // The delete button is the rightmost column, after the editor, the name combo
                    // and the separator box, each followed by a 3-pixel gap.
                    delButt.Location = new Point(x + X + x + w + x + dnW + x + sepW + x, y);
                    delButt.Width = buttW;
                    delButt.Tag = p;
                    // The property is removed by name and the whole list is rebuilt, which
                    // replaces this button along with every other row.
                    delButt.Click += delegate(object s6, EventArgs e6)
                    {
                        Button b = s6 as Button;
                        Property pp = b.Tag as Property;
                        props.Remove(pp.Name);
                        ShowProps();
                    };
                    delButt.TabStop = false;
                    panelPropList.Controls.Add(delButt);
                }

                // Worked example: with a 21-pixel separator box, rows sit at y = 3, 27, 51 and so
                // on.
                y += tSep.Height + x;
            }

            // Once the rows are placed, editors stretch with the panel width and the right-hand
            // columns stay pinned to its right edge.
            foreach (Control c in toAnchor)
                c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            foreach (Control c in toAnchorR)
                c.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            // Setting this text raises the TextChanged handler, which writes the same character
            // back to the dictionary.
            txtPropSep.Text = props.PropSep.ToString();
            // Kept so ResizeToFit can size the control to the rows just laid out.
            lastY = y;
        }
        #endregion

        #region Public properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public PropertyDictionary Properties
        {
            get { return props; }
            // Assigning the dictionary rebuilds the rows at once, using the current ConfigOnly and
            // ShowNameValSep values.
            set
            {
                props = value;
                ShowProps();
            }
        }
        private int lastY;
        #endregion
        public PropertyListControl()
        {
            InitializeComponent();
            // Unlike the row editors, this box writes to the dictionary on every text change;
            // empty text stores a space.
            txtPropSep.TextChanged += delegate(object c, EventArgs d)
            {
                if (props != null)
                {
                    if (txtPropSep.Text != "")
                        props.PropSep = txtPropSep.Text[0];
                    else
                        props.PropSep = ' ';
                }
            };
            txtPropSep.MaxLength = 1;
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ConfigOnly
        {
            get
            {
                return configOnly;
            }

            // Changing this does not rebuild the rows; it takes effect at the next Properties
            // assignment or delete.
            set
            {
                configOnly = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ShowPropSep
        {
            get
            {
                return txtPropSep.Visible;
            }

            // Unlike the other flags, this takes effect at once by resizing the panel. Example: in
            // a 221-pixel control with a 21-pixel box, the panel is 196 pixels tall when shown and
            // 217 when hidden.
            set
            {
                // Asking to show the box when it is already visible does nothing.
                if (value && txtPropSep.Visible)
                    return;

                labelPropSep.Visible = value;
                txtPropSep.Visible = value;
                if (value)
                    panelPropList.Height = this.Height - txtPropSep.Height - 4;
                else
                    panelPropList.Height = this.Height - 4;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ShowNameValSep
        {
            get
            {
                return showNameValSep;
            }

            set
            {
                showNameValSep = value;
            }
        }

        /// <summary>
        /// Removes delete buttons, the bottom separator row and the per-row name/value columns.
        /// Call it before assigning Properties, because only the separator-row change applies
        /// without a rebuild.
        /// </summary>
        public void ConfigureForParams()
        {
            ConfigOnly = false;
            ShowPropSep = false;
            ShowNameValSep = false;
        }

        /// <summary>
        /// lastY is the y just below the last row, plus 20 pixels of margin. Before any rebuild it
        /// is 0, which gives a height of 20.
        /// </summary>
        public void ResizeToFit()
        {
            this.Height = lastY + 20;
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private Panel panelPropList;
        private Label labelPropSep;
        private TextBox txtPropSep;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the panel filling the top of the control and the property separator label and box
        /// anchored to its bottom-left corner.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelPropList = new System.Windows.Forms.Panel();
            this.labelPropSep = new System.Windows.Forms.Label();
            this.txtPropSep = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // panelPropList
            // 
            this.panelPropList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPropList.AutoScroll = true;
            this.panelPropList.Location = new System.Drawing.Point(0, 0);
            this.panelPropList.Name = "panelPropList";
            this.panelPropList.Size = new System.Drawing.Size(418, 194);
            this.panelPropList.TabIndex = 1;
            // 
            // labelPropSep
            // 
            this.labelPropSep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelPropSep.AutoSize = true;
            this.labelPropSep.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPropSep.Location = new System.Drawing.Point(0, 203);
            this.labelPropSep.Name = "labelPropSep";
            this.labelPropSep.Size = new System.Drawing.Size(103, 13);
            this.labelPropSep.TabIndex = 2;
            this.labelPropSep.Text = "Property separator:";
            // 
            // txtPropSep
            // 
            this.txtPropSep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtPropSep.Location = new System.Drawing.Point(125, 200);
            this.txtPropSep.MaxLength = 1;
            this.txtPropSep.Name = "txtPropSep";
            this.txtPropSep.Size = new System.Drawing.Size(33, 21);
            this.txtPropSep.TabIndex = 3;
            this.txtPropSep.Text = "/";
            this.txtPropSep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // PropertyListControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.txtPropSep);
            this.Controls.Add(this.labelPropSep);
            this.Controls.Add(this.panelPropList);
            this.Name = "PropertyListControl";
            this.Size = new System.Drawing.Size(418, 221);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

}
