/*
 * Describes one grid column with lower-case property names (order, columnName, columnHeader and so
 * on) and raises PropertyChanged with exactly those names after each value is stored. The full
 * constructor copies every argument through the setters. The shorter one forwards to it with
 * comboData set to null. The parameterless constructor leaves every field at its type default.
 */
using System;
using System.ComponentModel;



namespace CustomGrid
{
    [Serializable]
    public class GridColumnDO : INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves width and colours at 0, columnVisible and columnReadOnly false, and all strings
        /// and comboData null, unlike the defaults CustomGridColumnDO sets.
        /// </summary>
        public GridColumnDO()
        {
        }

        public GridColumnDO(int order, string columnName, string columnHeader, string dataMember, int columnWidth, int columnForeColor, int columnBackColor, bool columnVisible, string columnType, string[] comboData, bool columnReadOnly)
        {
            // These assignments go through the setters, but no handler can be attached yet during
            // construction, so no PropertyChanged is raised here.
            this.order = order;
            this.columnName = columnName;
            this.columnHeader = columnHeader;
            this.dataMember = dataMember;
            this.columnWidth = columnWidth;
            this.columnForeColor = columnForeColor;
            this.columnBackColor = columnBackColor;
            this.columnVisible = columnVisible;
            this.columnType = columnType;
            // The array reference is stored as given, so later changes to the caller's array show
            // through comboData.
            this.comboData = comboData;
            this.columnReadOnly = columnReadOnly;
        }

        /// <summary>
        /// Use when the column needs no combo list; comboData stays null.
        /// </summary>
        public GridColumnDO(int order, string columnName, string columnHeader, string dataMember, int columnWidth, int columnForeColor, int columnBackColor, bool columnVisible, string columnType, bool columnReadOnly):this(order, columnName, columnHeader, dataMember, columnWidth, columnForeColor, columnBackColor, columnVisible, columnType, null, columnReadOnly)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised names must match the property names exactly, including the lower-case first
        /// letter, or data bindings will not pick up the change.
        /// </summary>
        void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Each backing field sits right above its property; every setter raises the event even
        /// when the new value equals the old one.
        /// </summary>
        private int _Order;
        public int order
        {
            get { return _Order; }
            set { _Order = value; NotifyPropertyChanged("order"); }
        }

        private string _ColumnName;
        public string columnName
        {
            get { return _ColumnName; }
            set { _ColumnName = value; NotifyPropertyChanged("columnName"); }
        }

        private string _ColumnHeader;
        public string columnHeader
        {
            get { return _ColumnHeader; }
            set { _ColumnHeader = value; NotifyPropertyChanged("columnHeader"); }
        }

        private string _DataMember;
        public string dataMember
        {
            get { return _DataMember; }
            set { _DataMember = value; NotifyPropertyChanged("dataMember"); }
        }

        private int _ColumnWidth;
        public int columnWidth
        {
            get { return _ColumnWidth; }
            set { _ColumnWidth = value; NotifyPropertyChanged("columnWidth"); }
        }

        private int _ColumnForeColor;
        public int columnForeColor
        {
            get { return _ColumnForeColor; }
            set { _ColumnForeColor = value; NotifyPropertyChanged("columnForeColor"); }
        }

        private int _ColumnBackColor;
        public int columnBackColor
        {
            get { return _ColumnBackColor; }
            set { _ColumnBackColor = value; NotifyPropertyChanged("columnBackColor"); }
        }

        private bool _ColumnVisible;
        public bool columnVisible
        {
            get { return _ColumnVisible; }
            set { _ColumnVisible = value; NotifyPropertyChanged("columnVisible"); }
        }

        private string _ColumnType;
        public string columnType
        {
            get { return _ColumnType; }
            set { _ColumnType = value; NotifyPropertyChanged("columnType"); }
        }

        private string[] _ComboData;
        public string[] comboData
        {
            get { return _ComboData; }
            set { _ComboData = value; NotifyPropertyChanged("comboData"); }
        }

        private bool _ColumnReadOnly;
        public bool columnReadOnly
        {
            get { return _ColumnReadOnly; }
            set { _ColumnReadOnly = value; NotifyPropertyChanged("columnReadOnly"); }
        }
    }
}
