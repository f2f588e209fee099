/*
 * Edits the table's cell padding, cell spacing, grid lines, border colour and border width.
 * LoadControl fills the fields from GridEditor.Settings, and SaveControl parses them back into the
 * same object; any field whose text does not parse keeps its old setting and is rewritten to show
 * it. AddField lays out each caption and field in a row and hooks the field's TextChanged to
 * option_Changed, so typing marks the settings dirty unless the page is being filled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using GridLines = System.Web.UI.WebControls.GridLines;
using Unit = System.Web.UI.WebControls.Unit;
using System.Windows.Forms;

namespace Telerik.RadGridDesign
{
	/// <summary>
	/// The Borders page: cell padding and spacing, grid lines, border colour and width of the table.
	/// </summary>
	[ToolboxItem(false)]
	internal class BordersEditorControl : GridSettingsPageBase
	{
		private NumericTextBox cellPaddingEdit;
		private NumericTextBox cellSpacingEdit;
		private ComboBox gridLinesCombo;
		private TextBox borderColorEdit;
		private TextBox borderWidthEdit;

		public BordersEditorControl()
		{
			InitializeComponent();
		}

		public override void LoadControl()
		{
			// GridEditor has to be assigned before this runs, since both load and save read the
			// settings through it.
			DesignOptions data = GridEditor.Settings;
			// -1, the default, leaves the cell padding or spacing unset; the box is then empty.
			cellPaddingEdit.Text = (data.CellPadding == -1) ? "" : data.CellPadding.ToString(CultureInfo.InvariantCulture);
			cellSpacingEdit.Text = (data.CellSpacing == -1) ? "" : data.CellSpacing.ToString(CultureInfo.InvariantCulture);
			// The combo items follow the order of GridLines.
			gridLinesCombo.SelectedIndex = (int)data.GridLines;
			borderColorEdit.Text = ColorTranslator.ToHtml(data.BorderColor);
			borderWidthEdit.Text = data.BorderWidth.ToString(CultureInfo.InvariantCulture);
		}

		public override void SaveControl()
		{
			DesignOptions data = GridEditor.Settings;
			data.CellPadding = ParseCellMargin(cellPaddingEdit, data.CellPadding);
			data.CellSpacing = ParseCellMargin(cellSpacingEdit, data.CellSpacing);
			// The index is cast back to GridLines, which mirrors LoadControl: for example, index 2
			// ("Vertical") gives GridLines.Vertical, whose value is 2.
			data.GridLines = (GridLines)gridLinesCombo.SelectedIndex;
			data.BorderColor = FormatEditorControl.ParseColor(borderColorEdit, data.BorderColor);
			try
			{
				// Unit.Parse reads text such as "2px" or a bare "2". A FormatException keeps the
				// previous width and puts its text back in the box.
				data.BorderWidth = Unit.Parse(borderWidthEdit.Text.Trim(), CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				borderWidthEdit.Text = data.BorderWidth.ToString(CultureInfo.InvariantCulture);
			}
		}

		// Empty text is -1 (unset); text that fails to parse leaves the setting and resets the box.
		private static int ParseCellMargin(TextBox edit, int current)
		{
			string value = edit.Text.Trim();
			if (value.Length == 0)
			{
				return -1;
			}
			try
			{
				// For example, " 4 " trims to "4" and gives 4. Text such as "99999999999"
				// overflows Int32, is caught like any other failure, and brings back the current
				// value.
				return Int32.Parse(value, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				edit.Text = current.ToString(CultureInfo.InvariantCulture);
				return current;
			}
		}

		private Control AddField(string caption, Control field, int y, int width)
		{
			Label label = new Label();
			label.Text = caption;
			label.Bounds = new Rectangle(12, y + 3, 110, 14);
			// The caption takes x 12 to 122 and the field starts at 124. The label sits 3 pixels
			// lower so its text lines up with the 20-pixel-high field.
			field.Bounds = new Rectangle(124, y, width, 20);
			// The grid-lines combo also gets SelectedIndexChanged in InitializeComponent, because
			// a drop-down list changes its selection without any typing.
			field.TextChanged += new EventHandler(option_Changed);
			Controls.Add(label);
			Controls.Add(field);
			return field;
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			SectionLabel marginsLabel = new SectionLabel();
			marginsLabel.Text = "Cell margins";
			marginsLabel.Bounds = new Rectangle(4, 4, 452, 16);
			SectionLabel bordersLabel = new SectionLabel();
			bordersLabel.Text = "Borders";
			bordersLabel.Bounds = new Rectangle(4, 84, 452, 16);
			Controls.Add(marginsLabel);
			Controls.Add(bordersLabel);
			cellPaddingEdit = new NumericTextBox();
			cellPaddingEdit.AllowDecimal = false;
			cellPaddingEdit.AllowNegative = false;
			cellSpacingEdit = new NumericTextBox();
			cellSpacingEdit.AllowDecimal = false;
			cellSpacingEdit.AllowNegative = false;
			gridLinesCombo = new ComboBox();
			gridLinesCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			gridLinesCombo.Items.AddRange(new object[] { "None", "Horizontal", "Vertical", "Both" });
			gridLinesCombo.SelectedIndexChanged += new EventHandler(option_Changed);
			borderColorEdit = new TextBox();
			borderWidthEdit = new TextBox();
			AddField("Cell &padding:", cellPaddingEdit, 24, 60);
			AddField("Cell &spacing:", cellSpacingEdit, 50, 60);
			AddField("&Grid lines:", gridLinesCombo, 104, 120);
			AddField("Border &color:", borderColorEdit, 130, 120);
			AddField("Border &width:", borderWidthEdit, 156, 60);
			cellPaddingEdit.Name = "cellPaddingEdit";
			cellSpacingEdit.Name = "cellSpacingEdit";
			gridLinesCombo.Name = "gridLinesCombo";
			borderColorEdit.Name = "borderColorEdit";
			borderWidthEdit.Name = "borderWidthEdit";
			Name = "BordersEditorControl";
			Size = new Size(464, 385);
			ResumeLayout(false);
		}
	}
}
