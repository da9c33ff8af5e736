using System;
using System.Windows.Forms;
using System.Globalization;

namespace CustomGrid
{
	/// <summary>
	/// Filters keystrokes only. Pasted text is not checked, so IntValue and DecimalValue can still
	/// throw on the text.
	/// </summary>
	public class NumericTextBox : TextBox
	{
		private bool allowSpace = false;

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			// Get the NumberFormatInfo of the local system
			NumberFormatInfo numberFormatInfo = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;

			string decimalPointToken = numberFormatInfo.NumberDecimalSeparator;

			string groupSeparatorToken = numberFormatInfo.NumberGroupSeparator;

			string negativeToken = numberFormatInfo.NegativeSign;

			string keyChar = e.KeyChar.ToString();

			if (Char.IsDigit(e.KeyChar))
			{
				// Digits are OK
			}
			else if (keyChar.Equals(decimalPointToken) || keyChar.Equals(groupSeparatorToken) || keyChar.Equals(negativeToken))
			{
			}
			else
			{
				if (e.KeyChar == '\b' || e.KeyChar == (char)3 || e.KeyChar == (char)22 || e.KeyChar == (char)24)
				{
					// Backspace key is OK, and so are Ctrl+C, Ctrl+V and Ctrl+X
				}
				else if ((allowSpace) && (e.KeyChar == ' '))
				{
					// Space key is OK
				}
				else
				{
					// Swallow this invalid key
					e.Handled = true;
				}
			}
		}

        public int IntValue
        {
            // int.Parse uses the current culture and throws on empty text or text that is not a
            // number. Group separators are rejected here, so "1 000" fails.
            get { return int.Parse(this.Text); }
        }

        public decimal DecimalValue
        {
            get { return decimal.Parse(this.Text); }
        }

		public bool AllowSpace
		{
			set { this.allowSpace = value; }
			get { return this.allowSpace; }
		}
	}
}
