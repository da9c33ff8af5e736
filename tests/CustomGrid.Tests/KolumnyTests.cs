/*
 * Checks two column helpers: the sum line that HeaderPodsuma adds to a header and HeaderBezPodsuma
 * removes, and which keys NumericTextBox lets through, plus how it reads its text as numbers.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CustomGrid.Tests
{
    public class KolumnyTests
    {
        [Fact]
        public void HeaderPodsuma_ReplacesTheSumLine_AndHeaderBezPodsumaTakesItAway()
        {
            string once = CustomGridColumnDO.HeaderPodsuma("Kwota", 12m);
            // A second call replaces the earlier sum instead of adding a second line.
            string twice = CustomGridColumnDO.HeaderPodsuma(once, 3m);

            Assert.Equal("Kwota" + CustomGridColumnDO.NAGLOWEK_LINIA_SUMY + "3", twice);
            Assert.Equal("Kwota", CustomGridColumnDO.HeaderBezPodsuma(twice));
            Assert.Equal("Kwota", CustomGridColumnDO.HeaderBezPodsuma("Kwota"));
        }

        class Pole : NumericTextBox
        {
            /// <summary>
            /// Runs the protected key handler and reports the key as accepted when it was not
            /// marked Handled.
            /// </summary>
            public bool Przyjmuje(char c)
            {
                var e = new KeyPressEventArgs(c);
                OnKeyPress(e);
                return !e.Handled;
            }
        }

        [Fact]
        public void NumericTextBox_LetsThroughOnlyNumberKeys()
        {
            // Invariant culture fixes the dot as the decimal separator for the -1.5 parse.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            var pole = new Pole();

            Assert.All("0123456789.,-\b", c => Assert.True(pole.Przyjmuje(c)));
            Assert.False(pole.Przyjmuje('a'));
            Assert.False(pole.Przyjmuje(' '));
            pole.AllowSpace = true;
            Assert.True(pole.Przyjmuje(' '));

            pole.Text = "12";
            Assert.Equal(12, pole.IntValue);
            pole.Text = "-1.5";
            Assert.Equal(-1.5m, pole.DecimalValue);
        }
    }
}
