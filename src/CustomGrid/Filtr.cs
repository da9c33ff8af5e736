using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace CustomGrid
{
    public partial class Filtr : UserControl
    {

        /// <summary>
        /// Public view of Warunek without the blank Mono line.
        /// </summary>
        public IEnumerable<WarunekLinia> Warunki => Warunek.Where(w => !CzyPustaLinia(w));

        /// <summary>
        /// Ustaw liste dostępnych kolumn (zmiennych) do filtrowania
        /// </summary>
        public Kolumna[] Kolumny { get; set; } = new Kolumna[0];
        /// <summary>
        /// Lista warunków filtru
        /// </summary>
        private List<WarunekLinia> Warunek { get; } = new List<WarunekLinia>();

        /// <summary>
        /// DataSource
        /// </summary>
        private BindingSource Bs { get; } = new BindingSource();

        /// <summary>
        /// Czy filtr jest statyczny: kolumny nie mozna zmienic a wartosci i ich wyswietlenie ustala sie programowo
        /// </summary>
        public bool CzyStatyczny { get; set; } = false;

        public string Nrprac { get; set; } = "";

        public bool TrybTestowy { get; set; } = false;

        /// <summary>
        /// Lacznik będzie z parenthesis
        /// </summary>
        private Kolumna[] Lacznik { get; } = new Kolumna[] { new Kolumna("i", "AND"), new Kolumna("lub", "OR"), new Kolumna("bez", "AND NOT") };

        public Filtr()
        {
            InitializeComponent();
            //Stop creating default columns
            dataGridView1.AutoGenerateColumns = false;
            //register event
            dataGridView1.CellClick += dataGridView1_CellClick;

            ColumnLacznik.DataSource = Lacznik;
            ColumnLacznik.DataPropertyName = "LacznikX";
            ColumnLacznik.DisplayMember = "Header";
            // ValueMember "Self" makes the cell value the Kolumna object itself, which is stored
            // in LacznikX.
            ColumnLacznik.ValueMember = "Self";

            ColumnWartosc.DataPropertyName = "Wartosc";

            dataGridView1.CellEnter += DataGridView1_CellEnter;
            dataGridView1.CellEndEdit += DataGridView1_CellEndEdit;

            Bs.DataSource = Warunek;
            dataGridView1.AllowUserToAddRows = !PodMono;
            dataGridView1.DataSource = Bs;
            if (PodMono)
            {
                dataGridView1.DataError += DataGridView1_DataError;
                // Time of the last press on the grid itself, compared in Edycja_MouseDown.
                dataGridView1.MouseDown += (s, e) => ostatniKlik = DateTime.Now;
                // Removed first because the grid reuses its editing control, which keeps the
                // handler attached only once.
                dataGridView1.EditingControlShowing += (s, e) => { e.Control.MouseDown -= Edycja_MouseDown; e.Control.MouseDown += Edycja_MouseDown; };
                // As on .NET, the edit is committed when the focus leaves the grid (e.g. for Wykonaj).
                dataGridView1.Leave += (s, e) => dataGridView1.EndEdit();
                PokazWarunki();
            }
        }

        /// <summary>
        /// Under Mono the grid's own new row can't add to a bound list: entering it adds blank items
        /// and the next click throws from DataGridView.OnCellEnter. There Filtr keeps instead a blank
        /// line at the end of Warunek, which stands for the new row. Mono's combo cells also hand back
        /// the shown Header instead of the Kolumna (ValueMember "Self"): see DataGridView1_DataError;
        /// and the grid keeps its edit uncommitted when the focus leaves it.
        /// </summary>
        private static readonly bool PodMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// Under Mono the last list index is the blank line; a static filter has no blank line.
        /// </summary>
        private bool CzyNowyWiersz(DataGridViewRow row) => row.IsNewRow || (PodMono && !CzyStatyczny && row.Index == Warunek.Count - 1);

        /// <summary>
        /// Mono: the blank line at the end of Warunek that stands for the grid's new row.
        /// </summary>
        private bool CzyPustaLinia(WarunekLinia linia) => PodMono && !CzyStatyczny && linia != null && linia == Warunek.Last() && linia.Kolumna == null && string.IsNullOrEmpty(linia.Wartosc);

        protected override void OnLoad(EventArgs e)
        {
            // The history must be read before the menu is built from it; FiltryUtworzMenu does
            // nothing while the control has no Parent.
            FiltryOdczytaj();
            FiltryUtworzMenu();
            base.OnLoad(e);
        }      

        public Filtr(Kolumna[] kolumny) : this()
        {
            AddColumns(kolumny);
        }

        private void DataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {   //Wybrano kolumne ale nie ma lacznika
            // A line with a column but no connector gets "i" (AND), so WarunekSql has a connector
            // to write.
            if (dataGridView1.Rows[e.RowIndex].Cells[ColumnKolumna.Index].Value != null && dataGridView1.Rows[e.RowIndex].Cells[ColumnLacznik.Index].Value == null)
                dataGridView1.Rows[e.RowIndex].Cells[ColumnLacznik.Index].Value = Lacznik[0];
            // Once the blank Mono line has been edited it is a real line, so PokazWarunki must
            // append a new blank one. BeginInvoke puts the rebinding off until the grid has
            // finished ending the edit, and it needs a created handle.
            if (PodMono && IsHandleCreated && CzyNowyWiersz(dataGridView1.Rows[e.RowIndex]))
                BeginInvoke(new Action(PokazWarunki));
        }

        /// <summary>
        /// Mono: the bound line can't take the Header a combo cell hands back, so the Kolumna with
        /// that Header is set on the line, the edit is left and ends as an edit does. An empty combo
        /// (nothing chosen) is left as it is.
        /// </summary>
        private void DataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            var lista = (dataGridView1.Columns[e.ColumnIndex] as DataGridViewComboBoxColumn)?.DataSource as IEnumerable<Kolumna>;
            var linia = dataGridView1.Rows[e.RowIndex].DataBoundItem as WarunekLinia;
            if (lista == null || linia == null)
                return;
            // The cell hands back its shown text, so the Kolumna is found by Header; when Headers
            // are equal the first one wins.
            var wybrana = lista.FirstOrDefault(k => k.Header == dataGridView1.CurrentCell.EditedFormattedValue as string);
            if (wybrana != null && e.ColumnIndex == ColumnKolumna.Index) linia.Kolumna = wybrana;
            else if (wybrana != null) linia.LacznikX = wybrana;
            // Stops the grid from raising its own error for this value; CancelEdit then drops the
            // text the line cannot hold.
            e.ThrowException = false;
            dataGridView1.CancelEdit();
            // When nothing was chosen no line changed, so the default connector and the rebinding
            // are skipped.
            if (wybrana != null)
                DataGridView1_CellEndEdit(sender, new DataGridViewCellEventArgs(e.ColumnIndex, e.RowIndex));
        }

        /// <summary>
        /// Mono: the first click of a double click puts the editing control over the cell and the
        /// control gets the second click, so the grid never raises CellDoubleClick.
        /// </summary>
        private void Edycja_MouseDown(object sender, MouseEventArgs e)
        {
            // Two presses within the system double-click time (e.g. 500 ms) count as a double
            // click on the current cell.
            if ((DateTime.Now - ostatniKlik).TotalMilliseconds <= SystemInformation.DoubleClickTime)
                dataGridView1_CellDoubleClick(dataGridView1, new DataGridViewCellEventArgs(dataGridView1.CurrentCell.ColumnIndex, dataGridView1.CurrentCell.RowIndex));
        }

        private DateTime ostatniKlik;

        private void DataGridView1_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Usuwa wiersz, obsługa X
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The blank row cannot be removed, and the row removed is CurrentRow.
            if (!CzyStatyczny && e.RowIndex >= 0 && e.ColumnIndex == ColumnDelete.Index && !CzyNowyWiersz(dataGridView1.CurrentRow))
            {
                Warunek.Remove((WarunekLinia)dataGridView1.CurrentRow.DataBoundItem);
                PokazWarunki();
            }
        }


        /// <summary>
        /// Warunki filtra zebrane w ciag (warunek where)
        /// </summary>
        public string WarunekSql
        {
            get
            {
                //Sprawdz, zrob automatyczny wybor wartosci, zapamietaj warunki
                FiltryDodaj(WarunekTekstowy);

                if (TrybTestowy)
                    return WarunekSql2;

                // Starting with "1=1" lets every condition be appended after its connector. For a
                // simple column t.id with value "a|b'c" and connector "i", the result is "1=1 AND
                // (t.id IN ('a','b''c'))"; "bez" gives "AND NOT (...)".
                string w = "1=1";

                if (Kolumny != null)
                {
                    foreach (var line in Warunek)
                    {
                        // Lines without a value or a column add nothing; the blank Mono line is
                        // one of them.
                        if (!string.IsNullOrEmpty(line.Wartosc) && line.Kolumna != null)
                        {
                            // " id | logistyka | admin |"

                            if (line.Kolumna.CzyWarunekProsty)
                            {
                                string[] a = line.Wartosc.Split('|');
                                string b = string.Join(",", a.Select(s => "'" + s.Replace("'", "''") + "'"));
                                w += $" {line.LacznikX.SqlColumn} ({line.Kolumna.SqlColumn} IN ({b}))";
                            }
                            else
                            {
                                w += $" {line.LacznikX.SqlColumn} ({PytaniaSQL.ObliczWarunek(line.Kolumna.SqlColumn, line.Wartosc)})";
                            }
                        }
                    }
                }

                return w;
            }
        }

        public string WarunekSqlAlias(string alias)
        {
            string w = "1=1";

            if (Kolumny != null)
            {
                foreach (var line in Warunek)
                {
                    // The text alias + "." is matched anywhere in SqlColumn, not only at its
                    // start.
                    if (line.Kolumna == null || !line.Kolumna.SqlColumn.Contains(alias + "."))
                        continue;

                    if (!string.IsNullOrEmpty(line.Wartosc) && line.Kolumna != null)
                    {

                        if (line.Kolumna.CzyWarunekProsty)
                        {
                            string[] a = line.Wartosc.Split('|');
                            string b = string.Join(",", a.Select(s => "'" + s.Replace("'", "''") + "'"));
                            w += $" {line.LacznikX.SqlColumn} ({line.Kolumna.SqlColumn} IN ({b}))";
                        }
                        else
                        {
                            w += $" {line.LacznikX.SqlColumn} ({PytaniaSQL.ObliczWarunek(line.Kolumna.SqlColumn, line.Wartosc)})";
                        }
                    }

                }
            }

            return w;
        }

        public string WarunekSqlAlias(params string[] alias)
        {
            string w = "1=1";

            if (Kolumny != null)
            {
                foreach (var line in Warunek)
                {
                    // Only the part before the first dot is compared, e.g. "z" from "z.nr"; a
                    // SqlColumn without a dot is compared whole.
                    if (line.Kolumna == null || !alias.Contains(line.Kolumna.SqlColumn.Split('.')[0]))
                        continue;

                    if (!string.IsNullOrEmpty(line.Wartosc) && line.Kolumna != null)
                    {

                        if (line.Kolumna.CzyWarunekProsty)
                        {
                            string[] a = line.Wartosc.Split('|');
                            string b = string.Join(",", a.Select(s => "'" + s.Replace("'", "''") + "'"));
                            w += $" {line.LacznikX.SqlColumn} ({line.Kolumna.SqlColumn} IN ({b}))";
                        }
                        else
                        {
                            w += $" {line.LacznikX.SqlColumn} ({PytaniaSQL.ObliczWarunek(line.Kolumna.SqlColumn, line.Wartosc)})";
                        }
                    }

                }
            }

            return w;
        }

        /// <summary>
        /// Warunki filtra zebrane w ciag (warunek where)
        /// </summary>
        public string WarunekSql2
        {
            get
            {
                // There is no "1=1" seed here, so the first kept line is written without its
                // connector. The test branch returns "" when every line lacks a value or a column.
                if (Warunki.Count() == 0)
                    return " 1=1 ";

                if (TrybTestowy)
                {
                    string w = "";

                    foreach (var line in Warunki)
                    {
                        if (string.IsNullOrEmpty(line.Wartosc) || line.Kolumna == null)
                            continue;

                        if (string.IsNullOrEmpty(w))
                            w += $"{line.Kolumna.SqlColumn} {line.WartoscSqlExp}";
                        else
                            w += $" {line.LacznikX.SqlColumn} {line.Kolumna.SqlColumn} {line.WartoscSqlExp}";
                    }

                    return w;

                }
                else
                {
                    string w1 = "";

                    // Outside test mode, lines with an empty value are kept.
                    foreach (var line in Warunki)
                    {
                        if (line.Kolumna == null)
                            continue;

                        if (string.IsNullOrEmpty(w1))
                            w1 += $"{line.Kolumna.SqlColumn} {line.WartoscSql}";
                        else
                            w1 += $" {line.LacznikX.SqlColumn} {line.Kolumna.SqlColumn} {line.WartoscSql}";
                    }

                    return w1;
                }
            }
        }

        /// <summary>
        /// Wizualizacja filtra (do wyswietlania w informacjach)
        /// </summary>
        public string WarunekTekstowy
        {
            get
            {
                if (Kolumny == null) return string.Empty;

                string w = string.Empty;

                foreach (var line in Warunek)
                {
                    if (line.Kolumna == null)
                        continue;

                    if (string.IsNullOrEmpty(line.Wartosc) && !CzyStatyczny)
                        continue;

                    // This is the text UstawWarunek parses and the history stores, e.g.
                    // "[Nr]5[lub][Typ]A". A static filter keeps empty values too, e.g.
                    // "[Nr][i][Typ]A", so each Kolumna keeps its place for UstawWarunekStatyczny.
                    if (string.IsNullOrEmpty(w))
                        w += $"[{line.Kolumna.Header}]{line.Wartosc}";
                    else
                        w += $"[{line.LacznikX.Header}][{line.Kolumna.Header}]{line.Wartosc}";
                }

                return w;
            }
        }

        /// <summary>
        /// Picks out the top-level parenthesised conditions of WarunekSql that contain "(" +
        /// coFiltrowacc + ".". For 'a' and "1=1 AND (a.x IN ('1')) AND (b.y IN ('2')) OR (a.z IN
        /// ('3'))" it returns "(a.x IN ('1')) OR (a.z IN ('3'))". The first group starts at its
        /// "(", and later groups keep the connector written before them. Each read of WarunekSql
        /// also records the filter through FiltryDodaj.
        /// </summary>
        public string WarunekPoTabeli(char coFiltrowacc)
        {
            string filtrowacTabele = coFiltrowacc.ToString();
            string r = "";
            char[] w = (WarunekSql + " ").ToCharArray();
            int i;
            int nawiasy = 0;
            int start = 0;
            bool copy = false;

            for (i = 0; i < WarunekSql.Length; i++)
            {
                switch (w[i])
                {
                    case '(':
                        nawiasy++;
                        break;
                    case ')':
                        nawiasy--;
                        if (nawiasy == 0)
                        {
                            if (copy)
                            {
                                if (r.Length == 0)
                                {
                                    start = WarunekSql.IndexOf('(', start);
                                }
                                r += WarunekSql.Substring(start, i - start + 1);
                                copy = false;
                            }
                            start = i + 1;
                        }
                        break;
                    case '.':
                        // Only a one-letter alias right after "(" is matched: "(a.x" counts, but
                        // "(ab.x" and "( a.x" do not.
                        if (i >= 2 && "(" + filtrowacTabele + "." == $"{w[i - 2]}{w[i - 1]}{w[i]}")
                            copy = true;
                        break;
                }
            }

            return r;
        }

        public string WarunekJson
        {
            // Lines without a Kolumna are not stored; the blank Mono line is one of them.
            get => new JavaScriptSerializer().Serialize(Warunek.Where(w => w.Kolumna != null));
            set
            {
                IEnumerable<WarunekLinia> warunki = new JavaScriptSerializer().Deserialize<IEnumerable<WarunekLinia>>(value);
                if (warunki == null)
                    return;

                Warunek.Clear();
                foreach (var w in warunki)
                {
                    // Matched by Header; an unknown connector becomes "i".
                    w.LacznikX = Lacznik.Where(w1 => w1.Header == w.Lacznik).DefaultIfEmpty(Lacznik[0]).First();
                    // First throws when no Kolumna has this Header, and by then Warunek has
                    // already been cleared.
                    w.Kolumna = Kolumny.Where(w1 => w1.Header == w.Zmienna).First();
                }
                Warunek.AddRange(warunki);
                PokazWarunki();
            }
        }

        public Dictionary<string, string> WarunekStatyczny
        {
            get
            {
                // Returns null outside static mode.
                if (!CzyStatyczny) return null;

                FiltryDodaj(WarunekTekstowy);

                var w = new Dictionary<string, string>();
                foreach (var line in Warunek)
                    w.Add(line.Kolumna.Header, line.Wartosc);

                return w;
            }
        }

        /// <summary>
        /// Ustaw liste dostepnych kolumn w filtrze
        /// </summary>
        /// <param name="kolumny"></param>
        public void AddColumns(Kolumna[] kolumny)
        {
            Kolumny = kolumny;

            Warunek.Clear();

            ColumnKolumna.DataSource = Kolumny;
            ColumnKolumna.DataPropertyName = "Kolumna";
            ColumnKolumna.DisplayMember = "Header";
            ColumnKolumna.ValueMember = "Self";

            //Jak jest statyczny to dodaje wszystkie kolumny i nie mozna ich dodac ani usunac
            if (CzyStatyczny)
            {
                ColumnKolumna.ReadOnly = true;
                ColumnLacznik.ReadOnly = true;
                // A static filter holds one line per Kolumna, in the order of Kolumny, and the
                // user cannot add rows.
                dataGridView1.AllowUserToAddRows = false;

                foreach (Kolumna kol in Kolumny)
                {
                    Warunek.Add(new WarunekLinia
                    {
                        LacznikX = Lacznik[0],
                        Kolumna = kol,
                        Wartosc = ""
                    });
                }
            }
            else
            {
                //Dodaje tylko te kolumny ktore powinny być wyswietlane
                foreach (Kolumna kol in Kolumny.Where(w => w.CzyZawszeWidoczny))
                {
                    Warunek.Add(new WarunekLinia
                    {
                        LacznikX = Lacznik[0],
                        Kolumna = kol,
                        Wartosc = ""
                    });
                }
            }
            PokazWarunki();
        }

        /// <summary>
        /// Shows the list Warunek anew in the grid. Under Mono Bs.ResetBindings(false) throws from
        /// DataGridView.MoveCurrentCell while the grid allows new rows, and the grid's Rows.Clear and
        /// Rows.Remove leave the list as it was; changing the list and binding the grid anew works.
        /// Mono's rebinding would commit an open edit into the changed list, and it opens an edit in
        /// the first column of the current line, so the edit is cancelled before and after it; an
        /// edit of a combo cell, left open, would take the next click (see DataGridView1_DataError).
        /// Mono's CurrencyManager also keeps a Position past the end of a shortened list, which the
        /// binding throws from, so then it is reset first.
        /// </summary>
        private void PokazWarunki()
        {
            // Makes sure the blank Mono line is last before binding.
            if (PodMono && !CzyStatyczny && !CzyPustaLinia(Warunek.LastOrDefault()))
                Warunek.Add(new WarunekLinia());
            // The current cell is restored after rebinding if its row still exists.
            var komorka = dataGridView1.CurrentCellAddress;
            if (PodMono) dataGridView1.CancelEdit();
            dataGridView1.DataSource = null;
            if (PodMono && Bs.Position >= Warunek.Count) Bs.ResetBindings(false);
            dataGridView1.DataSource = Bs;
            if (PodMono) dataGridView1.CancelEdit();
            if (komorka.Y >= 0 && komorka.Y < dataGridView1.RowCount && komorka.X >= 0)
                dataGridView1.CurrentCell = dataGridView1[komorka.X, komorka.Y];
            if (PodMono && dataGridView1.CurrentCell is DataGridViewComboBoxCell) dataGridView1.CancelEdit();
        }

        public void AddColumns(IEnumerable<Kolumna> kolumny)
        {
            AddColumns(kolumny.ToArray());
        }



        /// <summary>
        /// Ustaw kolumny i wartosci w gridvview na podstawie ich sql. 
        /// Aby oddzielic nazwe kolumny od wartosci kolumny uzyto klamer [],
        /// znaki [ ] w wartosciach sa zamieniane do { },
        /// Zawsze struktura: kolumna [wartosc] kolumna[wartosc]. Zawsze wymagane sa nawiasy [],
        /// Mozna uzyc tylko dodatkowych: pusty nawias mozna pominac, wtedy pobieram wartosc poprzedniego wiersza
        /// wartosc filtru jest uzupelniana początkowymi wartosciami
        /// </summary>
        /// <param name="warunek">example:[id zamowienia|reklamacje][ nopogsektor|280]</param>
        public void UstawWarunek(string warunek)
        {

            warunek = warunek.Trim();

            if (CzyStatyczny)
            {
                UstawWarunekStatyczny(warunek);
                return;
            }

            Warunek.Clear();


            // Pieces are read in pairs. For "[Nr]5[lub][Typ]A", Split gives "[Nr", "5[lub",
            // "[Typ", "A". The first pair makes the line Nr = 5 with connector "i", and "lub" is
            // carried over as the connector of the line Typ = A.
            string[] kol = warunek.Split(']');

            if (kol.Length < 2)
            {
                return;
            }

            string iLubBez = "";

            //Set only rows for columns specified in filter. 
            for (int i = 0; i < kol.Length; i += 2)
            {
                string[] wartKolu = kol[i + 1].Split('[');

                var w = wartKolu[0]; //wartosc
                var aFiltr = kol[i].Split('[')[1]; // nazwa kolumny

                var szukaneKolumny = Kolumny.Where(w1 => w1.Header == aFiltr);

                if (szukaneKolumny.Any())
                {
                    // The connector is looked up by Header ("i", "lub", "bez"); an empty or
                    // unknown one falls back to "i".
                    var lac = Lacznik.Where(w1 => w1.Header == iLubBez).DefaultIfEmpty(Lacznik[0]).First();
                    Warunek.Add(new WarunekLinia
                    {
                        Kolumna = szukaneKolumny.First(),
                        Wartosc = w,
                        LacznikX = lac
                    });
                }
                //0 len	, else it count to 1, please set to 1
                if (wartKolu.Length > 1)
                    iLubBez = wartKolu[1];
            }


            //Dodaje tylko te kolumny ktore powinny być w liscie mimo ze nic nie filtruja
            foreach (Kolumna kol1 in Kolumny.Where(w => w.CzyZawszeWidoczny))
            {
                if (Warunek.Where(w => w.Kolumna.SqlColumn == kol1.SqlColumn).Any())
                {
                    continue;
                }

                Warunek.Add(new WarunekLinia
                {
                    LacznikX = Lacznik[0],
                    Kolumna = kol1,
                    Wartosc = ""
                });
            }
            PokazWarunki();
        }

        /// <summary>
        /// Ustaw kolumny i wartosci w gridvview na podstawie ich sql DLA FILTRU STATYCZNEGO
        /// Warunek nie moze pomijac kolumn
        /// </summary>
        /// <param name="warunek">example:[id zamowienia|reklamacje][ nopogsektor|280]</param>
        void UstawWarunekStatyczny(string warunek)
        {
            string[] kol = warunek.Split(']');

            if (kol.Length < 2)
                return;

            int n = 0;
            //Set only rows for columns specified in filter. 
            for (int i = 0; i < kol.Length; i += 2)
            {
                string[] wartKolu = kol[i + 1].Split('[');

                var w = wartKolu[0]; //wartosc
                var aFiltr = kol[i].Split('[')[1]; // nazwa kolumny

                var szukaneKolumny = Kolumny.Where(w1 => w1.Header == aFiltr);

                if (szukaneKolumny.Any())
                {
                    // Values go to lines by position n, which counts every pair whether or not its
                    // column exists, so the text must list the columns in the order of Kolumny.
                    Warunek[n].Wartosc = w;
                }
                n++;
            }
            PokazWarunki();
        }

        /// <summary>
        /// Zwraca wywołującą formę jako parent (najstarszy parent)
        /// </summary>
        string ParentFormName
        {
            get
            {
                Control p = Parent;
                // Climbs to the nearest Form, or to the topmost control when there is no Form.
                while (p.Parent != null && !(p is Form))
                    p = p.Parent;
                return p.GetType().Name;
            }
        }

        /// <summary>
        /// Staticzne ostatnie filtry dla wszystkich
        /// </summary>
        static Dictionary<string, List<string>> OstatnieFiltry = new Dictionary<string, List<string>>();

        /// <summary>
        /// Keeps the history for each key with the newest value last. Adding a value already
        /// present moves it to the end, and a 31st value drops the oldest. Returns false only when
        /// the value is already the newest, which spares the caller rewriting the file.
        /// </summary>
        static bool OstatnieFiltryAdd(string key, string value)
        {
            if (OstatnieFiltry.ContainsKey(key))
            {
                if (OstatnieFiltry[key].Last() != value)
                {
                    while (OstatnieFiltry[key].Contains(value))
                        OstatnieFiltry[key].Remove(value);

                    OstatnieFiltry[key].Add(value);


                    if (OstatnieFiltry[key].Count > 30)
                        OstatnieFiltry[key].RemoveAt(0);
                }
                else
                    return false;
            }
            else
            {
                OstatnieFiltry.Add(key, new List<string>());
                OstatnieFiltry[key].Add(value);
            }

            return true;
        }


        void FiltryOdczytaj()
        {
            // The file is read only while the shared history is empty, so the first Filtr to load
            // fills it for every Filtr. FileMode.OpenOrCreate leaves an empty file on the first
            // run.
            if (OstatnieFiltry.Count() == 0)
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "csscan");
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);

                using (var sr = new StreamReader(new FileStream(Path.Combine(folder, "filtry.txt"), FileMode.OpenOrCreate), System.Text.Encoding.GetEncoding(1250)))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Splitting into at most three parts keeps tabs inside the filter text.
                        // Each line needs at least two tabs, or words[1] or words[2] is out of
                        // range. A key reads back the same only when Nrprac holds no tab.
                        string[] words = line.Split(new char[] { '\t' }, 3);
                        OstatnieFiltryAdd(words[0] + "\t" + words[1], words[2]);
                    }
                }
            }
        }

        public void FiltryDodaj(string warunek)
        {
            if (string.IsNullOrEmpty(warunek) || Parent == null)
                return;

            // Parent is required because ParentFormName walks up from it.
            if (OstatnieFiltryAdd(Nrprac + "\t" + ParentFormName + Name, warunek))
            {
                FiltryUtworzMenu();

                //zapisz
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // The whole history for all keys is rewritten each time; the csscan folder is
                // created by FiltryOdczytaj.
                using (var sw = new StreamWriter(Path.Combine(folder, @"csscan\filtry.txt"), false, System.Text.Encoding.GetEncoding(1250)))
                {
                    foreach (string key in OstatnieFiltry.Keys)
                    {
                        foreach (var filtr in OstatnieFiltry[key])
                            sw.WriteLine(key + "\t" + filtr);
                    }
                }
            }
        }

        private void FiltryUtworzMenu()
        {
            if (Parent == null)
                return;

            ostatnieFiltryToolStripMenuItem.DropDownItems.Clear();

            if (OstatnieFiltry.ContainsKey(Nrprac + "\t" + ParentFormName + Name))
            {
                // Reversed so that the newest filter comes first in the menu.
                foreach (string f in OstatnieFiltry[Nrprac + "\t" + ParentFormName + Name].AsEnumerable().Reverse())
                    ostatnieFiltryToolStripMenuItem.DropDownItems.Add(f).Click += Filtr_Click;
            }
        }

        void Filtr_Click(object sender, EventArgs e)
        {
            UstawWarunek((sender as ToolStripItem).Text);
        }


        /// <summary>
        /// Ustawia ostatni zapamiętany filtr wywołującego, jeżeli taki istnieje
        /// </summary>
        public void FiltryUstawOstatni()
        {
            if (OstatnieFiltry.ContainsKey(Nrprac + "\t" + ParentFormName + Name))
            {
                // The loop only takes the first item, which is the newest filter.
                foreach (string f in OstatnieFiltry[Nrprac + "\t" + ParentFormName + Name].AsEnumerable().Reverse())
                {
                    UstawWarunek(f);
                    return;
                }
            }
        }

        /// <summary>
        /// Kiedy podwojny klik w komorke wygeneruj event który pomoze ustawic wsytko co potrzebne dla wartosci
        /// w komorce okno na wielo liniowy komentarz, okno tekstbox, okno z filtrami
        /// </summary>
        public event EventHandler<WybierzFiltrEventArgs> WybierzFiltr;
        protected virtual void OnWybierzFiltr(WybierzFiltrEventArgs e)
        {
            WybierzFiltr?.Invoke(this, e);
        }

        /// <summary>
        /// Kiedy podwojny klik w komorke wygeneruj event który pomoze ustawic wsytko co potrzebne dla wartosci
        /// w komorce okno na wielo liniowy komentarz, okno tekstbox, okno z filtrami
        /// </summary>
        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            #region Standardowa obsluga
            // The line comes from Bs.Current, the current row, not from e.RowIndex; under Mono
            // this handler is also called from Edycja_MouseDown.
            WarunekLinia line = Bs.Current as WarunekLinia;

            if (line.Kolumna != null && line.Kolumna.IsClick)
            {
                var a = new WybierzFiltrEventArgs
                {
                    Kolumna = line.Kolumna,
                    Filtr = line.Wartosc
                };

                OnWybierzFiltr(a);
                // An empty answer leaves the value unchanged.
                if (!string.IsNullOrEmpty(a.Filtr))
                {
                    line.Wartosc = a.Filtr;
                    // The line was changed directly, so RefreshEdit shows the new value in the
                    // open editor.
                    dataGridView1.RefreshEdit();
                }
            }
            else if (line.Kolumna != null && line.Kolumna.CzyPodpowiedz)
            {
                FiltrPodpowiedz row = new FiltrPodpowiedz(line.Kolumna);
                if (row.ShowDialog() == DialogResult.OK)
                {
                    // Joined with "|", the separator WarunekSql splits a simple column's value on.
                    line.Wartosc = string.Join("|", row.WybraneElementy);
                    dataGridView1.RefreshEdit();
                }
            }
            #endregion
        }

        /// <summary>
        /// Ustaw to samo contextmenu do grida i do filtra
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get => base.ContextMenuStrip;
            set
            {
                base.ContextMenuStrip = value;
                dataGridView1.ContextMenuStrip = value;
            }
        }

        public void CurrentValueSet(string val)
        {
            dataGridView1.CurrentRow.Cells[ColumnWartosc.Name].Value = val;
        }

        /// <summary>
        /// Key press handle
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (TrybTestowy)
            {
                switch (keyData)
                {
                    case Keys.F8:
                        //Czerwony stan magazynowy, zródło
                        SendKeys.SendWait("*");
                        return true;
                    case Keys.F7:
                        //Różne dla note w informacjach
                        SendKeys.SendWait("_");
                        return true;
                    case Keys.Return:
                        // In test mode, Return on the new row raises Szukaj instead of moving on.
                        if (CzyNowyWiersz(dataGridView1.CurrentRow))
                        {
                            OnSzukaj();
                            return true;
                        }
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// Wywoluje program Szukaj
        /// </summary>
        public event EventHandler Szukaj;
        private void OnSzukaj()
        {
            Szukaj?.Invoke(this, new EventArgs());
        }
    }

    public class Kolumna
    {
        public string Header { get; set; }
        public string SqlColumn { get; set; }
        public bool IsClick { get; set; }
        public bool CzyWarunekProsty { get; set; } = false;
        /// <summary>
        /// Czy kolumna zawsze powinna widoczna w menu, nawet gdy jest pusta
        /// </summary>
        public bool CzyZawszeWidoczny { get; set; } = false;
        /// <summary>
        /// Parametry kolumny dla listy podpowiedzi (rodzaje dl,postojne kolejowe postojne domowe)
        /// Wymagane jako: PodpowiedzLista, PodpowiedzValueMember, PodpowiedzDisplayMember
        /// </summary>
        public bool CzyPodpowiedz { get; set; }
        public IEnumerable<object> PodpowiedzLista { get; set; } = new object[0];
        public string PodpowiedzValueMember { get; set; }
        public string PodpowiedzDisplayMember { get; set; }

        /// <summary>
        /// Used as the ValueMember of both combo columns, so a cell's value is the Kolumna itself.
        /// </summary>
        public Kolumna Self
        {
            get => this;
        }

        /// <summary>
        /// The combo cells of Filtr show this under Mono, whatever their DisplayMember.
        /// </summary>
        public override string ToString() => Header;

        public Kolumna()
        { }

        public Kolumna(string header, string sqlcolumn, bool isClick = false)
        {
            Header = header;
            SqlColumn = sqlcolumn;
            IsClick = isClick;
        }
    }
}
