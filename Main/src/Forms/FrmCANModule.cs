/*
 * Shows each CAN module's previous and new LSS identity values (vendor, product code, revision,
 * serial) in an editable grid and, when the dialog is confirmed, writes the new values into the
 * matching expansions through a UDP sender. The public UpdateLSSAsync builds the form, whose
 * constructor turns both module lists into dictionaries keyed by ModuleID and calls Rebuild to
 * fill the static gridData. The private overload then shows the dialog modally and, only on OK,
 * reads gridData to send four sub-index writes per expansion. Loading a .lss file replaces the new
 * dictionary and reruns Rebuild.
 */
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Common.CANModule;
using telvedor.PF.Functions;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Main.Forms
{
	/// <summary>
	/// The OK, Cancel and load-file buttons it positions are inherited from FrmDownloadPlus; this
	/// class adds the grid and the LSS logic.
	/// </summary>
	public class FrmCANModule : FrmDownloadPlus
	{
        #region Private Classes
        /// <summary>
        /// One grid row per module ID, holding the previous and new identity values side by side. A
        /// side with no module for that ID shows zeros.
        /// </summary>
        private class CANModuleGridItem
        {
            /// <summary>
            /// Matched against ClsExpansion.OriginalSequenceNumber when the values are written, so
            /// it links a row to its device.
            /// </summary>
            public int ModuleID { get; set; }
            /// <summary>
            /// Taken from the first sensor of the module; null when the module has no sensors.
            /// </summary>
            public string MainSensorName { get; set; }
            public string MainSensorType { get; set; }
            public string ModuleType { get; set; }
            /// <summary>
            /// The Old columns are read-only in the grid and are never written anywhere.
            /// </summary>
            public uint OldProductCode { get; set; }
            public uint OldSerialNr { get; set; }
            public uint OldRevisionNr { get; set; }
            public uint OldVendorId { get; set; }
            /// <summary>
            /// The New columns are editable and are the only values UpdateLSSAsync sends.
            /// </summary>
            public uint NewProductCode { get; set; }
            public uint NewSerialNr { get; set; }
            public uint NewRevisionNr { get; set; }
            public uint NewVendorId { get; set; }
        }
        #endregion

        #region Private Fields        
        /// <summary>
        /// Set once in the constructor and never replaced, so loading a file keeps the previous
        /// side.
        /// </summary>
        private Dictionary<int, CANModule> oldCANModules;
        /// <summary>
        /// Replaced as a whole by OpenLssFile, never merged with the earlier set.
        /// </summary>
        private Dictionary<int, CANModule> newCANModules;

        /// <summary>
        /// Static, so every instance shares this list. Each Rebuild clears it, and the static
        /// UpdateLSSAsync reads it after the dialog has closed, so it must hold the rows as last
        /// shown and edited.
        /// </summary>
        private static List<CANModuleGridItem> gridData = new List<CANModuleGridItem>();

		private IContainer components = null;
		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private GridColumn moduleId;
		private GridColumn moduleType;
		private GridColumn oldVendorId;
		private GridColumn oldProductCode;
		private GridColumn oldSerialNr;
		private GridColumn oldRevisionNr;
		private GridColumn newVendorId;
		private GridColumn newProductCode;
		private GridColumn newSerialNr;
		private GridColumn newRevisionNr;
		private GridColumn mainSensorName;
		private GridColumn mainSensorType;
        #endregion

        #region Contructor of Forms
        /// <summary>
        /// Either list being null throws from ToDictionary before the grid is filled.
        /// </summary>
        public FrmCANModule(List<CANModule> oldCANModules, List<CANModule> newCANModules)
        {
            // Must run before Rebuild, which uses gridControl and mainSensorName.
            InitializeComponent();
            // ToDictionary throws if two modules share a ModuleID.
            this.oldCANModules = oldCANModules.ToDictionary(x => x.ModuleID, x => x);
            this.newCANModules = newCANModules.ToDictionary(x => x.ModuleID, x => x);
            // Fills the grid here, so the rows are ready before ShowDialog.
            Rebuild();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Example: old IDs {1, 2} and new IDs {2, 3} give rows 2 (both sides filled), 1 (new side
        /// zero), 3 (old side zero).
        /// </summary>
        private void Rebuild()
        {
            // Clearing first keeps repeated rebuilds from duplicating rows; because the list is
            // static, it also drops rows built by any other instance.
            FrmCANModule.gridData.Clear();

            // Rows are ordered: modules in both lists first, then old-only modules, then new-only
            // modules.
            var intersections = oldCANModules.Keys.Intersect(newCANModules.Keys);
            // For IDs on both sides, names and module type come from the old module, not the new
            // one.
            foreach (var key in intersections)
            {
                FrmCANModule.gridData.Add(new CANModuleGridItem
                {
                    ModuleID = key,
                    MainSensorName = oldCANModules[key].Sensors.FirstOrDefault()?.Name,
                    MainSensorType = oldCANModules[key].Sensors.FirstOrDefault()?.Type.ToString(),
                    ModuleType = oldCANModules[key].Type.ToString(),

                    OldProductCode = oldCANModules[key].LSS.ProductCode,
                    OldSerialNr = oldCANModules[key].LSS.SerialNr,
                    OldRevisionNr = oldCANModules[key].LSS.RevisionNr,
                    OldVendorId = oldCANModules[key].LSS.VendorId,

                    NewProductCode = newCANModules[key].LSS.ProductCode,
                    NewSerialNr = newCANModules[key].LSS.SerialNr,
                    NewRevisionNr = newCANModules[key].LSS.RevisionNr,
                    NewVendorId = newCANModules[key].LSS.VendorId
                });
            }
            // Old-only modules get zero new values. Those zeros are what the write loop sends for
            // them.
            intersections = oldCANModules.Keys.Except(newCANModules.Keys);
            foreach (var key in intersections)
            {
                FrmCANModule.gridData.Add(new CANModuleGridItem
                {
                    ModuleID = key,
                    MainSensorName = oldCANModules[key].Sensors.FirstOrDefault()?.Name,
                    MainSensorType = oldCANModules[key].Sensors.FirstOrDefault()?.Type.ToString(),
                    ModuleType = oldCANModules[key].Type.ToString(),

                    OldProductCode = oldCANModules[key].LSS.ProductCode,
                    OldSerialNr = oldCANModules[key].LSS.SerialNr,
                    OldRevisionNr = oldCANModules[key].LSS.RevisionNr,
                    OldVendorId = oldCANModules[key].LSS.VendorId,

                    NewProductCode = 0,
                    NewSerialNr = 0,
                    NewRevisionNr = 0,
                    NewVendorId = 0
                });
            }
            // For new-only IDs the descriptive columns come from the new module and the old side
            // stays zero.
            intersections = newCANModules.Keys.Except(oldCANModules.Keys);
            foreach (var key in intersections)
            {
                FrmCANModule.gridData.Add(new CANModuleGridItem
                {
                    ModuleID = key,
                    MainSensorName = newCANModules[key].Sensors.FirstOrDefault()?.Name,
                    MainSensorType = newCANModules[key].Sensors.FirstOrDefault()?.Type.ToString(),
                    ModuleType = newCANModules[key].Type.ToString(),

                    OldProductCode = 0,
                    OldSerialNr = 0,
                    OldRevisionNr = 0,
                    OldVendorId = 0,

                    NewProductCode = newCANModules[key].LSS.ProductCode,
                    NewSerialNr = newCANModules[key].LSS.SerialNr,
                    NewRevisionNr = newCANModules[key].LSS.RevisionNr,
                    NewVendorId = newCANModules[key].LSS.VendorId
                });
            }

            // The New columns are editable. Edits land in these shared rows and are the values
            // written to the modules.
            gridControl.DataSource = FrmCANModule.gridData;
            // The same list instance is bound on every rebuild with only its contents changed, so
            // the grid is told to reread it.
            gridControl.RefreshDataSource();
            // Sizes the name column to the rows just loaded.
            mainSensorName.BestFit();
        }

        #region Static Methods
        /// <summary>
        /// Returns true after the loop even when some expansions were skipped.
        /// </summary>
        private static async Task<bool> UpdateLSSAsync(Mk5UdpSender udpSender, FrmCANModule form, IEnumerable<ClsExpansion> familyCANModules)
        {
            // A null form or any result other than OK returns false without writing anything.
            if (form?.ShowDialog() != DialogResult.OK)
            {
                // Nothing is sent and gridData keeps the rows last shown.
                return false;
            }
            // The loop walks expansions, not rows: a row whose ID matches no expansion is never
            // written.
            foreach (var expansion in familyCANModules)
            {
                // Expansions are matched to rows by OriginalSequenceNumber. An expansion with no
                // row is skipped.
                var canModule = FrmCANModule.gridData.Find(x => x.ModuleID == expansion.OriginalSequenceNumber);
                // IDs in gridData are unique because both sources were dictionaries, so Find has
                // at most one candidate.
                if (canModule == null)
                {
                    continue;
                }
                // Only the first dataset of the module settings functions is used. An expansion
                // without one is skipped.
                var moduleSettingsDataset = expansion.Functions
                        .Where(function => function is ClsFunctionModuleSettings)
                        .SelectMany(function => function.GetAllDatasets()).FirstOrDefault();
                if (moduleSettingsDataset == null)
                {
                    continue;
                }
                // Sub-indices 2 to 5 take vendor, product code, revision and serial, in that
                // order. Each write is awaited before the next starts.
                await udpSender.WriteSubIndexAsync(moduleSettingsDataset.IndexPlusOffset, 2, canModule.NewVendorId);
                // A write that throws ends the loop and the exception propagates; writes already
                // awaited stay in place.
                await udpSender.WriteSubIndexAsync(moduleSettingsDataset.IndexPlusOffset, 3, canModule.NewProductCode);
                await udpSender.WriteSubIndexAsync(moduleSettingsDataset.IndexPlusOffset, 4, canModule.NewRevisionNr);
                await udpSender.WriteSubIndexAsync(moduleSettingsDataset.IndexPlusOffset, 5, canModule.NewSerialNr);
            }
            // True means the dialog was accepted, not that every expansion was written.
            return true;
        }
        #endregion

        /// <summary>
        /// Entry point: builds and fills the dialog, then shows it and writes the accepted values;
        /// the result is false if the user did not press OK.
        /// </summary>
        public static async Task<bool> UpdateLSSAsync(Mk5UdpSender udpSender, List<CANModule> oldCANModules, List<CANModule> newCANModules, IEnumerable<ClsExpansion> familyCANModules)
        {
            // The await sits inside the using, so the form is disposed only after all writes
            // finish.
            using (var form = new FrmCANModule(oldCANModules, newCANModules))
            {
                // Passes the freshly built form, so the non-null check in the overload always
                // passes on this path.
                return await UpdateLSSAsync(udpSender, form, familyCANModules);                
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Two gates must both pass: a chosen file and a Yes on the warning; either cancel leaves
        /// the grid untouched.
        /// </summary>
        private void BtnLoadFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "LSS Values (*.lss)|*.lss",
                Title = "Open LSS Value File"
            })
            {
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // Loading replaces the whole new set and rebuilds the grid, which discards any
                // values edited in the grid.
                if (MessageBox.Show("Are you sure to use the LSS values from this file? Current values will be lost!", "Warning", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                // Errors from reading or parsing the file are not caught here and propagate out of
                // the click handler.
                OpenLssFile(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Reads an XML list of CANModule; DTD processing is prohibited and no resolver is set, so
        /// the file cannot pull in external entities.
        /// </summary>
        private void OpenLssFile(string path)
        {
            using (TextReader reader = new StreamReader(path))
            using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                var xmlSerializer = new XmlSerializer(typeof(List<CANModule>));
                var canModules = xmlSerializer.Deserialize(xmlReader) as List<CANModule>;
                // Only the new values are replaced and the previous values stay. A duplicate
                // ModuleID in the file throws.
                newCANModules = canModules.ToDictionary(x => x.ModuleID, x => x);
            }
            // Runs after the readers are closed; a failed load throws before this point, leaving
            // the old grid and newCANModules as they were.
            Rebuild();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Frees the designer container when present before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code		
		/// <summary>
		/// Columns bind to CANModuleGridItem by FieldName string, so renaming a property needs the
		/// matching FieldName changed too. The moduleId column is never made visible, and only the
		/// New columns lack AllowEdit = false, which is why they alone can be edited.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.moduleId = new DevExpress.XtraGrid.Columns.GridColumn();
			this.mainSensorName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.mainSensorType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.moduleType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.oldProductCode = new DevExpress.XtraGrid.Columns.GridColumn();
			this.oldSerialNr = new DevExpress.XtraGrid.Columns.GridColumn();
			this.oldRevisionNr = new DevExpress.XtraGrid.Columns.GridColumn();
			this.oldVendorId = new DevExpress.XtraGrid.Columns.GridColumn();
			this.newProductCode = new DevExpress.XtraGrid.Columns.GridColumn();
			this.newSerialNr = new DevExpress.XtraGrid.Columns.GridColumn();
			this.newRevisionNr = new DevExpress.XtraGrid.Columns.GridColumn();
			this.newVendorId = new DevExpress.XtraGrid.Columns.GridColumn();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(1050, 338);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(1172, 338);
			// 
			// btnLoadFile
			// 
			this.btnLoadFile.Location = new System.Drawing.Point(12, 338);
			this.btnLoadFile.Click += BtnLoadFile_Click;
			// 
			// gridControl
			// 
			this.gridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gridControl.EmbeddedNavigator.Appearance.BackColor = System.Drawing.SystemColors.Control;
			this.gridControl.EmbeddedNavigator.Appearance.Options.UseBackColor = true;
			this.gridControl.Location = new System.Drawing.Point(12, 12);
			this.gridControl.MainView = this.gridView;
			this.gridControl.Name = "gridControl";
			this.gridControl.Size = new System.Drawing.Size(1276, 320);
			this.gridControl.TabIndex = 6;
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
			// 
			// gridView
			// 
			this.gridView.Appearance.Empty.BackColor = System.Drawing.SystemColors.Control;
			this.gridView.Appearance.Empty.Options.UseBackColor = true;
			this.gridView.Appearance.GroupPanel.BackColor = System.Drawing.SystemColors.Control;
			this.gridView.Appearance.GroupPanel.BackColor2 = System.Drawing.SystemColors.Control;
			this.gridView.Appearance.GroupPanel.Options.UseBackColor = true;
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.moduleId,
            this.mainSensorName,
            this.mainSensorType,
            this.moduleType,
            this.oldProductCode,
            this.oldSerialNr,
            this.oldRevisionNr,
            this.oldVendorId,
            this.newProductCode,
            this.newSerialNr,
            this.newRevisionNr,
            this.newVendorId});
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView.GridControl = this.gridControl;
			this.gridView.Name = "gridView";
			this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
			this.gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.OptionsView.ShowIndicator = false;
			// 
			// moduleId
			// 
			this.moduleId.FieldName = "ModuleID";
			this.moduleId.Name = "moduleId";
			this.moduleId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// mainSensorName
			// 
			this.mainSensorName.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
			this.mainSensorName.AppearanceCell.Options.UseBackColor = true;
			this.mainSensorName.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
			this.mainSensorName.AppearanceHeader.Options.UseBackColor = true;
			this.mainSensorName.Caption = "Name";
			this.mainSensorName.FieldName = "MainSensorName";
			this.mainSensorName.Name = "mainSensorName";
			this.mainSensorName.OptionsColumn.AllowEdit = false;
			this.mainSensorName.OptionsColumn.AllowFocus = false;
			this.mainSensorName.OptionsColumn.AllowMove = false;
			this.mainSensorName.OptionsColumn.AllowShowHide = false;
			this.mainSensorName.Visible = true;
			this.mainSensorName.VisibleIndex = 0;
			// 
			// mainSensorType
			// 
			this.mainSensorType.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
			this.mainSensorType.AppearanceCell.Options.UseBackColor = true;
			this.mainSensorType.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
			this.mainSensorType.AppearanceHeader.Options.UseBackColor = true;
			this.mainSensorType.Caption = "Type";
			this.mainSensorType.FieldName = "MainSensorType";
			this.mainSensorType.Name = "mainSensorType";
			this.mainSensorType.OptionsColumn.AllowEdit = false;
			this.mainSensorType.OptionsColumn.AllowFocus = false;
			this.mainSensorType.OptionsColumn.AllowMove = false;
			this.mainSensorType.OptionsColumn.AllowShowHide = false;
			this.mainSensorType.Visible = true;
			this.mainSensorType.VisibleIndex = 1;
			// 
			// moduleType
			// 
			this.moduleType.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
			this.moduleType.AppearanceCell.Options.UseBackColor = true;
			this.moduleType.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
			this.moduleType.AppearanceHeader.Options.UseBackColor = true;
			this.moduleType.Caption = "Module Type";
			this.moduleType.FieldName = "ModuleType";
			this.moduleType.Name = "moduleType";
			this.moduleType.OptionsColumn.AllowEdit = false;
			this.moduleType.OptionsColumn.AllowFocus = false;
			this.moduleType.OptionsColumn.AllowMove = false;
			this.moduleType.OptionsColumn.AllowShowHide = false;
			this.moduleType.Visible = true;
			this.moduleType.VisibleIndex = 2;
			// 
			// oldProductCode
			// 
			this.oldProductCode.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
			this.oldProductCode.AppearanceCell.Options.UseBackColor = true;
			this.oldProductCode.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
			this.oldProductCode.AppearanceHeader.Options.UseBackColor = true;
			this.oldProductCode.Caption = "Previous Product Code";
			this.oldProductCode.DisplayFormat.FormatType = FormatType.Numeric;
			this.oldProductCode.FieldName = "OldProductCode";
			this.oldProductCode.Name = "oldProductCode";
			this.oldProductCode.OptionsColumn.AllowEdit = false;
			this.oldProductCode.OptionsColumn.AllowFocus = false;
			this.oldProductCode.UnboundType = UnboundColumnType.Integer;
			this.oldProductCode.Visible = true;
			this.oldProductCode.VisibleIndex = 3;
			// 
			// oldSerialNr
			// 
			this.oldSerialNr.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
			this.oldSerialNr.AppearanceCell.Options.UseBackColor = true;
			this.oldSerialNr.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
			this.oldSerialNr.AppearanceHeader.Options.UseBackColor = true;
			this.oldSerialNr.Caption = "Previous Serial Nr";
			this.oldSerialNr.DisplayFormat.FormatType = FormatType.Numeric;
			this.oldSerialNr.FieldName = "OldSerialNr";
			this.oldSerialNr.Name = "oldSerialNr";
			this.oldSerialNr.OptionsColumn.AllowEdit = false;
			this.oldSerialNr.OptionsColumn.AllowFocus = false;
			this.oldSerialNr.UnboundType = UnboundColumnType.Integer;
			this.oldSerialNr.Visible = true;
			this.oldSerialNr.VisibleIndex = 4;
			// 
			// oldRevisionNr
			// 
			this.oldRevisionNr.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
			this.oldRevisionNr.AppearanceCell.Options.UseBackColor = true;
			this.oldRevisionNr.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
			this.oldRevisionNr.AppearanceHeader.Options.UseBackColor = true;
			this.oldRevisionNr.Caption = "Previous Revision Nr";
			this.oldRevisionNr.DisplayFormat.FormatType = FormatType.Numeric;
			this.oldRevisionNr.FieldName = "OldRevisionNr";
			this.oldRevisionNr.Name = "oldRevisionNr";
			this.oldRevisionNr.OptionsColumn.AllowEdit = false;
			this.oldRevisionNr.OptionsColumn.AllowFocus = false;
			this.oldRevisionNr.UnboundType = UnboundColumnType.Integer;
			this.oldRevisionNr.Visible = true;
			this.oldRevisionNr.VisibleIndex = 5;
			// 
			// oldVendorId
			// 
			this.oldVendorId.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
			this.oldVendorId.AppearanceCell.Options.UseBackColor = true;
			this.oldVendorId.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
			this.oldVendorId.AppearanceHeader.Options.UseBackColor = true;
			this.oldVendorId.Caption = "Previous Vendor ID";
			this.oldVendorId.DisplayFormat.FormatType = FormatType.Numeric;
			this.oldVendorId.FieldName = "OldVendorId";
			this.oldVendorId.Name = "oldVendorId";
			this.oldVendorId.OptionsColumn.AllowEdit = false;
			this.oldVendorId.OptionsColumn.AllowFocus = false;
			this.oldVendorId.UnboundType = UnboundColumnType.Integer;
			this.oldVendorId.Visible = true;
			this.oldVendorId.VisibleIndex = 6;
			// 
			// newProductCode
			// 
			this.newProductCode.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
			this.newProductCode.AppearanceHeader.Options.UseBackColor = true;
			this.newProductCode.Caption = "New Product Code";
			this.newProductCode.DisplayFormat.FormatType = FormatType.Numeric;
			this.newProductCode.FieldName = "NewProductCode";
			this.newProductCode.Name = "newProductCode";
			this.newProductCode.UnboundType = UnboundColumnType.Integer;
			this.newProductCode.Visible = true;
			this.newProductCode.VisibleIndex = 7;
			// 
			// newSerialNr
			// 
			this.newSerialNr.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
			this.newSerialNr.AppearanceHeader.Options.UseBackColor = true;
			this.newSerialNr.Caption = "New Serial Nr";
			this.newSerialNr.DisplayFormat.FormatType = FormatType.Numeric;
			this.newSerialNr.FieldName = "NewSerialNr";
			this.newSerialNr.Name = "newSerialNr";
			this.newSerialNr.UnboundType = UnboundColumnType.Integer;
			this.newSerialNr.Visible = true;
			this.newSerialNr.VisibleIndex = 8;
			// 
			// newRevisionNr
			// 
			this.newRevisionNr.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
			this.newRevisionNr.AppearanceHeader.Options.UseBackColor = true;
			this.newRevisionNr.Caption = "New Revision Nr";
			this.newRevisionNr.DisplayFormat.FormatType = FormatType.Numeric;
			this.newRevisionNr.FieldName = "NewRevisionNr";
			this.newRevisionNr.Name = "newRevisionNr";
			this.newRevisionNr.UnboundType = UnboundColumnType.Integer;
			this.newRevisionNr.Visible = true;
			this.newRevisionNr.VisibleIndex = 9;
			// 
			// newVendorId
			// 
			this.newVendorId.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
			this.newVendorId.AppearanceHeader.Options.UseBackColor = true;
			this.newVendorId.Caption = "New Vendor ID";
			this.newVendorId.DisplayFormat.FormatType = FormatType.Numeric;
			this.newVendorId.FieldName = "NewVendorId";
			this.newVendorId.Name = "newVendorId";
			this.newVendorId.UnboundType = UnboundColumnType.Integer;
			this.newVendorId.Visible = true;
			this.newVendorId.VisibleIndex = 10;
			// 
			// FrmCANModule
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(1300, 387);
			this.Controls.Add(this.gridControl);
			this.Name = "FrmCANModule";
			this.Text = "Program LSS Values";
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.btnOk, 0);
			this.Controls.SetChildIndex(this.btnLoadFile, 0);
			this.Controls.SetChildIndex(this.gridControl, 0);
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			this.ResumeLayout(false);
		}
        #endregion
    }
}
