namespace SyvaBex.Common.UI.Forms {
	partial class ConnectionForm {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing ) {
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.labelServer = new System.Windows.Forms.Label();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.labelDatabase = new System.Windows.Forms.Label();
			this.txtDatabase = new System.Windows.Forms.TextBox();
			this.chkIntegratedSecurity = new System.Windows.Forms.CheckBox();
			this.labelUser = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point( 184, 148 );
			this.btnOK.TabIndex = 9;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point( 265, 148 );
			this.btnCancel.TabIndex = 10;
			// 
			// labelServer
			// 
			this.labelServer.AutoSize = true;
			this.labelServer.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.labelServer.Location = new System.Drawing.Point( 12, 15 );
			this.labelServer.Name = "labelServer";
			this.labelServer.Size = new System.Drawing.Size( 43, 13 );
			this.labelServer.TabIndex = 0;
			this.labelServer.Text = "Server:";
			// 
			// txtServer
			// 
			this.txtServer.Location = new System.Drawing.Point( 80, 12 );
			this.txtServer.Name = "txtServer";
			this.txtServer.Size = new System.Drawing.Size( 260, 21 );
			this.txtServer.TabIndex = 1;
			// 
			// labelDatabase
			// 
			this.labelDatabase.AutoSize = true;
			this.labelDatabase.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.labelDatabase.Location = new System.Drawing.Point( 12, 42 );
			this.labelDatabase.Name = "labelDatabase";
			this.labelDatabase.Size = new System.Drawing.Size( 57, 13 );
			this.labelDatabase.TabIndex = 2;
			this.labelDatabase.Text = "Database:";
			// 
			// txtDatabase
			// 
			this.txtDatabase.Location = new System.Drawing.Point( 80, 39 );
			this.txtDatabase.Name = "txtDatabase";
			this.txtDatabase.Size = new System.Drawing.Size( 260, 21 );
			this.txtDatabase.TabIndex = 3;
			// 
			// chkIntegratedSecurity
			// 
			this.chkIntegratedSecurity.AutoSize = true;
			this.chkIntegratedSecurity.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.chkIntegratedSecurity.Location = new System.Drawing.Point( 80, 67 );
			this.chkIntegratedSecurity.Name = "chkIntegratedSecurity";
			this.chkIntegratedSecurity.Size = new System.Drawing.Size( 119, 17 );
			this.chkIntegratedSecurity.TabIndex = 4;
			this.chkIntegratedSecurity.Text = "Integrated security";
			this.chkIntegratedSecurity.UseVisualStyleBackColor = true;
			// 
			// labelUser
			// 
			this.labelUser.AutoSize = true;
			this.labelUser.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.labelUser.Location = new System.Drawing.Point( 12, 93 );
			this.labelUser.Name = "labelUser";
			this.labelUser.Size = new System.Drawing.Size( 62, 13 );
			this.labelUser.TabIndex = 5;
			this.labelUser.Text = "User name:";
			// 
			// txtUser
			// 
			this.txtUser.Location = new System.Drawing.Point( 80, 90 );
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size( 260, 21 );
			this.txtUser.TabIndex = 6;
			// 
			// labelPassword
			// 
			this.labelPassword.AutoSize = true;
			this.labelPassword.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.labelPassword.Location = new System.Drawing.Point( 12, 120 );
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size( 57, 13 );
			this.labelPassword.TabIndex = 7;
			this.labelPassword.Text = "Password:";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point( 80, 117 );
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size( 260, 21 );
			this.txtPassword.TabIndex = 8;
			this.txtPassword.UseSystemPasswordChar = true;
			// 
			// ConnectionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.ClientSize = new System.Drawing.Size( 352, 183 );
			this.Controls.Add( this.labelPassword );
			this.Controls.Add( this.txtPassword );
			this.Controls.Add( this.labelUser );
			this.Controls.Add( this.txtUser );
			this.Controls.Add( this.chkIntegratedSecurity );
			this.Controls.Add( this.labelDatabase );
			this.Controls.Add( this.txtDatabase );
			this.Controls.Add( this.labelServer );
			this.Controls.Add( this.txtServer );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ConnectionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Database Connection Parameters";
			this.Controls.SetChildIndex( this.txtServer, 0 );
			this.Controls.SetChildIndex( this.labelServer, 0 );
			this.Controls.SetChildIndex( this.txtDatabase, 0 );
			this.Controls.SetChildIndex( this.labelDatabase, 0 );
			this.Controls.SetChildIndex( this.chkIntegratedSecurity, 0 );
			this.Controls.SetChildIndex( this.txtUser, 0 );
			this.Controls.SetChildIndex( this.labelUser, 0 );
			this.Controls.SetChildIndex( this.txtPassword, 0 );
			this.Controls.SetChildIndex( this.btnOK, 0 );
			this.Controls.SetChildIndex( this.btnCancel, 0 );
			this.Controls.SetChildIndex( this.labelPassword, 0 );
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label labelUser;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.CheckBox chkIntegratedSecurity;
		private System.Windows.Forms.Label labelDatabase;
		private System.Windows.Forms.TextBox txtDatabase;
		private System.Windows.Forms.Label labelServer;
		private System.Windows.Forms.TextBox txtServer;
	}
}
