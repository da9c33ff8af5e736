using System.Windows.Forms;

namespace CustomGrid
{
    /// <summary>
    /// The table of IForms: a DataGridView with its own menu and printout.
    /// </summary>
    public class CustomDataGridView : DataGridView
    {
        public bool MenuEnabled { get; set; }

        public string PrintHeader { get; set; } = "";

        public bool WydrukNumeracja { get; set; }

        public bool WydrukPodsuma { get; set; }
    }
}
