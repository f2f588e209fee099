/*
 * Edits fore colour, back colour, font name, size, bold, italic and underline for eight styles of
 * the table. LoadControl copies each style from GridEditor.Settings into a private array and
 * selects the first one. Each later selection stores the boxes into the copy shown so far and then
 * shows the chosen copy, so edits survive switching between styles. SaveControl stores the shown
 * copy and writes back only the values that differ. ParseColor is static and internal because
 * BordersEditorControl uses it too.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using FontUnit = System.Web.UI.WebControls.FontUnit;
using Style = System.Web.UI.WebControls.Style;
using System.Windows.Forms;

namespace Telerik.RadGridDesign
{
	/// <summary>
	/// The Format page: colours and font of each style of the table. The styles are edited on copies
	/// and written back on save.
	/// </summary>
	[ToolboxItem(false)]
	internal class FormatEditorControl : GridSettingsPageBase
	{
		/// <summary>
		/// Working copies, indexed like stylesList; current is the index of the copy the boxes
		/// show, or -1 when none is shown.
		/// </summary>
		private Style[] styles;
		private int current = -1;

		private SectionLabel objectsLabel;
		private ListBox stylesList;
		private SectionLabel appearanceLabel;
		private TextBox foreColorEdit;
		private TextBox backColorEdit;
		private TextBox fontNameEdit;
		private TextBox fontSizeEdit;
		private CheckBox boldCheck;
		private CheckBox italicCheck;
		private CheckBox underlineCheck;

		public FormatEditorControl()
		{
			InitializeComponent();
		}

		// In the order of the names in stylesList.
		private Style[] GetStyles()
		{
			DesignOptions data = GridEditor.Settings;
			return new Style[] { data.ControlStyle, data.HeaderStyle, data.FooterStyle, data.ItemStyle, data.AlternatingItemStyle, data.SelectedItemStyle, data.EditItemStyle, data.GroupHeaderItemStyle };
		}

		public override void LoadControl()
		{
			Style[] settings = GetStyles();
			styles = new Style[settings.Length];
			for (int i = 0; i < settings.Length; i++)
			{
				styles[i] = new Style();
				styles[i].CopyFrom(settings[i]);
			}
			// Clearing current first stops the change handler from storing stale boxes into a
			// fresh copy. Selecting -1 and then 0 fires SelectedIndexChanged even when item 0 was
			// already selected, so the boxes always refresh.
			current = -1;
			stylesList.SelectedIndex = -1;
			stylesList.SelectedIndex = 0;
		}

		// Only what this page edits, and only where it differs, is written: other settings of the
		// styles (a border another page set) stay as they are.
		public override void SaveControl()
		{
			// Needs LoadControl to have run so that current indexes styles. The shown style is
			// stored first, because its edits reach the copy only on a switch or here.
			StoreStyle(styles[current]);
			Style[] settings = GetStyles();
			for (int i = 0; i < settings.Length; i++)
			{
				Style edited = styles[i];
				Style style = settings[i];
				if (edited.ForeColor != style.ForeColor)
				{
					style.ForeColor = edited.ForeColor;
				}
				if (edited.BackColor != style.BackColor)
				{
					style.BackColor = edited.BackColor;
				}
				if (edited.Font.Name != style.Font.Name)
				{
					style.Font.Name = edited.Font.Name;
				}
				if (edited.Font.Size != style.Font.Size)
				{
					style.Font.Size = edited.Font.Size;
				}
				if (edited.Font.Bold != style.Font.Bold)
				{
					style.Font.Bold = edited.Font.Bold;
				}
				if (edited.Font.Italic != style.Font.Italic)
				{
					style.Font.Italic = edited.Font.Italic;
				}
				if (edited.Font.Underline != style.Font.Underline)
				{
					style.Font.Underline = edited.Font.Underline;
				}
			}
		}

		private void ShowStyle(Style style)
		{
			foreColorEdit.Text = ColorTranslator.ToHtml(style.ForeColor);
			backColorEdit.Text = ColorTranslator.ToHtml(style.BackColor);
			fontNameEdit.Text = style.Font.Name;
			fontSizeEdit.Text = style.Font.Size.ToString(CultureInfo.InvariantCulture);
			boldCheck.Checked = style.Font.Bold;
			italicCheck.Checked = style.Font.Italic;
			underlineCheck.Checked = style.Font.Underline;
		}

		private void StoreStyle(Style style)
		{
			style.ForeColor = ParseColor(foreColorEdit, style.ForeColor);
			style.BackColor = ParseColor(backColorEdit, style.BackColor);
			// The name is taken as typed after trimming, so an empty box gives an empty font name.
			style.Font.Name = fontNameEdit.Text.Trim();
			try
			{
				// FontUnit.Parse accepts text such as "12pt" or "Large". A FormatException keeps
				// the old size and rewrites the box.
				style.Font.Size = FontUnit.Parse(fontSizeEdit.Text.Trim(), CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				fontSizeEdit.Text = style.Font.Size.ToString(CultureInfo.InvariantCulture);
			}
			style.Font.Bold = boldCheck.Checked;
			style.Font.Italic = italicCheck.Checked;
			style.Font.Underline = underlineCheck.Checked;
		}

		// A colour name or #RRGGBB; empty text is no colour. Text that is neither leaves the colour as
		// it was and resets the box from it.
		internal static Color ParseColor(TextBox edit, Color current)
		{
			try
			{
				return ColorTranslator.FromHtml(edit.Text.Trim());
			}
			catch (Exception)
			{
				edit.Text = ColorTranslator.ToHtml(current);
				return current;
			}
		}

		private void stylesList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The boxes are stored before current moves on, because afterwards current indexes the
			// newly selected copy.
			if (current != -1)
			{
				StoreStyle(styles[current]);
			}
			current = stylesList.SelectedIndex;
			if (current != -1)
			{
				// Between BeginUpdate and EndUpdate, IsPopulating is true, so the TextChanged and
				// CheckedChanged events that ShowStyle raises do not mark the settings dirty.
				GridEditor.BeginUpdate();
				ShowStyle(styles[current]);
				GridEditor.EndUpdate();
			}
		}

		private TextBox AddTextBox(string caption, int x, int y, int width)
		{
			Label label = new Label();
			label.Text = caption;
			label.Bounds = new Rectangle(x, y, width, 14);
			TextBox edit = new TextBox();
			// The caption sits above its box, and the box starts 16 pixels lower.
			edit.Bounds = new Rectangle(x, y + 16, width, 20);
			edit.TextChanged += new EventHandler(option_Changed);
			Controls.Add(label);
			Controls.Add(edit);
			return edit;
		}

		private CheckBox AddCheckBox(string caption, int x, int y)
		{
			CheckBox check = new CheckBox();
			check.Text = caption;
			check.FlatStyle = FlatStyle.System;
			check.Bounds = new Rectangle(x, y, 100, 18);
			check.CheckedChanged += new EventHandler(option_Changed);
			Controls.Add(check);
			return check;
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			objectsLabel = new SectionLabel();
			objectsLabel.Text = "Objects";
			objectsLabel.Bounds = new Rectangle(4, 4, 160, 16);
			stylesList = new ListBox();
			stylesList.Name = "stylesList";
			stylesList.Items.AddRange(new object[] { "Table", "Header", "Footer", "Items", "Alternating items", "Selected items", "Edit mode items", "Group header items" });
			stylesList.Bounds = new Rectangle(8, 24, 156, 200);
			stylesList.SelectedIndexChanged += new EventHandler(stylesList_SelectedIndexChanged);
			appearanceLabel = new SectionLabel();
			appearanceLabel.Text = "Appearance";
			appearanceLabel.Bounds = new Rectangle(176, 4, 280, 16);
			Controls.Add(objectsLabel);
			Controls.Add(stylesList);
			Controls.Add(appearanceLabel);
			foreColorEdit = AddTextBox("&Fore color:", 184, 24, 120);
			backColorEdit = AddTextBox("&Back color:", 184, 64, 120);
			fontNameEdit = AddTextBox("Font &name:", 184, 104, 200);
			fontSizeEdit = AddTextBox("Font &size:", 184, 144, 80);
			boldCheck = AddCheckBox("B&old", 184, 188);
			italicCheck = AddCheckBox("&Italic", 184, 208);
			underlineCheck = AddCheckBox("&Underline", 184, 228);
			foreColorEdit.Name = "foreColorEdit";
			backColorEdit.Name = "backColorEdit";
			fontNameEdit.Name = "fontNameEdit";
			fontSizeEdit.Name = "fontSizeEdit";
			boldCheck.Name = "boldCheck";
			italicCheck.Name = "italicCheck";
			underlineCheck.Name = "underlineCheck";
			Name = "FormatEditorControl";
			Size = new Size(464, 385);
			ResumeLayout(false);
		}
	}
}
