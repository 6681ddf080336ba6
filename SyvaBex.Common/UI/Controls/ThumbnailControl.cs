/*
 * A WinForms tile that shows a picture, a check box and a title, and is bound to a Thumbnail
 * object stored in Tag. It expects its parent's parent to be a ThumbnailViewControl, and every
 * call to that view goes through this two-level path. Clicks and focus mark the Thumbnail as
 * selected, and F2 or a click on the title opens an in-place TextBox; a committed edit updates the
 * title and calls FireTitleChanged. Mouse events on the picture are forwarded so a drag can start
 * there, and images are requested while painting and released once the tile leaves the view.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace SyvaBex.Common.UI.Controls
{
  internal class ThumbnailControl : UserControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.CheckBox checkBox1;
    private System.Windows.Forms.Label labelTitle;

    /// <summary>
    /// Where the mouse button went down; Point.Empty means no press is being tracked for a drag.
    /// </summary>
    Point lastPoint;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.checkBox1 = new System.Windows.Forms.CheckBox();
      this.labelTitle = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBox1
      // 
      this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.pictureBox1.Location = new System.Drawing.Point(4, 3);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(113, 110);
      this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      // 
      // checkBox1
      // 
      this.checkBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.checkBox1.Location = new System.Drawing.Point(4, 113);
      this.checkBox1.Name = "checkBox1";
      this.checkBox1.Size = new System.Drawing.Size(25, 18);
      this.checkBox1.TabIndex = 1;
      this.checkBox1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      this.checkBox1.UseVisualStyleBackColor = true;
      // 
      // labelTitle
      // 
      this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.labelTitle.AutoEllipsis = true;
      this.labelTitle.Location = new System.Drawing.Point(3, 134);
      this.labelTitle.Name = "labelTitle";
      this.labelTitle.Size = new System.Drawing.Size(114, 26);
      this.labelTitle.TabIndex = 2;
      this.labelTitle.Text = "label1";
      this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // ThumbnailControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.labelTitle);
      this.Controls.Add(this.checkBox1);
      this.Controls.Add(this.pictureBox1);
      this.Name = "ThumbnailControl";
      this.Size = new System.Drawing.Size(120, 160);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);

    }

    public ThumbnailControl()
    {
      InitializeComponent();
      this.BackColor = SystemColors.Control;
      // A click on the child PictureBox does not raise this control's Click, so it selects the
      // Thumbnail and takes focus itself.
      pictureBox1.Click += (c, d) =>
      {
        this.Thumbnail.Selected = true;
        this.Focus();
      };
      this.BorderStyle = BorderStyle.Fixed3D;
      this.TabStop = true;
      checkBox1.TabStop = false;
      labelTitle.Click += (c, d) => { BeginEdit(); };

      this.KeyDown += (sender, e) =>
      {
        if (e.KeyCode == Keys.F2)
        {
          e.SuppressKeyPress = true;
          BeginEdit();
        }
      };

      // Forwarding lets a drag start on the picture, which covers most of the tile.
      pictureBox1.MouseDown += (sender, e) =>
      {
        this.OnMouseDown(e);
      };
      pictureBox1.MouseMove += (sender, e) =>
      {
        this.OnMouseMove(e);
      };
      pictureBox1.MouseUp += (sender, e) =>
      {
        this.OnMouseUp(e);
      };
    }

    /// <summary>
    /// Does nothing unless the tile sits under a ThumbnailViewControl whose LabelEdit is on.
    /// Otherwise it hides the label and lays a TextBox over it with all of its text selected.
    /// </summary>
    void BeginEdit()
    {
      if (!IsInRightPlace)
      {
        return;
      }

      ThumbnailViewControl parent = this.Parent.Parent as ThumbnailViewControl;
      if (!parent.LabelEdit)
      {
        return;
      }

      labelTitle.Visible = false;
      TextBox textBox = new TextBox();
      textBox.Text = labelTitle.Text;
      textBox.Bounds = labelTitle.Bounds;
      textBox.HideSelection = false;
      textBox.BorderStyle = BorderStyle.FixedSingle;
      // Losing focus is the only path into EndEdit; Escape and Return both just move focus back to
      // the tile.
      textBox.LostFocus += (sender, e) =>
      {
        EndEdit(sender as TextBox);
      };

      textBox.KeyDown += (sender, e) =>
      {
        TextBox t = sender as TextBox;
        if (e.KeyCode == Keys.Escape)
        {
          e.SuppressKeyPress = true;
          // A non-null Tag marks the edit as cancelled, which EndEdit checks.
          t.Tag = true;
          this.Focus();
        }
        else if (e.KeyCode == Keys.Return)
        {
          e.SuppressKeyPress = true;
          this.Focus();
        }
      };

      this.Controls.Add(textBox);
      textBox.Select(0, textBox.Text.Length);
      textBox.Focus();
    }

    /// <summary>
    /// On commit it copies the text into the label and raises FireTitleChanged after the label is
    /// shown again. On cancel it only removes and disposes the TextBox; any exception is swallowed.
    /// </summary>
    void EndEdit(TextBox t)
    {
      try
      {
        bool isCanceled = t.Tag != null;
        if (!isCanceled)
        {
          labelTitle.Text = t.Text;
        }
        this.Controls.Remove(t);
        t.Dispose();
        labelTitle.Visible = true;

        if (!isCanceled)
        {
          Thumbnail.FireTitleChanged();
        }
      }
      catch
      {
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Selected
    {
      // The selection state is kept only as the back colour, so any other code that changes
      // BackColor also changes Selected.
      get { return this.BackColor == SystemColors.Highlight; }
      set { this.BackColor = value ? SystemColors.Highlight : SystemColors.Control; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Checked
    {
      get { return checkBox1.Checked; }
      set { checkBox1.Checked = value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image Image
    {
      get { return pictureBox1.Image; }
      set
      {
        // Setting the image from a worker thread is marshalled to the UI thread with Invoke.
        if (this.InvokeRequired)
          this.Invoke(new SetImageDelegate(SetImage), new object[] { value });
        else
          SetImage(value);
      }
    }

    delegate void SetImageDelegate(Image image);
    /// <summary>
    /// The tile takes ownership: the previous image is disposed before being replaced, so callers
    /// must not keep using an image once they have replaced it.
    /// </summary>
    private void SetImage(Image image)
    {
      try
      {
        if (pictureBox1.Image != null)
        {
          pictureBox1.Image.Dispose();
        }
      }
      catch { }
      finally
      {
        pictureBox1.Image = null;
      }
      pictureBox1.Image = image;
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Title
    {
      get { return labelTitle.Text; }
      set { labelTitle.Text = value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Thumbnail Thumbnail
    {
      get { return this.Tag as Thumbnail; }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      // Only left or right presses start tracking; other buttons never begin a drag.
      if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
      {
        lastPoint = e.Location;
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      if (lastPoint != Point.Empty)
      {
        int moveX = Math.Abs(e.X - lastPoint.X);
        int moveY = Math.Abs(e.Y - lastPoint.Y);
        Size size = SystemInformation.DragSize;
        // With a 4×4 drag size, a press at (10,10) followed by a move to (14,11) gives moveX 4,
        // enough to begin a drag; clearing lastPoint then fires the drag once per press.
        if (size.Width <= moveX || SystemInformation.DragSize.Height <= moveY)
        {
          if (IsInRightPlace)
          {
            ThumbnailViewControl parent = this.Parent.Parent as ThumbnailViewControl;
            parent.FireBeginDrag(this.PointToScreen(e.Location), e.Button);
            lastPoint = Point.Empty;
          }
        }
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      lastPoint = Point.Empty;
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      this.Thumbnail.Selected = true;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // Images load lazily: an empty tile asks the view for its image the first time it paints
      // while in view.
      if (Image == null && IsVisible)
      {
        (this.Parent.Parent as ThumbnailViewControl).FireThumbnailImage(this);
      }
    }

    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);
      this.Focus();
    }

    private bool IsInRightPlace
    {
      get
      {
        return this.Parent != null && this.Parent.Parent != null
          && this.Parent.Parent is ThumbnailViewControl;
      }
    }

    /// <summary>
    /// Visible when the tile's top-left, or its right edge at the bottom of the picture, lies
    /// inside the view's client rectangle. Any exception, for example from a missing parent, counts
    /// as not visible.
    /// </summary>
    public bool IsVisible
    {
      get
      {
        try
        {
          if (IsInRightPlace)
          {
            Rectangle cr = this.Parent.Parent.ClientRectangle;
            if (cr.Contains(this.Location))
              return true;
          }

          return this.Parent.Parent.ClientRectangle.Contains(new Point(this.Right, this.Top + pictureBox1.Height));
        }
        catch
        {
          return false;
        }
      }
    }
    protected override void OnLocationChanged(EventArgs e)
    {
      base.OnLocationChanged(e);
      // A tile scrolled out of view drops its image to save memory; OnPaint requests it again once
      // the tile is back in view.
      if (!IsVisible)
      {
        try
        {
          if (Image != null)
            Image.Dispose();
        }
        finally
        {
          Image = null;
        }
      }
    }
  }
}
