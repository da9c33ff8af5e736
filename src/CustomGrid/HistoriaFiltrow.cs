/*
 * Remembers sets of filter values entered on a form and lets the user step through them. The
 * constructor walks the filter control tree and wraps each editable control of a supported type in
 * a HistoriaKontrolki, whose current value becomes its baseline and default. It then collects the
 * distinct set ids from the history table. Nastepny applies the next stored set to the controls,
 * cycling back to the first after the last. ZapiszWHistorii appends the current values as a new
 * set when any control differs from its baseline. Values are stored as strings written and parsed
 * with one shared culture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;

namespace CustomGrid
{
    public class HistoriaFiltrow
    {
        public bool bylaZmiana = false;

        private DataTable DtHistoria { get; set; }
        private Form Parent { get; set; }
        private Control Filtr { get; set; }
        private readonly List<HistoriaKontrolki> Kontrolki = new List<HistoriaKontrolki>();

        /// <summary>
        /// Static, so every instance shares it and each constructor call rewrites the same
        /// separators and patterns.
        /// </summary>
        private static readonly CultureInfo Culture = new CultureInfo("pl-PL");
        /// <summary>
        /// Distinct guid values in table order; IndeksUstawienia is the position of the set
        /// Nastepny applies next.
        /// </summary>
        private string[] Ustawienia;
        private Int32 IndeksUstawienia = 0;

        

        public HistoriaFiltrow(Form form, Control filtr, DataTable historia, bool ustaw = false)
        {
            // A dot decimal separator and no grouping keep stored numbers free of spaces and
            // commas, so they parse back with the same culture. Dates use yyyy.MM.dd followed by
            // the culture's long time pattern.
            Culture.NumberFormat.NumberDecimalSeparator = ".";
            Culture.NumberFormat.NumberGroupSeparator = "";
            Culture.NumberFormat.CurrencyDecimalSeparator = ".";
            Culture.NumberFormat.CurrencyGroupSeparator = "";
            Culture.DateTimeFormat.ShortDatePattern = "yyyy.MM.dd";
            Culture.DateTimeFormat.ShortTimePattern = "HH:mm:ss";

            Parent = form;
            Filtr = filtr;
            DtHistoria = historia;
            HistoriaUtworz(Filtr);

            // The table must hold string columns guid, kontrolka and wartosc; Nastepny casts them
            // to string.
            Ustawienia = DtHistoria.AsEnumerable().Select(s => s["guid"].ToString()).Distinct().ToArray();

            if (ustaw) Nastepny();
        }

        public void Nastepny()
        {
            if (Kontrolki == null) return;
            if (Ustawienia == null || Ustawienia.Length == 0) return;

            // Wraps around: with three sets the index runs 0, 1, 2, then 3 is out of range and
            // resets to 0.
            if (!(Ustawienia.Length > IndeksUstawienia)) IndeksUstawienia = 0;
            
            string guid = Ustawienia[IndeksUstawienia++];

            foreach (HistoriaKontrolki h in Kontrolki)
            {
                // Rows are matched to controls by Name, so controls sharing a name receive the
                // same stored value.
                var wartosci = DtHistoria.AsEnumerable().Where(w => (string)w["guid"] == guid && (string)w["kontrolka"] == h.Kontrolka.Name).Select(s => (string)s["wartosc"]);
                // A control with no row in this set goes back to its default instead of keeping
                // what the previous set left.
                if (wartosci.Any()) h.KontrolkaWartoscString = wartosci.First(); else h.Reset();
            }
        }

        public bool CzyZmiana => Kontrolki.Where(w => w.BylaZmiana).Any();

        /// <summary>
        /// Does nothing when no control changed. Otherwise the current values are added to
        /// DtHistoria as a new set, one row per control, which Nastepny then cycles through, and
        /// become both baseline and default.
        /// </summary>
        public void ZapiszWHistorii()
        {
            if (!CzyZmiana) return;
            string guid = Guid.NewGuid().ToString();
            foreach (HistoriaKontrolki h in Kontrolki)
            {
                DataRow wiersz = DtHistoria.NewRow();
                wiersz["guid"] = guid;
                wiersz["kontrolka"] = h.Kontrolka.Name;
                wiersz["wartosc"] = h.KontrolkaWartoscString;
                DtHistoria.Rows.Add(wiersz);
                h.Set();
            }
            // Appended last, so the new set is reached after the older ones when cycling.
            Ustawienia = Ustawienia.Concat(new[] { guid }).ToArray();
        }

        public class HistoriaKontrolki
        {
            public HistoriaKontrolki()
            {
            }

            public Control Kontrolka { get; set; }
            /// <summary>
            /// WartoscDomyslna is what Reset and failed loads restore; WartoscPoczatkowa is the
            /// baseline BylaZmiana compares against.
            /// </summary>
            public object WartoscDomyslna { get; set; }
            private object WartoscPoczatkowa { get; set; }

            /// <summary>
            /// Compares boxed values with Equals, so bool, decimal and DateTime values count as
            /// equal by content rather than by reference.
            /// </summary>
            public bool BylaZmiana => !KontrolkaWartosc.Equals(WartoscPoczatkowa);

            public object KontrolkaWartosc
            {
                get
                {
                    object wartosc = null;
                    // Dispatch is on the exact runtime type name, so a subclass of a listed
                    // control matches no case and yields null.
                    switch (Kontrolka.GetType().Name)
                    {
                        case nameof(TextBox): wartosc = Kontrolka.Text; break;
                        case nameof(RadioButton): wartosc = ((RadioButton)Kontrolka).Checked; break;
                        case nameof(DateTimePicker): wartosc = ((DateTimePicker)Kontrolka).Value; break;
                        case nameof(NumericUpDown): wartosc = ((NumericUpDown)Kontrolka).Value; break;
                        case nameof(CheckBox): wartosc = ((CheckBox)Kontrolka).Checked; break;
                        // A ComboBox with nothing selected reports "" instead of null.
                        case nameof(ComboBox): wartosc = ((ComboBox)Kontrolka).SelectedValue ?? ""; break;
                        case nameof(Filtr): wartosc = ((Filtr)Kontrolka).WarunekTekstowy; break;
                    }
                    return wartosc;
                }
                set
                {
                    switch (Kontrolka.GetType().Name)
                    {
                        case nameof(TextBox): Kontrolka.Text = (string)value; break;
                        case nameof(RadioButton): ((RadioButton)Kontrolka).Checked = (bool)value; break;
                        case nameof(DateTimePicker): ((DateTimePicker)Kontrolka).Value = (DateTime)value; break;
                        case nameof(NumericUpDown): ((NumericUpDown)Kontrolka).Value = (decimal)value; break;
                        case nameof(CheckBox): ((CheckBox)Kontrolka).Checked = (bool)value; break;
                        case nameof(ComboBox): ((ComboBox)Kontrolka).SelectedValue =value; break;
                        case nameof(Filtr): ((Filtr)Kontrolka).UstawWarunek((string)value); break;
                    }
                }
            }
            public string KontrolkaWartoscString
            {
                get
                {
                    switch (Kontrolka.GetType().Name)
                    {
                        case nameof(TextBox): return string.Format(Culture, "{0}", KontrolkaWartosc);
                        case nameof(DateTimePicker): return string.Format(Culture, "{0}", KontrolkaWartosc);
                        case nameof(NumericUpDown): return string.Format(Culture, "{0}", KontrolkaWartosc);
                        case nameof(Filtr): return string.Format(Culture, "{0}", KontrolkaWartosc);

                        // Booleans are stored as "1" or "0"; the setter treats any text other than
                        // "0" as true.
                        case nameof(RadioButton): return (bool)KontrolkaWartosc ? "1" : "0";
                        case nameof(CheckBox): return (bool)KontrolkaWartosc ? "1" : "0";
                        case nameof(ComboBox):return string.Format(Culture, "{0}", KontrolkaWartosc);

                    }
                    return "";
                }
                set
                {
                    try
                    {
                        switch (Kontrolka.GetType().Name)
                        {
                            case nameof(TextBox): Kontrolka.Text = value; break;
                            case nameof(RadioButton): ((RadioButton)Kontrolka).Checked = value != "0"; break;
                            case nameof(DateTimePicker): ((DateTimePicker)Kontrolka).Value = Convert.ToDateTime(value, Culture); break;
                            case nameof(NumericUpDown): ((NumericUpDown)Kontrolka).Value = Convert.ToDecimal(value, Culture); break;
                            case nameof(CheckBox): ((CheckBox)Kontrolka).Checked = value != "0"; break;
                            case nameof(ComboBox): ((ComboBox)Kontrolka).SelectedValue = value; break;
                            case nameof(Filtr): ((Filtr)Kontrolka).UstawWarunek(value); break;
                        }
                        // Re-reading the control makes the loaded value the new baseline, so
                        // applying a stored set does not by itself count as a change.
                        WartoscPoczatkowa = KontrolkaWartosc;
                    }
                    catch (Exception)
                    {
                        // Any parse or assignment error puts the control and its baseline back to
                        // the default.
                        KontrolkaWartosc = WartoscPoczatkowa = WartoscDomyslna;
                    }
                }
            }
            public void Reset() => KontrolkaWartosc = WartoscPoczatkowa = WartoscDomyslna;
            /// <summary>
            /// Makes the current value both baseline and default and returns this, so
            /// HistoriaUtworz can set it up inside an object initializer.
            /// </summary>
            public HistoriaKontrolki Set()
            {
                WartoscPoczatkowa = WartoscDomyslna = KontrolkaWartosc;
                return this;
            }
        }
        private void HistoriaUtworz(Control control)
        {
            // Clears first, so only controls found in this walk are tracked.
            Kontrolki.Clear();

            foreach (Control c in GetAllControls(control))
                if (IsControlEdit(c))
                    Kontrolki.Add(new HistoriaKontrolki() { Kontrolka = c }.Set());
        }

        /// <summary>
        /// Depth-first, with each parent before its children and the root itself first in the list.
        /// </summary>
        public static IEnumerable<Control> GetAllControls(Control c)
        {
            List<Control> controlList = new List<Control>();

            controlList.Add(c);

            if (c.Controls != null)
                foreach (Control childControl in c.Controls)
                    controlList.AddRange(GetAllControls(childControl));

            return controlList;
        }

        public static bool IsControlEdit(Control c)
        {
            // Uses the same exact type names as HistoriaKontrolki, so only controls it can read
            // and write are collected.
            switch (c.GetType().Name)
            {
                case "TextBox":
                case "RadioButton":
                case "CheckBox":
                case "ComboBox":
                case "DateTimePicker":
                case "NumericUpDown":
                case "Filtr": return true;
            }
            return false;
        }
    }
}
