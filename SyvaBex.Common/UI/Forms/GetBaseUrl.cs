using System.Windows.Forms;

namespace SyvaBex.Common.UI.Forms{
	public partial class GetBaseUrl:BasicDialogForm {
		public GetBaseUrl() {
			InitializeComponent();
		}

		public string GetResult() {
			return txtUrl.Text;
		}
	}
}
