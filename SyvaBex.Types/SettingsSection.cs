/*
 * Adds helpers to a property dictionary for storing rectangles and Windows Forms window placement
 * as comma-separated text. A form is saved as its WindowState name, a bar, then left, top, width
 * and height, for example "Normal|10,20,800,600". The overloads without a name use the form's full
 * type name, with dots turned into underscores, as the key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyvaBex.Types
{
	public class SettingsSection : SimplePropertyDictionary
	{
		public SettingsSection()
		{

		}

		public Rectangle ReadRect(string name)
		{
			// A missing entry gives an empty rectangle. Text with fewer than four parts, or parts
			// that are not numbers, throws.
			string[] values = ReadString(name, "0,0,0,0").Split(',');

			return new Rectangle(
				int.Parse(values[0]),
				int.Parse(values[1]),
				int.Parse(values[2]),
				int.Parse(values[3])
				);
		}

		public void WriteRect(string name, Rectangle r)
		{
			WriteString(name, string.Format("{0},{1},{2},{3}", r.Left, r.Top, r.Width, r.Height));
		}

		public void SaveForm(string formName, Form frm)
		{
			string sState = frm.WindowState.ToString();
			string sLoc = string.Format("{0},{1},{2},{3}", frm.Location.X, frm.Location.Y, frm.Width, frm.Height);

			WriteString(formName, sState + "|" + sLoc);

		}

		public void RestoreForm(string formName, Form frm)
		{
			string nameValue = ReadString(formName, "");
			if (string.IsNullOrEmpty(nameValue)) return;

			int i = nameValue.IndexOf('|');
			string sState = nameValue.Substring(0, i);
			string sLoc = nameValue.Substring(i + 1);

			string[] values = sLoc.Split(',');

			FormWindowState state = (FormWindowState)Enum.Parse(typeof(FormWindowState), sState);
			Rectangle loc = new Rectangle(
					int.Parse(values[0]),
					int.Parse(values[1]),
					int.Parse(values[2]),
					int.Parse(values[3])
					);

			// Only a Normal state restores the bounds; a Maximized or Minimized state is applied
			// alone, and the saved bounds are not used.
			if (state == FormWindowState.Normal)
			{
				frm.StartPosition = FormStartPosition.Manual;
				frm.Location = loc.Location;
				frm.Size = loc.Size;
			}
			else
			{
				frm.WindowState = state;
			}
		}


		public void SaveForm(Form frm)
		{
			string fName = frm.GetType().FullName.Replace(".", "_");
			SaveForm(fName, frm);
		}

		public void RestoreForm(Form frm)
		{
			string fName = frm.GetType().FullName.Replace(".", "_");
			RestoreForm(fName, frm);
		}
	}
}
