/*
 * A dialog that lets the user choose, during an upgrade, between a function's dataset as read from
 * the controller (left grid) and as defined in the database (right grid). Each constructor fills
 * the left panel from the old function and runs the same compatibility test. That test decides
 * whether the controller dataset may be kept and whether field bytes are captured for the Restore
 * button. The two keep buttons commit the active cell, check unsatisfied relations, and on success
 * set BaseFunction and close with OK. The caller reads BaseFunction once the dialog has returned.
 */
using telvedor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.sql;
using Main.Properties;

namespace Main
{
    public class FrmSelectBaseFunction : Form
    {
        /// <summary>
        /// Snapshot of field key to raw bytes, taken by CreateFactoryFields. It stays null unless
        /// the datasets are incompatible, and Restore checks for that null.
        /// </summary>
        Dictionary<string, byte[]> factoryFields;
        /// <summary>
        /// Grids shown in the left and right panels. newUcSdo is null while the right panel shows
        /// only the "No dataset defined." label, both before Create New Dataset and after Delete
        /// New Dataset.
        /// </summary>
        UcSdoObj newUcSdo, oldUcSdo;
        ClsUnitSettings unitSettings;
        /// <summary>
        /// Kept so that Create New Dataset can fetch the function's first dataset after the
        /// constructor has returned.
        /// </summary>
        aClsBaseFunction newBaseFunction;

        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        private Button btnKeepDatabaseDataset;
        private ToolTip toolTip1;
        private TextBox tbDescription;
        private Button btnKeepControllerDataset;
        private Label lblControllerSDODefNotCompatible;
        private Button btnCreateDataset;
        private Button btnDeleteDataset;
        private Label lblChangesFoundIn;
        private Label label4;
        private Label lblRecommendedFactSet;
        private Label label5;
        private Button btnRestoreFactorySettings;

        /// <summary>
        /// This is set only when a dataset is accepted. It stays null if no dataset was kept.
        /// </summary>
        public aClsBaseFunction BaseFunction { get; private set; }

        /// <summary>
        /// Used when both functions already exist. If they are compatible, both grids open in
        /// Novice mode and both keep buttons stay enabled. Otherwise, only the database grid is
        /// editable and the controller keep button is disabled.
        /// </summary>
        public FrmSelectBaseFunction(string functionName, string description, aClsBaseFunction oldBaseFunction, aClsBaseFunction newBaseFunction)
        {
            InitializeComponent();

            this.newBaseFunction = newBaseFunction;

            // Only the first dataset of each function is compared, so both functions must have at
            // least one.
            var oldSdo = oldBaseFunction.GetAllDatasets()[0];
            var newSdo = newBaseFunction.GetAllDatasets()[0];

            // This appends to the designer text "Changes found in ".
            lblChangesFoundIn.Text += functionName + ":";
            tbDescription.Text = description;
            // The controller dataset's unit settings are used for both grids.
            unitSettings = oldSdo.UnitSettings;

            // The result picks which buttons appear, which grid can be edited, and whether
            // factoryFields is filled.
            if (ClsSdo.IsCompatible(oldSdo, newSdo))
            {
                // Upgrade
                Disable(oldSdo);
                Disable(newSdo);
            }
            else
            {
                // Custom upgrade
                Disable(oldSdo);
                Disable_KeepControllerDataset();
                Enable(newSdo);
                // Here the captured fields are the database values, so Restore puts the editable
                // set back to them.
                CreateFactoryFields(newSdo);
                ShowButton_Restore();
            }

            ShowOldSdo(oldSdo, unitSettings);
            ShowNewSdo(newSdo, unitSettings);
            ShowLabel_RecommendedFactSet();
        }
        /// <summary>
        /// Used when the database function has to be built here. The old function's runtime type
        /// must have a public constructor taking exactly (mk5Source, texts), or (CalcType,
        /// mk5Source, texts) for aClsBFCAI types. Otherwise Activator.CreateInstance throws
        /// MissingMethodException.
        /// </summary>
        public FrmSelectBaseFunction(string functionName, string description, aClsBaseFunction oldBaseFunction, aClsMk5Source mk5Source, ClsTexts<ClsText> texts)
        {
            InitializeComponent();

            if (oldBaseFunction is aClsBFCAI)
            {
                var calcType = ((aClsBFCAI)oldBaseFunction).CalcType;
                // Activator needs the argument list to match a constructor exactly. aClsBFCAI
                // types take CalcType as an extra first argument.
                this.newBaseFunction = (aClsBFCAI)Activator.CreateInstance(oldBaseFunction.GetType(), new object[] {calcType, mk5Source, texts });
            }
            else
            {
                this.newBaseFunction = (aClsBaseFunction)Activator.CreateInstance(oldBaseFunction.GetType(), new object[] { mk5Source, texts });
            }
            // Marks the created function's display text with a "[new]" suffix after its Name.
            newBaseFunction.Text = newBaseFunction.Name + " [new]";

            var oldSdo = oldBaseFunction.GetAllDatasets()[0];
            // The created dataset takes the controller dataset's index offset.
            var newSdo = newBaseFunction.GetAllDatasets()[0]; newSdo.Indexoffset = oldSdo.Indexoffset;

            lblChangesFoundIn.Text += functionName + ":";
            tbDescription.Text = description;
            unitSettings = oldSdo.UnitSettings;

            // In the compatible case no factory fields are captured and the Create button stays
            // hidden. The right panel keeps its label, so Keep Database dataset closes with OK
            // while BaseFunction stays null.
            if (ClsSdo.IsCompatible(oldSdo, newSdo))
            {
                // Upgrade
                Disable(oldSdo);
            }
            else
            {
                // Custom upgrade
                Disable(oldSdo);
                Disable_KeepControllerDataset();
                ShowButton_CreateDataset();
                // Here the captured fields are the controller values, so Restore copies matching
                // controller parameters into the newly created dataset by key.
                CreateFactoryFields(oldSdo);
            }

            ShowOldSdo(oldSdo, unitSettings);
            // Fills the right panel with the label only. The created dataset is not displayed
            // until Create New Dataset is clicked.
            ShowLabel_NoDatasetFound();
        }

