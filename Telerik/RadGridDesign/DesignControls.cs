using System.Drawing;
using System.Windows.Forms;

namespace Telerik.RadGridDesign
{
	/// <summary>
	/// A heading over a group of fields: its text, and a line from the text to the right edge.
	/// </summary>
	internal class GroupLabel : Label
	{
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			TextRenderer.DrawText(g, Text, Font, new Point(0, 0), ForeColor);
			int textWidth = TextRenderer.MeasureText(g, Text, Font).Width;
			int y = Height / 2;
			g.DrawLine(SystemPens.ControlDark, textWidth + 2, y, Width, y);
			g.DrawLine(SystemPens.ControlLightLight, textWidth + 2, y + 1, Width, y + 1);
		}
	}

	/// <summary>
	/// A heading over a section of a page, drawn as GroupLabel.
	/// </summary>
	internal class SectionLabel : GroupLabel
	{
	}

	/// <summary>
	/// A combo box of standard values whose first item, NothingChosenText, stands for no value: its
	/// Text is then empty.
	/// </summary>
	internal class SelectionComboBox : ComboBox
	{
		private string nothingChosenText = string.Empty;

		public string NothingChosenText
		{
			get
			{
				return nothingChosenText;
			}
			set
			{
				nothingChosenText = value;
			}
		}

		public override string Text
		{
			get
			{
				if (SelectedIndex != -1 && nothingChosenText.Equals(SelectedItem))
				{
					return string.Empty;
				}
				return base.Text;
			}
		}

		// True when a standard value, not the nothing-chosen item or typed text, is selected.
		public bool IsValidStandardValue()
		{
			return SelectedIndex != -1 && !nothingChosenText.Equals(SelectedItem);
		}

		public void SetupDefaultValue()
		{
			Items.Add(nothingChosenText);
		}

		public void AddStandardValue(string value)
		{
			Items.Add(value);
		}
	}
}
