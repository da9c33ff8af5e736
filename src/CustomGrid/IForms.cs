using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using System.Threading;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Data.SqlClient;
using Newtonsoft.Json;

namespace CustomGrid
{
    public partial class IForms: Form
    {
        public Form MdiForm { get; set; }
        private const string wer = "1.0";

        /// <summary>
        /// Setter only, so the current layout cannot be read back. Grid_0 hides both tables, Grid_1
        /// shows only the first, Grid_2 shows both side by side.
        /// </summary>
        public StylIForms StylIForms2
        {
            set
            {
                switch (value)
                {
                    case StylIForms.Grid_0:
                        splitContainer1.Visible = false;
                        break;
                    case StylIForms.Grid_1:
                        splitContainer1.Visible = true;
                        splitContainer1.Panel1Collapsed = false;
                        splitContainer1.Panel2Collapsed = true;
                        break;
                    case StylIForms.Grid_2:
                        splitContainer1.Visible = true;
                        splitContainer1.Panel1Collapsed = false;
                        splitContainer1.Panel2Collapsed = false;
                        break;

                }

            }
        }

        public IForms()
        {
            InitializeComponent();

            // Start of the range is midnight of the picker's initial date. The end is that same
            // day at 23:59:59, so the default range covers exactly one whole day.
            dOd.Value = dOd.Value.Date;
            dDo.Value = dOd.Value.Date + new TimeSpan(23, 59, 59);

            labelPostep.BackColor = System.Drawing.Color.Transparent;
            // The Progress<int> was created on the UI thread, so reports from background code
            // arrive here on the UI thread and can touch the bar directly.
            Progress.ProgressChanged += (object sender, int e) => { ProgressSet(e); };
        }

        ~IForms()
        {
        }

        protected System.Progress<int> Progress = new System.Progress<int>();
        protected bool CzyBlokowacPanelePrzyObliczeniach { get; set; } = true;
        protected bool CzyAnulowacDlugieZadanie { get; private set; } = false;
        protected bool CzyPokazywacPostepGrid1 { get; set; } = true;
        protected bool CzyPokazywacPostepGrid2 { get; set; } = true;
        private int dlugieZadania = 0;

        /// <summary>
        /// Runs a fill for one table while the panels are disabled. When a is null it picks the
        /// fill for the grid passed in; otherwise it runs a instead. Focus is recorded before
        /// disabling because disabling the container moves focus away. A task started while
        /// another runs (the second table's fill) keeps the panels disabled until both end, and
        /// the first of them clears an earlier cancellation.
        /// </summary>
        public async Task WykonajDlugieZadanie(DataGridView grid, Func<Task> a = null)
        {
            if (dlugieZadania++ == 0) CzyAnulowacDlugieZadanie = false;
            bool g1f = false, g2f = false;
            if (CzyBlokowacPanelePrzyObliczeniach)
            {
                g1f = customDataGridView1.Focused;
                g2f = customDataGridView2.Focused;
                splitContainer1.Enabled = panelFiltr.Enabled = false;
            }
            try
            {
                // Progress is shown only when the grid passed in is one of the two tables and its
                // flag is on. A null grid never shows the marquee.
                if ((CzyPokazywacPostepGrid1 && grid == customDataGridView1) || (CzyPokazywacPostepGrid2 && grid == customDataGridView2))
                    ProgressBarMarque();
                // The old rows are cleared before the fill starts, so a failed fill leaves the
                // table empty rather than stale.
                if (grid != null) grid.DataSource = null;
                if (a == null)
                {
                    if (grid == customDataGridView1) await GridWypelnijLewy();
                    else if (grid == customDataGridView2) await GridWypelnijPrawy();
                }
                else
                {
                    await a();
                }

            }
            finally
            {
                // The last task to end re-enables the panels and hides the bar, even if the
                // fill throws. The exception still reaches the awaiting caller.
                if (--dlugieZadania == 0)
                {
                    ProgressVisible(false, 100);
                    splitContainer1.Enabled = panelFiltr.Enabled = true;
                }
                if (g1f) customDataGridView1.Focus();
                if (g2f) customDataGridView2.Focus();
            }

        }
        /// <summary>
        /// The filter is saved to history before the run, so the entry is kept even if the run
        /// fails.
        /// </summary>
        public virtual async void btSzukaj_Click(object sender, EventArgs e)
        {
            if (FiltrKontrolek != null) FiltrKontrolek.ZapiszWHistorii();
            await WykonajDlugieZadanie(customDataGridView1);
        }

