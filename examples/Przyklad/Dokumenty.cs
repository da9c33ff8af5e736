/*
 * Builds two in-memory tables, invoices and their line items, and feeds them to the form's two
 * grids. GridWypelnijLewy filters the invoices by the filter control's SQL condition and by the
 * date range into the left grid. GridWypelnijPrawy fills the right grid with the items whose
 * number matches the invoice selected on the left. Podsuma rewrites the amount column's header
 * with the total of the shown rows, so it needs the left grid to already hold a DataTable.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CustomGrid;

namespace Przyklad
{
    /// <summary>
    /// Przeglądarka dokumentów na IForms: filtr i zakres dat wybierają dokumenty w pierwszej
    /// tabeli, a zaznaczony dokument pokazuje swoje pozycje w drugiej. Dane są w pamięci, w
    /// miejsce bazy danych, dla której Filtr pisze swój warunek SQL.
    /// </summary>
    public class Dokumenty : IForms
    {
        /// <summary>
        /// One row per invoice; the line items in pozycje are linked to it only by equal text in
        /// the "numer" column, not by a DataRelation.
        /// </summary>
        private readonly DataTable dokumenty = new DataTable("dokumenty");
        private readonly DataTable pozycje = new DataTable("pozycje");

        public Dokumenty()
        {
            Text = "Dokumenty";
            StylIForms2 = StylIForms.Grid_2;
            // The generated invoices are dated from today back to 22 days ago, so all of them are
            // at or after this start date.
            dOd.Value = DateTime.Today.AddDays(-30);
            UtworzDane();

            // Anonymous objects with a Miasto property, so that the prompt's value and display
            // members "Miasto" can bind to them.
            var miasta = new[] { "Kraków", "Gdańsk", "Poznań", "Wrocław" }.Select(m => new { Miasto = m }).ToArray();
            // The second argument of each Kolumna matches a column name created in UtworzDane.
            filtr1.AddColumns(new[]
            {
                new Kolumna("Klient", "klient") { CzyZawszeWidoczny = true },
                new Kolumna("Numer", "numer"),
                new Kolumna("Miasto", "miasto")
                {
                    CzyWarunekProsty = true, CzyPodpowiedz = true, PodpowiedzLista = miasta,
                    PodpowiedzValueMember = "Miasto", PodpowiedzDisplayMember = "Miasto",
                },
                new Kolumna("Kwota", "kwota"),
                new Kolumna("Data", "data", isClick: true),
            });
            // Podwójny klik na wartości daty wstawia dzisiejszą datę.
            filtr1.WybierzFiltr += (s, e) => e.Filtr = DateTime.Today.ToString("yyyy.MM.dd");
        }

        /// <summary>
        /// Columns added without a type hold strings. For i = 1: two items are made (1 + 1 % 3), 2
        /// × Toner at 10 and 3 × Segregator at 12.5, giving kwota 57.5 for Nowak in Gdańsk, dated
        /// today.
        /// </summary>
        private void UtworzDane()
        {
            dokumenty.Columns.Add("numer");
            dokumenty.Columns.Add("data", typeof(DateTime));
            dokumenty.Columns.Add("klient");
            dokumenty.Columns.Add("miasto");
            dokumenty.Columns.Add("kwota", typeof(decimal));
            pozycje.Columns.Add("numer");
            pozycje.Columns.Add("towar");
            pozycje.Columns.Add("ilosc", typeof(int));
            pozycje.Columns.Add("cena", typeof(decimal));
            pozycje.Columns.Add("wartosc", typeof(decimal));

            string[] klienci = { "Kowalski", "Nowak", "Wiśniewska", "Zając" };
            // Kraków appears twice, so i % 5 picks it for both 0 and 4.
            string[] miasta = { "Kraków", "Gdańsk", "Poznań", "Wrocław", "Kraków" };
            string[] towary = { "Papier", "Toner", "Segregator", "Długopis" };
            for (int i = 1; i <= 12; i++)
            {
                // The format "00" zero-pads the number, giving FV/01/2026 to FV/12/2026.
                string numer = $"FV/{i:00}/2026";
                decimal kwota = 0;
                for (int p = 0; p < 1 + i % 3; p++)
                {
                    int ilosc = 1 + (i + p) % 4;
                    decimal cena = 2.5m * (1 + (i * 3 + p) % 7);
                    pozycje.Rows.Add(numer, towary[(i + p) % towary.Length], ilosc, cena, ilosc * cena);
                    kwota += ilosc * cena;
                }
                // Dates step back two days per invoice, so i = 12 is dated 22 days ago.
                dokumenty.Rows.Add(numer, DateTime.Today.AddDays(-2 * (i - 1)), klienci[i % klienci.Length], miasta[i % miasta.Length], kwota);
            }
        }

        /// <summary>
        /// No await is used, so this runs synchronously. The SQL condition narrows a view of the
        /// table, and the date range is then checked row by row in C#. Clone copies only the
        /// schema, so the grid is bound to a separate table holding the imported rows.
        /// </summary>
        public override async Task GridWypelnijLewy()
        {
            var widok = new DataView(dokumenty) { RowFilter = filtr1.WarunekSql };
            var wynik = dokumenty.Clone();
            foreach (DataRowView r in widok)
                if ((DateTime)r["data"] >= dOd.Value && (DateTime)r["data"] <= dDo.Value)
                    wynik.ImportRow(r.Row);
            customDataGridView1.DataSource = wynik;
            Podsuma();
        }

        public override async Task GridWypelnijPrawy()
        {
            // Needs at least one selected row in the left grid; only the first selected row is
            // used.
            string numer = customDataGridView1.SelectedRows[0].Cells["numer"].Value.ToString();
            var wynik = pozycje.Clone();
            foreach (DataRow r in pozycje.AsEnumerable().Where(r => r.Field<string>("numer") == numer))
                wynik.ImportRow(r);
            customDataGridView2.DataSource = wynik;
        }

        protected override async void ckPodsuma_CheckedChanged(object sender, EventArgs e) => Podsuma();

        /// <summary>
        /// Suma kwot pokazanych dokumentów w nagłówku kolumny kwota, gdy zaznaczono Podsuma.
        /// </summary>
        private void Podsuma()
        {
            // The column is missing until the left grid has been bound, and then there is nothing
            // to sum.
            var kolumna = customDataGridView1.Columns["kwota"];
            if (kolumna == null) return;
            var tabela = (DataTable)customDataGridView1.DataSource;
            // Field<decimal> reads each shown amount; every generated invoice has one.
            kolumna.HeaderText = ckPodsuma.Checked
                ? CustomGridColumnDO.HeaderPodsuma(kolumna.HeaderText, tabela.AsEnumerable().Sum(r => r.Field<decimal>("kwota")))
                : CustomGridColumnDO.HeaderBezPodsuma(kolumna.HeaderText);
            // Trzy linie nagłówka: Mono dopasowuje wysokość nagłówków tylko do dwóch.
            customDataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            // For example, with a Font.Height of 13, the header is 3 × 13 + 10 = 49 pixels tall
            // with the sum and 23 without it.
            customDataGridView1.ColumnHeadersHeight = (ckPodsuma.Checked ? 3 : 1) * Font.Height + 10;
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Dokumenty());
        }
    }
}
