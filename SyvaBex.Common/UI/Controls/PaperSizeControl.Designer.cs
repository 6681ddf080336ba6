namespace SyvaBex.Common.UI.Controls {
	partial class PaperSizeControl {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing ) {
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.cmbPaper = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.rPortrait = new System.Windows.Forms.RadioButton();
			this.rLandscape = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// cmbPaper
			// 
			this.cmbPaper.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.cmbPaper.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPaper.FormattingEnabled = true;
			this.cmbPaper.Location = new System.Drawing.Point( 63, 3 );
			this.cmbPaper.Name = "cmbPaper";
			this.cmbPaper.Size = new System.Drawing.Size( 210, 21 );
			this.cmbPaper.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( -3, 6 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 60, 13 );
			this.label1.TabIndex = 1;
			this.label1.Text = "Paper size:";
			// 
			// rPortrait
			// 
			this.rPortrait.AutoSize = true;
			this.rPortrait.Checked = true;
			this.rPortrait.Location = new System.Drawing.Point( 63, 30 );
			this.rPortrait.Name = "rPortrait";
			this.rPortrait.Size = new System.Drawing.Size( 61, 17 );
			this.rPortrait.TabIndex = 2;
			this.rPortrait.TabStop = true;
			this.rPortrait.Text = "Portrait";
			this.rPortrait.UseVisualStyleBackColor = true;
			// 
			// rLandscape
			// 
			this.rLandscape.AutoSize = true;
			this.rLandscape.Location = new System.Drawing.Point( 63, 53 );
			this.rLandscape.Name = "rLandscape";
			this.rLandscape.Size = new System.Drawing.Size( 76, 17 );
			this.rLandscape.TabIndex = 3;
			this.rLandscape.Text = "Landscape";
			this.rLandscape.UseVisualStyleBackColor = true;
			// 
			// PaperSizeControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.Controls.Add( this.rLandscape );
			this.Controls.Add( this.rPortrait );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.cmbPaper );
			this.Name = "PaperSizeControl";
			this.Size = new System.Drawing.Size( 273, 74 );
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		private System.Windows.Forms.ComboBox cmbPaper;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rPortrait;
		private System.Windows.Forms.RadioButton rLandscape;
	}
}
