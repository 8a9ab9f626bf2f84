// Stands in for the commercial DevExpress grid (GridControl, GridView, GridColumn): a WinForms
// DataGridView that shows the rows of its data source in the view's visible columns, edits them
// in place, and raises the view's row events (cell style, showing editor, row validation).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class ControlNavigator
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class GridControl : DataGridView
    {
        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
        }

        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public BaseView MainView { get; set; }

        /// <summary>
        /// Each assignment shows the source's rows anew, also when the same list is assigned again
        /// after it changed.
        /// </summary>
        public new object DataSource
        {
            get => base.DataSource;
            set
            {
                base.DataSource = null;
                (MainView as GridView)?.CreateColumns();
                base.DataSource = value;
            }
        }

        public void RefreshDataSource() => DataSource = DataSource;
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    public class GridColumn
    {
        internal DataGridViewColumn Column;

        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public UnboundColumnType UnboundType { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

        public void BestFit()
        {
            if (Column != null)
                Column.Width = Column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns) Add(column);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ValidateRowEventArgs : EventArgs
    {
        public ValidateRowEventArgs(int rowHandle) { RowHandle = rowHandle; }

        public int RowHandle { get; }
        public bool Valid { get; set; } = true;
    }

    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

    public class InvalidRowExceptionEventArgs : EventArgs
    {
        public InvalidRowExceptionEventArgs(string errorText) { ErrorText = errorText; }

        public string ErrorText { get; set; }
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }

    public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None }

    public enum GridMultiSelectMode { RowSelect, CellSelect }

    public class GridViewAppearances
    {
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject GroupPanel { get; } = new AppearanceObject();
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public GridMultiSelectMode MultiSelectMode { get; set; }
    }

    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            Appearance = appearance;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class GridView : BaseView
    {
        private GridControl gridControl;

        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public event RowCellStyleEventHandler RowCellStyle;
        public event CancelEventHandler ShowingEditor;
        public event ValidateRowEventHandler ValidateRow;
        public event InvalidRowExceptionEventHandler InvalidRowException;

        public GridControl GridControl
        {
            get => gridControl;
            set
            {
                gridControl = value;
                value.CellBeginEdit += (s, e) =>
                {
                    CancelEventArgs args = new CancelEventArgs();
                    ShowingEditor?.Invoke(this, args);
                    e.Cancel = args.Cancel;
                };
                value.CellFormatting += GridControl_CellFormatting;
                value.CellValidating += GridControl_CellValidating;
            }
        }

        public int FocusedRowHandle => gridControl?.CurrentCell?.RowIndex ?? -1;

        /// <summary>
        /// Reads the field from the data source's row, so fields without a column can be read
        /// too. Returns null for a row handle outside the rows.
        /// </summary>
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            if (gridControl == null || rowHandle < 0 || rowHandle >= gridControl.Rows.Count) return null;
            object row = gridControl.Rows[rowHandle].DataBoundItem;
            return row == null ? null : TypeDescriptor.GetProperties(row)[fieldName]?.GetValue(row);
        }

        public object GetRowCellValue(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column.FieldName);

        public void SetColumnError(GridColumn column, string errorText)
        {
            if (column.Column != null && FocusedRowHandle >= 0)
                gridControl.Rows[FocusedRowHandle].Cells[column.Column.Index].ErrorText = errorText;
        }

        /// <summary>
        /// One grid column per visible column, in VisibleIndex order; a column without AllowEdit
        /// is read-only.
        /// </summary>
        internal void CreateColumns()
        {
            gridControl.Columns.Clear();
            gridControl.RowHeadersVisible = OptionsView.ShowIndicator;
            if (OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect)
                gridControl.SelectionMode = DataGridViewSelectionMode.CellSelect;
            foreach (GridColumn column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                column.Column = new DataGridViewTextBoxColumn
                {
                    Name = column.Name,
                    DataPropertyName = column.FieldName,
                    HeaderText = string.IsNullOrEmpty(column.Caption) ? column.FieldName : column.Caption,
                    ReadOnly = !column.OptionsColumn.AllowEdit
                };
                if (!column.AppearanceCell.BackColor.IsEmpty)
                    column.Column.DefaultCellStyle.BackColor = column.AppearanceCell.BackColor;
                gridControl.Columns.Add(column.Column);
            }
        }

        private void GridControl_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            GridColumn column = Columns.FirstOrDefault(c => c.Column == gridControl.Columns[e.ColumnIndex]);
            if (column == null) return;
            AppearanceObject appearance = new AppearanceObject { BackColor = e.CellStyle.BackColor };
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(e.RowIndex, column, appearance));
            e.CellStyle.BackColor = appearance.BackColor;
        }

        /// <summary>
        /// A changed value goes into the row before ValidateRow reads it. A row that ValidateRow
        /// marks invalid gets its old value back and keeps the cell in edit; InvalidRowException then
        /// decides whether the error text is shown in a message box. A text the field's type cannot
        /// take is left to the grid's own data error.
        /// </summary>
        private void GridControl_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!gridControl.IsCurrentCellInEditMode) return;
            object row = gridControl.Rows[e.RowIndex].DataBoundItem;
            PropertyDescriptor field = TypeDescriptor.GetProperties(row)[gridControl.Columns[e.ColumnIndex].DataPropertyName];
            if (field == null) return;
            object value = field.PropertyType.IsInstanceOfType(e.FormattedValue) ? e.FormattedValue
                : field.Converter.IsValid(e.FormattedValue) ? field.Converter.ConvertFrom(e.FormattedValue) : null;
            object oldValue = field.GetValue(row);
            if (value == null || value.Equals(oldValue)) return;
            field.SetValue(row, value);
            foreach (DataGridViewCell cell in gridControl.Rows[e.RowIndex].Cells) cell.ErrorText = "";
            ValidateRowEventArgs args = new ValidateRowEventArgs(e.RowIndex);
            ValidateRow?.Invoke(this, args);
            if (args.Valid) return;
            field.SetValue(row, oldValue);
            e.Cancel = true;
            InvalidRowExceptionEventArgs exceptionArgs = new InvalidRowExceptionEventArgs("The row holds an invalid value.");
            InvalidRowException?.Invoke(this, exceptionArgs);
            if (exceptionArgs.ExceptionMode == ExceptionMode.DisplayError)
                MessageBox.Show(exceptionArgs.ErrorText, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
