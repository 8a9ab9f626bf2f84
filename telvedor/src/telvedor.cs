/*
 * Runs an interactive find-and-replace over the text collections of a ClsTc5 or ClsDc5 object, and
 * also defines FrmSaving, a small progress window. The constructor fills the language checklist
 * and creates one unstarted task bound to one of six Replace methods, chosen by eTextSource.
 * btnReplace_Click checks the inputs, then starts that task and a timer. The task walks its
 * collection, asks Yes/No/Cancel for each checked-language text that contains the search string,
 * edits confirmed texts in place and builds a report. A shared CancellationTokenSource lets the
 * prompt, the Cancel button or closing the form stop the walk, and a continuation stores the
 * report in Result and sets DialogResult.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using telvedor.sql;
using telvedor.Ixnera;


namespace telvedor
{
    public partial class FrmReplaceText : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Picks both the owner object (Tc5 or Dc5) and which of its text collections is searched;
        /// each value maps to one Replace method in the constructor.
        /// </summary>
        public enum eTextSource
        {
            Tc5_Mk5,
            Tc5_Mk5s,
            Tc5_Web,
            Dc5_Mk5,
            Dc5_Mk5s,
            Dc5_Web
        }
        
        /// <summary>
        /// Report handed back to the caller; it starts as "No replacements" and the task
        /// continuation overwrites it with the Replace method's output.
        /// </summary>
        public string Result { get; private set; }

        ClsTc5 Tc5;
        ClsDc5 Dc5;

        /// <summary>
        /// Created unstarted in the constructor so btnReplace_Click can start it; the Cancel,
        /// closing and timer handlers read its Status.
        /// </summary>
        Task<string> ReplaceTask;
        /// <summary>
        /// One source shared by the prompt loop, the Cancel button and form closing; the code never
        /// resets it, and btnReplace stays disabled after the first run.
        /// </summary>
        CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Progress counters written by the running Replace method and read by Timer_Tick to show
        /// "handled/total" in the title bar.
        /// </summary>
        int totalTextsToHandle;
        int handeledTexts;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnReplace;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit txtFind;
        private DevExpress.XtraEditors.TextEdit txtReplaceWith;
        private DevExpress.XtraEditors.CheckedListBoxControl cbLangs;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.HyperlinkLabelControl hllSelectAll;
        private DevExpress.XtraEditors.HyperlinkLabelControl hllSelectNone;
        private System.Windows.Forms.Timer Timer;

        /// <summary>
        /// Takes both owner objects because the Dc5 sources still read their language entries from
        /// Tc5.Languages; only the object that matches TextSource has its texts searched.
        /// </summary>
        public FrmReplaceText(ClsTc5 Tc5, ClsDc5 Dc5, eTextSource TextSource)
        {
            InitializeComponent();
            this.Tc5 = Tc5;
            this.Dc5 = Dc5;
            Result = "No replacements";
            ActiveControl = txtFind;

            // Tc5 sources list every language of Tc5, all checked. Dc5 sources list only the
            // languages their definitions store: EN and NE for Mk5 and Mk5s, and EN alone for Web.
            switch (TextSource)
            {
                case eTextSource.Tc5_Mk5:
                case eTextSource.Tc5_Mk5s:
                case eTextSource.Tc5_Web:
                    foreach (ClsLanguage Lang in Tc5.Languages)
                    {
                        cbLangs.Items.Add(Lang, true);
                    }
                    break;
                case eTextSource.Dc5_Mk5:
                case eTextSource.Dc5_Mk5s:
                    cbLangs.Items.Add(Tc5.Languages["EN"], true);
                    cbLangs.Items.Add(Tc5.Languages["NE"], true);
                    break;
                case eTextSource.Dc5_Web:
                    cbLangs.Items.Add(Tc5.Languages["EN"], true);
                    break;
                default:
                    throw new Exception("Unknown Text Type");
            }

            // The lambdas read txtFind and txtReplaceWith when the task runs, not here, so the
            // values typed before pressing Replace are the ones used.
            switch (TextSource)
            {
                case eTextSource.Tc5_Mk5:
                    ReplaceTask = new Task<string>((a) => ReplaceTc5_Mk5Texts(txtFind.Text, txtReplaceWith.Text), CancellationTokenSource);
                    break;
                case eTextSource.Tc5_Mk5s:
                    ReplaceTask = new Task<string>((a) => ReplaceTc5_Mk5sTexts(txtFind.Text, txtReplaceWith.Text), CancellationTokenSource);
                    break;
                case eTextSource.Tc5_Web:
                    ReplaceTask = new Task<string>((a) => ReplaceTc5_WebTexts(txtFind.Text, txtReplaceWith.Text), CancellationTokenSource);
                    break;
                case eTextSource.Dc5_Mk5:
                    ReplaceTask = new Task<string>((a) => ReplaceDc5_Mk5Texts(txtFind.Text, txtReplaceWith.Text), CancellationTokenSource);
                    break;
                case eTextSource.Dc5_Mk5s:
                    ReplaceTask = new Task<string>((a) => ReplaceDc5_Mk5sTexts(txtFind.Text, txtReplaceWith.Text), CancellationTokenSource);
                    break;
                case eTextSource.Dc5_Web:
                    ReplaceTask = new Task<string>((a) => ReplaceDc5_WebTexts(txtFind.Text, txtReplaceWith.Text), CancellationTokenSource);
                    break;
                default:
                    throw new Exception("Unknown Text Type");
            }
        }
        /// <summary>
        /// Walks Tc5.Mk5Texts in order. For each text whose language is checked and whose Text
        /// contains find (a case-sensitive ordinal match), it asks the user and, on Yes, replaces
        /// every occurrence and adds a report line. Choosing Cancel on the prompt requests
        /// cancellation, which takes effect at the next text. The other five Replace methods follow
        /// this pattern over their own collections.
        /// </summary>
        string ReplaceTc5_Mk5Texts(string find, string replace)
        {
            string res = string.Empty;
            totalTextsToHandle = Tc5.Mk5Texts.Count;
            foreach (ClsMk5Text Text in Tc5.Mk5Texts)
            {
                // Counted before the cancellation check, so the text at which the loop stops is
                // still included in the progress count.
                handeledTexts++;
                // Cancellation is checked only here, at the start of each text, so a prompt
                // already on screen is answered first.
                if (CancellationTokenSource.IsCancellationRequested)
                {
                    res += "Replace canceled.";
                    break;
                }
                if (IsLangSelected(Text.LangCode) && Text.Text.Contains(find))
                {
                    // The bracketed key joins LangCode, Type, Seq and FontSize with underscores so
                    // the user can tell which entry is meant.
                    var dr = DevExpress.XtraEditors.XtraMessageBox.Show("Replace " + find + " with " + replace + " in [" + Text.LangCode + "_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.Text + "?",
                               "Replace", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        // The report line is built before the replacement, so it shows the old
                        // text. Replace changes every occurrence: find "ab" with replacement "Q"
                        // turns "xabyab" into "xQyQ".
                        res += "Replaced " + find + " with " + replace + " in [" + Text.LangCode + "_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.Text + Environment.NewLine;
                        Text.Text = Text.Text.Replace(find, txtReplaceWith.Text);
                    }
                    else
                        if (dr == DialogResult.Cancel)
                            CancellationTokenSource.Cancel();
                }
            }
            if (!string.IsNullOrEmpty(res))
                return res;
            else
                return find + " was not found";
        }

        /// <summary>
        /// Same flow as ReplaceTc5_Mk5Texts, over Tc5.Mk5sTexts, with the same four-part key.
        /// </summary>
        string ReplaceTc5_Mk5sTexts(string find, string replace)
        {
            string res = string.Empty;
            totalTextsToHandle = Tc5.Mk5sTexts.Count;
            foreach (ClsMk5sText Text in Tc5.Mk5sTexts)
            {
                handeledTexts++;
                if (CancellationTokenSource.IsCancellationRequested)
                {
                    res += "Replace canceled.";
                    break;
                }
                if (IsLangSelected(Text.LangCode) && Text.Text.Contains(find))
                {
                    var dr = DevExpress.XtraEditors.XtraMessageBox.Show("Replace " + find + " with " + replace + " in [" + Text.LangCode + "_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.Text + "?",
                               "Replace", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        res += "Replaced " + find + " with " + replace + " in [" + Text.LangCode + "_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.Text + Environment.NewLine;
                        Text.Text = Text.Text.Replace(find, txtReplaceWith.Text);
                    }
                    else
                        if (dr == DialogResult.Cancel)
                        CancellationTokenSource.Cancel();
                }
            }
            if (!string.IsNullOrEmpty(res))
                return res;
            else
                return find + " was not found";
        }

        /// <summary>
        /// Same flow over Tc5.WebTexts; these texts carry no font size, so the key is LangCode,
        /// TextType and Seq only.
        /// </summary>
        string ReplaceTc5_WebTexts(string find, string replace)
        {
            string res = string.Empty;
            totalTextsToHandle = Tc5.WebTexts.Count;
            foreach (ClsWebText Text in Tc5.WebTexts)
            {
                handeledTexts++;
                if (CancellationTokenSource.IsCancellationRequested)
                {
                    res += "Replace canceled.";
                    break;
                }
                if (IsLangSelected(Text.LangCode) && Text.Text.Contains(find))
                {
                    var dr = DevExpress.XtraEditors.XtraMessageBox.Show("Replace " + find + " with " + replace + " in [" + Text.LangCode + "_" + Text.TextType + "_" + Text.Seq.ToString() + "] " + Text.Text + "?",
                               "Replace", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        res += "Replaced " + find + " with " + replace + " in [" + Text.LangCode + "_" + Text.TextType + "_" + Text.Seq.ToString() + "] " + Text.Text + Environment.NewLine;
                        Text.Text = Text.Text.Replace(find, txtReplaceWith.Text);
                    }
                    else
                        if (dr == DialogResult.Cancel)
                        CancellationTokenSource.Cancel();
                }
            }
            if (!string.IsNullOrEmpty(res))
                return res;
            else
                return find + " was not found";
        }

        /// <summary>
        /// Each Dc5 definition holds an English and a Dutch string in one object, so one item can
        /// raise up to two prompts: EN for English, then NE for Dutch. The language code in the key
        /// is written literally rather than read from the item.
        /// </summary>
        string ReplaceDc5_Mk5Texts(string find, string replace)
        {
            string res = string.Empty;
            totalTextsToHandle = Dc5.Mk5Texts.Count;
            foreach (ClsMk5TextDef Text in Dc5.Mk5Texts)
            {
                handeledTexts++;
                if (CancellationTokenSource.IsCancellationRequested)
                {
                    res += "Replace canceled.";
                    break;
                }
                // "EN" must equal the Code of the ClsLanguage added to cbLangs in the constructor,
                // or this branch never runs.
                if (IsLangSelected("EN") && Text.English.Contains(find))
                {
                    var dr = DevExpress.XtraEditors.XtraMessageBox.Show("Replace " + find + " with " + replace + " in [EN_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.English + "?",
                               "Replace", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        res += "Replaced " + find + " with " + replace + " in [EN_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.English + Environment.NewLine;
                        Text.English = Text.English.Replace(find, txtReplaceWith.Text);
                    }
                    else
                        if (dr == DialogResult.Cancel)
                        CancellationTokenSource.Cancel();
                }
                // Reached even if the user chose Cancel on the EN prompt just above, because
                // cancellation is checked only at the next item.
                if (IsLangSelected("NE") && Text.Dutch.Contains(find))
                {
                    var dr = DevExpress.XtraEditors.XtraMessageBox.Show("Replace " + find + " with " + replace + " in [NE_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.Dutch + "?",
                               "Replace", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        res += "Replaced " + find + " with " + replace + " in [NE_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.Dutch + Environment.NewLine;
                        Text.Dutch = Text.Dutch.Replace(find, txtReplaceWith.Text);
                    }
                    else
                        if (dr == DialogResult.Cancel)
                        CancellationTokenSource.Cancel();
                }
            }
            if (!string.IsNullOrEmpty(res))
                return res;
            else
                return find + " was not found";
        }

        /// <summary>
        /// Same two-language flow as ReplaceDc5_Mk5Texts, over Dc5.Mk5sTexts.
        /// </summary>
        string ReplaceDc5_Mk5sTexts(string find, string replace)
        {
            string res = string.Empty;
            totalTextsToHandle = Dc5.Mk5sTexts.Count;
            foreach (ClsMk5sTextDef Text in Dc5.Mk5sTexts)
            {
                handeledTexts++;
                if (CancellationTokenSource.IsCancellationRequested)
                {
                    res += "Replace canceled.";
                    break;
                }
                if (IsLangSelected("EN") && Text.English.Contains(find))
                {
                    var dr = DevExpress.XtraEditors.XtraMessageBox.Show("Replace " + find + " with " + replace + " in [EN_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.English + "?",
                               "Replace", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        res += "Replaced " + find + " with " + replace + " in [EN_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.English + Environment.NewLine;
                        Text.English = Text.English.Replace(find, txtReplaceWith.Text);
                    }
                    else
                        if (dr == DialogResult.Cancel)
                        CancellationTokenSource.Cancel();
                }
                if (IsLangSelected("NE") && Text.Dutch.Contains(find))
                {
                    var dr = DevExpress.XtraEditors.XtraMessageBox.Show("Replace " + find + " with " + replace + " in [NE_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.Dutch + "?",
                               "Replace", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        res += "Replaced " + find + " with " + replace + " in [NE_" + Text.Type + "_" + Text.Seq.ToString() + "_" + Text.FontSize.ToString() + "] " + Text.Dutch + Environment.NewLine;
                        Text.Dutch = Text.Dutch.Replace(find, txtReplaceWith.Text);
                    }
                    else
                        if (dr == DialogResult.Cancel)
                        CancellationTokenSource.Cancel();
                }
            }
            if (!string.IsNullOrEmpty(res))
                return res;
            else
                return find + " was not found";
        }

        /// <summary>
        /// Single-language flow over Dc5.WebTexts; only EN is ever offered for this source, and the
        /// key has no font size.
        /// </summary>
        string ReplaceDc5_WebTexts(string find, string replace)
        {
            string res = string.Empty;
            totalTextsToHandle = Dc5.WebTexts.Count;
            foreach (ClsWebTextDef Text in Dc5.WebTexts)
            {
                handeledTexts++;
                if (CancellationTokenSource.IsCancellationRequested)
                {
                    res += "Replace canceled.";
                    break;
                }
                if (IsLangSelected("EN") && Text.Text.Contains(find))
                {
                    var dr = DevExpress.XtraEditors.XtraMessageBox.Show("Replace " + find + " with " + replace + " in [EN_" + Text.TextType + "_" + Text.Seq.ToString() + "] " + Text.Text + "?",
                               "Replace", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        res += "Replaced " + find + " with " + replace + " in [EN_" + Text.TextType + "_" + Text.Seq.ToString() + "] " + Text.Text + Environment.NewLine;
                        Text.Text = Text.Text.Replace(find, txtReplaceWith.Text);
                    }
                    else
                        if (dr == DialogResult.Cancel)
                        CancellationTokenSource.Cancel();
                }
            }
            if (!string.IsNullOrEmpty(res))
                return res;
            else
                return find + " was not found";
        }

        /// <summary>
        /// Checks, in order, for a non-empty find text, a non-empty replacement and at least one
        /// checked language. The first failure shows an error, focuses that control and returns
        /// without starting anything. string.Replace throws on an empty search string, so the first
        /// check keeps one from reaching the task. The second means this form cannot replace text
        /// with nothing.
        /// </summary>
        private void btnReplace_Click(object sender, EventArgs e)
        {
            if(string.IsNullOrEmpty(txtFind.Text))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Please enter a text to find.",
                               "Empty Find field", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtFind.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtReplaceWith.Text))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Please enter a text to replace.",
                               "Empty Replace With field", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtReplaceWith.Focus();
                return;
            }
            if (cbLangs.CheckedItems.Count == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Please select at least 1 language.",
                               "No Language Selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                cbLangs.Focus();
                return;
            }
            // The text boxes are locked so the values the task reads cannot be edited mid-run;
            // btnReplace stays disabled, so the task is started at most once.
            txtFind.Enabled = false;
            txtReplaceWith.Enabled = false;
            btnReplace.Enabled = false;
            btnCancel.Enabled = true;
            Timer.Start();
            ReplaceTask.Start();
            // Runs after the task ends. It marks Tc5 changed for every source, including Dc5 ones
            // and runs with no replacements. It sets DialogResult to Cancel if any cancellation
            // was requested and to OK otherwise; setting DialogResult closes a modally shown form.
            ReplaceTask.ContinueWith(t =>
            {
                Tc5.SetChanged();
                Result = string.IsNullOrEmpty(t.Result) ? "No replacements" : t.Result;
                DialogResult = CancellationTokenSource.IsCancellationRequested ? DialogResult.Cancel : DialogResult.OK;
            });
        }

        /// <summary>
        /// Acts only while the task is Running: it requests cancellation, then blocks until the
        /// open prompt is answered and the loop exits. The button's DialogResult is Cancel, so
        /// clicking it also closes a modal form.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (ReplaceTask.Status == TaskStatus.Running)
            {
                btnCancel.Enabled = false;
                CancellationTokenSource.Cancel();
                ReplaceTask.Wait();
            }
        }
        /// <summary>
        /// When the user closes the form during a run, it cancels and waits in the same way as the
        /// Cancel button; other close reasons skip the wait.
        /// </summary>
        private void FrmReplaceText_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && ReplaceTask.Status == TaskStatus.Running)
            {
                btnCancel.Enabled = false;
                CancellationTokenSource.Cancel();
                ReplaceTask.Wait();
            }
        }
        /// <summary>
        /// Shows progress in the form's title, for example "Texts handled: 12/40" after 12 of 40
        /// texts. It stops updating once the task leaves Running, so the last count shown stays.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (ReplaceTask.Status == TaskStatus.Running)
            {
                Text = "Texts handled: " + handeledTexts.ToString() + "/" + totalTextsToHandle.ToString();
            }
        }

        private void hllSelectAll_Click(object sender, EventArgs e)
        {
            cbLangs.CheckAll();
        }

        private void hllSelectNone_Click(object sender, EventArgs e)
        {
            cbLangs.UnCheckAll();
        }

        /// <summary>
        /// True if the language with this code is checked in cbLangs.
        /// </summary>
        private bool IsLangSelected(string LangCode)
        {
            // Linear scan of the checked items that compares Code by exact string equality; it is
            // called once per text, or twice for Dc5 Mk5 and Mk5s items.
            foreach (ClsLanguage Lang in cbLangs.CheckedItems)
            {
                if (Lang.Code == LangCode)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Disposing the designer container also disposes the Timer, which was created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: wires the Click, Tick and FormClosing handlers and makes btnReplace the
        /// Enter-key button and btnCancel the Escape-key button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnReplace = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.txtFind = new DevExpress.XtraEditors.TextEdit();
            this.txtReplaceWith = new DevExpress.XtraEditors.TextEdit();
            this.cbLangs = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.hllSelectAll = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.hllSelectNone = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.Timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.txtFind.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReplaceWith.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLangs)).BeginInit();
            this.SuspendLayout();
            // 
            // btnReplace
            // 
            this.btnReplace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReplace.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            this.btnReplace.Location = new System.Drawing.Point(216, 184);
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new System.Drawing.Size(75, 23);
            this.btnReplace.TabIndex = 0;
            this.btnReplace.Text = "Replace";
            this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(135, 184);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(19, 15);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(54, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "Find exact:";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(8, 41);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(65, 13);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "Replace with:";
            // 
            // txtFind
            // 
            this.txtFind.Location = new System.Drawing.Point(80, 12);
            this.txtFind.Name = "txtFind";
            this.txtFind.Size = new System.Drawing.Size(212, 20);
            this.txtFind.TabIndex = 4;
            // 
            // txtReplaceWith
            // 
            this.txtReplaceWith.Location = new System.Drawing.Point(80, 38);
            this.txtReplaceWith.Name = "txtReplaceWith";
            this.txtReplaceWith.Size = new System.Drawing.Size(212, 20);
            this.txtReplaceWith.TabIndex = 5;
            // 
            // cbLangs
            // 
            this.cbLangs.Cursor = System.Windows.Forms.Cursors.Default;
            this.cbLangs.Location = new System.Drawing.Point(80, 64);
            this.cbLangs.Name = "cbLangs";
            this.cbLangs.Size = new System.Drawing.Size(212, 78);
            this.cbLangs.TabIndex = 6;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(20, 67);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(53, 13);
            this.labelControl3.TabIndex = 7;
            this.labelControl3.Text = "Replace in:";
            // 
            // hllSelectAll
            // 
            this.hllSelectAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.hllSelectAll.Location = new System.Drawing.Point(80, 148);
            this.hllSelectAll.Name = "hllSelectAll";
            this.hllSelectAll.Size = new System.Drawing.Size(42, 13);
            this.hllSelectAll.TabIndex = 8;
            this.hllSelectAll.Text = "Select all";
            this.hllSelectAll.Click += new System.EventHandler(this.hllSelectAll_Click);
            // 
            // hllSelectNone
            // 
            this.hllSelectNone.Cursor = System.Windows.Forms.Cursors.Hand;
            this.hllSelectNone.Location = new System.Drawing.Point(128, 148);
            this.hllSelectNone.Name = "hllSelectNone";
            this.hllSelectNone.Size = new System.Drawing.Size(56, 13);
            this.hllSelectNone.TabIndex = 9;
            this.hllSelectNone.Text = "Select none";
            this.hllSelectNone.Click += new System.EventHandler(this.hllSelectNone_Click);
            // 
            // Timer
            // 
            this.Timer.Tick += new System.EventHandler(this.Timer_Tick);
            // 
            // FrmReplaceText
            // 
            this.AcceptButton = this.btnReplace;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(303, 219);
            this.Controls.Add(this.hllSelectNone);
            this.Controls.Add(this.hllSelectAll);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.cbLangs);
            this.Controls.Add(this.txtReplaceWith);
            this.Controls.Add(this.txtFind);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnReplace);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmReplace";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Replace Text";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmReplaceText_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.txtFind.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReplaceWith.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLangs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
namespace telvedor
{
    /// <summary>
    /// Marquee progress window with a message that callers can change through the public label; it
    /// has no control box, so code must close it.
    /// </summary>
    public class FrmSaving : Form
    {
        /// <summary>
        /// Screen point the window is centred on, taken from the constructor's width and height
        /// arguments.
        /// </summary>
        private int w;
        private int h;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar1;
        public System.Windows.Forms.Label lblSavingFor;

        /// <summary>
        /// width and height are used as the centre coordinates, not as the form's size.
        /// </summary>
        public FrmSaving(string FormTitle, string _Text, int width, int height)
        {
            InitializeComponent();
            w = width;
            h = height;
            this.Text = FormTitle;
            lblSavingFor.Text = _Text;
        }

        /// <summary>
        /// Runs when the form loads and replaces the CenterScreen start position with a position
        /// centred on w and h.
        /// </summary>
        private void FrmSaving_Load(object sender, EventArgs e)
        {
            this.TopMost = true;
            // Subtracts half the form's own size. For example, with w = 500 and a form 370 pixels
            // wide, the left edge lands at 500 - 185 = 315.
            this.Location = new Point(w - this.Width / 2, h - this.Height / 2);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the marquee bar animates without progress values, and the form is
        /// TopMost with no minimise or maximise buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSaving));
            this.lblSavingFor = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblSavingFor
            // 
            this.lblSavingFor.AutoSize = true;
            this.lblSavingFor.Name = "lblSavingFor";
            this.lblSavingFor.Size = new System.Drawing.Size(49, 13);
            this.lblSavingFor.TabIndex = 0;
            this.lblSavingFor.Text = "Saving...";
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.progressBar1.Location = new System.Drawing.Point(12, 39);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(330, 15);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            // 
            // FrmSaving
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 64);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblSavingFor);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSaving";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Save DataCore";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrmSaving_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
