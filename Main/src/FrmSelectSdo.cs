/*
 * A modal Windows Forms dialog that, during an upgrade, lets the user choose between a function's
 * controller dataset (left panel) and its database dataset (right panel), or create a new database
 * dataset when none exists. Each constructor uses ClsSdo.IsCompatible to choose a layout. A
 * compatible pair is shown with both sides in Novice mode. An incompatible pair blocks keeping the
 * controller side, switches the new side to Expert/PFM mode and snapshots field bytes into
 * FactoryFields for the Restore button. The Keep buttons commit the active cell, validate
 * relations through CheckSdoRelations, store the chosen dataset in Sdo and close with OK. Any
 * other close asks for confirmation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using telvedor;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using FlexCell;
using Main.UserControls;

namespace Main
{
    public class FrmSelectSdo:Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnKeepDatabaseDataset;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        
        /// <summary>
        /// Field name to raw bytes, captured once in a constructor and written back by the Restore
        /// handler. It stays null when the datasets are compatible, which makes Restore a no-op.
        /// </summary>
        private Dictionary<string, byte[]> FactoryFields;
        /// <summary>
        /// Grid in the right panel. It is null when no database dataset is shown (second
        /// constructor before Create, or after Delete); the Keep Database handler then just closes
        /// with OK.
        /// </summary>
        private Grid NewUcSdo;
        private Grid OldUcSdo;
        private ClsUnitSettings UnitSettings;
        /// <summary>
        /// Set only by the second constructor; btnCreateDataset_Click dispatches on its runtime
        /// type.
        /// </summary>
        private IFunctionOrBaseFunction _Function_New;
        private aClsMk5Source _Mk5Src;
        private ClsTc5 Tc5;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// The dataset the user accepted. It is assigned only by the Keep handlers right before
        /// DialogResult becomes OK; if the chosen side has no grid, it keeps its previous value.
        /// </summary>
        public ClsSdo Sdo { get; private set; }

        private System.Windows.Forms.TextBox tbDescription;
        private System.Windows.Forms.Button btnKeepControllerDataset;
        private System.Windows.Forms.Label lblChangesFoundIn;
        private System.Windows.Forms.Label lblControllerSDODefNotCompatible;

        private System.Windows.Forms.Button btnCreateDataset;
        private System.Windows.Forms.Button btnDeleteDataset;
        private System.Windows.Forms.Label lblRecommendedFactSet;
        private System.Windows.Forms.Button btnRestoreFactorySettings;

        /// <summary>
        /// Compares a controller dataset with a database dataset. The unit settings of the old
        /// dataset are used to render both grids.
        /// </summary>
        public FrmSelectSdo(string _FuncName, string _Description, ClsSdo _OldSdo, ClsSdo _NewSdo, aClsMk5Source _Mk5Src, ClsTc5 Tc5)
        {
            InitializeComponent();

            // Appends to the designer text, e.g. "Changes found in " plus a function name gives
            // "Changes found in <name>:".
            lblChangesFoundIn.Text = lblChangesFoundIn.Text + _FuncName + ":";
            tbDescription.Text = _Description;
            
            UnitSettings = _OldSdo.UnitSettings;

            this._Mk5Src = _Mk5Src;
            this.Tc5 = Tc5;

            if (ClsSdo.IsCompatible(_OldSdo, _NewSdo))
            {
                Disable(_OldSdo);
                Disable(_NewSdo);
            }
            else
            {
                // Incompatible case: the controller dataset cannot be kept, and the database
                // dataset becomes editable. Its current bytes become the values that Restore
                // returns to.
                Disable(_OldSdo);
                Disable_KeepControllerDataset();
                Enable(_NewSdo);
                CreateFactoryFields(_NewSdo);
                ShowButton_Restore();
            }

            ShowOldSdo(_OldSdo, UnitSettings);
            ShowNewSdo(_NewSdo, UnitSettings);
            ShowLabel_RecommendedFactSet();
        }

        /// <summary>
        /// Used when the database side has a function but no dataset. The right panel shows a
        /// placeholder label instead of a grid.
        /// </summary>
        public FrmSelectSdo(string _FuncName, string _Description, ClsSdo _OldSdo, IFunctionOrBaseFunction _Function_New, aClsMk5Source _Mk5Src, ClsTc5 Tc5)
        {
            InitializeComponent();

            lblChangesFoundIn.Text = lblChangesFoundIn.Text + _FuncName + ":";
            tbDescription.Text = _Description;

            UnitSettings = _OldSdo.UnitSettings;

            this._Function_New = _Function_New;
            this._Mk5Src = _Mk5Src;
            this.Tc5 = Tc5;

            if(ClsSdo.IsCompatible(_OldSdo, _Function_New))
            {
                Disable(_OldSdo);
            }
            else
            {
                // Incompatible case: Create/Delete are offered. The snapshot is taken from the
                // controller dataset, so a created dataset is later filled from it by Restore.
                Disable(_OldSdo);
                Disable_KeepControllerDataset();
                ShowButton_CreateDataset();
                CreateFactoryFields(_OldSdo);
            }

            ShowOldSdo(_OldSdo, UnitSettings);
            ShowLabel_NoDatasetFound();
        }

        /// <summary>
        /// Clearing the panel first makes repeated calls replace the grid rather than stack
        /// controls. Week timers get their own control; other datasets use UcSdoObj with fixed
        /// widths for columns 3 to 5 and column 7 hidden.
        /// </summary>
        private void ShowOldSdo(ClsSdo Sdo, ClsUnitSettings Units)
        {
            splitContainer1.Panel1.Controls.Clear();
            if (Sdo is ClsSdoWeekTimer)
            {
                OldUcSdo = new UcWeekTimer(Sdo, Units) { Dock = DockStyle.Fill };
                splitContainer1.Panel1.Controls.Add(OldUcSdo);
            }
            else
            {
                OldUcSdo = new UcSdoObj(Sdo, Units, null, null) { Dock = DockStyle.Fill };

                OldUcSdo.Column(5).Width = 100;
                OldUcSdo.Column(4).Width = 200;
                OldUcSdo.Column(3).Width = 220;
                OldUcSdo.Column(7).Visible = false;
                splitContainer1.Panel1.Controls.Add(OldUcSdo);
            }
        }
        /// <summary>
        /// Same as ShowOldSdo for the right panel. It is called again after Create and Restore so
        /// that the grid is rebuilt from the dataset's current values.
        /// </summary>
        private void ShowNewSdo(ClsSdo Sdo, ClsUnitSettings Units)
        {
            splitContainer1.Panel2.Controls.Clear();
            if (Sdo is ClsSdoWeekTimer)
            {
                NewUcSdo = new UcWeekTimer(Sdo, Units) { Dock = DockStyle.Fill };
                splitContainer1.Panel2.Controls.Add(NewUcSdo);
            }
            else
            {
                NewUcSdo = new UcSdoObj(Sdo, Units, null, null) { Dock = DockStyle.Fill };
                NewUcSdo.Column(5).Width = 100;
                NewUcSdo.Column(4).Width = 200;
                NewUcSdo.Column(3).Width = 220;
                NewUcSdo.Column(7).Visible = false;
                splitContainer1.Panel2.Controls.Add(NewUcSdo);
            }
        }

        /// <summary>
        /// Switches the dataset's Mk5Src.AppSettings to Expert with PFM_Modus on. CheckSdoRelations
        /// reads PFM_Modus to decide between an interactive prompt and a plain error.
        /// </summary>
        private void Enable(ClsSdo Sdo)
        {
            Sdo.Mk5Src.AppSettings.AccessLevel = eAccessLevel.Expert;
            Sdo.Mk5Src.AppSettings.PFM_Modus = true;
        }
        private void Disable(ClsSdo Sdo)
        {
            Sdo.Mk5Src.AppSettings.AccessLevel = eAccessLevel.Novice;
            Sdo.Mk5Src.AppSettings.PFM_Modus = false;
        }

        /// <summary>
        /// Rebuilt from scratch on each call. Dictionary.Add throws if a key repeats.
        /// </summary>
        private void CreateFactoryFields(ClsSdo Sdo)
        {
            FactoryFields = new Dictionary<string, byte[]>();
            foreach(var _Item in Sdo.GetFieldsAndExtraFields())
            {
                FactoryFields.Add(_Item.Key, _Item.Value.BytesValue);
            }
        }

        private void Disable_KeepControllerDataset()
        {
            btnKeepControllerDataset.Enabled = false;
            lblControllerSDODefNotCompatible.Visible = true;
        }
        private void ShowLabel_RecommendedFactSet()
        {
            lblRecommendedFactSet.Visible = true;
        }
        /// <summary>
        /// Clears the right panel but does not reset NewUcSdo; callers that drop the grid must null
        /// it themselves, as btnDeleteDataset_Click does.
        /// </summary>
        private void ShowLabel_NoDatasetFound()
        {
            splitContainer1.Panel2.Controls.Clear();
            Label _Label = new Label() { AutoSize = true, Text = "No dataset defined.", Font = new System.Drawing.Font(new FontFamily("Arial"), (float)14.0, System.Drawing.FontStyle.Bold) };
            splitContainer1.Panel2.Controls.Add(_Label);
        }
        private void ShowButton_CreateDataset()
        {
            btnCreateDataset.Visible = true;
            btnDeleteDataset.Visible = true;
        }
        private void ShowButton_Restore()
        {
            btnRestoreFactorySettings.Visible = true;
        }
        private void HideButton_Restore()
        {
            btnRestoreFactorySettings.Visible = false;
        }

        /// <summary>
        /// A week timer is accepted without relation checks. Other datasets must pass
        /// CheckSdoRelations before the dialog closes.
        /// </summary>
        private void btnKeepControllerDataset_Click(object sender, EventArgs e)
        {
            if(OldUcSdo != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                if(OldUcSdo is UcWeekTimer)
                {
                    var _Row = OldUcSdo.ActiveCell.Row;
                    var _Col = OldUcSdo.ActiveCell.Col;
                    splitContainer1.Panel1.Refresh();
                    Sdo = ((UcWeekTimer)OldUcSdo).Sdo;
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // SetValue runs on the active cell before the relations are checked, so the
                    // checked and accepted dataset reflects the cell being edited.
                    var _Row = OldUcSdo.ActiveCell.Row;
                    var _Col = OldUcSdo.ActiveCell.Col;
                    ((UcSdoObj)OldUcSdo).SetValue(_Row, _Col);
                    // None keeps the dialog open for further edits, OK accepts, and Cancel means
                    // the user aborted in the relation prompt. A controller dataset cannot be
                    // dropped, so Cancel only shows a message.
                    switch(CheckSdoRelations((UcSdoObj)OldUcSdo))
                    {
                        case DialogResult.None: { break; }
                        case DialogResult.OK:
                            splitContainer1.Panel1.Refresh();
                            Sdo = ((UcSdoObj)OldUcSdo).Sdo;
                            this.DialogResult = DialogResult.OK;
                            break;
                        case DialogResult.Cancel:
                            MessageBox.Show("Cannot remove a Dataset from the controller.", "Remove", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// Mirrors btnKeepControllerDataset_Click for the right panel. It differs only in how an
        /// aborted relation check is handled.
        /// </summary>
        private void btnKeepDatabaseDataset_Click(object sender, EventArgs e)
        {
            if(NewUcSdo != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                if(NewUcSdo is UcWeekTimer)
                {
                    var _Row = NewUcSdo.ActiveCell.Row;
                    var _Col = NewUcSdo.ActiveCell.Col;
                    splitContainer1.Panel2.Refresh();
                    Sdo = ((UcWeekTimer)NewUcSdo).Sdo;
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    var _Row = NewUcSdo.ActiveCell.Row;
                    var _Col = NewUcSdo.ActiveCell.Col;
                    ((UcSdoObj)NewUcSdo).SetValue(_Row, _Col);
                    switch(CheckSdoRelations((UcSdoObj)NewUcSdo))
                    {
                        case DialogResult.None: { break; }
                        case DialogResult.OK:
                            splitContainer1.Panel2.Refresh();
                            Sdo = ((UcSdoObj)NewUcSdo).Sdo;
                            this.DialogResult = DialogResult.OK;
                            break;
                        case DialogResult.Cancel:
                            // Aborting the relation prompt drops the new dataset through the
                            // Delete handler. PerformClick raises Click only when the button can
                            // be selected, so where Delete stays hidden (first constructor), the
                            // dialog simply stays open.
                            btnDeleteDataset.PerformClick();
                            break;
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            else
            {
                // No new dataset is shown, so the dialog closes with OK without assigning Sdo.
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The type checks are independent ifs, so the last matching branch determines _NewSdo; if
        /// none matches, nothing changes. The aClsFuncPSS branch builds from the function's
        /// definition with index 0, sets Status to 1 and adds the dataset to the function. Each
        /// click therefore adds another dataset there.
        /// </summary>
        private void btnCreateDataset_Click(object sender, EventArgs e)
        {
            ClsSdo _NewSdo = null;
            if(_Function_New is ClsFuncGenSett)
            {
                _NewSdo = ((ClsFuncGenSett)_Function_New).CreateDataset(Tc5.Texts(_Mk5Src.TextType));
            }
            if(_Function_New is ClsFuncSpecAlarm)
            {
                _NewSdo = ((ClsFuncSpecAlarm)_Function_New).CreateDataset(Tc5.Texts(_Mk5Src.TextType));
            }
            if(_Function_New is ClsFuncWeekTimer)
            {
                _NewSdo = ((ClsFuncWeekTimer)_Function_New).CreateDataset(Tc5.Texts(_Mk5Src.TextType));
            }
            if(_Function_New is ClsServicePlans)
            {
                _NewSdo = ((ClsServicePlans)_Function_New).CreateDataset(Tc5.Texts(_Mk5Src.TextType));
            }
            if(_Function_New is aClsFuncPSS)
            {
                _NewSdo = ((aClsFuncPSS)_Function_New).GetSdoDef().CreateNewSdo(0, _Mk5Src, null, _Function_New, Tc5.Texts(_Mk5Src.TextType));
                _NewSdo["Status", true].Value = 1;
                ((aClsFuncPSS)_Function_New).AddDataset(_NewSdo, false);
            }
            // ShowButton_Restore must come before PerformClick, because a hidden button does not
            // raise Click. Restore then copies the snapshotted controller values onto the fresh
            // dataset and redraws it.
            if(_NewSdo != null)
            {
                Enable(_NewSdo);
                ShowNewSdo(_NewSdo, UnitSettings);
                ShowButton_Restore();
                btnRestoreFactorySettings.PerformClick();
            }
        }
        private void btnDeleteDataset_Click(object sender, EventArgs e)
        {
            // With NewUcSdo null, Keep Database afterwards closes with OK without setting Sdo.
            NewUcSdo = null;
            splitContainer1.Panel2.Controls.Clear();
            ShowLabel_NoDatasetFound();
            HideButton_Restore();
        }

        /// <summary>
        /// Copies each snapshotted field onto the dataset in the right grid by key. Keys absent
        /// from that dataset are skipped; e.g. a snapshot {A, B} against a dataset with only A
        /// overwrites A and ignores B.
        /// </summary>
        private void btnRestoreFactorySettings_Click(object sender, EventArgs e)
        {
            if(FactoryFields != null)
            {
                ClsSdo _NewSdo = NewUcSdo is UcWeekTimer ? ((UcWeekTimer)NewUcSdo).Sdo : ((UcSdoObj)NewUcSdo).Sdo;

                foreach(var _Item in FactoryFields)
                {
                    try
                    {
                        if(_NewSdo.GetFieldsAndExtraFields().TryGetValue(_Item.Key, out aClsField _Field))
                        {
                            _Field.BytesValue = _Item.Value;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Could not copy " + _Item.Key + " from the controller dataset! Please copy this parameter manually.", "Copy Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                // Expert mode is reapplied and the grid rebuilt so that the restored bytes become
                // visible and editable.
                Enable(_NewSdo);
                ShowNewSdo(_NewSdo, UnitSettings);
            }
        }

        /// <summary>
        /// Returns OK when there is no grid or no unsatisfied relation. Otherwise it rebuilds the
        /// grid and highlights only the first unsatisfied relation. In PFM mode an Abort from
        /// FrmUnsatisfiedRelation yields Cancel and any other answer yields None. Outside PFM mode
        /// an error box is shown and the result is None, so the user can keep editing.
        /// </summary>
        private DialogResult CheckSdoRelations(UcSdoObj ucSdo)
        {
            if(ucSdo != null)
            {
                List<aClsRelation> _Relations = ucSdo.Sdo.GetUnsatisfiedRelations();
                if (_Relations.Count > 0)
                {
                    ucSdo.Rebuild();
                    _Relations[0].HighLightInUcSdoObj(ucSdo);
                    if(ucSdo.Sdo.Mk5Src.AppSettings.PFM_Modus)
                    {
                        if (FrmUnsatisfiedRelation.Show(_Relations[0].ToString()) == DialogResult.Abort)
                        {
                            return DialogResult.Cancel;
                        }
                        else
                        {
                            return DialogResult.None;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Could not resolve the dataset logic. Upgrade failed!" + Environment.NewLine + Environment.NewLine + _Relations[0].ToString(), "Unresolved Dataset", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return DialogResult.None;
                    }
                    
                }
                else
                {
                    return DialogResult.OK;
                }
            }
            else
            {
                return DialogResult.OK;
            }
        }

        /// <summary>
        /// Setting DialogResult to OK in the Keep handlers closes the modal form without this
        /// prompt. Any other close (e.g. the title-bar button) asks first, and answering No cancels
        /// the close.
        /// </summary>
        private void FrmSelectSdo_Closing(object sender, FormClosingEventArgs e)
        {
            if(this.DialogResult != DialogResult.OK)
            {
                switch(MessageBox.Show("Are you sure you want to cancel the Upgrade?", "Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes: { break; }
                    case DialogResult.No: { e.Cancel = true; break; }
                }
            }
        }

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSelectSdo));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnRestoreFactorySettings = new System.Windows.Forms.Button();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.lblChangesFoundIn = new System.Windows.Forms.Label();
            this.lblControllerSDODefNotCompatible = new System.Windows.Forms.Label();
            this.btnCreateDataset = new System.Windows.Forms.Button();
            this.btnKeepControllerDataset = new System.Windows.Forms.Button();
            this.btnKeepDatabaseDataset = new System.Windows.Forms.Button();
            this.btnDeleteDataset = new System.Windows.Forms.Button();
            this.lblRecommendedFactSet = new System.Windows.Forms.Label();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Location = new System.Drawing.Point(12, 148);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Size = new System.Drawing.Size(1067, 454);
            this.splitContainer1.SplitterDistance = 531;
            this.splitContainer1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point(9, 126);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(288, 16);
            this.label1.TabIndex = 11;
            this.label1.Text = "Dataset found in Controller configuration:";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Location = new System.Drawing.Point(548, 126);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(289, 16);
            this.label2.TabIndex = 11;
            this.label2.Text = "Dataset found in Database configuration:";
            // 
            // btnRestoreFactorySettings
            // 
            this.btnRestoreFactorySettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestoreFactorySettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestoreFactorySettings.Location = new System.Drawing.Point(1013, 616);
            this.btnRestoreFactorySettings.Name = "btnRestoreFactorySettings";
            this.btnRestoreFactorySettings.Size = new System.Drawing.Size(66, 27);
            this.btnRestoreFactorySettings.TabIndex = 20;
            this.btnRestoreFactorySettings.Text = "Restore";
            this.btnRestoreFactorySettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnRestoreFactorySettings, "Restore Factory Settings");
            this.btnRestoreFactorySettings.UseVisualStyleBackColor = true;
            this.btnRestoreFactorySettings.Visible = false;
            this.btnRestoreFactorySettings.Click += new System.EventHandler(this.btnRestoreFactorySettings_Click);
            // 
            // tbDescription
            // 
            this.tbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDescription.Location = new System.Drawing.Point(12, 35);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ReadOnly = true;
            this.tbDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbDescription.Size = new System.Drawing.Size(1067, 79);
            this.tbDescription.TabIndex = 13;
            // 
            // lblChangesFoundIn
            // 
            this.lblChangesFoundIn.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblChangesFoundIn.AutoSize = true;
            this.lblChangesFoundIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblChangesFoundIn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblChangesFoundIn.Location = new System.Drawing.Point(12, 12);
            this.lblChangesFoundIn.Name = "lblChangesFoundIn";
            this.lblChangesFoundIn.Size = new System.Drawing.Size(131, 16);
            this.lblChangesFoundIn.TabIndex = 15;
            this.lblChangesFoundIn.Text = "Changes found in ";
            // 
            // lblControllerSDODefNotCompatible
            // 
            this.lblControllerSDODefNotCompatible.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblControllerSDODefNotCompatible.AutoSize = true;
            this.lblControllerSDODefNotCompatible.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblControllerSDODefNotCompatible.ForeColor = System.Drawing.Color.Red;
            this.lblControllerSDODefNotCompatible.Location = new System.Drawing.Point(166, 617);
            this.lblControllerSDODefNotCompatible.Name = "lblControllerSDODefNotCompatible";
            this.lblControllerSDODefNotCompatible.Size = new System.Drawing.Size(328, 26);
            this.lblControllerSDODefNotCompatible.TabIndex = 16;
            this.lblControllerSDODefNotCompatible.Text = "This Dataset is not compatible with the new \r\ndatabase configuration, and can therefore not be saved.";
            this.lblControllerSDODefNotCompatible.Visible = false;
            // 
            // btnCreateDataset
            // 
            this.btnCreateDataset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCreateDataset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCreateDataset.Image = global::Main.Properties.Resources.NewFile;
            this.btnCreateDataset.Location = new System.Drawing.Point(705, 616);
            this.btnCreateDataset.Name = "btnCreateDataset";
            this.btnCreateDataset.Size = new System.Drawing.Size(148, 27);
            this.btnCreateDataset.TabIndex = 17;
            this.btnCreateDataset.Text = "Create New Dataset";
            this.btnCreateDataset.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCreateDataset.UseVisualStyleBackColor = true;
            this.btnCreateDataset.Visible = false;
            this.btnCreateDataset.Click += new System.EventHandler(this.btnCreateDataset_Click);
            // 
            // btnKeepControllerDataset
            // 
            this.btnKeepControllerDataset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnKeepControllerDataset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnKeepControllerDataset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnKeepControllerDataset.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnKeepControllerDataset.Image = ((System.Drawing.Image)(resources.GetObject("btnKeepControllerDataset.Image")));
            this.btnKeepControllerDataset.Location = new System.Drawing.Point(12, 616);
            this.btnKeepControllerDataset.Name = "btnKeepControllerDataset";
            this.btnKeepControllerDataset.Size = new System.Drawing.Size(148, 27);
            this.btnKeepControllerDataset.TabIndex = 14;
            this.btnKeepControllerDataset.Text = "Keep Controller dataset";
            this.btnKeepControllerDataset.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnKeepControllerDataset.UseVisualStyleBackColor = true;
            this.btnKeepControllerDataset.Click += new System.EventHandler(this.btnKeepControllerDataset_Click);
            // 
            // btnKeepDatabaseDataset
            // 
            this.btnKeepDatabaseDataset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnKeepDatabaseDataset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnKeepDatabaseDataset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnKeepDatabaseDataset.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnKeepDatabaseDataset.Image = ((System.Drawing.Image)(resources.GetObject("btnKeepDatabaseDataset.Image")));
            this.btnKeepDatabaseDataset.Location = new System.Drawing.Point(551, 616);
            this.btnKeepDatabaseDataset.Name = "btnKeepDatabaseDataset";
            this.btnKeepDatabaseDataset.Size = new System.Drawing.Size(148, 27);
            this.btnKeepDatabaseDataset.TabIndex = 9;
            this.btnKeepDatabaseDataset.Text = "Keep Database dataset";
            this.btnKeepDatabaseDataset.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnKeepDatabaseDataset.UseVisualStyleBackColor = true;
            this.btnKeepDatabaseDataset.Click += new System.EventHandler(this.btnKeepDatabaseDataset_Click);
            // 
            // btnDeleteDataset
            // 
            this.btnDeleteDataset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteDataset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteDataset.Image = global::Main.Properties.Resources.Close;
            this.btnDeleteDataset.Location = new System.Drawing.Point(859, 616);
            this.btnDeleteDataset.Name = "btnDeleteDataset";
            this.btnDeleteDataset.Size = new System.Drawing.Size(148, 27);
            this.btnDeleteDataset.TabIndex = 18;
            this.btnDeleteDataset.Text = "Delete New Dataset";
            this.btnDeleteDataset.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDeleteDataset.UseVisualStyleBackColor = true;
            this.btnDeleteDataset.Visible = false;
            this.btnDeleteDataset.Click += new System.EventHandler(this.btnDeleteDataset_Click);
            // 
            // lblRecommendedFactSet
            // 
            this.lblRecommendedFactSet.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblRecommendedFactSet.AutoSize = true;
            this.lblRecommendedFactSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblRecommendedFactSet.ForeColor = System.Drawing.Color.Red;
            this.lblRecommendedFactSet.Location = new System.Drawing.Point(859, 126);
            this.lblRecommendedFactSet.Name = "lblRecommendedFactSet";
            this.lblRecommendedFactSet.Size = new System.Drawing.Size(220, 15);
            this.lblRecommendedFactSet.TabIndex = 19;
            this.lblRecommendedFactSet.Text = "(Recommended Factory Settings)";
            this.lblRecommendedFactSet.Visible = false;
            // 
            // FrmSelectSdo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1091, 652);
            this.Controls.Add(this.btnRestoreFactorySettings);
            this.Controls.Add(this.lblRecommendedFactSet);
            this.Controls.Add(this.btnDeleteDataset);
            this.Controls.Add(this.btnCreateDataset);
            this.Controls.Add(this.lblControllerSDODefNotCompatible);
            this.Controls.Add(this.lblChangesFoundIn);
            this.Controls.Add(this.btnKeepControllerDataset);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnKeepDatabaseDataset);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmSelectSdo";
            this.Text = "Select Dataset";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmSelectSdo_Closing);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
