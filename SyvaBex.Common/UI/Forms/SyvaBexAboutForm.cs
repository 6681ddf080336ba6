using System.Drawing;
using System.Windows.Forms;

namespace SyvaBex.Common.UI.Forms
{
	/// <summary>
	/// Shows the product's image, name and version.
	/// </summary>
	public class SyvaBexAboutForm : Form
	{
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Label labelProduct;
		private System.Windows.Forms.Button btnOK;

		public SyvaBexAboutForm(string productName, Image image)
		{
			InitializeComponent();
			pictureBox.Image = image;
			// The label shows three lines: the product name, the running application's product
			// version and the fixed company name.
			labelProduct.Text = productName + "\r\n" + Application.ProductVersion + "\r\nSyvaBex Solutions";
			this.Text = productName;
		}

		private void InitializeComponent()
		{
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.labelProduct = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// pictureBox
			this.pictureBox.Location = new System.Drawing.Point(12, 12);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(64, 64);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox.TabStop = false;
			// labelProduct
			this.labelProduct.Location = new System.Drawing.Point(88, 12);
			this.labelProduct.Name = "labelProduct";
			this.labelProduct.Size = new System.Drawing.Size(220, 64);
			this.labelProduct.TabIndex = 0;
			// btnOK
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(233, 88);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// SyvaBexAboutForm
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(320, 123);
			this.Controls.Add(this.pictureBox);
			this.Controls.Add(this.labelProduct);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SyvaBexAboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
