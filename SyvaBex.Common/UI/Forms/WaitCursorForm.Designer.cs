namespace SyvaBex.Common.UI.Forms {
    partial class WaitCursorForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.statusText = new SyvaBex.Common.UI.Controls.GroupHeaderControl();
            this.progress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // statusText
            // 
            this.statusText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusText.BackColor = System.Drawing.Color.Transparent;
            this.statusText.EndColor = System.Drawing.SystemColors.InactiveCaption;
            this.statusText.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.statusText.HyperlinkUrl = "";
            this.statusText.IsHyperlink = false;
            this.statusText.Location = new System.Drawing.Point(12, 12);
            this.statusText.Name = "statusText";
            this.statusText.Size = new System.Drawing.Size(336, 25);
            this.statusText.StartColor = System.Drawing.SystemColors.ActiveCaption;
            this.statusText.TabIndex = 0;
            this.statusText.TabStop = false;
            this.statusText.Text = "<status text>";
            // 
            // progress
            // 
            this.progress.Location = new System.Drawing.Point(12, 43);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(336, 23);
            this.progress.TabIndex = 1;
            // 
            // WaitCursorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 89);
            this.ControlBox = false;
            this.Controls.Add(this.progress);
            this.Controls.Add(this.statusText);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitCursorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "<title>";
            this.ResumeLayout(false);

        }

        #endregion

        private SyvaBex.Common.UI.Controls.GroupHeaderControl statusText;
        private System.Windows.Forms.ProgressBar progress;
    }
}
