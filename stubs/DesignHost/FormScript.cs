// Stands in for the user at Visual Studio: once the editor's form is shown, the steps are done on it
// in order. "name=value" sets the control of that name (or, when none has it, the first control of
// that type): a check box to true or false, a list, combo box or list view to the item of that text
// (a list view item is then clicked), anything else to that text. "name" clicks that button, and
// "Escape" closes the form as the Escape key does.
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace DesignHost
{
	internal class FormScript
	{
		private string[] steps;
		private Timer timer = new Timer();
		private ArrayList forms = new ArrayList();

		public FormScript(string[] steps)
		{
			this.steps = steps;
			timer.Interval = 100;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Start();
		}

		// The titles (or, untitled, the names) of the forms the steps were done on.
		public ArrayList Forms
		{
			get
			{
				return forms;
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.Visible)
				{
					timer.Stop();
					forms.Add(form.Text.Length > 0 ? form.Text : form.Name);
					foreach (string step in steps)
					{
						Do(form, step);
					}
					return;
				}
			}
		}

		private static void Do(Form form, string step)
		{
			int equals = step.IndexOf('=');
			if (step == "Escape")
			{
				form.Close();
				return;
			}
			Control control = Find(form, (equals < 0) ? step : step.Substring(0, equals));
			if (control == null)
			{
				throw new ArgumentException("No control " + step + " on " + form.Name);
			}
			string value = step.Substring(equals + 1);
			if (equals < 0)
			{
				((Button)control).PerformClick();
			}
			else if (control is CheckBox)
			{
				((CheckBox)control).Checked = bool.Parse(value);
			}
			else if (control is ListBox)
			{
				((ListBox)control).SelectedIndex = ((ListBox)control).FindStringExact(value);
			}
			else if (control is ComboBox && ((ComboBox)control).FindStringExact(value) != -1)
			{
				((ComboBox)control).SelectedIndex = ((ComboBox)control).FindStringExact(value);
			}
			else if (control is ListView)
			{
				foreach (ListViewItem item in ((ListView)control).Items)
				{
					item.Selected = (item.Text == value);
				}
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
			}
			else
			{
				control.Text = value;
			}
		}

		private static Control Find(Control parent, string name)
		{
			Control[] named = parent.Controls.Find(name, true);
			if (named.Length > 0)
			{
				return named[0];
			}
			foreach (Control child in parent.Controls)
			{
				Control found = (child.GetType().Name == name) ? child : Find(child, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
