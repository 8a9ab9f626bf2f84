/*
 * Shows a read-only window describing one database. The database's info object fills most of the
 * top text boxes through a binding source. The installed data core and text core versions are
 * written by hand into two more boxes. The constructor also fills the Download Combinations list,
 * with App, OS, WebApp and Hardware cells for each row. The copy button turns those rows into
 * tab-separated text on the clipboard. The constructor must call InitializeComponent before it
 * touches any control or the binding source.
 */
using telvedor.Ixnera;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telvedor.sql
{
    internal class FrmShowDbInfo : Form
    {
        public FrmShowDbInfo(ClsDc5 _Dc5, ClsTc5 _Tc5, ClsDs5 _Ds5)
        {
            this.Ds5 = _Ds5;
            this.Dc5 = _Dc5;
            this.InitializeComponent();
            this.tbSysDataCore.Text = _Dc5.History.Version.ToString();
            // Joins the installed edition and revision with a dot, e.g. 5 and 12 give "5.12".
            this.tbSysTextCore.Text = string.Concat(new string[]
            {
                _Tc5.Info.Edition.ToString(),
                ".",
                _Tc5.Info.Revision.ToString()
            });
            // Runs after InitializeComponent, whose bindings read from this binding source.
            this.clsDs5InfoBindingSource.DataSource = _Ds5.Info;
            foreach (ClsDownloadCombination dc in this.Ds5.Download_Combinations)
            {
                // The combination's As5 value picks an entry in the Ds5 Applications, and that
                // entry's file name is what the Dc5 is asked to load.
                ClsApp app = _Dc5.LoadApplication(_Ds5.Applications[dc.As5].FileName);
                // Combinations whose application cannot be loaded are left out, so the list can
                // have fewer rows than Download_Combinations.
                if (app != null)
                {
                    ListViewItem lvi = new ListViewItem(app.FileNameAndDescription + " (" + app.Info.CodeSource + ")");
                    // The row keeps its combination object in Tag; the copy handler reads only the
                    // cell text.
                    lvi.Tag = dc;
                    lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, dc.Bs5));
                    // The third cell gets the fixed label "No Web App" instead of Ws5 when the
                    // combination has none, so every added row has at least three cells.
                    if (dc.HasNoWs5)
                    {
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "No Web App"));
                    }
                    else
                    {
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, dc.Ws5));
                    }
                    // An unknown master module only raises a message, once per combination while
                    // the form is being built; the row is still added, without a Hardware cell, so
                    // its copied line has three fields.
                    if (_Dc5.MasterModuleTypes.GetVariation(dc.MasterModuleCode) == null)
                    {
                        MessageBox.Show("In the downloadcombinations is mastermodule " + dc.MasterModuleCode + " used, but this mastermodule is not defined in the Dc5");
                    }
                    else
                    {
                        // GetVariation is called a second time here, and its ToString text fills
                        // the Hardware column.
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, _Dc5.MasterModuleTypes.GetVariation(dc.MasterModuleCode).ToString()));
                    }
                    this.lvDLC.Items.Add(lvi);
                }
            }
        }

        /// <summary>
        /// Walks the rows in list order and each row's cells, starting with the item's own text, so
        /// the columns come out as App, OS, WebApp and then Hardware when present.
        /// </summary>
        private void btCopyToClipboard_Click(object sender, EventArgs e)
        {
            string t = "";
            foreach (ListViewItem lvi in this.lvDLC.Items)
            {
                int cnt = 0;
                foreach (ListViewItem.ListViewSubItem lsi in lvi.SubItems)
                {
                    // A tab goes before every cell but the first, and every row ends in CRLF, e.g.
                    // "App\tWin\tNo Web App\r\n".
                    t = t + ((cnt == 0) ? "" : "\t") + lsi.Text;
                    cnt++;
                }
                t += "\r\n";
            }
            try
            {
                // With no rows the text is empty, which Clipboard.SetText rejects by throwing;
                // that and a busy clipboard end in the message below.
                Clipboard.SetText(t);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Copy to clipboard failed !");
            }
        }

        /// <summary>
        /// The components container holds the binding source, which was created with it, so
        /// disposing the container releases that source along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places every control and wires the copy button. It binds each read-only info
        /// box to a property of ClsDs5_Info, with LastSave shown in the "F" date format. The
        /// binding source starts typed to ClsDs5_Info, so the bindings can resolve their property
        /// names before the constructor assigns the real info object.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmShowDbInfo));
            this.label1 = new Label();
            this.tbDbName = new TextBox();
            this.label2 = new Label();
            this.tbGUID = new TextBox();
            this.label3 = new Label();
            this.tbDBEditionRevision = new TextBox();
            this.label4 = new Label();
            this.tbDs5Format = new TextBox();
            this.label5 = new Label();
            this.textBox5 = new TextBox();
            this.label6 = new Label();
            this.textBox6 = new TextBox();
            this.label7 = new Label();
            this.label8 = new Label();
            this.tbSysDataCore = new TextBox();
            this.tbSysTextCore = new TextBox();
            this.label9 = new Label();
            this.tabControl1 = new TabControl();
            this.tabDLCs = new TabPage();
            this.btCopyToClipboard = new Button();
            this.lvDLC = new ListView();
            this.colAS5 = new ColumnHeader();
            this.colBS5 = new ColumnHeader();
            this.colWS5 = new ColumnHeader();
            this.colHW = new ColumnHeader();
            this.textBox1 = new TextBox();
            this.textBox2 = new TextBox();
            this.textBox3 = new TextBox();
            this.clsDs5InfoBindingSource = new BindingSource(this.components);
            this.tabControl1.SuspendLayout();
            this.tabDLCs.SuspendLayout();
            ((ISupportInitialize)this.clsDs5InfoBindingSource).BeginInit();
            this.SuspendLayout();
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new Point(65, 40);
            this.label1.Name = "label1";
            this.label1.Size = new Size(38, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name:";
            // tbDbName
            this.tbDbName.DataBindings.Add(new Binding("Text", this.clsDs5InfoBindingSource, "Name", true));
            this.tbDbName.Location = new Point(109, 37);
            this.tbDbName.Name = "tbDbName";
            this.tbDbName.ReadOnly = true;
            this.tbDbName.Size = new Size(224, 20);
            this.tbDbName.TabIndex = 1;
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new Point(66, 66);
            this.label2.Name = "label2";
            this.label2.Size = new Size(37, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "GUID:";
            // tbGUID
            this.tbGUID.DataBindings.Add(new Binding("Text", this.clsDs5InfoBindingSource, "Guid", true));
            this.tbGUID.Location = new Point(109, 63);
            this.tbGUID.Name = "tbGUID";
            this.tbGUID.ReadOnly = true;
            this.tbGUID.Size = new Size(224, 20);
            this.tbGUID.TabIndex = 2;
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new Point(17, 91);
            this.label3.Name = "label3";
            this.label3.Size = new Size(86, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Edition.Revision:";
            // tbDBEditionRevision
            this.tbDBEditionRevision.DataBindings.Add(new Binding("Text", this.clsDs5InfoBindingSource, "Edition", true));
            this.tbDBEditionRevision.Location = new Point(109, 88);
            this.tbDBEditionRevision.Name = "tbDBEditionRevision";
            this.tbDBEditionRevision.ReadOnly = true;
            this.tbDBEditionRevision.Size = new Size(26, 20);
            this.tbDBEditionRevision.TabIndex = 3;
            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new Point(173, 91);
            this.label4.Name = "label4";
            this.label4.Size = new Size(64, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Ds5 Format:";
            // tbDs5Format
            this.tbDs5Format.DataBindings.Add(new Binding("Text", this.clsDs5InfoBindingSource, "Format", true));
            this.tbDs5Format.Location = new Point(243, 88);
            this.tbDs5Format.Name = "tbDs5Format";
            this.tbDs5Format.ReadOnly = true;
            this.tbDs5Format.Size = new Size(90, 20);
            this.tbDs5Format.TabIndex = 5;
            // label5
            this.label5.AutoSize = true;
            this.label5.Location = new Point(45, 117);
            this.label5.Name = "label5";
            this.label5.Size = new Size(58, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Last Save:";
            // textBox5
            this.textBox5.DataBindings.Add(new Binding("Text", this.clsDs5InfoBindingSource, "LastSave", true, DataSourceUpdateMode.OnValidation, null, "F"));
            this.textBox5.Location = new Point(109, 114);
            this.textBox5.Name = "textBox5";
            this.textBox5.ReadOnly = true;
            this.textBox5.Size = new Size(224, 20);
            this.textBox5.TabIndex = 6;
            // label6
            this.label6.AutoSize = true;
            this.label6.Location = new Point(379, 63);
            this.label6.Name = "label6";
            this.label6.Size = new Size(61, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "Data_Core:";
            // textBox6
            this.textBox6.DataBindings.Add(new Binding("Text", this.clsDs5InfoBindingSource, "Dc5_Build", true));
            this.textBox6.Location = new Point(446, 60);
            this.textBox6.Name = "textBox6";
            this.textBox6.ReadOnly = true;
            this.textBox6.Size = new Size(55, 20);
            this.textBox6.TabIndex = 7;
            // label7
            this.label7.AutoSize = true;
            this.label7.Location = new Point(381, 89);
            this.label7.Name = "label7";
            this.label7.Size = new Size(59, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Text_Core:";
            // label8
            this.label8.AutoSize = true;
            this.label8.Location = new Point(510, 63);
            this.label8.Name = "label8";
            this.label8.Size = new Size(99, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "Installed on system:";
            // tbSysDataCore
            this.tbSysDataCore.Location = new Point(615, 60);
            this.tbSysDataCore.Name = "tbSysDataCore";
            this.tbSysDataCore.ReadOnly = true;
            this.tbSysDataCore.Size = new Size(55, 20);
            this.tbSysDataCore.TabIndex = 8;
            // tbSysTextCore
            this.tbSysTextCore.Location = new Point(615, 86);
            this.tbSysTextCore.Name = "tbSysTextCore";
            this.tbSysTextCore.ReadOnly = true;
            this.tbSysTextCore.Size = new Size(55, 20);
            this.tbSysTextCore.TabIndex = 11;
            // label9
            this.label9.AutoSize = true;
            this.label9.Location = new Point(510, 89);
            this.label9.Name = "label9";
            this.label9.Size = new Size(99, 13);
            this.label9.TabIndex = 3;
            this.label9.Text = "Installed on system:";
            // tabControl1
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl1.Controls.Add(this.tabDLCs);
            this.tabControl1.Location = new Point(12, 182);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(677, 219);
            this.tabControl1.TabIndex = 0;
            // tabDLCs
            this.tabDLCs.Controls.Add(this.btCopyToClipboard);
            this.tabDLCs.Controls.Add(this.lvDLC);
            this.tabDLCs.Location = new Point(4, 22);
            this.tabDLCs.Name = "tabDLCs";
            this.tabDLCs.Size = new Size(669, 193);
            this.tabDLCs.TabIndex = 2;
            this.tabDLCs.Text = "Download Combinations";
            this.tabDLCs.UseVisualStyleBackColor = true;
            // btCopyToClipboard
            this.btCopyToClipboard.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btCopyToClipboard.Location = new Point(546, 164);
            this.btCopyToClipboard.Name = "btCopyToClipboard";
            this.btCopyToClipboard.Size = new Size(120, 23);
            this.btCopyToClipboard.TabIndex = 2;
            this.btCopyToClipboard.Text = "Copy To Clipboard";
            this.btCopyToClipboard.UseVisualStyleBackColor = true;
            this.btCopyToClipboard.Click += new EventHandler(this.btCopyToClipboard_Click);
            // lvDLC
            this.lvDLC.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvDLC.Columns.AddRange(new ColumnHeader[] { this.colAS5, this.colBS5, this.colWS5, this.colHW });
            this.lvDLC.Location = new Point(3, 3);
            this.lvDLC.Name = "lvDLC";
            this.lvDLC.Size = new Size(663, 155);
            this.lvDLC.TabIndex = 1;
            this.lvDLC.UseCompatibleStateImageBehavior = false;
            this.lvDLC.View = View.Details;
            // colAS5
            this.colAS5.Text = "App";
            this.colAS5.Width = 220;
            // colBS5
            this.colBS5.Text = "OS";
            this.colBS5.Width = 100;
            // colWS5
            this.colWS5.Text = "WebApp";
            this.colWS5.Width = 100;
            // colHW
            this.colHW.Text = "Hardware";
            this.colHW.Width = 220;
            // textBox1
            this.textBox1.DataBindings.Add(new Binding("Text", this.clsDs5InfoBindingSource, "Revision", true));
            this.textBox1.Location = new Point(137, 88);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new Size(27, 20);
            this.textBox1.TabIndex = 4;
            // textBox2
            this.textBox2.DataBindings.Add(new Binding("Text", this.clsDs5InfoBindingSource, "Tc5_Edition", true));
            this.textBox2.Location = new Point(446, 86);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new Size(26, 20);
            this.textBox2.TabIndex = 9;
            // textBox3
            this.textBox3.DataBindings.Add(new Binding("Text", this.clsDs5InfoBindingSource, "Tc5_Revision", true));
            this.textBox3.Location = new Point(474, 86);
            this.textBox3.Name = "textBox3";
            this.textBox3.ReadOnly = true;
            this.textBox3.Size = new Size(27, 20);
            this.textBox3.TabIndex = 10;
            // clsDs5InfoBindingSource
            this.clsDs5InfoBindingSource.DataSource = typeof(ClsDs5_Info);
            // FrmShowDbInfo
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(701, 413);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.textBox5);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbDs5Format);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbSysTextCore);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbSysDataCore);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.textBox6);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.tbDBEditionRevision);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbGUID);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbDbName);
            this.Controls.Add(this.label1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmShowDbInfo";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Database Info";
            this.tabControl1.ResumeLayout(false);
            this.tabDLCs.ResumeLayout(false);
            ((ISupportInitialize)this.clsDs5InfoBindingSource).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Read in the constructor's loop over Download_Combinations.
        /// </summary>
        private ClsDs5 Ds5;

        private ClsDc5 Dc5;

        private IContainer components;
        private Label label1;
        private TextBox tbDbName;
        private Label label2;
        private TextBox tbGUID;
        private Label label3;
        private TextBox tbDBEditionRevision;
        private Label label4;
        private TextBox tbDs5Format;
        private Label label5;
        private TextBox textBox5;
        private Label label6;
        private TextBox textBox6;
        private Label label7;
        private Label label8;
        private TextBox tbSysDataCore;
        private TextBox tbSysTextCore;
        private Label label9;
        private TabControl tabControl1;
        private BindingSource clsDs5InfoBindingSource;
        private TextBox textBox1;
        private TextBox textBox2;
        private TextBox textBox3;
        private TabPage tabDLCs;
        private ListView lvDLC;
        private ColumnHeader colAS5;
        private ColumnHeader colBS5;
        private ColumnHeader colWS5;
        private ColumnHeader colHW;
        private Button btCopyToClipboard;
    }
}
