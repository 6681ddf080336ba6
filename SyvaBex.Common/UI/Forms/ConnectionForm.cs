/*
 * Dialog that edits SQL Server connection settings, starting from the builder's preset values, and
 * on OK tests the connection before accepting it. GetConnection hands out the resulting
 * DbConnectionManager only after an OK result.
 */
using System;
using System.Windows.Forms;
using SyvaBex.Common.DataAccess;
using System.Data.SqlClient;
namespace SyvaBex.Common.UI.Forms {
public partial class ConnectionForm : BasicDialogForm {
		DbConnectionManager dbConnectionManager = null;
		SqlConnectionStringBuilder connectionStringBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder( @"Data Source=.\SQLEXPRESS;Initial Catalog=ERP;Integrated Security=True;" );
		public ConnectionForm() {
			InitializeComponent();

			connectionStringBuilder.PersistSecurityInfo = true;
			txtDatabase.Text = connectionStringBuilder.InitialCatalog;
			txtServer.Text = connectionStringBuilder.DataSource;
			chkIntegratedSecurity.Checked = connectionStringBuilder.IntegratedSecurity;
			txtUser.Text = connectionStringBuilder.UserID;
			txtPassword.Text = connectionStringBuilder.Password;

			// User name and password are disabled whenever integrated security is checked.
			EnableSec( !chkIntegratedSecurity.Checked );
			chkIntegratedSecurity.CheckedChanged += delegate( object c, EventArgs d ) {
				EnableSec( !chkIntegratedSecurity.Checked );
			};
		}

		private void EnableSec( bool enable ) {
			labelUser.Enabled = enable;
			labelPassword.Enabled = enable;
			txtUser.Enabled = enable;
			txtPassword.Enabled = enable;
		}

		protected override void OnOK() {
			try {
				connectionStringBuilder.DataSource = txtServer.Text;
				connectionStringBuilder.InitialCatalog = txtDatabase.Text;
				connectionStringBuilder.IntegratedSecurity = chkIntegratedSecurity.Checked;
				connectionStringBuilder.UserID = txtUser.Text;
				connectionStringBuilder.Password = txtPassword.Text;
				connectionStringBuilder.PersistSecurityInfo = true;

				// This first manager only opens and closes one connection as a test; if that
				// throws, the catch clears the manager and base.OnOK is skipped.
				dbConnectionManager = new DbConnectionManager( DbConnectionType.SQLServer, connectionStringBuilder.ConnectionString, false );
				using( System.Data.Common.DbConnection c = dbConnectionManager.GetConnection( true ) ) {
					c.Close();
				}
				// Only after a successful test is a manager kept, built with its constructor
				// defaults.
				dbConnectionManager = new DbConnectionManager( DbConnectionType.SQLServer, connectionStringBuilder.ConnectionString );

				base.OnOK();
			}
			catch( Exception ex ) {
				dbConnectionManager = null;
				MessageBox.Show( ex.Message, "Database Connection", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		public DbConnectionManager GetConnection() {
			// Null unless the dialog ended with OK.
			if( DialogResult != System.Windows.Forms.DialogResult.OK ) {
				return null;
			}
			return dbConnectionManager;
		}
	}
}
