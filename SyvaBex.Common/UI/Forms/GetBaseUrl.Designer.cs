namespace SyvaBex.Common.UI.Forms {
	partial class GetBaseUrl {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing ) {
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.txtUrl = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point( 177, 47 );
			this.btnOK.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point( 258, 47 );
			this.btnCancel.TabIndex = 2;
			// 
			// txtUrl
			// 
			this.txtUrl.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.txtUrl.Location = new System.Drawing.Point( 13, 13 );
			this.txtUrl.Name = "txtUrl";
			this.txtUrl.Size = new System.Drawing.Size( 320, 21 );
			this.txtUrl.TabIndex = 0;
			this.txtUrl.Text = "http://";
			// 
			// GetBaseUrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.ClientSize = new System.Drawing.Size( 345, 82 );
			this.Controls.Add( this.txtUrl );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "GetBaseUrl";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Url";
			this.Controls.SetChildIndex( this.btnOK, 0 );
			this.Controls.SetChildIndex( this.btnCancel, 0 );
			this.Controls.SetChildIndex( this.txtUrl, 0 );
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		private System.Windows.Forms.TextBox txtUrl;
	}
}
