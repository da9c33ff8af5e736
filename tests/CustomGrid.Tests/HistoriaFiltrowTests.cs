/*
 * Checks HistoriaFiltrow against a form whose panel holds a text box, a check box, a number box
 * and a date picker. A DataTable is the store: each saved set is a group of rows sharing one guid,
 * with one row per control name and value text. xUnit builds a new instance for each test, so
 * every test starts with fresh controls and an empty table.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CustomGrid.Tests
{
    public class HistoriaFiltrowTests
    {
        readonly Form okno = new Form();
        readonly TextBox tekst = new TextBox { Name = "tekst", Text = "domyślny" };
        readonly CheckBox znacznik = new CheckBox { Name = "znacznik" };
        readonly NumericUpDown liczba = new NumericUpDown { Name = "liczba", DecimalPlaces = 1, Maximum = 100 };
        readonly DateTimePicker data = new DateTimePicker { Name = "data", Value = new DateTime(2026, 1, 1) };
        readonly DataTable tabela = new DataTable();

        public HistoriaFiltrowTests()
        {
            var panel = new Panel();
            panel.Controls.AddRange(new Control[] { tekst, znacznik, liczba, data });
            okno.Controls.Add(panel);
            foreach (string kolumna in new[] { "guid", "kontrolka", "wartosc" }) tabela.Columns.Add(kolumna);
        }

        /// <summary>
        /// With ustaw true the first saved set is restored at once; the values the controls hold at
        /// construction serve as their defaults.
        /// </summary>
        HistoriaFiltrow Historia(bool ustaw = false) => new HistoriaFiltrow(okno, okno.Controls[0], tabela, ustaw);

        [Fact]
        public void SavedSets_AreRestoredInTurn_AndMissingOrBadValuesGoBackToTheDefault()
        {
            tabela.Rows.Add("A", "tekst", "pierwszy");
            tabela.Rows.Add("A", "znacznik", "1");
            tabela.Rows.Add("A", "liczba", "12.5");
            tabela.Rows.Add("A", "data", "2026.12.14 10:20:30");
            tabela.Rows.Add("B", "tekst", "drugi");
            // Set B has no check box or date row and a number that does not parse.
            tabela.Rows.Add("B", "liczba", "nie liczba");

            var historia = Historia(ustaw: true);
            Assert.Equal(new object[] { "pierwszy", true, 12.5m, new DateTime(2026, 12, 14, 10, 20, 30) }, new object[] { tekst.Text, znacznik.Checked, liczba.Value, data.Value });
            Assert.False(historia.CzyZmiana);

            historia.Nastepny();
            // Missing or unreadable values fall back to what the controls held when the history
            // was built.
            Assert.Equal(new object[] { "drugi", false, 0m, new DateTime(2026, 1, 1) }, new object[] { tekst.Text, znacznik.Checked, liczba.Value, data.Value });

            // A second Nastepny goes round to set A again.
            historia.Nastepny();
            Assert.Equal("pierwszy", tekst.Text);
            tekst.Text = "zmieniony";
            Assert.True(historia.CzyZmiana);
        }

        [Fact]
        public void ZapiszWHistorii_AddsASetAsText_OnlyWhenSomethingChanged()
        {
            var historia = Historia();
            historia.ZapiszWHistorii();
            Assert.Equal(0, tabela.Rows.Count);

            znacznik.Checked = true;
            liczba.Value = 12.5m;
            data.Value = new DateTime(2026, 12, 14, 10, 20, 30);
            // All four controls are written, the unchanged text box included. The second call adds
            // nothing because nothing changed since the first.
            historia.ZapiszWHistorii();
            historia.ZapiszWHistorii();

            Assert.Equal(new[] { "tekst=domyślny", "znacznik=1", "liczba=12.5", "data=2026.12.14 10:20:30" },
                tabela.AsEnumerable().Select(r => r["kontrolka"] + "=" + r["wartosc"]));
            Assert.Single(tabela.AsEnumerable().Select(r => r["guid"]).Distinct());
            znacznik.Checked = false;
            historia.Nastepny();
            Assert.True(znacznik.Checked);
        }
    }
}
