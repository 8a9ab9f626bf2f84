/*
 * Shows a grid comparing SPM peak and carpet initial values from a previous and a new program,
 * lets the user edit the new ones, and then writes them to the Mk5 over UDP. The public
 * UpdateSPMAsync builds the form. Its constructor stores both value sets in static fields and
 * calls Rebuild, which merges them into the static gridData list bound to the grid. After the
 * dialog closes with OK, the private overload reads 0x301A sub-indices 1 to 16, pairs each
 * answered record with an SPM sensor by position, writes the edited values record by record, and
 * then cycles the machine inoperative and operative. Grid handlers keep unique rows read-only and
 * reject values of 100 or more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using telvedor;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Main.Forms
{
    /// <summary>
    /// Form to program the SPM values.
    /// </summary>
    public class FrmSPM : FrmDownloadPlus
    {
        /// <summary>
        /// Class to store the data of the grid.
        /// </summary>
        public class SPMItem
        {
            /// <summary>
            /// System variable index. 
            /// </summary>
            public ushort Mpl { get; set; }
            /// <summary>
            /// Name of the oarameter.
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Peak value on previous curve.
            /// </summary>
            public UInt16 OldPeakValue { get; set; }
            /// <summary>
            /// Peak value on new curve.
            /// </summary>
            public UInt16 NewPeakValue { get; set; }
            /// <summary>
            /// Previous carpet value on previous curve.
            /// </summary>
            public UInt16 OldCarpetValue { get; set; }
            /// <summary>
            /// Carpet on new curve.
            /// </summary>
            public UInt16 NewCarpetValue { get; set; }
            /// <summary>
            /// Indiciates if the SPM is only present in one of both curves.
            /// </summary>
            public bool Unique { get; set; } = false;
        }
        /// <summary>
        /// Old SPM additional information
        /// </summary>
        private static SPMAdditionalInfoValues oldSPMValues;
        /// <summary>
        /// New SPM additional information
        /// </summary>
        private static SPMAdditionalInfoValues newSPMValues; 

        /// <summary>
        /// <see cref="SPMItem"/> rows shown in the grid.
        /// </summary>
        private static List<SPMItem> gridData = new List<SPMItem>();

        /// <summary>
        /// Default Constructor.
        /// </summary>
        /// <param name="oldSPMValues">Current SPM values on previous program</param>
        /// <param name="newSPMValues">Current SPM values on the new program</param>
        private FrmSPM(SPMAdditionalInfoValues oldSPMValues, SPMAdditionalInfoValues newSPMValues)
        {
            InitializeComponent();
            // Both value sets go into static fields, so they and gridData are shared by every
            // FrmSPM instance; Rebuild reads them, so they must be assigned before it is called.
            FrmSPM.oldSPMValues = oldSPMValues;
            FrmSPM.newSPMValues = newSPMValues;

            this.Rebuild();
        }

        /// <summary>
        /// Collects the new data from the comparison of <see cref="oldSPMValues"/> and <see cref="newSPMValues"/>
        /// and assignes the data to <see cref="gridData"/> which is then assined to the grid.
        /// </summary>
        private void Rebuild()
        {
            // Clearing first matters because gridData is static and outlives earlier forms;
            // without it, rows from a previous form or an earlier Rebuild would pile up.
            gridData.Clear();

            // Rows are added in three groups: MPLs in both sets, then those only in the old set,
            // then those only in the new set. For example, old keys {1,2} and new keys {2,3} give
            // rows for 2, then 1, then 3.
            IEnumerable<ushort> intersecteMpls = oldSPMValues.Keys.Intersect(newSPMValues.Keys);
            foreach (ushort mpl in intersecteMpls)
            {
                gridData.Add(new SPMItem()
                {
                    Mpl = mpl,
                    Name = string.Format("[{0}]", oldSPMValues[mpl].Name),
                    OldPeakValue = oldSPMValues[mpl].InitialPeakValue,
                    NewPeakValue = newSPMValues[mpl].InitialPeakValue,
                    OldCarpetValue = oldSPMValues[mpl].InitialCarpetValue,
                    NewCarpetValue = newSPMValues[mpl].InitialCarpetValue,
                    Unique = false
                });
            }

            // Old-only MPLs get zero new values and are marked Unique, which makes them read-only
            // in the grid; if a sensor on the Mk5 matches such an MPL, UpdateSPMAsync writes these
            // zeros.
            IEnumerable<ushort> oldExceptMpls = oldSPMValues.Keys.Except(newSPMValues.Keys);
            foreach (ushort mpl in oldExceptMpls)
            {
                gridData.Add(new SPMItem()
                {
                    Mpl = mpl,
                    Name = string.Format("[{0}]", oldSPMValues[mpl].Name),
                    OldPeakValue = oldSPMValues[mpl].InitialPeakValue,
                    NewPeakValue = 0,
                    OldCarpetValue = oldSPMValues[mpl].InitialCarpetValue,
                    NewCarpetValue = 0,
                    Unique = true
                });
            }

            // New-only MPLs show zero in the old columns and take their name from the new set,
            // since the old set has no entry for them.
            IEnumerable<ushort> newExceptMpls = newSPMValues.Keys.Except(oldSPMValues.Keys);
            foreach (ushort mpl in newExceptMpls)
            {
                gridData.Add(new SPMItem()
                {
                    Mpl = mpl,
                    Name = string.Format("[{0}]", newSPMValues[mpl].Name),
                    OldPeakValue = 0,
                    NewPeakValue = newSPMValues[mpl].InitialPeakValue,
                    OldCarpetValue = 0,
                    NewCarpetValue = newSPMValues[mpl].InitialCarpetValue,
                    Unique = true
                });
            }

            // Assigning the list and calling RefreshDataSource makes the grid show the rebuilt
            // contents; BestFit then sizes the name column to the bracketed names.
            gridControl.DataSource = gridData;
            gridControl.RefreshDataSource();
            this.name.BestFit();
        }

        /// <summary>
        /// Update the SPM values of the Mk5.
        /// </summary>
        /// <param name="udpSender">Send object to talk with the Mk5</param>
        /// <param name="form">Assembled grid view form</param>
        /// <param name="mk5Source">Object for POLO information</param>
        /// <returns>true when update was succesfull otherwhise false</returns>
        private async static Task<bool> UpdateSPMAsync(Mk5UdpSender udpSender, FrmSPM form, aClsMk5Source mk5Source)
        {
            // A null form gives null, which differs from OK, so it returns false just like a
            // cancelled dialog. Once the dialog closes, gridData holds the values the user edited.
            if (form?.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            //Get current additional SPM values from the Mk5
            Mk5UdpMessage continuousReadMessage = new Mk5UdpMessage();
            // One read request asks for sub-indices 1 to 16 of 0x301A; the 16 in the header
            // matches the sixteen records added in the loop, as the 1 in the write header matches
            // its single record.
            continuousReadMessage.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber, eACFunc.read,
                0, 16, 0);
            for (byte i = 1; i <= 16; i++)
            {
                continuousReadMessage.Add(0x301A, i);
            }

            Mk5UdpMessage udpAnswerRead = await udpSender.SendReceiveDataAsync(continuousReadMessage);
            // updatedValues counts write attempts, including those whose answer reports an error;
            // if the read gets no answer or no record finds a grid row, it stays zero and the
            // method returns false before the machine cycle.
            UInt16 updatedValues = 0;

            //Update the SPM Additional Information values
            if (udpAnswerRead != null)
            {
                //Get spm sensors only
                List<ClsIoSPM> spm_sensors = mk5Source.Hardware.GetAllIo().OfType<ClsIoSPM>().ToList();
                // spm_index pairs the n-th 0x301A record of the answer with the n-th SPM sensor
                // from the hardware list, and spm_index + 1 is the sub-index written back, so the
                // sensor order must match the record order.
                UInt16 spm_index = 0;

                foreach (Mk5SDORecord sdoRecord in udpAnswerRead.Records)
                {
                    if (sdoRecord.wIndex == 0x301A)
                    {
                        //MPL is sucesivle but index does not match
                        if (spm_index >= spm_sensors.Count)
                        {
                            // Records beyond the number of SPM sensors are skipped without
                            // advancing spm_index.
                            continue;
                        }

                        //index of the 301a message matches the spm sensors
                        aClsBaseFunction bfSPM = spm_sensors[spm_index].LastNode as aClsBaseFunction;
                        // When the sensor's last node is not a base function, or its MPL has no
                        // grid row, nothing is written for that record.
                        if (bfSPM != null)
                        {
                            //Find the SPM in the current grid data based on the mpl
                            SPMItem spmItem = gridData.Find(data => data.Mpl == bfSPM.MPLNumber);
                            //MPL exist
                            if (spmItem != null)
                            {
                                //Format data
                                sdoRecord.byteValues = BitConverter.GetBytes((spmItem.NewPeakValue << 16) + spmItem.NewCarpetValue);

                                // The 32-bit value carries the peak in the upper 16 bits and the
                                // carpet in the lower 16, e.g. peak 50 and carpet 20 give
                                // 50*65536+20 = 3276820; BitConverter yields four bytes in machine
                                // byte order, [20,0,50,0] on little-endian. The record's bytes are
                                // overwritten in place and sent in a fresh one-record write
                                // message.
                                Mk5UdpMessage continuousWriteMessage = new Mk5UdpMessage();
                                continuousWriteMessage.SetDataHeader(ePsiFunc.Question, udpSender.SequenceNumber,
                                    eACFunc.write, 0, 1, 0);
                                continuousWriteMessage.AddArray(0x301A, (ushort)(spm_index + 1), sdoRecord.byteValues);

                                // Each write waits for its own answer; a missing answer and an
                                // answer with unusable records are both reported to the user, but
                                // neither stops the loop, and after the 100 ms pause the count
                                // still rises.
                                Mk5UdpMessage udpAnswerWrite = await udpSender.SendReceiveDataAsync(continuousWriteMessage);
                                if (udpAnswerWrite == null)
                                {
                                    MessageBox.Show("SPM '" + spmItem.Name + "' couldn't be updated!\nAnother application might be using the connection.");
                                }
                                else if (udpAnswerWrite.RecordsAreUsable == false)
                                {
                                    MessageBox.Show(string.Format("SPM '{0}' couldn't be updated!\nErrorcode = {1}", spmItem.Name, udpAnswerWrite.ACErrorCode));
                                }

                                //Slow down messaging
                                await Task.Delay(100);
                                updatedValues++;
                            }
                        }

                        // Advancing here for every 0x301A record that has a sensor keeps the
                        // sub-index aligned with the sensor list, even when no write happened.
                        spm_index++;
                    }
                }
            }

            if(updatedValues == 0)
            {
                MessageBox.Show("No SPM values could be updated");
                return false;
            }

            //Set the Mk5 in machine inoperable, so the SPM values can be checked by the user.
            eMk5MainLoop mk5Status = await udpSender.SendCommandAndWaitOnAsync(eMk5Cmd.MakeInOp, eMk5MainLoop.Inoperative);
            // SendCommandAndWaitOnAsync returns the main-loop state reached; anything other than
            // Inoperative aborts before the operative command is sent.
            if (mk5Status != eMk5MainLoop.Inoperative)
            {
                MessageBox.Show("Can't set the machine inoperative!");
                return false;
            }

            //Set the Mk5 machine operable.
            mk5Status = await udpSender.SendCommandAndWaitOnAsync(eMk5Cmd.MakeOp, eMk5MainLoop.Operative);
            // A true result requires only that both commands reach their states; write errors
            // reported above do not affect it.
            if (mk5Status != eMk5MainLoop.Operative)
            {
                MessageBox.Show("Can't set the machine operative!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the form and runs <see cref="UpdateSPMAsync(obritia.be.Mk5LibCom.Mk5UdpSender, Forms.FrmSPM, telvedor.aClsMk5Source)"/>.
        /// </summary>
        /// <param name="udpSender">Send object to talk with the Mk5</param>
        /// <param name="oldSPMValues">Current SPM values on previous program</param>
        /// <param name="newSPMValues">Current SPM values on the new program</param>
        /// <param name="mkSource">Object for POLO information</param>
        /// <returns>true when update was succesfull otherwhise false</returns>
        public async static Task<bool> UpdateSPMAsync(Mk5UdpSender udpSender, SPMAdditionalInfoValues oldSPMValues, SPMAdditionalInfoValues newSPMValues, aClsMk5Source mkSource)
        {
            // The constructor already merges the two value sets into the grid, so the form is
            // filled before the private overload shows it modally.
            FrmSPM form = new FrmSPM(oldSPMValues, newSPMValues);
            return await UpdateSPMAsync(udpSender, form, mkSource);
        }

        /// <summary>
        /// Opens a dialog to load a new SPM file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnLoadFile_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog after the chosen file name has been used.
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Filter = "Spm Initial Values (*.spm)|*.spm";
                fileDialog.Title = "Open SPM Initial Values file";

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    var result = MessageBox.Show("Are you sure to use the spm initial values from this file? Current values will be lost!", "Warning",
                        MessageBoxButtons.YesNo);

                    if (result == DialogResult.Yes)
                    {
                        // The file is loaded only after the Yes confirmation; cancelling either
                        // dialog leaves the grid unchanged.
                        this.OpenSpmFile(fileDialog.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Loads a new <see cref="SPMAdditionalInfoValues"/> and rebuilds the forms grid data.
        /// </summary>
        /// <param name="path">Path to the file to load</param>
        private void OpenSpmFile(string path)
        {
            // Only the new set is replaced; the old set stays as the previous program's values,
            // and Rebuild recomputes which MPLs are shared or unique, discarding any edits made in
            // the grid.
            newSPMValues = new SPMAdditionalInfoValues(path);
            this.Rebuild();
        }


        /// <summary>
        /// Validate the grid data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridView_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            // The unboxing casts need the cells to hold UInt16 values, as the SPMItem properties
            // do. Values 0 to 99 pass; 100 or more sets a column error and marks the row invalid.
            // Both columns are checked so that each can carry its own error.
            if (sender is GridView gridView)
            {
                GridColumn newPeakValue = gridView.Columns["NewPeakValue"];
                UInt16 newPeakValueCellValue = (UInt16)gridView.GetRowCellValue(e.RowHandle, newPeakValue);

                if (newPeakValueCellValue >= 100)
                {
                    gridView.SetColumnError(newPeakValue, "The peak value must be less than 100");
                    e.Valid = false;
                }
                else if (newPeakValueCellValue < 0)
                {
                    gridView.SetColumnError(newPeakValue, "The peak value must be greather than 0");
                    e.Valid = false;
                }

                GridColumn newCarpetValue = gridView.Columns["NewCarpetValue"];
                UInt16 newCarpetValueCellValue = (UInt16)gridView.GetRowCellValue(e.RowHandle, newCarpetValue);

                if (newCarpetValueCellValue >= 100)
                {
                    gridView.SetColumnError(newCarpetValue, "The carpet value must be less than 100");
                    e.Valid = false;
                }
                else if (newCarpetValueCellValue < 0)
                {
                    gridView.SetColumnError(newCarpetValue, "The carpet value must be greather than 0");
                    e.Valid = false;
                }
            }

        }

        /// <summary>
        /// Suppresses the default error handling when values are invalid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridView_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
        {
            // NoAction hides the grid's default error dialog, leaving the column errors set in
            // ValidateRow as the only feedback.
            e.ExceptionMode = ExceptionMode.NoAction;
        }

        /// <summary>
        /// Disable editing if the SPM is unique.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var grid = sender as GridView;
            // The Unique flag of the focused row decides; Convert.ToBoolean turns a null cell into
            // false, so such a row stays editable.
            var unique = Convert.ToBoolean(grid.GetRowCellValue(grid.FocusedRowHandle, "Unique"));
            
            if(unique)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Gives the new value cells of unique SPMs a background color, as they can't be edited.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            // Negative row handles belong to rows that are not data rows, which have no Unique
            // value for the cast below, so only data rows are styled.
            if (e.RowHandle >= 0)
            {
                if (e.Column.FieldName == "NewPeakValue" || e.Column.FieldName == "NewCarpetValue")
                {
                    var view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                    // This is a direct cast, unlike the Convert in ShowingEditor, so the cell must
                    // hold a boolean.
                    bool unique = (bool)view.GetRowCellValue(e.RowHandle, "Unique");
                    if (unique)
                    {
                        e.Appearance.BackColor = System.Drawing.SystemColors.Control;
                    }
                }
            }
        }

        #region Generated Code

        /// <summary>
        /// Releases the components container when disposing and it exists, then lets the base form
        /// clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private GridColumn name;
        private GridColumn oldPeakValue;
        private GridColumn newPeakValue;
        private GridColumn oldCarpetValue;
        private GridColumn newCarpetValue;

        /// <summary>
        /// Builds the grid with five bound columns whose FieldName strings must match the SPMItem
        /// property names. The name and previous-value columns are set read-only and unfocusable,
        /// leaving the two new-value columns editable. It also hooks the four grid handlers and the
        /// load-file button.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.name = new DevExpress.XtraGrid.Columns.GridColumn();
            this.oldPeakValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.newPeakValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.oldCarpetValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.newCarpetValue = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(367, 398);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(489, 398);
            //
            // btnLoadFile
            //
            this.btnLoadFile.Click += new System.EventHandler(this.BtnLoadFile_Click);
            // 
            // gridControl
            // 
            this.gridControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.gridControl.EmbeddedNavigator.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.gridControl.EmbeddedNavigator.Appearance.Options.UseBackColor = true;
            this.gridControl.Location = new System.Drawing.Point(12, 12);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(593, 380);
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
            this.name,
            this.oldPeakValue,
            this.newPeakValue,
            this.oldCarpetValue,
            this.newCarpetValue});
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(GridView_RowCellStyle);
            this.gridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.GridView_ShowingEditor);
            this.gridView.InvalidRowException += new InvalidRowExceptionEventHandler(this.GridView_InvalidRowException);
            this.gridView.ValidateRow += new ValidateRowEventHandler(this.GridView_ValidateRow);
            // 
            // name
            // 
            this.name.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.name.AppearanceCell.Options.UseBackColor = true;
            this.name.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.name.AppearanceHeader.Options.UseBackColor = true;
            this.name.Caption = "SPM Values";
            this.name.FieldName = "Name";
            this.name.Name = "name";
            this.name.OptionsColumn.AllowEdit = false;
            this.name.OptionsColumn.AllowFocus = false;
            this.name.OptionsColumn.AllowMove = false;
            this.name.OptionsColumn.AllowShowHide = false;
            this.name.Visible = true;
            this.name.VisibleIndex = 0;
            // 
            // oldPeakValue
            // 
            this.oldPeakValue.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.oldPeakValue.AppearanceCell.Options.UseBackColor = true;
            this.oldPeakValue.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.oldPeakValue.AppearanceHeader.Options.UseBackColor = true;
            this.oldPeakValue.Caption = "Previous Peak Value";
            this.oldPeakValue.DisplayFormat.FormatType = FormatType.Numeric;
            this.oldPeakValue.FieldName = "OldPeakValue";
            this.oldPeakValue.Name = "oldPeakValue";
            this.oldPeakValue.OptionsColumn.AllowEdit = false;
            this.oldPeakValue.OptionsColumn.AllowFocus = false;
            this.oldPeakValue.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.oldPeakValue.Visible = true;
            this.oldPeakValue.VisibleIndex = 1;
            // 
            // newPeakValue
            // 
            this.newPeakValue.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.newPeakValue.AppearanceHeader.Options.UseBackColor = true;
            this.newPeakValue.Caption = "New Peak Value";
            this.newPeakValue.DisplayFormat.FormatType = FormatType.Numeric;
            this.newPeakValue.FieldName = "NewPeakValue";
            this.newPeakValue.Name = "newPeakValue";
            this.newPeakValue.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.newPeakValue.Visible = true;
            this.newPeakValue.VisibleIndex = 2;
            // 
            // oldCarpetValue
            // 
            this.oldCarpetValue.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.oldCarpetValue.AppearanceCell.Options.UseBackColor = true;
            this.oldCarpetValue.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.oldCarpetValue.AppearanceHeader.Options.UseBackColor = true;
            this.oldCarpetValue.Caption = "Previous Carpet Value";
            this.oldCarpetValue.DisplayFormat.FormatType = FormatType.Numeric;
            this.oldCarpetValue.FieldName = "OldCarpetValue";
            this.oldCarpetValue.Name = "oldCarpetValue";
            this.oldCarpetValue.OptionsColumn.AllowEdit = false;
            this.oldCarpetValue.OptionsColumn.AllowFocus = false;
            this.oldCarpetValue.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.oldCarpetValue.Visible = true;
            this.oldCarpetValue.VisibleIndex = 3;
            // 
            // newCarpetValue
            // 
            this.newCarpetValue.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            this.newCarpetValue.AppearanceHeader.Options.UseBackColor = true;
            this.newCarpetValue.Caption = "New Carpet Value";
            this.newCarpetValue.DisplayFormat.FormatType = FormatType.Numeric;
            this.newCarpetValue.FieldName = "NewCarpetValue";
            this.newCarpetValue.Name = "newCarpetValue";
            this.newCarpetValue.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.newCarpetValue.Visible = true;
            this.newCarpetValue.VisibleIndex = 4;
            // 
            // FrmSPM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(624, 447);
            this.Controls.Add(this.gridControl);
            this.Name = "FrmSPM";
            this.Text = "Program Spm Values";
            this.Controls.SetChildIndex(this.btnLoadFile, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.gridControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);

        }
    }
    #endregion
}