        /// <summary>
        /// Builds a new grid over the controller dataset and sets fixed widths on columns 3, 4 and
        /// 5. The grid takes no further arguments.
        /// </summary>
        private void ShowOldSdo(ClsSdo sdo, ClsUnitSettings units)
        {
            // Clearing first keeps repeated calls from stacking grids in the panel.
            splitContainer1.Panel1.Controls.Clear();
            oldUcSdo = new UcSdoObj(sdo, units, null, null);
            oldUcSdo.Dock = DockStyle.Fill;
            oldUcSdo.Column(5).Width = 100;
            oldUcSdo.Column(4).Width = 200;
            oldUcSdo.Column(3).Width = 220;
            // Column 7 is hidden in both grids.
            oldUcSdo.Column(7).Visible = false; // Comm
            splitContainer1.Panel1.Controls.Add(oldUcSdo);
        }
        /// <summary>
        /// Replaces newUcSdo with a fresh grid. The handlers read the Sdo through this field, so it
        /// must point at the grid currently shown.
        /// </summary>
        private void ShowNewSdo(ClsSdo sdo, ClsUnitSettings units)
        {
            splitContainer1.Panel2.Controls.Clear();
            newUcSdo = new UcSdoObj(sdo, units, null, null);
            newUcSdo.Dock = DockStyle.Fill;
            newUcSdo.Column(5).Width = 100;
            newUcSdo.Column(4).Width = 200;
            newUcSdo.Column(3).Width = 220;
            newUcSdo.Column(7).Visible = false; // Comm
            splitContainer1.Panel2.Controls.Add(newUcSdo);
        }

        private void Enable(ClsSdo sdo)
        {
            // The settings live on the dataset's source object, so for datasets that share a
            // source, the last Enable or Disable call wins.
            sdo.Mk5Src.AppSettings.AccessLevel = eAccessLevel.Expert;
            sdo.Mk5Src.AppSettings.PFM_Modus = true;
        }
        /// <summary>
        /// Puts the source back into Novice access with PFM mode off, so the grid for this dataset
        /// cannot be edited.
        /// </summary>
        private void Disable(ClsSdo sdo)
        {
            sdo.Mk5Src.AppSettings.AccessLevel = eAccessLevel.Novice;
            sdo.Mk5Src.AppSettings.PFM_Modus = false;
        }
        /// <summary>
        /// Replaces any earlier snapshot with a new dictionary holding each field's BytesValue
        /// under its key.
        /// </summary>
        private void CreateFactoryFields(ClsSdo sdo)
        {
            factoryFields = new Dictionary<string, byte[]>();

            foreach (var field in sdo.GetFieldsAndExtraFields())
            {
                // Add throws on a key that appears in both fields and extra fields.
                factoryFields.Add(field.Key, field.Value.BytesValue);
            }
        }

