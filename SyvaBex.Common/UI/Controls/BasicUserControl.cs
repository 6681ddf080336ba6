/*
 * Base user control whose designer part sets Tahoma font-based scaling.
 */
using System.Windows.Forms;

namespace SyvaBex.Common.UI.Controls {
	public partial class BasicUserControl : UserControl {
		public BasicUserControl() {
			InitializeComponent();
		}
	}
}
