namespace CustomGrid
{
    partial class Filtr
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ostatnieFiltryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ColumnLacznik = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnKolumna = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnWartosc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDelete = new System.Windows.Forms.DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnLacznik,
            this.ColumnKolumna,
            this.ColumnWartosc,
            this.ColumnDelete});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(2);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 24;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(412, 136);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ostatnieFiltryToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(146, 26);
            // 
            // ostatnieFiltryToolStripMenuItem
            // 
            this.ostatnieFiltryToolStripMenuItem.Name = "ostatnieFiltryToolStripMenuItem";
            this.ostatnieFiltryToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.ostatnieFiltryToolStripMenuItem.Text = "Ostatnie filtry";
            // 
            // ColumnLacznik
            // 
            this.ColumnLacznik.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLacznik.HeaderText = "Łącznik";
            this.ColumnLacznik.Name = "ColumnLacznik";
            this.ColumnLacznik.Width = 51;
            // 
            // ColumnKolumna
            // 
            this.ColumnKolumna.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnKolumna.FillWeight = 102.7397F;
            this.ColumnKolumna.HeaderText = "Kolumna";
            this.ColumnKolumna.Name = "ColumnKolumna";
            // 
            // ColumnWartosc
            // 
            this.ColumnWartosc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnWartosc.DataPropertyName = "Wartosc";
            this.ColumnWartosc.FillWeight = 47.26028F;
            this.ColumnWartosc.HeaderText = "Wartość";
            this.ColumnWartosc.Name = "ColumnWartosc";
            this.ColumnWartosc.ToolTipText = "Aby uzyskać minus  trzeba wpisać ^- ,  ^ zmienia zakres na minus, np  -^- spowoduje zapis na  <=-";
            // 
            // ColumnDelete
            // 
            this.ColumnDelete.FillWeight = 40F;
            this.ColumnDelete.HeaderText = "X";
            this.ColumnDelete.Name = "ColumnDelete";
            this.ColumnDelete.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColumnDelete.Text = "X";
            this.ColumnDelete.Width = 40;
            // 
            // Filtr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.dataGridView1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "Filtr";
            this.Size = new System.Drawing.Size(412, 136);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ostatnieFiltryToolStripMenuItem;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnLacznik;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnKolumna;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnWartosc;
        private System.Windows.Forms.DataGridViewButtonColumn ColumnDelete;
    }
}
