/*
 * A borderless dialog lists a column's suggestion items and returns what the user picks, several
 * at a time. The constructor binds the list to the Kolumna's PodpowiedzLista and its member names.
 * Wybierz copies each selected item, or that item's value-member property read through reflection,
 * into WybraneElementy and closes with OK. Anuluj closes with Cancel and does not assign
 * WybraneElementy.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace CustomGrid
{
    /// <summary>
    /// wybiera jednego lub kilka podpowiedzi 
    /// w zależności czy zwracany obiekt requstuje value member czy wybrany element
    /// </summary>
    public class FiltrPodpowiedz: Form
    {
        /// <summary>
        /// Kept so the Wybierz handler can read PodpowiedzValueMember when it is clicked.
        /// </summary>
        Kolumna K { get; set; }
        /// <summary>
        /// Null until Wybierz is clicked, unless set from outside. It then holds a new list, which
        /// is empty when nothing is selected.
        /// </summary>
        public IEnumerable<object> WybraneElementy { get; set; }
        public Button buttonWybierz;
        public Button buttonAnuluj;
        private ListBox listBox1;
        public FiltrPodpowiedz(Kolumna k)
        {
            K = k;
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterParent;
            listBox1.DataSource = k.PodpowiedzLista;
            listBox1.ValueMember = k.PodpowiedzValueMember;
            listBox1.DisplayMember = k.PodpowiedzDisplayMember;
            // Clears any selection left by binding, so the list opens with nothing chosen.
            listBox1.ClearSelected();
        }

        private void buttonAnuluj_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonWybierz_Click(object sender, System.EventArgs e)
        {
            var l = new List<object>();
            foreach(var o in listBox1.SelectedItems)
            {
                // Falls back to the whole item when no value member is set or the item's runtime
                // type has no public property of that name. For example, with "Id" as the value
                // member, an item whose type lacks Id is added unchanged.
                if (string.IsNullOrEmpty(K.PodpowiedzValueMember) || 
                    o.GetType().GetProperty(K.PodpowiedzValueMember)==null)
                {
                    l.Add(o);
                }
                else
                {
                    // Otherwise the list gets the property's value in place of the item.
                    l.Add(o.GetType().GetProperty(K.PodpowiedzValueMember)?.GetValue(o));
                }
            }
            WybraneElementy = l;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        #region kod generowany
        /// <summary>
        /// Required designer variable.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.buttonWybierz = new System.Windows.Forms.Button();
            this.buttonAnuluj = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBox1.Size = new System.Drawing.Size(284, 225);
            this.listBox1.TabIndex = 0;
            // 
            // buttonWybierz
            // 
            this.buttonWybierz.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonWybierz.Location = new System.Drawing.Point(0, 225);
            this.buttonWybierz.Name = "buttonWybierz";
            this.buttonWybierz.Size = new System.Drawing.Size(142, 36);
            this.buttonWybierz.TabIndex = 1;
            this.buttonWybierz.Text = "Wybierz";
            this.buttonWybierz.UseVisualStyleBackColor = true;
            this.buttonWybierz.Click += new System.EventHandler(this.buttonWybierz_Click);
            // 
            // buttonAnuluj
            // 
            this.buttonAnuluj.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonAnuluj.Location = new System.Drawing.Point(142, 225);
            this.buttonAnuluj.Name = "buttonAnuluj";
            this.buttonAnuluj.Size = new System.Drawing.Size(142, 36);
            this.buttonAnuluj.TabIndex = 2;
            this.buttonAnuluj.Text = "Anuluj";
            this.buttonAnuluj.UseVisualStyleBackColor = true;
            this.buttonAnuluj.Click += new System.EventHandler(this.buttonAnuluj_Click);
            // 
            // FiltrPodpowiedz
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.ControlBox = false;
            this.Controls.Add(this.buttonAnuluj);
            this.Controls.Add(this.buttonWybierz);
            this.Controls.Add(this.listBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FiltrPodpowiedz";
            this.Opacity = 0.9D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Wybierz ";
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
