/*
 * Lets the user pick a paper format and orientation, exposes the choice as SelectedPaper and
 * raises PaperChanged on user edits. The locked flag mutes the event handlers while the setter
 * changes the controls in code.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace SyvaBex.Common.UI.Controls {
	public partial class PaperSizeControl : BasicUserControl {
		public PaperSizeControl() {
			InitializeComponent();

			cmbPaper.Items.Clear();
			foreach( Paper p in Paper.GetFormats( false, 0, 0 ) ) {
				cmbPaper.Items.Add( p );
			}
			SelectedPaper = new Paper( PaperFormat.A4 );

			// Since locked is false here, syncing the radio buttons can run their handlers, which
			// raise PaperChanged a second time.
			cmbPaper.SelectedIndexChanged += delegate( object c, EventArgs d ) {
				if( locked )
					return;
				OnPaperChanged( new EventArgs() );
				rPortrait.Checked = SelectedPaper.Orientation == PaperOrientation.Portrait;
				rLandscape.Checked = !rPortrait.Checked;
			};
			rPortrait.CheckedChanged += delegate( object c, EventArgs d ) {
				// Reacts only to the button that became checked, so switching orientation raises
				// one event, not one per button.
				if( locked || !rPortrait.Checked )
					return;
				SelectedPaper.Orientation = rPortrait.Checked ? PaperOrientation.Portrait : PaperOrientation.Landscape;
				OnPaperChanged( new EventArgs() );
			};
			rLandscape.CheckedChanged += delegate( object c, EventArgs d ) {
				if( locked || !rLandscape.Checked )
					return;
				SelectedPaper.Orientation = rLandscape.Checked ? PaperOrientation.Landscape : PaperOrientation.Portrait;
				OnPaperChanged( new EventArgs() );
			};			
		}

		bool locked = false;

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Paper SelectedPaper {
			get {
				try {
					// Null when nothing is selected.
					return cmbPaper.SelectedItem as Paper;
				}
				catch {
					return new Paper( PaperFormat.A4 );
				}
			}
			set {
				// Suppresses the handlers, so setting the value in code raises no PaperChanged.
				locked = true;
				try {
					cmbPaper.SelectedItem = value;
					rPortrait.Checked = value.Orientation == PaperOrientation.Portrait;
					rLandscape.Checked = !rPortrait.Checked;
				}
				finally {
					locked = false;
				}
			}
		}

		public event EventHandler PaperChanged;
		protected virtual void OnPaperChanged( EventArgs e ) {
			try {
				if( PaperChanged != null ) {
					PaperChanged( this, e );
				}
			}
			catch {
			}
		}
	}
}
