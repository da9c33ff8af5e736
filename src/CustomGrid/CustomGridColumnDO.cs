/*
 * Holds the display settings of one grid column: position, name, header text, bound member, width,
 * colours, visibility, type, combo list, read-only flag and format. Each setter stores its value
 * and then raises PropertyChanged, so a bound view can follow edits. Two static helpers append a
 * subtotal line to a header and strip it off again, both keyed on the NAGLOWEK_LINIA_SUMY
 * separator.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace CustomGrid
{
    [Serializable]
    public class CustomGridColumnDO : INotifyPropertyChanged
    {
        private int displayIndex;
        private string name;
        private string header;
        private string dataMember;
        /// <summary>
        /// Unlike GridColumnDO, a new column here starts 50 wide, visible and read-only, with an
        /// empty format.
        /// </summary>
        private int width = 50;
        private int foreColor;
        private int backColor;
        private bool visible = true;
        private string type;
        private string[] comboData;        
        private bool readOnly = true;
        private string format = "";

        /// <summary>
        /// HeaderBezPodsuma finds this separator by its exact text, so a header built with a
        /// different separator comes back unchanged.
        /// </summary>
        public static string NAGLOWEK_LINIA_SUMY => Environment.NewLine + "-------------" + Environment.NewLine + "Σ ";

        public int DisplayIndex
        {
            get { return displayIndex; }
            set { displayIndex = value; NotifyPropertyChanged("DisplayIndex"); }
        }
        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }

        public string Header
        {
            get { return header; }
            set { header = value; NotifyPropertyChanged("Header"); }
        }

        public string DataMember
        {
            get { return dataMember; }
            set { dataMember = value; NotifyPropertyChanged("DataMember"); }
        }

        public int Width
        {
            get { return width; }
            set { width = value; NotifyPropertyChanged("Width"); }
        }

        public int ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; NotifyPropertyChanged("ForeColor"); }
        }

        public int BackColor
        {
            get { return backColor; }
            set { backColor = value; NotifyPropertyChanged("BackColor"); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; NotifyPropertyChanged("Visible"); }
        }

        public string Type
        {
            get { return type; }
            set { type = value; NotifyPropertyChanged("Type"); }
        }

        public string[] ComboData
        {
            get { return comboData; }
            set { comboData = value; NotifyPropertyChanged("ComboData"); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; NotifyPropertyChanged("ReadOnly"); }
        }

        public string Format
        {
            get { return format; }
            set { format = value; NotifyPropertyChanged("Format"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Setters call this after storing the field, so handlers read the new value; with no
        /// subscribers nothing is raised.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Any earlier subtotal is stripped before appending, so calling this again replaces the
        /// sum instead of stacking lines. For example, header "Kwota" gives "Kwota", a newline, the
        /// dashes, a newline, then "Σ " and the sum, formatted by the current culture.
        /// </summary>
        public static string HeaderPodsuma(string header, decimal suma) => $"{HeaderBezPodsuma(header)}{NAGLOWEK_LINIA_SUMY}{suma}";

        /// <summary>
        /// Cuts at the first occurrence of the separator, so everything after it, including the
        /// sum, is dropped; a header without it is returned as is.
        /// </summary>
        public static string HeaderBezPodsuma(string header)
        {
            if (header.Contains(NAGLOWEK_LINIA_SUMY))
                return header.Substring(0, header.IndexOf(NAGLOWEK_LINIA_SUMY));
            else return header;
        }
    }
}
