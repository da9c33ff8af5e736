/*
 * Drives a Filtr hosted on a shown form through its public calls and, by reflection, through the
 * grid's protected click handlers and the Enter key. It then checks the condition text, the SQL
 * built from it, the JSON copy, and the recent-filters file and its menu. Each test builds its own
 * form with Pokaz from the same four columns, so every test shares one grid layout: column 1 holds
 * the column choice, column 2 the value and column 3 the delete action. Condition text is a run of
 * [Header]value items joined by [i], [lub] or [bez].
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace CustomGrid.Tests
{
    public class FiltrTests
    {
        /// <summary>
        /// Host form for the filter under test. The recent-filters file keys each entry by this
        /// form's type name followed by the Filtr's Name, which is why the file tests expect
        /// OknoFiltrafiltrTestu.
        /// </summary>
        class OknoFiltra : Form
        {
            public readonly Filtr Filtr = new Filtr { Name = "filtrTestu" };
            public OknoFiltra() => Controls.Add(Filtr);
        }

        /// <summary>
        /// Column set shared by every test. Nazwa is always visible, so a fresh non-static filter
        /// starts with one Nazwa row. Miasto offers a picker whose entries show Nazwa and yield
        /// Kod. Data, built with the third argument true, is the column the WybierzFiltr test
        /// double-clicks. A combo index in the column-choice cell counts in this order, so index 1
        /// is Kwota and index 3 is Data.
        /// </summary>
        static Kolumna[] Kolumny() => new[]
        {
            new Kolumna("Nazwa", "d.nazwa") { CzyZawszeWidoczny = true },
            new Kolumna("Kwota", "d.kwota"),
            new Kolumna("Miasto", "k.miasto")
            {
                CzyWarunekProsty = true, CzyPodpowiedz = true, PodpowiedzValueMember = "Kod", PodpowiedzDisplayMember = "Nazwa",
                PodpowiedzLista = new[] { new { Kod = "KR", Nazwa = "Kraków" }, new { Kod = "GD", Nazwa = "Gdańsk" } },
            },
            new Kolumna("Data", "d.data", true),
        };

        /// <summary>
        /// Builds and shows a new form on each call. Nrprac and CzyStatyczny are set before
        /// AddColumns, the call that creates the starting rows, and DoEvents lets the shown form
        /// handle its pending messages before the test touches the grid.
        /// </summary>
        static Filtr Pokaz(bool statyczny = false, string nrprac = "")
        {
            var okno = new OknoFiltra();
            okno.Filtr.Nrprac = nrprac;
            okno.Filtr.CzyStatyczny = statyczny;
            okno.Filtr.AddColumns(Kolumny());
            okno.Show();
            Application.DoEvents();
            return okno.Filtr;
        }

        /// <summary>
        /// Presses Enter without a keyboard. ProcessCmdKey is protected and takes the Message by
        /// reference, so it is found by reflection with an explicit by-ref parameter list and
        /// called with an empty Message and Keys.Return.
        /// </summary>
        static void Enter(Filtr f) => typeof(Filtr).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic, null,
            new[] { typeof(Message).MakeByRefType(), typeof(Keys) }, null).Invoke(f, new object[] { new Message(), Keys.Return });

        /// <summary>
        /// Raises a grid cell event the way a mouse would: the cell is made current first, then the
        /// grid's protected handler named by zdarzenie (OnCellClick or OnCellDoubleClick) is
        /// invoked with that cell's coordinates.
        /// </summary>
        static void Kliknij(Filtr f, string zdarzenie, int kolumna, int wiersz)
        {
            f.dataGridView1.CurrentCell = f.dataGridView1[kolumna, wiersz];
            typeof(DataGridView).GetMethod(zdarzenie, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(f.dataGridView1, new object[] { new DataGridViewCellEventArgs(kolumna, wiersz) });
        }

        /// <summary>
        /// Three items joined by [lub] and [bez]; the Miasto value lists two cities separated by |,
        /// which WarunekSql turns into an IN list.
        /// </summary>
        const string Warunek = "[Nazwa]ab*[lub][Kwota]10-20[bez][Miasto]Kraków|Gdańsk";

        [Fact]
        public void UstawWarunek_GivesTheSameTextAndTheSql()
        {
            var f = Pokaz();
            // The trailing empty Data item is dropped from WarunekTekstowy and WarunekSql, yet
            // WarunekSql2 below still lists it as d.data = ''.
            f.UstawWarunek(Warunek + "[i][Data]");

            Assert.Equal(Warunek, f.WarunekTekstowy);
            Assert.Equal("1=1 AND (d.nazwa like 'ab%') OR (d.kwota >='10' and d.kwota <='20') AND NOT (k.miasto IN ('Kraków','Gdańsk'))", f.WarunekSql);
            // WarunekPoTabeli keeps only the items whose SQL name starts with the given alias
            // letter and drops the 1=1 prefix; WarunekSqlAlias keeps the prefix.
            Assert.Equal("(d.nazwa like 'ab%') OR (d.kwota >='10' and d.kwota <='20')", f.WarunekPoTabeli('d'));
            Assert.Equal("1=1 AND (d.nazwa like 'ab%') OR (d.kwota >='10' and d.kwota <='20')", f.WarunekSqlAlias("d"));
            Assert.Equal("1=1 AND NOT (k.miasto IN ('Kraków','Gdańsk'))", f.WarunekSqlAlias("k", "x"));

            // WarunekSql2 puts each raw value after a plain = with no range or wildcard
            // translation.
            Assert.Equal("d.nazwa  = 'ab*' OR d.kwota  = '10-20' AND NOT k.miasto  = 'Kraków|Gdańsk' AND d.data  = ''", f.WarunekSql2);
            // With TrybTestowy on, WarunekSql switches to the LIKE/BETWEEN form, the | list stays
            // a single plain value, and WarunekPoTabeli returns an empty string.
            f.TrybTestowy = true;
            Assert.Equal("d.nazwa  LIKE 'ab%' OR d.kwota  BETWEEN '10' AND '20' AND NOT k.miasto  = 'Kraków|Gdańsk'", f.WarunekSql);
            Assert.Equal("", f.WarunekPoTabeli('d'));
        }

        [Fact]
        public void UstawWarunek_ReplacesTheRows_AndAddColumnsGivesRowsOnlyToAlwaysVisibleColumns()
        {
            var f = Pokaz();
            // Only the always-visible Nazwa column gets a starting row.
            Assert.Equal(new[] { "Nazwa" }, f.Warunki.Select(w => w.Kolumna.Header));

            f.UstawWarunek("[Kwota]1");
            f.UstawWarunek("[Data]2026.12.14");

            // The second UstawWarunek replaces the Kwota row rather than adding to it. The
            // always-visible Nazwa row comes back after the given item and, being empty, is left
            // out of the text.
            Assert.Equal(new[] { "Data", "Nazwa" }, f.Warunki.Select(w => w.Kolumna.Header));
            Assert.Equal("[Data]2026.12.14", f.WarunekTekstowy);
            Assert.Equal("Data", f.dataGridView1[1, 0].FormattedValue);
        }

        [Fact]
        public void StaticFilter_HasEveryColumn_FillsValuesByPosition_AndReturnsThemByHeader()
        {
            var f = Pokaz(statyczny: true);
            // A static filter has a row for every column, and the first two grid columns are
            // read-only.
            Assert.Equal(4, f.dataGridView1.Rows.Count);
            Assert.True(f.dataGridView1.Columns[0].ReadOnly && f.dataGridView1.Columns[1].ReadOnly);

            f.UstawWarunek("[Nazwa]ab[i][Kwota]5[i][Miasto][i][Data]");

            // Values are matched to rows by position and read back keyed by header, empty ones
            // included.
            Assert.Equal(new Dictionary<string, string> { { "Nazwa", "ab" }, { "Kwota", "5" }, { "Miasto", "" }, { "Data", "" } }, f.WarunekStatyczny);
            // The delete cell in a static filter leaves the row count at four.
            Kliknij(f, "OnCellClick", 3, 0);
            Assert.Equal(4, f.Warunki.Count());
        }

        [Fact]
        public void WarunekJson_RoundTrip()
        {
            var f = Pokaz();
            f.UstawWarunek(Warunek);
            var g = Pokaz();

            // Assigning the JSON from one filter to another rebuilds the same rows, so the text
            // and the SQL match.
            g.WarunekJson = f.WarunekJson;

            Assert.Equal(Warunek, g.WarunekTekstowy);
            Assert.Equal(f.WarunekSql, g.WarunekSql);
        }

        /// <summary>
        /// Recent-filters file under the user's application data folder. It outlives a test run, so
        /// tests tag their lines with a fresh Guid as nrprac.
        /// </summary>
        static string PlikFiltrow => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "csscan", "filtry.txt");

        [Fact]
        public void RecentFilters_AreSavedListedNewestFirstAndSetAgain()
        {
            string nrprac = Guid.NewGuid().ToString("N");
            var f = Pokaz(nrprac: nrprac);
            f.UstawWarunek("[Miasto]Kraków");
            // The condition is read through WarunekSql after each UstawWarunek; the file check
            // below expects the first one to be written by then.
            _ = f.WarunekSql;
            f.UstawWarunek("[Kwota]1-2");
            _ = f.WarunekSql;

            // Each line holds nrprac, the form-and-control key and the text, tab separated, in
            // code page 1250.
            Assert.Contains($"{nrprac}\tOknoFiltrafiltrTestu\t[Miasto]Kraków", File.ReadAllLines(PlikFiltrow, Encoding.GetEncoding(1250)));
            var ostatnie = (ToolStripMenuItem)f.ContextMenuStrip.Items[0];
            // The first context menu item lists the saved conditions newest first.
            Assert.Equal(new[] { "[Kwota]1-2", "[Miasto]Kraków" }, ostatnie.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));

            // Clicking an entry sets that condition; FiltryUstawOstatni then sets the newest one.
            ostatnie.DropDownItems[1].PerformClick();
            Assert.Equal("[Miasto]Kraków", f.WarunekTekstowy);
            f.FiltryUstawOstatni();
            Assert.Equal("[Kwota]1-2", f.WarunekTekstowy);
        }

        [Fact]
        public void NewFiltr_ReadsTheRecentFiltersFileOnLoad()
        {
            string nrprac = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.GetDirectoryName(PlikFiltrow));
            // A line is appended straight to the file. Then the static OstatnieFiltry cache,
            // shared by all Filtr instances, is cleared so the new filter takes its entries from
            // the file rather than from what earlier tests left in memory.
            File.AppendAllText(PlikFiltrow, $"{nrprac}\tOknoFiltrafiltrTestu\t[Miasto]Łódź\r\n", Encoding.GetEncoding(1250));
            ((Dictionary<string, List<string>>)typeof(Filtr).GetField("OstatnieFiltry", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();

            var f = Pokaz(nrprac: nrprac);
            f.FiltryUstawOstatni();

            Assert.Equal("[Miasto]Łódź", f.WarunekTekstowy);
        }

        [Fact]
        public void DoubleClick_OnIsClickColumn_TakesTheFilterFromWybierzFiltr()
        {
            var f = Pokaz();
            f.UstawWarunek("[Data]2020.01.01[i][Kwota]5");
            // The handler gets the row's column and current value and writes the replacement into
            // e.Filtr; only a Data row holding the first value gets a new one.
            f.WybierzFiltr += (s, e) => e.Filtr = e.Kolumna.Header == "Data" && e.Filtr == "2020.01.01" ? "2026.12.14" : "";

            Kliknij(f, "OnCellDoubleClick", 2, 0);
            // The Kwota row keeps 5 even though the handler would hand back an empty string for
            // it.
            Kliknij(f, "OnCellDoubleClick", 2, 1);

            Assert.Equal("[Data]2026.12.14[i][Kwota]5", f.WarunekTekstowy);
        }

        [Fact]
        public void DoubleClick_OnPodpowiedzColumn_PutsThePickedValuesIn_AndAnulujLeavesIt()
        {
            var f = Pokaz();
            f.UstawWarunek("[Miasto]x");
            // Anuluj runs first, while the value is still x, then Wybierz.
            foreach (bool wybierz in new[] { false, true })
            {
                // Kliknij does not return until the picker window closes, so a UI-thread timer,
                // still run while the window is open, does the work. It waits for the window to
                // show, selects the first two entries and presses the chosen button.
                var zegar = new Timer { Interval = 50 };
                zegar.Tick += (s, e) =>
                {
                    var okno = Application.OpenForms.OfType<FiltrPodpowiedz>().FirstOrDefault();
                    if (okno == null || !okno.Visible) return;
                    zegar.Stop();
                    var lista = okno.Controls.OfType<ListBox>().Single();
                    lista.SetSelected(0, true);
                    lista.SetSelected(1, true);
                    (wybierz ? okno.buttonWybierz : okno.buttonAnuluj).PerformClick();
                };
                zegar.Start();
                Kliknij(f, "OnCellDoubleClick", 2, 0);
                // Wybierz joins the Kod values of the picked entries with |.
                Assert.Equal(wybierz ? "[Miasto]KR|GD" : "[Miasto]x", f.WarunekTekstowy);
            }
        }

        static void EdytujPierwszaWartosc(Filtr f, string wartosc)
        {
            // Pumps pending messages, then edits the value cell of row 0 and commits it; the
            // assertion shows the grid still accepts edits after the steps before it. Making the
            // cell current is enough for EditingControl to exist here.
            Application.DoEvents();
            f.dataGridView1.CurrentCell = f.dataGridView1[2, 0];
            f.dataGridView1.EditingControl.Text = wartosc;
            f.dataGridView1.EndEdit();
            Assert.StartsWith($"[Nazwa]{wartosc}", f.WarunekTekstowy);
        }

        [Fact]
        public void UstawWarunek_WithTheCursorOnTheLastLine_SetsTheFilterShown_AndTheGridTakesEditsAfter()
        {
            var f = Pokaz();
            f.dataGridView1.CurrentCell = f.dataGridView1[2, 1];
            f.UstawWarunek("[Nazwa]ustawione");
            Assert.Equal("[Nazwa]ustawione", f.WarunekTekstowy);
            // UstawWarunek leaves the current cell where it was, on the row after the new one.
            Assert.Equal(new Point(2, 1), f.dataGridView1.CurrentCellAddress);
            EdytujPierwszaWartosc(f, "a");

            f.UstawWarunek("[Nazwa]qq");
            f.dataGridView1.CurrentCell = f.dataGridView1[2, 0];
            f.CurrentValueSet("zz*");
            f.UstawWarunek("[Nazwa]aa[i][Kwota]7");
            f.dataGridView1.CurrentCell = f.dataGridView1[2, 0];
            f.UstawWarunek("[Nazwa]bb[i][Kwota]8");
            Assert.Equal("[Nazwa]bb[i][Kwota]8", f.WarunekTekstowy);
            // The cursor is put on the last row before the condition is set again.
            f.dataGridView1.CurrentCell = f.dataGridView1[2, f.dataGridView1.RowCount - 1];
            f.UstawWarunek("[Nazwa]nowe");
            Assert.Equal("[Nazwa]nowe", f.WarunekTekstowy);
            EdytujPierwszaWartosc(f, "b");
        }

        [Fact]
        public void Delete_OnTheLineAboveTheLastOne_LeavesTheGridTakingEdits()
        {
            var f = Pokaz();
            f.UstawWarunek("[Nazwa]x[i][Data]2026.12.14");
            // Deletes the Data row, the one just above the last row.
            Kliknij(f, "OnCellClick", 3, 1);
            Assert.Equal("[Nazwa]x", f.WarunekTekstowy);
            // The current cell stays at column 3, row 1, which is now the last row.
            Assert.Equal(new Point(3, 1), f.dataGridView1.CurrentCellAddress);
            EdytujPierwszaWartosc(f, "y");
        }

        [Fact]
        public void Editing_DeleteChooseColumnCurrentValueSetAndEnterOnTheNewRow()
        {
            var f = Pokaz();
            f.UstawWarunek("[Kwota]1[i][Miasto]x");
            int szukaj = 0;
            f.Szukaj += (s, e) => szukaj++;

            // Column 3 deletes the row under it, so the Kwota item goes.
            Kliknij(f, "OnCellClick", 3, 0);
            Assert.Equal("[Miasto]x", f.WarunekTekstowy);

            f.dataGridView1.CurrentCell = f.dataGridView1[3, 1];
            // CurrentValueSet on the empty last row fills it as a Nazwa item.
            f.CurrentValueSet("ab");
            Assert.Equal("[Miasto]x[i][Nazwa]ab", f.WarunekTekstowy);

            int nowy = f.dataGridView1.Rows.Count - 1;
            // On the new row, index 1 of the column choice picks Kwota, then the value cell gets
            // 7. DoEvents after each EndEdit lets posted grid work finish before the next step.
            f.dataGridView1.CurrentCell = f.dataGridView1[1, nowy];
            ((ComboBox)f.dataGridView1.EditingControl).SelectedIndex = 1;
            f.dataGridView1.EndEdit();
            Application.DoEvents();
            f.dataGridView1.CurrentCell = f.dataGridView1[2, nowy];
            f.dataGridView1.EditingControl.Text = "7";
            f.dataGridView1.EndEdit();
            Application.DoEvents();
            Assert.Equal("[Miasto]x[i][Nazwa]ab[i][Kwota]7", f.WarunekTekstowy);

            f.TrybTestowy = true;
            f.dataGridView1.CurrentCell = f.dataGridView1[3, 0];
            // Enter on a filled row does not raise Szukaj; Enter on the last row raises it once.
            Enter(f);
            Assert.Equal(0, szukaj);
            f.dataGridView1.CurrentCell = f.dataGridView1[3, f.dataGridView1.Rows.Count - 1];
            Enter(f);
            Assert.Equal(1, szukaj);

            // The last row gets a value first and Data as its column after.
            f.dataGridView1.CurrentCell = f.dataGridView1[2, f.dataGridView1.Rows.Count - 1];
            f.dataGridView1.EditingControl.Text = "bez kolumny";
            f.dataGridView1.EndEdit();
            Application.DoEvents();
            f.dataGridView1.CurrentCell = f.dataGridView1[1, f.dataGridView1.Rows.Count - 1];
            ((ComboBox)f.dataGridView1.EditingControl).SelectedIndex = 3;
            f.dataGridView1.EndEdit();
            Application.DoEvents();
            // With TrybTestowy on, that last row is absent from WarunekSql2; with it off, the row
            // appears as d.data = ''.
            Assert.Equal("k.miasto  = 'x' AND d.nazwa  = 'ab' AND d.kwota  = '7'", f.WarunekSql2);
            f.TrybTestowy = false;
            Assert.Equal("k.miasto  = 'x' AND d.nazwa  = 'ab' AND d.kwota  = '7' AND d.data  = ''", f.WarunekSql2);
        }
    }
}
