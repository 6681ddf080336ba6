using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;


namespace SyvaBex.Common.UI.Components {
	/// <summary>Manages a text box and a button plus the relationship with events click and CommonDialog</summary>
	public class FileFolderBrowser : Component {
		private TextBox textBox;
		private ComboBox comboBox;
		private Button button;
		private FileFolderBrowserType type = FileFolderBrowserType.Folder;
		private string filter = "";
		private string initialFolder = "";
		private string initialFileName = "";
		private bool checkFileExists = true;

		/// <summary>Constructs</summary>
		public FileFolderBrowser() {
		}

		private void OnButtonClick(object sender, EventArgs e) {
			string path = "";
			// OpenFile passes CheckFileExists, and SaveFile passes InitialFileName. Every other
			// type, including the default Folder, opens the folder picker.
			if (type == FileFolderBrowserType.OpenFile || type == FileFolderBrowserType.SaveFile) {
				if (type == FileFolderBrowserType.OpenFile) {
					path = Utils.SelectFileEx(this.filter, this.initialFolder, CheckFileExists);
				}
				else {
					path = Utils.SelectSaveFile(filter, this.initialFileName, this.initialFolder);
				}
			}
			else {
				string initialDir = this.initialFolder;
				// With no InitialFolder, the folder picker starts from the text box's text, or
				// else the combo box's.
				if(string.IsNullOrEmpty(initialDir)){
					if(textBox != null){
						initialDir = textBox.Text;
					}
					else if (comboBox != null) {
						initialDir = comboBox.Text;
					}
				}
				path = Utils.SelectFolder(initialDir);
			}
			// An empty result is treated as a cancel: nothing is changed and no event fires.
			if (!string.IsNullOrEmpty(path)) {
				if (textBox != null) {
					textBox.Text = path;
				}
				// Both controls are updated when both are set.
				if (comboBox != null) {
					comboBox.Text = path;
				}
				// FolderSelected also fires for file modes, and always before PathSelected.
				FireFolderSelected();
				FirePathSelected(path);
			}
		}

		/// <summary>Gets or sets the textbox associated to this factory</summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public TextBox TextBox {
			get {
				return textBox;
			}
			set {
				textBox = value;
			}
		}

		/// <summary>Gets or sets the combobox associated to this factory</summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ComboBox ComboBox {
			get {
				return comboBox;
			}
			set {
				comboBox = value;
			}
		}

		private void AddHandlers(){
			if (button == null) {
				return;
			}
			// No click handler in the designer, so clicking the button while designing opens no
			// dialog.
			if (this.DesignMode) {
				return;
			}
			button.Click += new EventHandler(OnButtonClick);
		}

		private void RemoveHandlers() {
			if (button == null) {
				return;
			}
			if (this.DesignMode) {
				return;
			}
			// Removing a delegate that was never added does nothing, so this is harmless for a new
			// or design-time button.
			button.Click -= new EventHandler(OnButtonClick);
		}

		/// <summary>Gets or sets the button associated to this factory</summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Button Button {
			get {
				return button;
			}
			set {
				// Unhooks the old button before the swap so it stops opening the dialog.
				this.RemoveHandlers();
				this.button = value;
				this.AddHandlers();
			}
		}

		/// <summary>Gets or sets the filter to use into the save file, and open file modes</summary>
		/// <remarks>Format it like in the openfiledialog (ex: 'Text|*.txt|Excel|*.xls')</remarks>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Filter {
			get {
				return filter;
			}
			set {
				filter = value;
			}
		}

		/// <summary>Gets or sets the path on which the dialog will be opened</summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string InitialFolder {
			get {
				return initialFolder;
			}
			set {
				initialFolder = value;
			}
		}


		/// <summary>BIsogna impostarla se il tipo resta su savefile</summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string InitialFileName {
			// Used only in SaveFile mode.
			get {
				return initialFileName;
			}
			set {
				initialFileName = value;
			}
		}


		/// <summary>Gets or sets the type of browsing that we need</summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public FileFolderBrowserType Type {
			get {
				return type;
			}
			set {
				type = value;
			}
		}

		/// <summary>Occurs whena folder has been choosen by the user</summary>
		public event EventHandler FolderSelected;

		/// <summary>Fires the FolderSelcted event</summary>
		/// <param name="e"></param>
		protected virtual void OnFolderSelected(EventArgs e) {
			try {
				// Handler exceptions are swallowed so a failing handler cannot disturb the click.
				if (FolderSelected != null) {
					FolderSelected(this, e);
				}
			}
			catch {
			}
		}


		/// <summary>Occurs whena file or folder has been choosen by the user</summary>
		public event EventHandler<FileFolderSelectedEventArgs> PathSelected;

		/// <summary>Fires the PathSelected event</summary>
		/// <param name="e"></param>
		protected virtual void OnPathSelected(FileFolderSelectedEventArgs e) {
			try {
				if (PathSelected != null) {
					PathSelected(this, e);
				}
			}
			catch {
			}
		}

		/// <summary>Fires the event FolderSelected on the component</summary>
		private void FireFolderSelected() {
			OnFolderSelected(new EventArgs());
		}

		/// <summary>Fires the event PathSelected on the component</summary>
		private void FirePathSelected(string path) {
			OnPathSelected(new FileFolderSelectedEventArgs(path));
		}

		/// <summary>Gets or sets the CheckFileExists property for the OpenFile or SaveFile modes</summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool CheckFileExists {
			get {
				return checkFileExists;
			}
			set {
				// Only the OpenFile branch of the click handler passes this on.
				checkFileExists = value;
			}
		}
	}

	/// <summary>Arguments for the folder selected event</summary>
	public class FileFolderSelectedEventArgs : EventArgs {

		private string fileFolder;

		///<summary>Construct an event argument specifying the path of the file or folder that has been selected by the user</summary>
		///<param name="fileFolder">Path to the file or folder choosen by the user</param>
		public FileFolderSelectedEventArgs(string fileFolder) {
			this.fileFolder = fileFolder;
		}


		///<summary>Gets the path of the file or folder that has been selected by the user</summary>
		public string FileFolderPath {
			get {
				return this.fileFolder;
			}
		}
	}
}
