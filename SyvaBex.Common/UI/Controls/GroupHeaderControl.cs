/*
 * Draws a section header for WinForms layouts: a bold, auto-sized child Label with the header
 * text, and just below it a one-pixel gradient line across the control's full width on a
 * transparent background. Text and Font are forwarded to the label. When IsHyperlink is on and a
 * URL is set, a click on either the control or the label passes the URL to Utils.SafeOpenFile. The
 * colour, gradient-direction and link properties are shown in the designer and serialized.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyvaBex.Common.UI.Controls
{
    public class GroupHeaderControl : Control
    {
        /// <summary>
        /// Thickness in pixels of the gradient line; nothing changes it from 1.
        /// </summary>
        int lineHeight=1;
        private LinearGradientMode mode;
        private Label label;
        Color startColor = Color.DarkGray;
        Color endColor = Color.DimGray;
        private string headerText = "Group Header";
        private bool link = false;
        private string linkUrl = "";
        
        public GroupHeaderControl()
        {
            // InitializeComponent sets a 261x56 size and the anchors; the height is then replaced
            // with 25 and that width is kept.
            InitializeComponent();
            this.Size = new Size(this.Width, 25);
            this.label = new Label();
            this.label.Location = new Point(this.Margin.Left, this.Margin.Top);
            this.label.Text = headerText;
            this.label.AutoSize = true;
            this.label.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
            this.Controls.Add(label);
            base.TabStop = false;
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            base.BackColor = Color.Transparent;
            // A click on the child label doesn't raise the control's own Click, so the label gets
            // a handler that reaches ProcessLink directly.
            label.Click += new EventHandler((sender, e) => { ProcessLink(); });
        }

        public override Font Font {
            get
            {
                return base.Font;
            }
            set
            {
                if (value != null)
                {
                    base.Font = value;
                    // The label keeps the new family and size but is always bold; a null value is
                    // ignored.
                    this.label.Font = new Font(value, FontStyle.Bold);
                }

            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Any exception while building or filling the brush, such as from a zero-width
            // rectangle when the control is collapsed, is swallowed so painting carries on.
            try
            {
                // The line sits Margin.Top pixels below the label's bottom edge: if label.Bottom
                // is 17 and Margin.Top is 3, it fills row y = 20 across the width.
                Rectangle rect = new Rectangle(0, label.Bottom + this.Margin.Top, this.Width, lineHeight);
                using (LinearGradientBrush brush = new LinearGradientBrush(rect,
                      startColor,
                      endColor,
                      mode))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads and writes go to the label, so the base Text is never used.
        /// </summary>
        public override string Text {
            get
            {
                return label.Text;
            }
            set
            {
                label.Text = value;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ProcessLink();
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color StartColor
        {
            get
            {
                return this.startColor;
            }
            set
            {
                this.startColor = value;
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color EndColor
        {
            get
            {
                return this.endColor;
            }
            set
            {
                this.endColor = value;
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public LinearGradientMode GradientMode
        {
            get
            {
                return this.mode;
            }
            set
            {
                this.mode = value;
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool IsHyperlink
        {
            get
            {
                return link;
            }
            set
            {
                link = value;
                // In the designer the cursor is left alone, though the flag itself is still
                // stored.
                if (base.DesignMode)
                    return;
                if (link)
                    this.Cursor = Cursors.Hand;
                else
                    this.Cursor = Cursors.Default;

            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string HyperlinkUrl
        {
            get
            {
                return linkUrl;
            }
            set
            {
                linkUrl = value;
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GroupHeaderControl
            // 
            this.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right))));
            this.Size = new System.Drawing.Size(261, 56);
            this.ResumeLayout(false);

        }
        
        private void ProcessLink()
        {
            if (link && !string.IsNullOrEmpty(linkUrl))
            {
                Utils.SafeOpenFile(this.linkUrl);
            }
        }
        
    }

}
