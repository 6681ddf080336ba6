using System.ComponentModel;
using System.Windows.Forms;

namespace SyvaBex.Common.UI.Components {
    /// <summary>
    /// This class is used to help providing the Enter key presses transform in Tab key presses within a form
    /// This class should be attached in the form designer
    /// </summary>
    public partial class EnterTextBoxExtension : Component {
        /// <summary>
        /// Single text box wired directly, independent of ParentControl.
        /// </summary>
        private TextBox textBox;
        private Control parent;
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="container">where to add this control in the designer</param>
        public EnterTextBoxExtension(IContainer container) {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
        }
        /// <summary>
        /// default constructor
        /// </summary>
        public EnterTextBoxExtension() {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
        }
        /// <summary>
        /// The same handler set is attached and detached, so detaching a control that was never
        /// wired does no harm.
        /// </summary>
        void SetupKeyEvents(Control tx, bool setup) {
            if (tx == null)
                return;

            if (setup) {
                tx.PreviewKeyDown += tx_PreviewKeyDown;
                tx.KeyDown += tx_KeyDown;
                tx.KeyUp += tx_KeyUp;
                tx.KeyPress += tx_KeyPress;
            }
            else {
                tx.PreviewKeyDown -= tx_PreviewKeyDown;
                tx.KeyDown -= tx_KeyDown;
                tx.KeyUp -= tx_KeyUp;
                tx.KeyPress -= tx_KeyPress;
            }
        }
        /// <summary>
        /// this method aims to remove already-existing beeps
        /// </summary>
        void tx_KeyPress(object sender, KeyPressEventArgs e) {
            // Swallowing the carriage return stops the beep that single-line boxes make on Enter.
            if (e.KeyChar == '\r') {
                e.Handled = true;
            }
        }
        void tx_KeyUp(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                e.Handled = true;
            }
        }
        void tx_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Walks the whole control tree; exact type checks skip subclasses of TextBox, ComboBox and
        /// CheckBox.
        /// </summary>
        void SetupEvents(Control parentControl, bool setup) {
            try {
                if (parentControl == null || parentControl.Controls == null)
                    return;

                foreach (Control c in parentControl.Controls) {
                    if (c.GetType() == typeof(TextBox)
                        || c.GetType() == typeof(ComboBox)
                        || c.GetType() == typeof(CheckBox)
                        ) {
                        SetupKeyEvents(c, setup);
                    }
                    //recurse
                    try {
                        // Recursion covers controls nested in panels and group boxes.
                        SetupEvents(c, setup);
                    }
                    catch {
                        //say nothing
                    }
                }

            }
            catch {
                //ok,enough
            }
        }
        void tx_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            try {
                if (e.KeyCode == Keys.Return) {
                    // Marks Enter as not an input key, then moves the focus forward, wrapping
                    // inside the parent.
                    e.IsInputKey = false;
                    Control ctl = sender as Control;
                    Control par = ctl.Parent;
                    par.SelectNextControl(ctl, true, true, true, true);
                }
            }
            catch {
                //say nothing
            }
        }
        /// <summary>
        /// gets or sets the TextBox component
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public TextBox TextBox {
            get {
                return textBox;
            }
            set {
                //unassign events
                SetupKeyEvents(textBox, false);
                textBox = value;
                SetupKeyEvents(value, true);
            }
        }
        /// <summary>
        /// gets or sets the parent control
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Control ParentControl {
            get {
                return parent;
            }
            set {
                // Unwires the old tree first; controls added after assignment are not wired.
                SetupEvents(parent, false);
                parent = value;
                SetupEvents(parent,true);
            }
        }
    }
}
