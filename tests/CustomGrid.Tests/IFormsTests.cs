/*
 * Exercises IForms through Okno, a subclass that supplies both grid fills and exposes its
 * protected parts. The tests cover search with the panels locked, the long-task wrapper, search
 * history on right click, the table layout styles, the progress panel and the timed message. Tests
 * pump the message loop themselves with DoEvents and Czekaj, because work posted to the UI thread
 * only runs when messages are processed, and two tests install a
 * WindowsFormsSynchronizationContext for that.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace CustomGrid.Tests
{
    public class IFormsTests
    {
        /// <summary>A form as callers derive it: the two fills overridden.</summary>
        class Okno : IForms
        {
            /// <summary>
            /// Lewy is swapped per test to decide what the first fill does; Prawy counts calls of
            /// the second fill.
            /// </summary>
            public Func<Task> Lewy = () => Task.CompletedTask;
            public int Prawy;
            public Okno()
            {
                // An always-visible Numer column gives filtr1 a row that UstawWarunek can fill.
                filtr1.AddColumns(new[] { new Kolumna("Numer", "numer") { CzyZawszeWidoczny = true } });
                Show();
                Application.DoEvents();
            }
            public override Task GridWypelnijLewy() => Lewy();
            public override async Task GridWypelnijPrawy() => Prawy++;
            /// <summary>
            /// Locked means the split and the filter panel are disabled and the progress panel is
            /// shown; Odblokowane is the reverse of all three.
            /// </summary>
            public bool Zablokowane => !splitContainer1.Enabled && !panelFiltr.Enabled && panelProgress.Visible;
            public bool Odblokowane => splitContainer1.Enabled && panelFiltr.Enabled && !panelProgress.Visible;
            public CustomDataGridView Lewa => customDataGridView1;
            public HistoriaFiltrow Historia => FiltrKontrolek;
            public Button Wykonaj => btSzukaj;
            public SplitContainer Podzial => splitContainer1;
            public ProgressBar Pasek => progressBarPostep;
            public Label Etykieta => labelPostep;
            public Panel Postep => panelProgress;
            public Button Komunikat => message;
            public void Pokaz(int max) => ProgressVisible(true, max);
            public void Ustaw(int procent) => ProgressSet(procent);
            public void UstawZWatku(int procent) => ProgressSet_ThreadSafety(procent);
            public void Nastepny() => ProgressNext();
            public void Zglos(int procent) => ((IProgress<int>)Progress).Report(procent);
            public void Anulowanie() => AnulowanieWlacz();
            public bool Anulowane => CzyAnulowacDlugieZadanie;
        }

        static DataTable Tabela(params string[] numery)
        {
            var dt = new DataTable();
            dt.Columns.Add("numer");
            foreach (string n in numery) dt.Rows.Add(n);
            return dt;
        }

        [Fact]
        public void Wykonaj_FillsTheFirstTableWithPanelsBlocked_AndASelectedRowFillsTheSecond()
        {
            var okno = new Okno();
            bool zablokowane = false;
            // The lambda has no await, so it runs to its end inside the click and records the lock
            // state while the fill is under way.
            okno.Lewy = async () => { zablokowane = okno.Zablokowane; okno.Lewa.DataSource = Tabela("FV/1", "FV/2"); };

            okno.btSzukaj_Click(okno, EventArgs.Empty);

            Assert.True(zablokowane);
            Assert.True(okno.Odblokowane);
            Assert.Equal(2, okno.Lewa.Rows.Count);
            int prawy = okno.Prawy;
            // Selecting a row of the first table fills the second one, once.
            okno.Lewa.Rows[1].Selected = true;
            Assert.Equal(prawy + 1, okno.Prawy);
        }

        [Fact]
        public async Task WykonajDlugieZadanie_RunsTheGivenFunction_AndAFailureReachesTheCallerWithPanelsBackOn()
        {
            var okno = new Okno();
            bool wlasne = false;
            await okno.WykonajDlugieZadanie(okno.Lewa, async () => wlasne = okno.Zablokowane);
            Assert.True(wlasne);

            // The throw happens when the delegate is called, not inside a returned task, and the
            // test expects it to reach the awaiting caller with the panels unlocked afterwards.
            okno.Lewy = () => throw new InvalidOperationException("błąd");
            await Assert.ThrowsAsync<InvalidOperationException>(() => okno.WykonajDlugieZadanie(okno.Lewa));
            Assert.True(okno.Odblokowane);
        }

        /// <summary>
        /// Raises a right-button mouse-up on the control through its protected OnMouseUp.
        /// </summary>
        static void PrawyKlik(Control c) => typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });

        [Fact]
        public void RightClickOnWykonaj_PutsBackTheEarlierSearchesInTurn()
        {
            var okno = new Okno();
            Assert.NotNull(okno.Historia);
            var od = new DateTime(2026, 1, 5);
            okno.filtr1.UstawWarunek("[Numer]FV/1");
            okno.dOd.Value = od;
            okno.btSzukaj_Click(okno, EventArgs.Empty);
            okno.filtr1.UstawWarunek("[Numer]FV/2");
            okno.dOd.Value = od.AddDays(1);
            okno.btSzukaj_Click(okno, EventArgs.Empty);
            // A repeat search with nothing changed adds no entry, so only two are kept.
            okno.btSzukaj_Click(okno, EventArgs.Empty);

            // Right clicks step through the saved filter text and date together and go round:
            // first, second, first.
            foreach (int i in new[] { 0, 1, 0 })
            {
                PrawyKlik(okno.Wykonaj);
                Assert.Equal("[Numer]FV/" + (i + 1), okno.filtr1.WarunekTekstowy);
                Assert.Equal(od.AddDays(i), okno.dOd.Value);
            }
        }
    
        [Fact]
        public void StylIForms2_ShowsNoneOneOrBothTables()
        {
            var okno = new Okno();
            okno.StylIForms2 = StylIForms.Grid_0;
            Assert.False(okno.Podzial.Visible);
            okno.StylIForms2 = StylIForms.Grid_1;
            Assert.True(okno.Podzial.Visible && okno.Podzial.Panel2Collapsed && !okno.Podzial.Panel1Collapsed);
            okno.StylIForms2 = StylIForms.Grid_2;
            Assert.False(okno.Podzial.Panel2Collapsed);
        }

        /// <summary>
        /// Pumps messages up to 100 times with 30 ms pauses, about three seconds at most, until the
        /// condition holds. It does not fail on its own; the assertion after it does.
        /// </summary>
        static void Czekaj(Func<bool> warunek)
        {
            for (int i = 0; i < 100 && !warunek(); i++) { Application.DoEvents(); Thread.Sleep(30); }
        }

        [Fact]
        public void Progress_MovesTheBarAndLabel_FromAnyThreadAndThroughProgress_AndAnulujAsksToStop()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var okno = new Okno();
            okno.Pokaz(10);
            okno.Ustaw(4);
            // The label shows the bar value with a percent sign, not its share of Maximum: 4 of 10
            // reads 4%.
            Assert.Equal((true, 10, 4, "4%"), (okno.Postep.Visible, okno.Pasek.Maximum, okno.Pasek.Value, okno.Etykieta.Text));
            okno.Nastepny();
            Assert.Equal(5, okno.Pasek.Value);
            var watek = new Thread(() => okno.UstawZWatku(7));
            watek.Start();
            // The other thread's update lands through the message loop, which Czekaj keeps
            // pumping.
            Czekaj(() => !watek.IsAlive);
            Assert.Equal("7%", okno.Etykieta.Text);
            // Progress reports are posted, so the bar changes only after messages are pumped.
            okno.Zglos(9);
            Czekaj(() => okno.Pasek.Value == 9);
            Assert.Equal(9, okno.Pasek.Value);

            okno.Anulowanie();
            var anuluj = (Button)okno.Postep.Controls["buttonAnuluj"];
            Assert.True(anuluj.Visible);
            // Anuluj sets the cancel flag and replaces the label text.
            anuluj.PerformClick();
            Assert.True(okno.Anulowane);
            Assert.Equal("Czekaj na dokończenie zadania.", okno.Etykieta.Text);
            bool anulowane = true;
            // Starting a new long task clears the flag, and the lambda runs before the call
            // returns, so anulowane is already set for the assertion.
            _ = okno.WykonajDlugieZadanie(okno.Lewa, async () => anulowane = okno.Anulowane);
            Assert.False(anulowane);
        }

        [Fact]
        public void Message_ShowsTheText_UntilItsSecondsPassOrAClick()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var okno = new Okno();
            okno.Message("Zapisano", 1);
            Assert.True(okno.Komunikat.Visible);
            Assert.Equal("Zapisano", okno.Komunikat.Text);
            // With 1 second the message hides on its own; below, a click hides it at once.
            Czekaj(() => !okno.Komunikat.Visible);
            Assert.False(okno.Komunikat.Visible);

            okno.Message("Drugi", 30);
            okno.Komunikat.PerformClick();
            Assert.False(okno.Komunikat.Visible);
        }
    }
}
