/*
 * Declares the base form's controls and builds its layout. A split container holds two grids, and
 * below it sits a filter panel with date pickers and a Wykonaj button. On top is a hidden progress
 * strip, along with a hidden message button.
 */
using System;
using System.Windows.Forms;

namespace CustomGrid
{
    partial class IForms : Form
    {
        
        /// <summary>
        /// StylIForms2 hides this container or collapses its second panel.
        /// </summary>
        protected SplitContainer splitContainer1;
        
        protected Panel panelCustomFiltr;
        protected CheckBox ckPodsuma;
        protected Label labelDoDnia;
        protected Label labelOdDnia;
        protected Button btSzukaj;
        public Filtr filtr1;

        protected Label labelPostep;
        protected ProgressBar progressBarPostep;

        /// <summary>
        /// Message docks it to fill the form and brings it to front. A click hides it again.
        /// </summary>
        protected Button message;
        protected Panel panelFiltr;
        protected Panel panelProgress;
        protected TableLayoutPanel tableLayoutPanelFiltr;
        protected ToolTip toolTipButtonSzukaj;

        
        protected CustomDataGridView customDataGridView1;
        protected CustomDataGridView customDataGridView2;
        public DateTimePicker dDo;
        public DateTimePicker dOd;
        private Button buttonAnuluj;


        /// <summary>
        /// Here it owns only the tooltip, which Dispose releases through this container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ckPodsuma = new CheckBox();
            this.labelDoDnia = new Label();
            this.dDo = new DateTimePicker();
            this.labelOdDnia = new Label();
            this.dOd = new DateTimePicker();
            this.btSzukaj = new Button();

            
            this.splitContainer1 = new SplitContainer();

            this.customDataGridView1 = new CustomDataGridView();
            this.customDataGridView2 = new CustomDataGridView();
            this.labelPostep = new Label();
            this.progressBarPostep = new ProgressBar();

            this.message = new Button();
            this.panelFiltr = new Panel();

