using System.Windows.Forms;

namespace Telerik.RadGridDesign
{
	internal sealed class NumericTextBox : TextBox
	{
		private bool allowDecimal;
		private bool allowNegative;

		public NumericTextBox()
		{
			allowNegative = true;
			allowDecimal = true;
		}

		protected override void WndProc(ref Message m)
		{
			// Only typed characters (WM_CHAR) are filtered here: digits and control characters
			// (backspace, Ctrl+C, Ctrl+V, ...) always pass, '.' and '-' only when allowed, and
			// anything else is dropped.
			if (m.Msg == 0x0102) 
			{
				char key = (char) (int) m.WParam;
				if (key < '0' || key > '9' )
				{
					if (key == '.' && allowDecimal)
					{
					}
					else if (key == '-' && allowNegative)
					{
					}
					else if (!char.IsControl(key))
					{
						return;
					}
				}
			}
			base.WndProc(ref m);
		}

		public bool AllowDecimal
		{
			get { return allowDecimal; }
			set { allowDecimal = value; }
		}
	
		public bool AllowNegative
		{
			get { return allowNegative; }
			set { allowNegative = value; }
		}
	}
}