        /// <summary>
        /// In the incompatible case the controller dataset cannot be accepted; the red label gives
        /// the reason.
        /// </summary>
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
        /// Clears the right panel but leaves newUcSdo as it is. Callers that want to drop the grid
        /// must null it themselves.
        /// </summary>
        private void ShowLabel_NoDatasetFound()
        {
            splitContainer1.Panel2.Controls.Clear();
            Label label = new Label { AutoSize = true, Text = "No dataset defined.", Font = new Font(new FontFamily("Arial"), 14, FontStyle.Bold) };
            splitContainer1.Panel2.Controls.Add(label);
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
        /// Both constructors call ShowOldSdo, so oldUcSdo is set by the time this handler can run.
        /// </summary>
        private void btnKeepControllerDataset_Click(object sender, EventArgs e)
        {
            if (oldUcSdo == null)
            {
                DialogResult = DialogResult.OK;
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            // The active cell goes through SetValue before the relations are checked and the
            // parent function is taken as the result.
            var row = oldUcSdo.ActiveCell.Row;
            var col = oldUcSdo.ActiveCell.Col;
            oldUcSdo.SetValue(row, col);
            // OK accepts and closes the dialog. Cancel, the user's Abort, only shows a message
            // because the controller dataset cannot be removed. None leaves the dialog open so the
            // highlighted relation can be edited.
            switch (CheckSdoRelations(oldUcSdo))
            {
                case DialogResult.OK:
                    splitContainer1.Panel1.Refresh();

                    BaseFunction = (aClsBaseFunction)oldUcSdo.Sdo.ParentFunction;
                    DialogResult = DialogResult.OK;
                    break;
                case DialogResult.Cancel:
                    MessageBox.Show("Cannot remove a Dataset from the controller.", "Remove", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case DialogResult.None:
                    break;
            }

            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Does the same as the controller keep button, but on the right grid. The two differ only
        /// in what happens after an Abort.
        /// </summary>
        private void btnKeepDatabaseDataset_Click(object sender, EventArgs e)
        {
            // After Delete New Dataset, newUcSdo is null, so the dialog closes with OK and
            // BaseFunction stays null.
            if (newUcSdo == null)
            {
                DialogResult = DialogResult.OK;
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            var row = newUcSdo.ActiveCell.Row;
            var col = newUcSdo.ActiveCell.Col;
            newUcSdo.SetValue(row, col);
            switch (CheckSdoRelations(newUcSdo))
            {
                case DialogResult.OK:
                    splitContainer1.Panel2.Refresh();

                    BaseFunction = (aClsBaseFunction)newUcSdo.Sdo.ParentFunction;
                    DialogResult = DialogResult.OK;
                    break;
                case DialogResult.Cancel:
                    // Abort in the relation dialog removes the new dataset through the delete
                    // button. That button is shown only by the second constructor, and
                    // PerformClick does nothing while it is hidden.
                    btnDeleteDataset.PerformClick();
                    break;
                case DialogResult.None:
                    break;
            }

            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Only reachable in the second constructor's incompatible case. It switches the created
        /// dataset to Expert mode, shows it, and then copies controller values into it by key.
        /// </summary>
        private void btnCreateDataset_Click(object sender, EventArgs e)
        {
            var newSdo = newBaseFunction.GetAllDatasets()[0];
            Enable(newSdo);

            ShowNewSdo(newSdo, unitSettings);

            ShowButton_Restore();
            // PerformClick only raises Click while the button is visible and enabled, so the
            // Restore button has to be shown first. The copy then fills the new dataset from the
            // captured fields.
            btnRestoreFactorySettings.PerformClick();
        }
        /// <summary>
        /// Nulling newUcSdo first makes Keep Database dataset close with OK and no result.
        /// factoryFields is kept, so Create New Dataset can fill the dataset again.
        /// </summary>
        private void btnDeleteDataset_Click(object sender, EventArgs e)
        {
            newUcSdo = null;

            splitContainer1.Panel2.Controls.Clear();
            ShowLabel_NoDatasetFound();

            HideButton_Restore();
        }
        /// <summary>
        /// Copies each captured key that also exists in the target dataset. For example, if keys K1
        /// and K2 were captured and the target has only K1, only K1 is written and K2 is skipped.
        /// </summary>
        private void btnRestoreFactorySettings_Click(object sender, EventArgs e)
        {
            // factoryFields stays null in the compatible case, so Restore does nothing there.
            if (factoryFields != null)
            {
                // The Restore button is visible only while a right grid exists, so newUcSdo is set
                // when the user clicks it.
                var sdo = newUcSdo.Sdo;

                foreach (var field in factoryFields)
                {
                    try
                    {
                        aClsField aClsField;

                        // Keys missing from the target are skipped silently. A failing field is
                        // reported and the loop goes on with the rest.
                        if (sdo.GetFieldsAndExtraFields().TryGetValue(field.Key, out aClsField))
                        {
                            aClsField.BytesValue = field.Value;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Could not copy " + field.Key + " from the controller dataset! Please copy this parameter manually.", "Copy Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                // Enable runs again here because Restore can also be reached from a click, not
                // only from Create. The grid stays in Expert mode either way.
                Enable(sdo);
                // The grid is rebuilt so it shows the copied values.
                ShowNewSdo(sdo, unitSettings);
            }
        }

        /// <summary>
        /// Returns OK with no unsatisfied relations, Cancel when the user aborts, and None to keep
        /// the dialog open for edits. Only the first relation is shown.
        /// </summary>
        private DialogResult CheckSdoRelations(UcSdoObj ucSdo)
        {
            // A missing grid counts as satisfied, so the caller accepts and closes the dialog.
            if (ucSdo == null)
            {
                return DialogResult.OK;
            }

            // Any unsatisfied relation blocks acceptance until it is fixed or the user aborts.
            var relations = ucSdo.Sdo.GetUnsatisfiedRelations();

            if (relations.Count == 0)
            {
                return DialogResult.OK;
            }
            else
            {
                // The grid is rebuilt before the highlight is applied to it.
                ucSdo.Rebuild();
                relations[0].HighLightInUcSdoObj(ucSdo);

                // Only Abort maps to Cancel. Every other result of the relation dialog maps to
                // None, which keeps this dialog open.
                if (FrmUnsatisfiedRelation.Show(relations[0].ToString()) == DialogResult.Abort)
                {
                    return DialogResult.Cancel;
                }
                else
                {
                    return DialogResult.None;
                }
            }
        }

        /// <summary>
        /// The keep buttons set DialogResult to OK before closing, so only those closes skip the
        /// confirmation.
        /// </summary>
        private void FrmSelectBaseFunction_Closing(object sender, FormClosingEventArgs e)
        {
            // Only the keep buttons set OK. Any other close asks for confirmation and can be
            // cancelled.
            if (DialogResult != DialogResult.OK)
            {
                // Answering No sets e.Cancel, which keeps the dialog open. Yes lets it close with
                // the non-OK result.
                if (MessageBox.Show("Are you sure you want to cancel the Upgrade?", "Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form with fixed sizes. Restore, Create, Delete, the recommended-settings
        /// label and the incompatibility label all start hidden, and the constructors show them
        /// case by case.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSelectBaseFunction));
            this.splitContainer1 = new SplitContainer();
            this.toolTip1 = new ToolTip(this.components);
            this.btnRestoreFactorySettings = new Button();
            this.tbDescription = new TextBox();
            this.lblControllerSDODefNotCompatible = new Label();
            this.btnCreateDataset = new Button();
            this.btnKeepControllerDataset = new Button();
            this.btnKeepDatabaseDataset = new Button();
            this.btnDeleteDataset = new Button();
            this.lblChangesFoundIn = new Label();
            this.label4 = new Label();
            this.lblRecommendedFactSet = new Label();
            this.label5 = new Label();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer1.BorderStyle = BorderStyle.Fixed3D;
            this.splitContainer1.Location = new Point(12, 148);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Size = new Size(1067, 454);
            this.splitContainer1.SplitterDistance = 530;
            this.splitContainer1.TabIndex = 0;
            // 
            // btnRestoreFactorySettings
            // 
            this.btnRestoreFactorySettings.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnRestoreFactorySettings.FlatStyle = FlatStyle.Flat;
            this.btnRestoreFactorySettings.Location = new Point(1013, 616);
            this.btnRestoreFactorySettings.Name = "btnRestoreFactorySettings";
            this.btnRestoreFactorySettings.Size = new Size(66, 27);
            this.btnRestoreFactorySettings.TabIndex = 23;
            this.btnRestoreFactorySettings.Text = "Restore";
            this.btnRestoreFactorySettings.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnRestoreFactorySettings, "Restore Factory Settings");
            this.btnRestoreFactorySettings.UseVisualStyleBackColor = true;
            this.btnRestoreFactorySettings.Visible = false;
            this.btnRestoreFactorySettings.Click += new EventHandler(this.btnRestoreFactorySettings_Click);
            // 
            // tbDescription
            // 
            this.tbDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbDescription.Location = new Point(12, 35);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ReadOnly = true;
            this.tbDescription.ScrollBars = ScrollBars.Vertical;
            this.tbDescription.Size = new Size(1067, 79);
            this.tbDescription.TabIndex = 13;
            // 
            // lblControllerSDODefNotCompatible
            // 
            this.lblControllerSDODefNotCompatible.AutoSize = true;
            this.lblControllerSDODefNotCompatible.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblControllerSDODefNotCompatible.ForeColor = Color.Red;
            this.lblControllerSDODefNotCompatible.Location = new Point(166, 688);
            this.lblControllerSDODefNotCompatible.Name = "lblControllerSDODefNotCompatible";
            this.lblControllerSDODefNotCompatible.Size = new Size(328, 26);
            this.lblControllerSDODefNotCompatible.TabIndex = 16;
            this.lblControllerSDODefNotCompatible.Text = "This Dataset is not compatible with the new \r\ndatabase configuration, and can therefore not be saved.";
            this.lblControllerSDODefNotCompatible.Visible = false;
            // 
            // btnCreateDataset
            // 
            this.btnCreateDataset.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCreateDataset.FlatStyle = FlatStyle.Flat;
            this.btnCreateDataset.Image = Resources.NewFile;
            this.btnCreateDataset.Location = new Point(705, 616);
            this.btnCreateDataset.Name = "btnCreateDataset";
            this.btnCreateDataset.Size = new Size(148, 27);
            this.btnCreateDataset.TabIndex = 17;
            this.btnCreateDataset.Text = "Create New Dataset";
            this.btnCreateDataset.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnCreateDataset.UseVisualStyleBackColor = true;
            this.btnCreateDataset.Visible = false;
            this.btnCreateDataset.Click += new EventHandler(this.btnCreateDataset_Click);
            // 
            // btnKeepControllerDataset
            // 
            this.btnKeepControllerDataset.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnKeepControllerDataset.FlatStyle = FlatStyle.Flat;
            this.btnKeepControllerDataset.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnKeepControllerDataset.ForeColor = SystemColors.ControlText;
            this.btnKeepControllerDataset.Image = ((Image)(resources.GetObject("btnKeepControllerDataset.Image")));
            this.btnKeepControllerDataset.Location = new Point(12, 616);
            this.btnKeepControllerDataset.Name = "btnKeepControllerDataset";
            this.btnKeepControllerDataset.Size = new Size(148, 27);
            this.btnKeepControllerDataset.TabIndex = 14;
            this.btnKeepControllerDataset.Text = "Keep Controller dataset";
            this.btnKeepControllerDataset.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnKeepControllerDataset.UseVisualStyleBackColor = true;
            this.btnKeepControllerDataset.Click += new EventHandler(this.btnKeepControllerDataset_Click);
            // 
            // btnKeepDatabaseDataset
            // 
            this.btnKeepDatabaseDataset.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnKeepDatabaseDataset.FlatStyle = FlatStyle.Flat;
            this.btnKeepDatabaseDataset.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnKeepDatabaseDataset.ForeColor = SystemColors.ControlText;
            this.btnKeepDatabaseDataset.Image = ((Image)(resources.GetObject("btnKeepDatabaseDataset.Image")));
            this.btnKeepDatabaseDataset.Location = new Point(551, 616);
            this.btnKeepDatabaseDataset.Name = "btnKeepDatabaseDataset";
            this.btnKeepDatabaseDataset.Size = new Size(148, 27);
            this.btnKeepDatabaseDataset.TabIndex = 9;
            this.btnKeepDatabaseDataset.Text = "Keep Database dataset";
            this.btnKeepDatabaseDataset.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnKeepDatabaseDataset.UseVisualStyleBackColor = true;
            this.btnKeepDatabaseDataset.Click += new EventHandler(this.btnKeepDatabaseDataset_Click);
            // 
            // btnDeleteDataset
            // 
            this.btnDeleteDataset.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnDeleteDataset.FlatStyle = FlatStyle.Flat;
            this.btnDeleteDataset.Image = Resources.Close;
            this.btnDeleteDataset.Location = new Point(859, 616);
            this.btnDeleteDataset.Name = "btnDeleteDataset";
            this.btnDeleteDataset.Size = new Size(148, 27);
            this.btnDeleteDataset.TabIndex = 18;
            this.btnDeleteDataset.Text = "Delete New Dataset";
            this.btnDeleteDataset.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnDeleteDataset.UseVisualStyleBackColor = true;
            this.btnDeleteDataset.Visible = false;
            this.btnDeleteDataset.Click += new EventHandler(this.btnDeleteDataset_Click);
            // 
            // lblChangesFoundIn
            // 
            this.lblChangesFoundIn.Anchor = AnchorStyles.Top;
            this.lblChangesFoundIn.AutoSize = true;
            this.lblChangesFoundIn.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblChangesFoundIn.ForeColor = SystemColors.ControlText;
            this.lblChangesFoundIn.Location = new Point(12, 12);
            this.lblChangesFoundIn.Name = "lblChangesFoundIn";
            this.lblChangesFoundIn.Size = new Size(131, 16);
            this.lblChangesFoundIn.TabIndex = 19;
            this.lblChangesFoundIn.Text = "Changes found in ";
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Top;
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = SystemColors.ControlText;
            this.label4.Location = new Point(9, 126);
            this.label4.Name = "label4";
            this.label4.Size = new Size(288, 16);
            this.label4.TabIndex = 20;
            this.label4.Text = "Dataset found in Controller configuration:";
            // 
            // lblRecommendedFactSet
            // 
            this.lblRecommendedFactSet.Anchor = AnchorStyles.Top;
            this.lblRecommendedFactSet.AutoSize = true;
            this.lblRecommendedFactSet.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblRecommendedFactSet.ForeColor = Color.Red;
            this.lblRecommendedFactSet.Location = new Point(859, 126);
            this.lblRecommendedFactSet.Name = "lblRecommendedFactSet";
            this.lblRecommendedFactSet.Size = new Size(220, 15);
            this.lblRecommendedFactSet.TabIndex = 22;
            this.lblRecommendedFactSet.Text = "(Recommended Factory Settings)";
            this.lblRecommendedFactSet.Visible = false;
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Top;
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = SystemColors.ControlText;
            this.label5.Location = new Point(548, 126);
            this.label5.Name = "label5";
            this.label5.Size = new Size(289, 16);
            this.label5.TabIndex = 21;
            this.label5.Text = "Dataset found in Database configuration:";
            // 
            // FrmSelectBaseFunction
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1091, 652);
            this.Controls.Add(this.btnRestoreFactorySettings);
            this.Controls.Add(this.lblRecommendedFactSet);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblChangesFoundIn);
            this.Controls.Add(this.btnDeleteDataset);
            this.Controls.Add(this.btnCreateDataset);
            this.Controls.Add(this.lblControllerSDODefNotCompatible);
            this.Controls.Add(this.btnKeepControllerDataset);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.btnKeepDatabaseDataset);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmSelectBaseFunction";
            this.Text = "Select Dataset";
            this.FormClosing += new FormClosingEventHandler(this.FrmSelectBaseFunction_Closing);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