        /// <summary>
        /// Each new selection in the first table refills the second. Clearing the first table's
        /// data source also raises this event, but with no selected rows it does nothing.
        /// </summary>
        protected virtual async void customDataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            if ((sender as DataGridView).SelectedRows.Count > 0)
                await WykonajDlugieZadanie(customDataGridView2);
        }

        /// <summary>
        /// Both fill hooks are empty here; a derived form overrides them to load its tables.
        /// </summary>
        public virtual async Task GridWypelnijLewy()
        {

        }

        public virtual async Task GridWypelnijPrawy()
        {

        }
        protected void AnulowanieWlacz()
        {
            buttonAnuluj.Visible = true;
        }

        /// <summary>
        /// This only sets a flag. The running task must check CzyAnulowacDlugieZadanie itself; the
        /// next long task clears it.
        /// </summary>
        private void buttonAnuluj_Click(object sender, EventArgs e)
        {
            CzyAnulowacDlugieZadanie = true;
            ProgressBarMarque();
            labelPostep.Text = "Czekaj na dokończenie zadania.";
        }

        /// <summary>
        /// Shows the text over the whole form. A BackgroundWorker sleeps off the delay and hides
        /// the text in RunWorkerCompleted, which runs back on the UI thread, unless a later
        /// message has taken its place. A click hides it early.
        /// </summary>
        public void Message(string tekst, int sekund)
        {
            message.Text = tekst;
            message.Visible = true;
            message.Dock = DockStyle.Fill;
            message.BringToFront();
            message.Refresh();
            var w = new BackgroundWorker();
            w.DoWork += (object sender, DoWorkEventArgs ea) => { Thread.Sleep(1000 * sekund); };
            komunikat = w;
            w.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs ea) => { if (komunikat == w) message.Visible = false; };
            w.RunWorkerAsync();
        }

        private BackgroundWorker komunikat;

        private void message_Click(object sender, EventArgs e)
        {
            message.Visible = false;
        }

        /// <summary>
        /// The value is reset before Maximum changes. A value above a smaller new maximum would
        /// make the ProgressBar throw.
        /// </summary>
        protected void ProgressVisible(bool visible, int max = 100)
        {
            ProgressSet(0);
            progressBarPostep.Maximum = max;
            progressBarPostep.Style = ProgressBarStyle.Continuous;

            panelProgress.Visible = visible;
        }

        /// <summary>
        /// percent must stay within the bar's Minimum and Maximum, or setting Value throws. This
        /// method must be called on the UI thread.
        /// </summary>
        protected void ProgressSet(int percent)
        {
            labelPostep.Text = $"{percent}%";
            progressBarPostep.Value = percent;
        }

        protected void ProgressSet_ThreadSafety(int progress)
        {
            if (this.InvokeRequired)
                this.Invoke(new MethodInvoker(() => { ProgressSet(progress); })); //Invokes delegate
            else
                ProgressSet(progress);
        }

        /// <summary>
        /// Value++ past Maximum throws, so callers must call this no more than Maximum times after
        /// a reset.
        /// </summary>
        protected void ProgressNext()
        {
            if (this.InvokeRequired)
                this.Invoke(new MethodInvoker(() => { progressBarPostep.Value++; })); //Invokes delegate
            else
                progressBarPostep.Value++;
        }

        private void ProgressBarMarque()
        {
            labelPostep.Text = "Pracuję.";
            panelProgress.Visible = true;
            progressBarPostep.Style = ProgressBarStyle.Marquee;
        }

        protected HistoriaFiltrow FiltrKontrolek { get; private set; }

        /// <summary>
        /// A right click steps through the saved filter history; a left click runs the search
        /// through the Click handler.
        /// </summary>
        private void btSzukaj_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && FiltrKontrolek != null)
            {
                FiltrKontrolek.Nastepny();
            }
        }

        /// <summary>
        /// Starts the filter history over the filter panel's edit controls, with its own table of
        /// saved sets (string columns guid, kontrolka and wartosc).
        /// </summary>
        private void IForms2_Load(object sender, EventArgs e)
        {
            var historia = new System.Data.DataTable();
            foreach (string kolumna in new[] { "guid", "kontrolka", "wartosc" })
                historia.Columns.Add(kolumna);
            FiltrKontrolek = new HistoriaFiltrow(this, panelFiltr, historia);
        }

        protected virtual async void ckPodsuma_CheckedChanged(object sender, EventArgs e)
        {
            
        }
    }
}