            this.panelCustomFiltr = new Panel();
            this.tableLayoutPanelFiltr = new TableLayoutPanel();
            this.filtr1 = new Filtr();
            this.panelProgress = new Panel();
            this.buttonAnuluj = new Button();
            this.toolTipButtonSzukaj = new ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.customDataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customDataGridView2)).BeginInit();
            this.panelFiltr.SuspendLayout();
            this.tableLayoutPanelFiltr.SuspendLayout();
            this.panelProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // ckPodsuma
            // 
            this.ckPodsuma.AutoSize = true;
            this.tableLayoutPanelFiltr.SetColumnSpan(this.ckPodsuma, 2);
            this.ckPodsuma.Dock = DockStyle.Fill;
            this.ckPodsuma.Location = new System.Drawing.Point(3, 3);
            this.ckPodsuma.Name = "ckPodsuma";
            this.ckPodsuma.Size = new System.Drawing.Size(190, 20);
            this.ckPodsuma.TabIndex = 75;
            this.ckPodsuma.Text = "Podsuma po dokumencie";
            this.ckPodsuma.UseVisualStyleBackColor = true;
            this.ckPodsuma.CheckedChanged += new EventHandler(ckPodsuma_CheckedChanged);            
            // 
            // labelDoDnia
            // 
            this.labelDoDnia.AutoSize = true;
            this.labelDoDnia.Dock = DockStyle.Fill;
            this.labelDoDnia.Location = new System.Drawing.Point(3, 52);
            this.labelDoDnia.Name = "labelDoDnia";
            this.labelDoDnia.Size = new System.Drawing.Size(43, 26);
            this.labelDoDnia.TabIndex = 74;
            this.labelDoDnia.Text = "Do dnia";
            this.labelDoDnia.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dDo
            // 
            this.dDo.CustomFormat = "yyyy.MM.dd HH:mm:ss";
            this.dDo.Dock = DockStyle.Fill;
            this.dDo.Format = DateTimePickerFormat.Custom;
            this.dDo.Location = new System.Drawing.Point(52, 55);
            this.dDo.Name = "dDo";
            this.dDo.RightToLeftLayout = true;
            this.dDo.Size = new System.Drawing.Size(141, 20);
            this.dDo.TabIndex = 73;
            // 
            // labelOdDnia
            // 
            this.labelOdDnia.AutoSize = true;
            this.labelOdDnia.Dock = DockStyle.Fill;
            this.labelOdDnia.Location = new System.Drawing.Point(3, 26);
            this.labelOdDnia.Name = "labelOdDnia";
            this.labelOdDnia.Size = new System.Drawing.Size(43, 26);
            this.labelOdDnia.TabIndex = 72;
            this.labelOdDnia.Text = "Od dnia";
            this.labelOdDnia.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dOd
            // 
            this.dOd.CustomFormat = "yyyy.MM.dd HH:mm:ss";
            this.dOd.Dock = DockStyle.Fill;
            this.dOd.Format = DateTimePickerFormat.Custom;
            this.dOd.Location = new System.Drawing.Point(52, 29);
            this.dOd.Name = "dOd";
            this.dOd.Size = new System.Drawing.Size(141, 20);
            this.dOd.TabIndex = 71;
            // 
            // btSzukaj
            // 
            this.tableLayoutPanelFiltr.SetColumnSpan(this.btSzukaj, 2);
            this.btSzukaj.Dock = DockStyle.Fill;
            this.btSzukaj.Location = new System.Drawing.Point(3, 81);
            this.btSzukaj.Name = "btSzukaj";
            this.btSzukaj.Size = new System.Drawing.Size(190, 21);
            this.btSzukaj.TabIndex = 70;
            this.btSzukaj.Text = "Wykonaj";
            this.toolTipButtonSzukaj.SetToolTip(this.btSzukaj, "Wciśnij prawy klawisz myszy aby ustawić poprednie filtry");
            this.btSzukaj.UseVisualStyleBackColor = true;
            this.btSzukaj.Click += new System.EventHandler(this.btSzukaj_Click);
            this.btSzukaj.MouseUp += new MouseEventHandler(this.btSzukaj_MouseUp);

            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.customDataGridView1);
            this.splitContainer1.Panel2.Controls.Add(this.customDataGridView2);
            this.splitContainer1.Size = new System.Drawing.Size(1107, 457);
            this.splitContainer1.SplitterDistance = 500;
            this.splitContainer1.TabIndex = 76;
            // 
            // customDataGridView1
            // 
            this.customDataGridView1.AllowUserToAddRows = false;
            this.customDataGridView1.AllowUserToDeleteRows = false;
            this.customDataGridView1.AllowUserToOrderColumns = true;
            this.customDataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.customDataGridView1.Dock = DockStyle.Fill;
            this.customDataGridView1.Location = new System.Drawing.Point(0, 0);
            this.customDataGridView1.MenuEnabled = true;
            this.customDataGridView1.Name = "customDataGridView1";
            this.customDataGridView1.PrintHeader = "";
            this.customDataGridView1.RowHeadersVisible = false;
            this.customDataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.customDataGridView1.Size = new System.Drawing.Size(500, 457);
            this.customDataGridView1.TabIndex = 59;
            this.customDataGridView1.WydrukNumeracja = true;
            this.customDataGridView1.WydrukPodsuma = false;
            this.customDataGridView1.SelectionChanged += new EventHandler(this.customDataGridView1_SelectionChanged);
            // 
            // customDataGridView2
            // 
            this.customDataGridView2.AllowUserToAddRows = false;
            this.customDataGridView2.AllowUserToDeleteRows = false;
            this.customDataGridView2.AllowUserToOrderColumns = true;
            this.customDataGridView2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.customDataGridView2.Dock = DockStyle.Fill;
            this.customDataGridView2.Location = new System.Drawing.Point(0, 0);
            this.customDataGridView2.MenuEnabled = true;
            this.customDataGridView2.Name = "customDataGridView2";
            this.customDataGridView2.PrintHeader = "";
            this.customDataGridView2.RowHeadersVisible = false;
            this.customDataGridView2.Size = new System.Drawing.Size(603, 457);
            this.customDataGridView2.TabIndex = 0;
            this.customDataGridView2.WydrukNumeracja = true;
            this.customDataGridView2.WydrukPodsuma = false;
            // 
            // labelPostep
            // 
            this.labelPostep.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelPostep.Location = new System.Drawing.Point(471, -2);
            this.labelPostep.Margin = new Padding(0);
            this.labelPostep.Name = "labelPostep";
            this.labelPostep.Size = new System.Drawing.Size(91, 13);
            this.labelPostep.TabIndex = 80;
            this.labelPostep.Text = "0%";
            this.labelPostep.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;


            this.progressBarPostep.Dock = DockStyle.Top;
            this.progressBarPostep.Location = new System.Drawing.Point(0, 0);
            this.progressBarPostep.Name = "progressBarPostep";
            this.progressBarPostep.Size = new System.Drawing.Size(1032, 6);
            this.progressBarPostep.TabIndex = 79;

            // 
            // message
            // 
            this.message.Location = new System.Drawing.Point(1020, 53);
            this.message.Name = "message";
            this.message.Size = new System.Drawing.Size(75, 23);
            this.message.TabIndex = 77;
            this.message.Text = "message";
            this.message.UseVisualStyleBackColor = true;
            this.message.Visible = false;
            this.message.Click += new System.EventHandler(this.message_Click);
            // 
            // panelFiltr
            // 
            this.panelFiltr.Controls.Add(this.panelCustomFiltr);
            this.panelFiltr.Controls.Add(this.tableLayoutPanelFiltr);
            this.panelFiltr.Controls.Add(this.filtr1);
            this.panelFiltr.Dock = DockStyle.Bottom;
            this.panelFiltr.Location = new System.Drawing.Point(0, 457);
            this.panelFiltr.Name = "panelFiltr";
            this.panelFiltr.Size = new System.Drawing.Size(1107, 105);
            this.panelFiltr.TabIndex = 81;
            // 
            // panelCustomFiltr
            // 
            this.panelCustomFiltr.BorderStyle = BorderStyle.Fixed3D;
            this.panelCustomFiltr.Dock = DockStyle.Fill;
            this.panelCustomFiltr.Location = new System.Drawing.Point(604, 0);
            this.panelCustomFiltr.Name = "panelCustomFiltr";
            this.panelCustomFiltr.Size = new System.Drawing.Size(503, 105);
            this.panelCustomFiltr.TabIndex = 77;
            // 
            // tableLayoutPanelFiltr
            // 
            this.tableLayoutPanelFiltr.ColumnCount = 2;
            this.tableLayoutPanelFiltr.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            this.tableLayoutPanelFiltr.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 75F));
            this.tableLayoutPanelFiltr.Controls.Add(this.btSzukaj, 0, 3);
            this.tableLayoutPanelFiltr.Controls.Add(this.dOd, 1, 1);
            this.tableLayoutPanelFiltr.Controls.Add(this.dDo, 1, 2);
            this.tableLayoutPanelFiltr.Controls.Add(this.ckPodsuma, 0, 0);
            this.tableLayoutPanelFiltr.Controls.Add(this.labelDoDnia, 0, 2);
            this.tableLayoutPanelFiltr.Controls.Add(this.labelOdDnia, 0, 1);
            this.tableLayoutPanelFiltr.Dock = DockStyle.Left;
            this.tableLayoutPanelFiltr.Location = new System.Drawing.Point(408, 0);
            this.tableLayoutPanelFiltr.Name = "tableLayoutPanelFiltr";
            this.tableLayoutPanelFiltr.RowCount = 4;
            this.tableLayoutPanelFiltr.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanelFiltr.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanelFiltr.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanelFiltr.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanelFiltr.Size = new System.Drawing.Size(196, 105);
            this.tableLayoutPanelFiltr.TabIndex = 78;
            // 
            // filtr1
            // 
            this.filtr1.CzyStatyczny = false;
            this.filtr1.Dock = DockStyle.Left;
            this.filtr1.Location = new System.Drawing.Point(0, 0);
            this.filtr1.Margin = new Padding(2);
            this.filtr1.Name = "filtr1";
            this.filtr1.Nrprac = "";
            this.filtr1.Size = new System.Drawing.Size(408, 105);
            this.filtr1.TabIndex = 68;
            // 
            // panelProgress
            // 
            this.panelProgress.Controls.Add(this.labelPostep);
            this.panelProgress.Controls.Add(this.progressBarPostep);
            this.panelProgress.Controls.Add(this.buttonAnuluj);
            this.panelProgress.Dock = DockStyle.Top;
            this.panelProgress.Location = new System.Drawing.Point(0, 0);
            this.panelProgress.Name = "panelProgress";
            this.panelProgress.Size = new System.Drawing.Size(1107, 8);
            this.panelProgress.TabIndex = 82;
            this.panelProgress.Visible = false;
            // 
            // buttonAnuluj
            // 
            this.buttonAnuluj.Dock = DockStyle.Right;
            this.buttonAnuluj.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonAnuluj.Location = new System.Drawing.Point(1032, 0);
            this.buttonAnuluj.Margin = new Padding(3, 0, 3, 3);
            this.buttonAnuluj.Name = "buttonAnuluj";
            this.buttonAnuluj.Size = new System.Drawing.Size(75, 8);
            this.buttonAnuluj.TabIndex = 81;
            this.buttonAnuluj.Text = "Anuluj";
            this.buttonAnuluj.UseVisualStyleBackColor = true;
            this.buttonAnuluj.Visible = false;
            this.buttonAnuluj.Click += new System.EventHandler(this.buttonAnuluj_Click);

            // 
            // IForms2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1107, 562);
            this.Controls.Add(this.panelProgress);
            this.Controls.Add(this.message);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelFiltr);
            this.MinimumSize = new System.Drawing.Size(434, 222);
            this.Name = "IForms2";
            this.Load += new System.EventHandler(this.IForms2_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.customDataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customDataGridView2)).EndInit();
            this.panelFiltr.ResumeLayout(false);
            this.tableLayoutPanelFiltr.ResumeLayout(false);
            this.tableLayoutPanelFiltr.PerformLayout();
            this.panelProgress.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
