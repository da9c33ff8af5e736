using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace CustomGrid
{
    /// <summary>
    /// The table of IForms: a DataGridView with its own menu (Drukuj, Eksport do Excela, Eksport do
    /// CSV) and printout.
    /// </summary>
    public class CustomDataGridView : DataGridView
    {
        private bool menuEnabled;

        /// <summary>
        /// While true, a right click on the table opens its menu; while false there is none.
        /// </summary>
        public bool MenuEnabled
        {
            get => menuEnabled;
            set
            {
                menuEnabled = value;
                ContextMenuStrip = value ? Menu() : null;
            }
        }

        /// <summary>
        /// Title at the top of the first printed page; empty prints none.
        /// </summary>
        public string PrintHeader { get; set; } = "";

        /// <summary>
        /// Printout numbers the rows in a first column "Lp.".
        /// </summary>
        public bool WydrukNumeracja { get; set; }

        /// <summary>
        /// Printout ends with a line holding the sum of each numeric column.
        /// </summary>
        public bool WydrukPodsuma { get; set; }

        private static readonly Type[] TypyLiczbowe = { typeof(decimal), typeof(double), typeof(float), typeof(int), typeof(long), typeof(short) };

        private ContextMenuStrip Menu()
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add("Drukuj").Click += (s, e) =>
            {
                using (var podglad = new PrintPreviewDialog { Document = Wydruk() })
                {
                    // Mono's preview has a ToolBar whose print button (Tag 0) only writes "do print
                    // here", and leaves its preview controller on the document; the preview on .NET
                    // has a ToolStrip and prints by itself.
                    foreach (var pasek in podglad.Controls.OfType<ToolBar>())
                        pasek.ButtonClick += (o, b) =>
                        {
                            if (!Equals(b.Button.Tag, 0)) return;
                            podglad.Document.PrintController = new StandardPrintController();
                            podglad.Document.Print();
                        };
                    podglad.ShowDialog(FindForm());
                }
            };
            menu.Items.Add("Eksport do Excela").Click += (s, e) => new ExcelClass().DataGridViewToExcel_Fast(this);
            menu.Items.Add("Eksport do CSV").Click += (s, e) => new ExcelClass().DataGridViewToCsv(this);
            return menu;
        }

        /// <summary>
        /// The visible columns in display order, one line per row with the cells' formatted values;
        /// the header line is repeated on each page and rows that don't fit go on to the next.
        /// </summary>
        internal PrintDocument Wydruk()
        {
            var kolumny = ExcelClass.Kolumny(this, true);
            var wiersze = Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();
            string[] lp = WydrukNumeracja ? new[] { "Lp." } : new string[0];

            string[] naglowki = lp.Concat(kolumny.Select(c => c.HeaderText.Split(new[] { Environment.NewLine }, StringSplitOptions.None)[0].Trim())).ToArray();
            var linie = wiersze.Select((r, i) => lp.Select(_ => (i + 1).ToString())
                .Concat(kolumny.Select(c => Convert.ToString(r.Cells[c.Index].FormattedValue))).ToArray()).ToList();
            if (WydrukPodsuma)
                linie.Add(lp.Select(_ => "").Concat(kolumny.Select(c => !TypyLiczbowe.Contains(c.ValueType) ? ""
                    : wiersze.Select(r => r.Cells[c.Index].Value).Where(v => v != null && v != DBNull.Value).Sum(v => Convert.ToDecimal(v)).ToString())).ToArray());
            float[] szerokosci = lp.Select(_ => 40f).Concat(kolumny.Select(c => (float)c.Width)).ToArray();

            var dokument = new PrintDocument { DocumentName = string.IsNullOrEmpty(PrintHeader) ? Name : PrintHeader };
            int nastepna = 0;
            dokument.BeginPrint += (s, e) => nastepna = 0;
            dokument.PrintPage += (s, e) =>
            {
                float skala = Math.Min(1f, e.MarginBounds.Width / Math.Max(1f, szerokosci.Sum()));
                float y = e.MarginBounds.Top;
                if (nastepna == 0 && !string.IsNullOrEmpty(PrintHeader))
                    using (var tytul = new Font(Font.FontFamily, Font.Size * 1.5f, FontStyle.Bold))
                    {
                        e.Graphics.DrawString(PrintHeader, tytul, Brushes.Black, e.MarginBounds.Left, y);
                        y += tytul.GetHeight(e.Graphics) * 1.5f;
                    }
                using (var pogrubiona = new Font(Font, FontStyle.Bold))
                    y = Linia(e, naglowki, pogrubiona, szerokosci, skala, y);
                float wysokosc = Font.GetHeight(e.Graphics);
                while (nastepna < linie.Count && y + wysokosc <= e.MarginBounds.Bottom)
                    y = Linia(e, linie[nastepna++], Font, szerokosci, skala, y);
                e.HasMorePages = nastepna < linie.Count;
            };
            return dokument;
        }

        /// <summary>
        /// Each text is drawn at a point and cut to its column by measuring: under Mono a layout
        /// rectangle, a StringFormat or a clip leaves the text out of the printout.
        /// </summary>
        private static float Linia(PrintPageEventArgs e, string[] teksty, Font font, float[] szerokosci, float skala, float y)
        {
            float x = e.MarginBounds.Left;
            for (int i = 0; i < teksty.Length; i++)
            {
                string tekst = teksty[i];
                while (tekst.Length > 0 && e.Graphics.MeasureString(tekst, font).Width > szerokosci[i] * skala - 4)
                    tekst = tekst.Substring(0, tekst.Length - 1);
                e.Graphics.DrawString(tekst, font, Brushes.Black, x, y);
                x += szerokosci[i] * skala;
            }
            return y + font.GetHeight(e.Graphics);
        }
    }
}
