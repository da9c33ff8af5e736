using System;
using System.ComponentModel;
using System.Linq;

namespace CustomGrid
{
    /// <summary>
    /// Column description for a grid. Every property setter raises PropertyChanged, even when the
    /// new value equals the old one.
    /// </summary>
    [Serializable]
    public class CustomGridColumnDO : INotifyPropertyChanged
    {
        private int displayIndex;
        private string name;
        private string header;
        private string dataMember;
        private int width = 50;
        private int foreColor;
        private int backColor;
        private bool visible = true;
        private string type;
        private string[] comboData;        
        private bool readOnly = true;
        private string format = "";

        /// <summary>
        /// Separator between a header and its subtotal. HeaderBezPodsuma cuts at this exact text,
        /// so it must stay the same from when a header is written to when it is stripped.
        /// </summary>
        public static string NAGLOWEK_LINIA_SUMY => Environment.NewLine + "-------------" + Environment.NewLine + "Σ ";

        public int DisplayIndex
        {
            get { return displayIndex; }
            set { displayIndex = value; NotifyProertyChanged("DisplayIndex"); }
        }
        public string Name
        {
            get { return name; }
            set { name = value; NotifyProertyChanged("Name"); }
        }

        public string Header
        {
            get { return header; }
            set { header = value; NotifyProertyChanged("Header"); }
        }

        public string DataMember
        {
            get { return dataMember; }
            set { dataMember = value; NotifyProertyChanged("DataMember"); }
        }

        public int Width
        {
            get { return width; }
            set { width = value; NotifyProertyChanged("Width"); }
        }

        public int ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; NotifyProertyChanged("ForeColor"); }
        }

        public int BackColor
        {
            get { return backColor; }
            set { backColor = value; NotifyProertyChanged("BackColor"); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; NotifyProertyChanged("Visible"); }
        }

        public string Type
        {
            get { return type; }
            set { type = value; NotifyProertyChanged("Type"); }
        }

        public string[] ComboData
        {
            get { return comboData; }
            set { comboData = value; NotifyProertyChanged("ComboData"); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; NotifyProertyChanged("ReadOnly"); }
        }

        public string Format
        {
            get { return format; }
            set { format = value; NotifyProertyChanged("Format"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyProertyChanged(string property)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Strips any earlier subtotal first, so repeated calls replace the line instead of
        /// stacking. Example: "Kwota" with 12.5 gives "Kwota", a new line, dashes, a new line, then
        /// "Σ 12.5", with the number formatted in the current culture.
        /// </summary>
        public static string HeaderPodsuma(string header, decimal suma) => $"{HeaderBezPodsuma(header)}{NAGLOWEK_LINIA_SUMY}{suma}";

        /// <summary>
        /// Returns the text before the first marker, or the header unchanged when there is none. A
        /// null header throws.
        /// </summary>
        public static string HeaderBezPodsuma(string header)
        {
            if (header.Contains(NAGLOWEK_LINIA_SUMY))
                return header.Substring(0, header.IndexOf(NAGLOWEK_LINIA_SUMY));
            else return header;
        }
    }
}
