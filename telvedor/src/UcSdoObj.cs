/*
 * Shows one parameter dataset (Sdo) as an editable grid. It has one row per visible parameter,
 * grouped under collapsible headers, with columns for the documentation icon, name, value, unit,
 * factory-setting reset and online download. Rebuild regenerates all rows from Sdo.Visuals and
 * fills GridFields (row to parameter, null for header rows) and GridHeaders (row to header). Every
 * mouse, key, draw and edit handler resolves its row through these two maps. Edits flow through
 * SetValue (typed text or combo choice) or UcSdoObj_ButtonClick (editor dialogs); both set Changed
 * and rebuild. AutoRedraw doubles as a guard: Rebuild and SetValue do nothing while it is off.
 */
using telvedor.Helpers;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.Properties;
using telvedor.sql;
using FlexCell;
using static FlexCell.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Font = System.Drawing.Font;

namespace telvedor;

public class UcSdoObj : Core5Grid, IUcSdo
{
    /// <summary>
    /// Grid column indexes. The rest of the class uses the same numbers as literals (4 value, 5
    /// unit, 6 factory setting, 7 online download), so any change here must be mirrored there.
    /// Column 1 and the last column (8) are 3-pixel margins.
    /// </summary>
    public struct Col
    {
        public const int ToolTip = 2;

        public const int Name = 3;

        public const int Val = 4;

        public const int Info = 5;

        public const int FactorySetting = 6;

        public const int OnlineDl = 7;
    }

    /// <summary>
    /// Maps each listing text shown in the shared combo box to its listing item. It is refilled on
    /// every drop-down and read by SetValue to turn the chosen text back into a number. Two listing
    /// entries with the same text would make the refill throw.
    /// </summary>
    private Dictionary<string, ClsListingItem> LiLink = new Dictionary<string, ClsListingItem>();

    /// <summary>
    /// Row number to parameter; header rows map to null. Help and spacer rows are absent, so
    /// handlers use ContainsKey to ignore them. Every Rebuild renumbers the rows, so a stored row
    /// number is only valid until the next rebuild.
    /// </summary>
    private Dictionary<int, ClsVisPar?> GridFields = new Dictionary<int, ClsVisPar?>();

    /// <summary>
    /// Header rows only. MouseDown uses it to toggle collapse and OwnerDrawCell uses it to draw the
    /// expand or collapse marker.
    /// </summary>
    private Dictionary<int, ClsVisHeader> GridHeaders = new Dictionary<int, ClsVisHeader>();

    public ClsSdo Sdo { get; set; }

    /// <summary>
    /// Value texts drawn in gray. The first entry is lowercased here because DrawPar compares it
    /// against the lowercased cell text.
    /// </summary>
    private List<string> GrayTexts = new List<string> { "** Not Assigned **".ToLowerInvariant(), "not active" };

    private bool m_EnableOnlineDownload;

    private aClsResMem ResMem;

    private List<ClsFreeCSI> FreeCSIs;

    /// <summary>
    /// When false, Rebuild skips the "Sensor Approval Range" header together with all of its items.
    /// </summary>
    private bool showSensorApprovalRange;

    private readonly IFactorySettingsHelper factorySettingsHelper;

    /// <summary>
    /// At most one documentation popup exists at a time; ShowToolTip closes the old one before
    /// opening a new one.
    /// </summary>
    private FrmPopUp? frmTooltip;

    /// <summary>
    /// The factory-setting popup is recreated only when its text changes, and MouseMove closes it
    /// once the pointer leaves column 6.
    /// </summary>
    private FrmPopUp? frmFactorySetting;

    private IContainer components;

    public bool Changed { get; set; }

    /// <summary>
    /// Null on header, spacer and help rows, because ActiveVisual is null there.
    /// </summary>
    private aClsField? ActiveField => ActiveVisual?.Field;

    /// <summary>
    /// Resolves the parameter on the active cell's row. It returns null for rows not in GridFields
    /// and for header rows, which are stored as null.
    /// </summary>
    public ClsVisPar? ActiveVisual
    {
        get
        {
            if (!GridFields.ContainsKey(base.ActiveCell.Row))
            {
                return null;
            }
            return GridFields[base.ActiveCell.Row];
        }
    }

    /// <summary>
    /// Set by the owner. TryToJumpTo forwards a dataset to it and does nothing when it is
    /// unassigned.
    /// </summary>
    public Action<ClsSdo>? WantsToJumpToSdo { get; set; }

    /// <summary>
    /// Raised from MouseDown on column 7 with the clicked parameter's field.
    /// </summary>
    public event EventHandler<aClsField?>? OnlineDownloadClicked;

    /// <summary>
    /// The online-download column is narrowed to 1 pixel instead of being hidden. MouseDown and
    /// OwnerDrawCell also check this flag, so a disabled column neither draws nor reacts.
    /// </summary>
    public bool EnableOnlineDownload
    {
        get
        {
            return m_EnableOnlineDownload;
        }
        set
        {
            m_EnableOnlineDownload = value;
            this.Column(7).Width = (short)(value ? 38 : 1);
        }
    }

    /// <summary>
    /// Defaults used by the shorter overloads: the sensor approval range is shown, a new
    /// FactorySettingsHelper is created and the name column is 250 pixels wide.
    /// </summary>
    public UcSdoObj(ClsSdo sdo, ClsUnitSettings unitSettings, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
        : this(sdo, unitSettings, resMem, freeCSIs, true, new FactorySettingsHelper(), 250)
    {
    }

    public UcSdoObj(ClsSdo sdo, ClsUnitSettings unitSettings, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, bool showSensorApprovalRange)
        : this(sdo, unitSettings, resMem, freeCSIs, showSensorApprovalRange, new FactorySettingsHelper(), 250)
    {
    }

    public UcSdoObj(ClsSdo sdo, ClsUnitSettings unitSettings, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, IFactorySettingsHelper factorySettingsHelper)
        : this(sdo, unitSettings, resMem, freeCSIs, true, factorySettingsHelper, 250)
    {
    }

    public UcSdoObj(ClsSdo sdo, ClsUnitSettings unitSettings, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, short nameColumnWidth)
        : this(sdo, unitSettings, resMem, freeCSIs, true, new FactorySettingsHelper(), nameColumnWidth)
    {
    }

    /// <summary>
    /// The grid has no data rows after construction; the first Rebuild runs from the Load event.
    /// </summary>
    public UcSdoObj(ClsSdo sdo, ClsUnitSettings unitSettings, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, bool showSensorApprovalRange, IFactorySettingsHelper factorySettingsHelper, short nameColumnWidth)
    {
        Sdo = sdo;
        ResMem = resMem;
        FreeCSIs = freeCSIs;
        this.showSensorApprovalRange = showSensorApprovalRange;
        this.factorySettingsHelper = factorySettingsHelper;
        // Unit settings are applied before any drawing so that display texts and units come out in
        // the chosen units.
        Sdo.SetUnitSettings(unitSettings);
        InitializeComponent();
        // AutoRedraw stays off while the layout is set up, which also makes any Rebuild triggered
        // meanwhile return at once.
        base.AutoRedraw = false;
        // Row 0 and column 0 are fixed cells and are hidden; data starts at row 1 and column 1.
        this.Row(0).Visible = false;
        this.Column(0).Visible = false;
        base.DisplayFocusRect = false;
        base.LockButton = true;
        // Only the value column keeps a tab stop. UcSdoObj_KeyDown does its own Tab navigation
        // between value cells.
        for (int column = 0; column < base.Cols; column++)
        {
            if (column != 4)
            {
                this.Column(column).TabStop = false;
            }
        }
        // Cols is 9 (set in InitializeComponent), so column 8 and column 1 become 3-pixel margins.
        this.Column(base.Cols - 1).Width = (this.Column(1).Width = 3);
        this.Column(2).Width = 20;
        this.Column(3).Width = nameColumnWidth;
        this.Column(5).Width = 102;
        this.Column(4).Width = 220;
        this.Column(6).Width = 38;
        this.Column(7).Width = 38;
        // Locks the shared combo box (index 0). UcSdoObj_ComboDropDown fills its items for each
        // selection-list row.
        this.ComboBox(0).Locked = true;
        base.AutoRedraw = true;
        // Start-check and DPS datasets are refreshed through UpdateSdo only when they have a
        // parent function. Otherwise a message box is shown and construction continues without the
        // refresh.
        if (sdo is ClsSdoDStartCheck || sdo is ClsSdoDPS)
        {
            if (sdo.ParentFunction == null)
            {
                MessageBox.Show(sdo.Text + " has no basefunction !!!");
            }
            else
            {
                sdo.UpdateSdo();
            }
        }
        // For APS datasets, sets the Disabled flags of the trigger levels from the Notification
        // bits before the first draw, so DrawPar locks the right cells.
        if (sdo is ClsSdoAPS)
        {
            DisableTriggerLevels(sdo);
        }
    }

    /// <summary>
    /// Regenerates every row. Example: with help text and one header holding two visible items, the
    /// rows are 1 help, 2 spacer (3 px), 3 header, 4 spacer (9 px), 5 item, 6 spacer, 7 item, 8
    /// spacer, 9 closing spacer (6 px), giving Rows = 10. A parameter that DrawPar rejects gives
    /// its row back via row--, and the next visual reuses it.
    /// </summary>
    public void Rebuild()
    {
        // The AutoRedraw check lets callers suppress a rebuild by turning redraw off, as the
        // constructor does until its setup is done.
        if (!base.AutoRedraw)
        {
            return;
        }
        bool autoRedraw = base.AutoRedraw;
        base.AutoRedraw = false;
        GridFields.Clear();
        GridHeaders.Clear();
        int row = 0;
        if (base.Rows > 1)
        {
            // Cells are unlocked before clearing so the old content and formats can be removed.
            // DrawPar and AddEmtyRow lock again whatever must stay read-only.
            this.Range(1, 1, base.Rows - 1, base.Cols - 1).Locked = false;
            this.Range(1, 1, base.Rows - 1, base.Cols - 1).ClearAll();
            this.Range(1, 1, base.Rows - 1, base.Cols - 1).ClearFormat();
            // Rows hidden by a collapsed header are made visible again; the collapse is reapplied
            // per header below.
            for (int i = 1; i < base.Rows; i++)
            {
                this.Row(i).Visible = true;
            }
        }
        // The help text takes one merged, wrapped, locked row across columns 3 to 5, 64 pixels
        // high.
        if (Sdo.SdoDef.SmartHelp != string.Empty)
        {
            // Increments row, then grows the grid when needed. Rows is a count, so index row needs
            // at least row + 1 rows.
            if (++row + 1 > base.Rows)
            {
                base.Rows = row + 1;
            }
            this.Range(row, 3, row, 5).Merge();
            this.Cell(row, 3).Text = Sdo.SdoDef.SmartHelp;
            this.Row(row).Height = 64;
            this.Cell(row, 3).WrapText = true;
            this.Cell(row, 3).Locked = true;
        }
        AddEmtyRow(++row, 3);
        foreach (aClsVis visual in Sdo.Visuals)
        {
            if (++row + 1 > base.Rows)
            {
                base.Rows = row + 1;
            }
            this.Row(row).Height = base.DefaultRowHeight;
            if (visual is ClsVisHeader header)
            {
                // The whole header, items included, is skipped when the sensor approval range is
                // turned off.
                if (!showSensorApprovalRange && visual.Name == "Sensor Approval Range")
                {
                    continue;
                }
                // Hidden headers are dropped and their row number is reused. The two named
                // error-mode headers are the exception: they are drawn even when hidden.
                if (header.IsHidden && visual.Name != "Sensor Error Mode Change (Local)" && visual.Name != "Sensor Error Mode Change")
                {
                    row--;
                    continue;
                }
                // The null entry lets key and mouse handlers find a header row while knowing it
                // has no parameter.
                GridFields.Add(row, null);
                GridHeaders.Add(row, header);
                int headerRow = row;
                this.Cell(row, 2).Text = " " + visual.Name;
                // The header title sits in column 2, merged through column 7, locked and in white
                // text. MergeCell is therefore true for header rows, which stops MouseDown before
                // any parameter handling.
                this.Range(row, 2, row, 7).Merge();
                this.Range(row, 2, row, 7).set_Borders(EdgeEnum.Outside, LineStyleEnum.Thin);
                this.Cell(row, 2).Tag = "HEAD";
                this.Range(row, 2, row, base.Cols - 2).ForeColor = Color.White;
                this.Range(row, 2, row, base.Cols - 1).Locked = true;
                // Makes room for the spacer row that follows the header.
                if (row + 2 > base.Rows)
                {
                    base.Rows = row + 2;
                }
                AddEmtyRow(++row, 9);
                foreach (ClsVisPar item in header.Items)
                {
                    if (++row + 1 > base.Rows)
                    {
                        base.Rows = row + 1;
                    }
                    this.Row(row).Height = base.DefaultRowHeight;
                    // Each drawn item is followed by a 4-pixel spacer. A rejected item gives its
                    // row back so that no gap is left.
                    if (DrawPar(row, item))
                    {
                        AddEmtyRow(++row, 4);
                    }
                    else
                    {
                        row--;
                    }
                }
                // Draws one outline around the block, from the spacer below the header to the last
                // item spacer.
                this.Range(headerRow + 1, 2, row, base.Cols - 2).set_Borders(EdgeEnum.Outside, LineStyleEnum.Thin);
                // A collapsed header hides every row from the spacer below it up to, but not
                // including, the last item spacer. The header row stays visible so it can be
                // clicked open again.
                if (header.IsCollapsed)
                {
                    for (int j = headerRow + 1; j < row; j++)
                    {
                        this.Row(j).Visible = false;
                    }
                }
                // A 6-pixel closing spacer follows each header block, whether or not the header is
                // collapsed.
                AddEmtyRow(++row, 6);
            }
            else if (DrawPar(row, (ClsVisPar)visual))
            {
                AddEmtyRow(++row, 4);
            }
            else
            {
                row--;
            }
        }
        // Trims rows left over from a previous, longer build.
        base.Rows = row + 1;
        base.AutoRedraw = autoRedraw;
        Refresh();
    }

    /// <summary>
    /// Writes one parameter into a row and returns true only after registering it in GridFields. On
    /// false nothing is registered, and Rebuild reuses the row. The steps run in order: cell types
    /// and texts, fixed locks, access-level check, then colour and lock overrides, each of which
    /// may overwrite the previous one.
    /// </summary>
    private bool DrawPar(int row, ClsVisPar visualparameter)
    {
        // A previous-listing-comment link with no comment has its value reset to 0 and is not
        // shown. This write happens on every rebuild.
        if (visualparameter.Field is FieldMPLink && string.Equals(((FieldMPLink)visualparameter.Field).LinkType_RAW, "Prev_SL_Comment", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(((FieldMPLink)visualparameter.Field).PreviousListingComment))
        {
            ((FieldMPLink)visualparameter.Field).Value = (ushort)0;
            return false;
        }
        if (visualparameter.IsHidden)
        {
            return false;
        }
        // A parameter without a field raises an error box on every rebuild and is left out of the
        // grid.
        if (visualparameter.Field == null)
        {
            MessageBox.Show("Found undefined parameter in SDO-definition: " + visualparameter.Name, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }
        FlexCell.Cell nameCell = this.Cell(row, 3);
        FlexCell.Cell valueCell = this.Cell(row, 4);
        valueCell.CellType = CellTypeEnum.TextBox;
        // Bc fields are edited through a button in the value column; UcSdoObj_ButtonClick opens
        // FrmEditBc for them.
        if (visualparameter.Field is IFieldBc)
        {
            nameCell.Alignment = AlignmentEnum.RightCenter;
            nameCell.Text = visualparameter.Name + ": ";
            valueCell.Text = visualparameter.GetDispText();
            valueCell.CellType = CellTypeEnum.Button;
        }
        else if (visualparameter.Field is FieldFA || visualparameter.Field is ICheckArea)
        {
            valueCell = this.Cell(row, 2);
            valueCell.Text = visualparameter.Name + ": " + visualparameter.GetDispText();
            valueCell.CellType = CellTypeEnum.Button;
            this.Range(row, 2, row, 7).Merge();
        }
        else
        {
            nameCell.Alignment = AlignmentEnum.RightCenter;
            nameCell.Text = visualparameter.Name + ": ";
            valueCell.Text = visualparameter.GetDispText();
            // Selection lists get a combo whose items are filled on drop-down. Link, CSI, IP and
            // MPL-behaviour fields get buttons handled in UcSdoObj_ButtonClick. Everything else
            // stays a text box handled by SetValue.
            if (visualparameter.IsSl)
            {
                valueCell.CellType = CellTypeEnum.ComboBox;
            }
            else if (visualparameter.Field is AClsFieldMPLBehaviour || visualparameter.Field is FieldCSI || visualparameter.Field is aClsFieldXXXLink || visualparameter.Field is FieldIP)
            {
                valueCell.CellType = CellTypeEnum.Button;
            }
        }
        // Unit text for column 5. The method is virtual, so derived grids can change the unit
        // column.
        SetInfoText(row, visualparameter);
        this.Cell(row, 5).Locked = true;
        this.Cell(row, 7).Locked = true;
        this.Cell(row, 2).Locked = true;
        this.Cell(row, 6).Locked = true;
        // True only when Mk5Src and its AppSettings both exist and PFM_Modus is set.
        bool pfmMode = Sdo.Mk5Src?.AppSettings?.PFM_Modus == true;
        if (visualparameter.Field is FieldFixedU8)
        {
            valueCell.BackColor = SystemColors.Control;
            valueCell.Locked = true;
        }
        else
        {
            valueCell.BackColor = SystemColors.ControlLightLight;
        }
        bool editable = false;
        // The current user's level. Without Mk5Src, datasets whose base index is in SpecialIndexes
        // get Novice and all others get Online.
        eAccessLevel accessLevel = ((Sdo.Mk5Src != null) ? Sdo.Mk5Src.AppSettings.AccessLevel : (ClsSdo.SpecialIndexes.Contains(Sdo.BaseIndex) ? eAccessLevel.Novice : eAccessLevel.Online));
        // Combines the parameter's required level with the user's level. For an Online parameter,
        // every user level except Never and Online may edit. At Online, editing needs
        // AccessProperty 1 or a controller not reported as running. Example: Online parameter,
        // Online user, AccessProperty 0, controller running gives editable = false, and the cell
        // is locked below.
        switch (visualparameter.VisInfoPar.AccesLevel)
        {
            case eAccessLevel.Online:
                switch (accessLevel)
                {
                    case eAccessLevel.Never:
                        break;
                    default:
                        editable = true;
                        break;
                    case eAccessLevel.Online:
                        if (visualparameter.VisInfoPar.AccessProperty == 1)
                        {
                            editable = true;
                        }
                        else
                        {
                            editable = Sdo.Mk5Src?.AppSettings?.ControllerIsRunning != true;
                        }
                        break;
                }
                break;
            // A Never parameter is editable only with AccessProperty 1 in PFM mode. Its light-blue
            // colour is replaced further down if the cell ends up not editable.
            case eAccessLevel.Never:
                if (visualparameter.VisInfoPar.AccessProperty == 0)
                {
                    editable = false;
                }
                else if (visualparameter.VisInfoPar.AccessProperty == 1)
                {
                    editable = Sdo.Mk5Src.AppSettings.PFM_Modus;
                    valueCell.BackColor = Color.LightSkyBlue;
                }
                break;
            // Novice parameters are editable by Novice and Expert users.
            case eAccessLevel.Novice:
                editable = accessLevel == eAccessLevel.Expert || accessLevel == eAccessLevel.Novice;
                break;
            // Expert parameters are editable by Expert users, or by anyone in PFM mode.
            case eAccessLevel.Expert:
                editable = pfmMode || accessLevel == eAccessLevel.Expert;
                break;
            default:
                MessageBox.Show("Accesslevel " + visualparameter.VisInfoPar.AccesLevel.ToString() + " is not yet implemented!!!");
                break;
        }
        // New parameters show name and value in red.
        if (visualparameter.IsNew)
        {
            valueCell.ForeColor = Color.Red;
            nameCell.ForeColor = Color.Red;
        }
        // Non-editable cells are locked. Outside PFM mode, Expert-level or disabled parameters
        // that are not explicitly locked are tinted pale blue; all others are grey.
        if (visualparameter.IsLocked || !editable)
        {
            valueCell.Locked = true;
            if ((visualparameter.VisInfoPar.AccesLevel == eAccessLevel.Expert || visualparameter.IsDisabled) && !pfmMode && !visualparameter.IsLocked)
            {
                valueCell.BackColor = Color.FromArgb(230, 240, 255);
            }
            else
            {
                valueCell.BackColor = SystemColors.Control;
            }
        }
        // Disabled parameters that would otherwise be editable are also locked and tinted pale
        // blue unless PFM mode is on. DisableTriggerLevels sets these flags for APS trigger
        // levels.
        if (visualparameter.IsDisabled && editable && !Sdo.Mk5Src.AppSettings.PFM_Modus && !visualparameter.IsLocked)
        {
            valueCell.Locked = true;
            valueCell.BackColor = Color.FromArgb(230, 240, 255);
        }
        // The name cell stays unlocked only for FA and CA128 fields, whose edit button is the
        // merged cell starting in column 2.
        if (!(visualparameter.Field is FieldFA) && !(visualparameter.Field is FieldCA128))
        {
            nameCell.Locked = true;
        }
        // FA and CA128 rows are yellow; OwnerDrawCell adds the gradient and check marks for them.
        if (visualparameter.Field is FieldFA || visualparameter.Field is FieldCA128)
        {
            valueCell.BackColor = Color.FromArgb(255, 255, 192);
        }
        // A thin frame marks every value that is not locked and not Never-level with
        // AccessProperty 0. The frame depends on these two settings, not on the editable result
        // computed above.
        if (!visualparameter.IsLocked && (visualparameter.VisInfoPar.AccesLevel != eAccessLevel.Never || visualparameter.VisInfoPar.AccessProperty != 0))
        {
            valueCell.set_Border(EdgeEnum.Left, LineStyleEnum.Thin);
            valueCell.set_Border(EdgeEnum.Top, LineStyleEnum.Thin);
            valueCell.set_Border(EdgeEnum.Right, LineStyleEnum.Thin);
            valueCell.set_Border(EdgeEnum.Bottom, LineStyleEnum.Thin);
        }
        // Placeholder texts are matched case-insensitively and shown in gray.
        if (GrayTexts.Contains(valueCell.Text.ToLowerInvariant()))
        {
            valueCell.ForeColor = Color.Gray;
        }
        if (valueCell.Text == "### invalid value !!!!!!!! ###")
        {
            valueCell.ForeColor = Color.Red;
        }
        // Registered last, so a rejected parameter never leaves an entry behind. Rebuild clears
        // the map first, so the row key is new.
        GridFields.Add(row, visualparameter);
        return true;
    }

    /// <summary>
    /// Writes the short unit name, with a leading space, into column 5. Link-value and FA fields
    /// keep the column blank, and for links OwnerDrawCell draws a search icon there instead.
    /// </summary>
    protected virtual void SetInfoText(int row, ClsVisPar visualparameter)
    {
        if (!(visualparameter.Field is IFieldValue_XXX_Link) && !(visualparameter.Field is FieldFA))
        {
            this.Cell(row, 5).Text = " " + ClsUnitDef2.GetShortType(visualparameter.GetDispUnit());
        }
    }

    /// <summary>
    /// Only acts when all four named fields exist. It disables all three levels, then re-enables
    /// them from the Notification bits: 1 enables PreWarning, 2 or 8 enables Warning, 4 enables
    /// Shutdown. Example: Notification = 6 enables Warning (6 &amp; 2) and Shutdown (6 &amp; 4) and
    /// leaves PreWarning disabled (6 &amp; 1 = 0).
    /// </summary>
    private void DisableTriggerLevels(ClsSdo sdo)
    {
        if (sdo.Contains("Warning Level") && sdo.Contains("Shutdown Level") && sdo.Contains("PreWarning Level") && sdo.Contains("Notification"))
        {
            sdo["Warning Level", true].Disabled = (sdo["Shutdown Level", true].Disabled = (sdo["PreWarning Level", true].Disabled = true));
            if ((sdo["Notification", true].Int64Value & 1L) != 0L)
            {
                sdo["PreWarning Level", true].Disabled = false;
            }
            if ((sdo["Notification", true].Int64Value & 2L) != 0L || (sdo["Notification", true].Int64Value & 8L) != 0L)
            {
                sdo["Warning Level", true].Disabled = false;
            }
            if ((sdo["Notification", true].Int64Value & 4L) != 0L)
            {
                sdo["Shutdown Level", true].Disabled = false;
            }
        }
    }

    public void TryToJumpTo(ClsSdo sdo)
    {
        WantsToJumpToSdo?.Invoke(sdo);
    }

    /// <summary>
    /// A spacer row of the given height, locked across columns 1 to Cols-1. It is not put in
    /// GridFields, so the handlers treat it as empty space.
    /// </summary>
    private void AddEmtyRow(int row, short rowHeight)
    {
        if (row + 1 > base.Rows)
        {
            base.Rows = row + 1;
        }
        this.Row(row).Height = rowHeight;
        this.Range(row, 1, row, base.Cols - 1).Locked = true;
    }

    /// <summary>
    /// Applies new unit settings to the whole dataset and redraws so that every value and unit is
    /// shown in them.
    /// </summary>
    public void ResetUnit(ClsUnitSettings unitSettings)
    {
        Sdo.SetUnitSettings(unitSettings);
        Rebuild();
    }

    /// <summary>
    /// Colours every row whose parameter holds this exact field object. When column 4 is part of a
    /// merge (FA and check-area rows), column 3 is coloured instead. The lock state is saved and
    /// restored around the change, so editability is not affected. The next Rebuild reformats all
    /// rows and removes the highlight.
    /// </summary>
    internal void HighLightField(aClsField field, Color backColor, Color foreColor, Color nameColor)
    {
        foreach (int key in GridFields.Keys)
        {
            if (GridFields[key] != null && field == GridFields[key].Field)
            {
                FlexCell.Cell cell = (base.Cell(key, 4).MergeCell ? base.Cell(key, 3) : base.Cell(key, 4));
                bool locked = cell.Locked;
                cell.Locked = false;
                cell.BackColor = backColor;
                cell.ForeColor = foreColor;
                cell.Locked = locked;
                base.Cell(key, 3).ForeColor = nameColor;
            }
        }
    }

    /// <summary>
    /// Commits an edit from the value column. It acts only while AutoRedraw is on, in column 4, in
    /// non-button cells and on rows with a field. Selection-list text is turned into its listing
    /// number through LiLink, filled at drop-down; unknown text leaves the value unchanged. Other
    /// text goes to the parameter as typed. A failing conversion shows a message and leaves Changed
    /// untouched.
    /// </summary>
    public void SetValue(int row, int col)
    {
        if (!base.AutoRedraw || col != 4 || base.ActiveCell.CellType == CellTypeEnum.Button || ActiveField == null)
        {
            return;
        }
        try
        {
            if (ActiveField is IFieldSl)
            {
                if (LiLink.ContainsKey(base.Cell(row, col).Text))
                {
                    ActiveVisual.SetValue(LiLink[base.Cell(row, col).Text].Nr);
                }
                // Rebuild runs right after the write, so locks and colours that depend on the new
                // value, such as gray placeholders, are refreshed. The active row number stays the
                // same, so ActiveVisual still resolves afterwards as long as the layout does not
                // shift.
                Rebuild();
            }
            else
            {
                ActiveVisual.SetValue(base.Cell(row, col).Text);
                Rebuild();
            }
            // In counter datasets, a field named Status_pfmobject_N refers to counter N, which is
            // 1-based. When that counter has a percentage group, the new value is copied to the
            // status field of every counter in the same group. Example: editing Status_pfmobject_3
            // where counters 1 and 3 share a group sets Status_pfmobject_1 and Status_pfmobject_3.
            // Any failure in this lookup is ignored.
            if (Sdo is ClsSdoCounter)
            {
                try
                {
                    int counterNr = Convert.ToInt32(ActiveField.Name.Replace("Status_pfmobject_", string.Empty));
                    string percentageGroupName = Sdo.Mk5Src.App.Counters[counterNr - 1].PercentageGroupName;
                    if (!string.IsNullOrEmpty(percentageGroupName))
                    {
                        for (int i = 0; i < Sdo.Mk5Src.App.Counters.Count; i++)
                        {
                            if (Sdo.Mk5Src.App.Counters[i].PercentageGroupName == percentageGroupName)
                            {
                                Sdo.GetFields()["Status_pfmobject_" + (i + 1)].Value = ActiveField.Value;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            Changed = true;
        }
        catch
        {
            MessageBox.Show("Invalid value selected for \"" + ActiveVisual?.Name + "\"");
        }
        // The cell is rewritten with the parameter's display text while AutoRedraw is off. If this
        // write raises CellChange again, SetValue returns at its first check instead of recursing.
        base.AutoRedraw = false;
        base.Cell(row, col).Text = ActiveVisual?.GetDispText();
        base.AutoRedraw = true;
        Refresh();
    }

    private void UcSdoObj_CellChange(object sender, CellChangeEventArgs e)
    {
        SetValue(e.Row, e.Col);
    }

    /// <summary>
    /// Refills LiLink and the shared combo list from the row's listing just before the list opens.
    /// For rows that are not selection lists, the previous items stay. The list always opens 20
    /// rows tall in the grid's default font.
    /// </summary>
    private void UcSdoObj_ComboDropDown(object sender, ComboDropDownEventArgs e)
    {
        if (GridFields[e.Row].Field is IFieldSl fieldSl)
        {
            LiLink.Clear();
            base.ComboBox(0).Items.Clear();
            for (int i = 0; i < fieldSl.Listing.Count; i++)
            {
                ClsListingItem listingItem = fieldSl.Listing[i];
                LiLink.Add(listingItem.Text, listingItem);
                base.ComboBox(0).Items.Add(listingItem.Text);
            }
        }
        base.ComboBox(0).DropDownRows = 20;
        base.ComboBox(0).DropDownFont = base.DefaultFont;
    }

    /// <summary>
    /// Runs for value buttons. It returns when the grid is locked. Otherwise it highlights the
    /// active cell, then picks an editor dialog by field type; each successful edit sets Changed.
    /// Bc fields are handled after the chain, based on the row's field. Every path ends in Rebuild,
    /// which restores normal cell colours. The cell and row are read from ActiveCell, not from the
    /// event arguments.
    /// </summary>
    private void UcSdoObj_ButtonClick(object sender, ButtonClickEventArgs e)
    {
        if (base.Locked)
        {
            return;
        }
        base.ActiveCell.BackColor = SystemColors.Highlight;
        base.ActiveCell.ForeColor = SystemColors.HighlightText;
        base.ActiveCell.SetFocus();
        if (ActiveField is FieldCA128 ca)
        {
            if (FrmEditCA.EditCA(ca))
            {
                Changed = true;
            }
        }
        else if (ActiveField is FieldFA fa)
        {
            if (FrmEditFA.EditFA(fa))
            {
                Changed = true;
            }
        }
        else if (ActiveField is IFieldValue_XXX_Link)
        {
            // Collects values already taken elsewhere and passes them to the picker. For MPL links
            // these are the MPL of every base function. For CSI links they are the Name_CSI of
            // every dataset under each base-function node, plus the fixed CSI of each special
            // alarm.
            List<string> usedValues = new List<string>();
            if (ActiveField is FieldMPLink)
            {
                foreach (aClsBaseFunction baseFunction in Sdo.Mk5Src.Hardware.GetAllBaseFunctions())
                {
                    FieldMPL mpl = baseFunction.MPL;
                    if (mpl != null)
                    {
                        usedValues.Add(mpl.Value.ToString());
                    }
                }
            }
            if (ActiveField is FieldCSILink)
            {
                foreach (aClsBaseFunction baseFunction in Sdo.Mk5Src.Hardware.GetAllBaseFunctions())
                {
                    foreach (aClsFuncPSS node in baseFunction.Nodes)
                    {
                        foreach (TreeNode sdoNode in node.Nodes)
                        {
                            // Each child tree node of a function node is expected to be a ClsSdo;
                            // the cast throws otherwise.
                            usedValues.Add(((ClsSdo)sdoNode)["Name_CSI", true].Value.ToString());
                        }
                    }
                }
                ClsSpecAlarms specAlarms = new ClsSpecAlarms(Sdo.Mk5Src);
                foreach (ClsFuncSpecAlarm specAlarm in specAlarms.Nodes)
                {
                    if (specAlarm.CSI_Fixed != null)
                    {
                        usedValues.Add(specAlarm.CSI_Fixed.Value.ToString());
                    }
                }
            }
            List<string> possibleValues = new List<string>();
            // Family projects take their choices from the core text table for the project's text
            // type. Otherwise MPL/IData/counter links and CSI links ask their own interfaces,
            // using ResMem and FreeCSIs. Any other link kind gets an empty list.
            if (Sdo.Mk5Src.IsFamily)
            {
                possibleValues = ((IFieldValue_XXX_Link)ActiveField).PossibleValuesTexts(Sdo.Mk5Src.AppSettings.Cores.Tc5.Texts(Sdo.Mk5Src.TextType));
            }
            else if (ActiveField is IFieldValue_MPL_IData_Counter_Link mplIDataCounterLink)
            {
                possibleValues = mplIDataCounterLink.PossibleValuesTexts(ResMem);
            }
            else if (ActiveField is IFieldValue_CSILink csiLink)
            {
                possibleValues = csiLink.PossibleValuesTexts(ResMem, FreeCSIs);
            }
            possibleValues = possibleValues.Distinct().ToList();
            // Duplicates are removed first, and the current cell text is passed so the picker can
            // start on it.
            FrmComboBox<string> frmComboBox = new FrmComboBox<string>(possibleValues.ToArray(), usedValues, base.ActiveCell.Text);
            frmComboBox.SetPosFromGridsActiveCell(this);
            if (frmComboBox.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    ActiveVisual.SetValue(frmComboBox.SelectedItem);
                    Changed = true;
                }
                catch
                {
                    MessageBox.Show("Invalid value selected for MPL \"" + ActiveVisual.Name + "\"");
                }
            }
        }
        else if (ActiveField is FieldIP)
        {
            // A null result means the dialog was cancelled and the value stays unchanged.
            string ip = FrmEditIP.GetIP((string)ActiveField.Value, this);
            if (ip != null)
            {
                try
                {
                    ActiveVisual.Field.Value = ip;
                    Changed = true;
                }
                catch
                {
                    MessageBox.Show("Invalid IP Address: " + ip);
                }
            }
        }
        // Bc editing is checked separately from the chain above. After the edit, a changed
        // Notification in an APS dataset recomputes the trigger-level Disabled flags before the
        // rebuild, so their locks update at once. Focus then goes to hidden cell (0,0) and back,
        // and the cell colours return to normal.
        if (GridFields[base.ActiveCell.Row].Field is IFieldBc)
        {
            if (FrmEditBc.EditBc((IFieldBc)GridFields[base.ActiveCell.Row].Field))
            {
                Changed = true;
            }
            if (Sdo is ClsSdoAPS && GridFields[base.ActiveCell.Row].Field.Name == "Notification")
            {
                DisableTriggerLevels(Sdo);
            }
            Rebuild();
            this.Cell(0, 0).SetFocus();
            base.ActiveCell.BackColor = SystemColors.ControlLightLight;
            base.ActiveCell.ForeColor = SystemColors.ControlText;
            base.ActiveCell.SetFocus();
        }
        else
        {
            Rebuild();
        }
    }

    /// <summary>
    /// Handles clicks on parameter rows; a locked grid and rows outside GridFields are ignored. A
    /// header click toggles collapse and rebuilds; its merged cell then stops further handling, as
    /// it does for FA and check-area rows. On the remaining rows, column 2 opens documentation,
    /// column 5 opens the unit picker and link lookups, column 6 offers a factory reset and column
    /// 7 raises OnlineDownloadClicked.
    /// </summary>
    private void UcSdoObj_MouseDown(object sender, MouseEventArgs e)
    {
        if (base.Locked)
        {
            return;
        }
        FlexCell.Cell cell = HitTest(e.X, e.Y);
        if (cell == null || !GridFields.ContainsKey(cell.Row))
        {
            return;
        }
        if (GridHeaders.ContainsKey(cell.Row))
        {
            GridHeaders[cell.Row].IsCollapsed = !GridHeaders[cell.Row].IsCollapsed;
            cell.SetFocus();
            Rebuild();
        }
        if (cell.MergeCell)
        {
            return;
        }
        ClsVisPar visualParameter = GridFields[cell.Row];
        if (visualParameter == null || visualParameter.Field is FieldFA)
        {
            return;
        }
        if (cell.Col == 2)
        {
            if (!string.IsNullOrEmpty(visualParameter.Field.ParamInfo.Documentation.Text))
            {
                ShowToolTip(visualParameter, cell);
            }
        }
        else if (cell.Col == 5)
        {
            // Offers every unit of the same unit base with the current one preselected. The choice
            // becomes the preferred unit, is pushed to the whole dataset and triggers a rebuild.
            // The cell colours are restored afterwards whether or not anything was chosen.
            string dispUnit = visualParameter.GetDispUnit();
            ClsUnitDef2 unitDef = Sdo.SdoDef.Dc5.UnitDefs[dispUnit];
            if (unitDef != null && visualParameter.UnitSettings != null)
            {
                FrmComboBox<ClsUnitDef2> frmComboBox = new FrmComboBox<ClsUnitDef2>(unitDef.UnitBase.Units.ToArray(), unitDef);
                cell.SetFocus();
                cell.BackColor = SystemColors.ActiveCaption;
                cell.ForeColor = SystemColors.ActiveCaptionText;
                frmComboBox.SetPosFromGridsActiveCell(this);
                if (frmComboBox.ShowDialog() == DialogResult.OK)
                {
                    visualParameter.UnitSettings.SetPreferedUnit(frmComboBox.SelectedItem.LongName);
                    Sdo.SetUnitSettings(visualParameter.UnitSettings);
                    Rebuild();
                }
                cell.BackColor = SystemColors.Control;
                cell.ForeColor = SystemColors.ControlText;
            }
            string suffix = visualParameter.Name;
            // Link fields hold an index; this branch lists the datasets that provide it. For
            // counter and IData links these are datasets with an active entry (Status ≥ 1) whose
            // MPL equals the index. For other links, any dataset in any function with an XXX field
            // of that value, or a fixed CSI/MPL of that value, is listed. Each dataset is added at
            // most once, thanks to the break.
            if (visualParameter.Field is aClsFieldXXXLink)
            {
                ushort linkIndex = ((aClsFieldXXXLink)visualParameter.Field).UInt16Value;
                List<ClsSdo> linkedSdos = new List<ClsSdo>();
                if (visualParameter.Field is FieldCounterLink)
                {
                    foreach (ClsSdoCounter counter in Sdo.Mk5Src.Counters)
                    {
                        foreach (ClsSdoCounter.CtrField ctrField in counter.Counters)
                        {
                            if ((ushort)ctrField.MPL.Value == linkIndex && (byte)ctrField.Status.Value >= 1)
                            {
                                linkedSdos.Add(counter);
                                break;
                            }
                        }
                    }
                }
                else if (visualParameter.Field is FieldIDataLink)
                {
                    foreach (ClsSdoIData iData in Sdo.Mk5Src.IDatas)
                    {
                        foreach (ClsSdoIData.IDataField iDataField in iData.IDatas)
                        {
                            if ((ushort)iDataField.MPL.Value == linkIndex && (byte)iDataField.Status.Value >= 1)
                            {
                                linkedSdos.Add(iData);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    foreach (IFunctionOrBaseFunction function in Sdo.Mk5Src.GetAllFunc_BF_HFs())
                    {
                        foreach (ClsSdo dataset in function.GetAllDatasets())
                        {
                            foreach (aClsField field in dataset.GetFields().Values)
                            {
                                if (field is aClsFieldXXX xxxField && xxxField.UInt16Value == linkIndex)
                                {
                                    linkedSdos.Add(dataset);
                                    break;
                                }
                                if ((field is FieldCSIFixed || field is FieldMPLFixed) && (ushort)field.Value == linkIndex)
                                {
                                    linkedSdos.Add(dataset);
                                    break;
                                }
                            }
                        }
                    }
                }
                // The popup title gets a bracketed link kind for CSI, MPL and counter links.
                if (visualParameter.Field is FieldCSILink)
                {
                    suffix = " [" + ((FieldCSILink)visualParameter.Field).LinkType.ToString() + "]";
                }
                else if (visualParameter.Field is FieldMPLink)
                {
                    suffix = " [" + ((FieldMPLink)visualParameter.Field).LinkType + "]";
                }
                else if (visualParameter.Field is FieldCounterLink)
                {
                    suffix = " [CounterLink]";
                }
                // Non-modal popup listing the matching datasets; it receives this control.
                new FrmPopUpLinks(visualParameter.Name + suffix, visualParameter.Field.ParamInfo.Documentation.Text, linkedSdos, this).Show();
            }
            else if (visualParameter.Field is aClsFieldXXX || visualParameter.Field is FieldMPLFixed || visualParameter.Field is FieldCSIFixed || ((Sdo is ClsSdoIData) && visualParameter.Field.Name.StartsWith("Status")) || ((Sdo is ClsSdoCounter) && visualParameter.Field.Name.StartsWith("Status")))
            {
                // The index comes from an XXX field's own value, or from the value of any other
                // field that is not a FieldU8sl. For status fields in counter or IData datasets,
                // it is the MPL of the entry whose Status is this very field. It stays 0 when no
                // entry matches.
                ushort mplIndex = 0;
                if (visualParameter.Field is aClsFieldXXX xxx)
                {
                    mplIndex = xxx.UInt16Value;
                }
                else if (!(visualParameter.Field is FieldU8sl))
                {
                    mplIndex = (ushort)visualParameter.Field.Value;
                }
                else if (Sdo is ClsSdoCounter counterSdo)
                {
                    ClsSdoCounter.CtrField[] counters = counterSdo.Counters;
                    for (int i = 0; i < counters.Length; i++)
                    {
                        ClsSdoCounter.CtrField ctrField = counters[i];
                        if (ctrField.Status == visualParameter.Field)
                        {
                            mplIndex = (ushort)ctrField.MPL.Value;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (ClsSdoIData.IDataField iDataField in ((ClsSdoIData)Sdo).IDatas)
                    {
                        if (iDataField.Status == visualParameter.Field)
                        {
                            mplIndex = (ushort)iDataField.MPL.Value;
                            break;
                        }
                    }
                }
                List<ClsSdo> linkingSdos = new List<ClsSdo>();
                foreach (IFunctionOrBaseFunction function in Sdo.Mk5Src.GetAllFunc_BF_HFs())
                {
                    foreach (ClsSdo dataset in function.GetAllDatasets())
                    {
                        foreach (aClsField field in dataset.GetFields().Values)
                        {
                            if (field is aClsFieldXXXLink link && !field.IsNotAssigned() && link.UInt16Value == mplIndex)
                            {
                                linkingSdos.Add(dataset);
                                break;
                            }
                        }
                    }
                }
                // U8sl fields get a bracketed text type if they are XXX fields, or "[Fixed]"
                // otherwise. Other fields get "[Counter]" in counter datasets, their text type for
                // XXX fields, or no suffix.
                if (visualParameter.Field is FieldU8sl)
                {
                    suffix = ((visualParameter.Field is aClsFieldXXX) ? (" [" + ((aClsFieldXXX)visualParameter.Field).TextType + "]") : " [Fixed]");
                }
                else
                {
                    suffix = ((Sdo is ClsSdoCounter) ? " [Counter]" : ((visualParameter.Field is aClsFieldXXX) ? (" [" + ((aClsFieldXXX)visualParameter.Field).TextType + "]") : string.Empty));
                }
                new FrmPopUpLinks(visualParameter.Name + suffix, visualParameter.GetPIDocumentation(), linkingSdos, this).Show();
            }
        }
        else if (cell.Col == 6)
        {
            // Offered only when a factory setting exists and its Int64Value differs from the
            // current one. Only Yes resets the value; No and Cancel both leave it unchanged.
            aClsField field = visualParameter.Field;
            if (factorySettingsHelper.GetFactorySetting(field) is aClsField factorySetting && factorySetting.Int64Value != field.Int64Value)
            {
                ClsUnitDef2 unitDef = Sdo.SdoDef.Dc5.UnitDefs[visualParameter.MemUnit];
                if (MessageBox.Show(string.Format("Reset {0} {1} to {2} {3}?", field, unitDef, factorySetting, unitDef), "Reset to Factory Setting?", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    visualParameter.Field.Value = factorySetting.Value;
                    Rebuild();
                }
            }
        }
        else if (EnableOnlineDownload && cell.Col == 7 && visualParameter != null && visualParameter.VisInfoPar.AccesLevel >= eAccessLevel.Online)
        {
            int row = base.ActiveCell.Row;
            int col = base.ActiveCell.Col;
            this.Cell(1, 1).SetFocus();
            this.Cell(row, col).SetFocus();
            this.OnlineDownloadClicked?.Invoke(this, visualParameter.Field);
        }
    }

    /// <summary>
    /// Shows the factory-setting popup while the pointer is over column 6 of a parameter row, and
    /// closes it on any other cell of such a row. On header, spacer, merged and FA rows the method
    /// returns early, so an open popup stays up.
    /// </summary>
    private void UcSdoObj_MouseMove(object sender, MouseEventArgs e)
    {
        FlexCell.Cell cell = HitTest(e.X, e.Y);
        if (cell == null || !GridFields.ContainsKey(cell.Row))
        {
            return;
        }
        if (cell.MergeCell)
        {
            return;
        }
        ClsVisPar visualParameter = GridFields[cell.Row];
        if (visualParameter == null || visualParameter.Field is FieldFA)
        {
            return;
        }
        if (cell.Col == 6)
        {
            ShowFactorySetting(visualParameter, cell);
        }
        else
        {
            frmFactorySetting?.Close();
        }
    }

    /// <summary>
    /// No popup is shown when there is no factory setting or it equals the current value. An
    /// identical text keeps the existing popup instead of recreating it on every mouse move. A new
    /// popup opens just below the cell and does not close on deactivation, because MouseMove is
    /// responsible for closing it.
    /// </summary>
    private void ShowFactorySetting(ClsVisPar visualParameter, FlexCell.Cell currentCell)
    {
        if (!(factorySettingsHelper.GetFactorySetting(visualParameter.Field) is aClsField factorySetting) || factorySetting.Int64Value == visualParameter.Field.Int64Value)
        {
            return;
        }
        string text = string.Format("{0}\nFactory Setting: {1} {2}", factorySetting.Visual.Name, factorySetting, Sdo.SdoDef.Dc5.UnitDefs[visualParameter.MemUnit]);
        if (frmFactorySetting?.GetText() != text)
        {
            this.Row(6);
            if (frmFactorySetting != null)
            {
                frmFactorySetting.Close();
            }
            frmFactorySetting = new FrmPopUp(text, false, false)
            {
                Top = PointToScreen(currentCell.Bounds.Location).Y + currentCell.Bounds.Height,
                CloseOnDeactivation = false
            };
            frmFactorySetting.Show();
        }
    }

    /// <summary>
    /// Builds the popup text: the name, then for numeric values the value in every unit of the same
    /// base, then the documentation. The value is first converted with FromThis of the memory unit
    /// and then with each unit's ToThis. Trailing newlines are trimmed, the previous popup is
    /// closed, and the new one is owned by this control.
    /// </summary>
    private void ShowToolTip(ClsVisPar visualParameter, FlexCell.Cell currentCell)
    {
        string text = visualParameter.Name + "\n";
        ClsUnitDef2 unitDef = Sdo.SdoDef.Dc5.UnitDefs[visualParameter.MemUnit];
        double value;
        if (unitDef != null && double.TryParse(visualParameter.Field.Value.ToString(), out value))
        {
            value = unitDef.FromThis(value);
            foreach (ClsUnitDef2 unit in unitDef.UnitBase.Units)
            {
                text += $"  = {unit.ToThis(value)} {unit.Unit}\n";
            }
            text += "\n";
        }
        text += visualParameter.GetPIDocumentation();
        // The Courier flag is read inside a try; if reading it throws, the popup falls back to the
        // normal font.
        bool courier = false;
        try
        {
            courier = visualParameter.Field.ParamInfo.Documentation.Courier;
        }
        catch
        {
        }
        text = text.TrimEnd('\n');
        frmTooltip?.Close();
        frmTooltip = new FrmPopUp(text, false, courier)
        {
            Top = PointToScreen(currentCell.Bounds.Location).Y + currentCell.Bounds.Height
        };
        frmTooltip.Show(this);
    }

    /// <summary>
    /// Enter, Tab and Down move to the next row whose value cell is an unlocked parameter;
    /// Shift+Tab and Up move to the previous one. Header, spacer and help rows are skipped because
    /// they are missing from GridFields or null there. When no such row exists, focus goes back to
    /// the value cell of the current row. The default key action is suppressed in both directions.
    /// </summary>
    private void UcSdoObj_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return || (!e.Shift && e.KeyCode == Keys.Tab) || e.KeyCode == Keys.Down)
        {
            e.SuppressKeyPress = true;
            int row = base.ActiveCell.Row;
            while (row < base.Rows)
            {
                row++;
                if (GridFields.ContainsKey(row) && GridFields[row] != null && !base.Cell(row, 4).Locked)
                {
                    base.Cell(row, 4)?.SetFocus();
                    return;
                }
            }
            base.Cell(base.ActiveCell.Row, 4)?.SetFocus();
        }
        else if (e.Shift && e.KeyCode == Keys.Tab || e.KeyCode == Keys.Up)
        {
            e.SuppressKeyPress = true;
            int row = base.ActiveCell.Row;
            while (row > 0)
            {
                row--;
                if (GridFields.ContainsKey(row) && GridFields[row] != null && !base.Cell(row, 4).Locked)
                {
                    base.Cell(row, 4)?.SetFocus();
                    return;
                }
            }
            base.Cell(base.ActiveCell.Row, 4)?.SetFocus();
        }
    }

    /// <summary>
    /// Lets through only digits, '.', ',', '-', backspace and the two listed control characters.
    /// Any other character is marked handled and never reaches the cell.
    /// </summary>
    private void UcSdoObj_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (!("0123456789.,-\b" + Convert.ToChar(3).ToString() + Convert.ToChar(22).ToString()).Contains(e.KeyChar.ToString()))
        {
            e.Handled = true;
        }
    }

    /// <summary>
    /// Keeps focus on the active cell when its combo is clicked.
    /// </summary>
    private void UcSdoObj_ComboClick(object sender, ComboClickEventArgs e)
    {
        base.ActiveCell.SetFocus();
    }

    /// <summary>
    /// Paints extras on top of the grid's own drawing. Column 4 gets percentage bars, link icons,
    /// link arrows and an Expert frame. Columns 2 to 5 get header markers, the FA/CA128 gradient
    /// and the documentation icon. Columns 5, 6 and 7 get the search, factory-reset and
    /// online-download icons under the same conditions their click handlers check.
    /// </summary>
    private void UcSdoObj_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
    {
        ClsVisPar visualParameter = (GridFields.ContainsKey(e.Row) ? GridFields[e.Row] : null);
        if (e.Col == 4 && visualParameter != null)
        {
            // A bar is drawn only for values that parse as uint, with the field's SpecialUnit
            // overriding the memory unit. Example: unit "Pct - 0.1 %" and raw value 250 give 250 /
            // 1000 = 0.25, a quarter-filled bar. Values beyond full scale are capped at 1.
            if (uint.TryParse(visualParameter.Field.Value.ToString(), out var rawValue))
            {
                string unit = visualParameter.MemUnit;
                if (visualParameter.Field != null && !string.IsNullOrEmpty(visualParameter.Field.SpecialUnit))
                {
                    unit = visualParameter.Field.SpecialUnit;
                }
                if (unit == "Pct - %")
                {
                    DrawPct(Math.Min(1.0, Convert.ToDouble(rawValue) / 100.0), e);
                }
                else if (unit == "Pct - 0.1 %")
                {
                    DrawPct(Math.Min(1.0, Convert.ToDouble(rawValue) / 1000.0), e);
                }
                else if (unit == "Pct - 0.01 %")
                {
                    DrawPct(Math.Min(1.0, Convert.ToDouble(rawValue) / 10000.0), e);
                }
            }
            if (visualParameter.Field is FieldCSI)
            {
                e.Graphics.DrawImage(Resources.CSILink.ToBitmap(), e.Bounds.Right - 24, e.Bounds.Y);
            }
            else if (visualParameter.Field is FieldMPL)
            {
                e.Graphics.DrawImage(Resources.MPLink.ToBitmap(), e.Bounds.Right - 24, e.Bounds.Y);
            }
            if (visualParameter.Field is aClsFieldXXXLink)
            {
                // Arrow colours by link kind: MPL blue, CSI green, counter red, IData orange, any
                // other link gray.
                Pen pen = ((visualParameter.Field is FieldMPLink) ? Pens.Blue : ((visualParameter.Field is FieldCSILink) ? Pens.Green : ((visualParameter.Field is FieldCounterLink) ? Pens.Red : ((!(visualParameter.Field is FieldIDataLink)) ? Pens.Gray : Pens.Orange))));
                e.Graphics.DrawLine(pen, e.Bounds.Right - 19, e.Bounds.Top + 2, e.Bounds.Right - 15, e.Bounds.Top + 2);
                e.Graphics.DrawLine(pen, e.Bounds.Right - 15, e.Bounds.Top + 6, e.Bounds.Right - 15, e.Bounds.Top + 2);
                e.Graphics.DrawLine(pen, e.Bounds.Right - 20, e.Bounds.Top + 7, e.Bounds.Right - 15, e.Bounds.Top + 2);
            }
            if (visualParameter.Field.Visual.VisInfoPar.AccesLevel == eAccessLevel.Expert)
            {
                Rectangle bounds2 = e.Bounds;
                bounds2.X--;
                bounds2.Y--;
                bounds2.Width++;
                bounds2.Height++;
                e.Graphics.DrawRectangle(Pens.LightSlateGray, bounds2);
            }
        }
        if (e.Col >= 2 && e.Col <= 5)
        {
            // Collapsed headers pass -1 and expanded ones pass 1 to DrawCellHeader.
            if (GridHeaders.ContainsKey(e.Row))
            {
                if (GridHeaders[e.Row].IsCollapsed)
                {
                    Core5Grid.DrawCellHeader(e, -1);
                }
                else
                {
                    Core5Grid.DrawCellHeader(e, 1);
                }
            }
            else if (visualParameter != null)
            {
                if (visualParameter.Field is FieldFA || visualParameter.Field is FieldCA128)
                {
                    Core5Grid.DrawCellYellowGradient(e);
                    // Three coloured check marks are drawn in a small box at the right edge of
                    // column 2.
                    if (e.Col == 2)
                    {
                        e.Graphics.DrawRectangle(Pens.Silver, e.Bounds.Right - 15, e.Bounds.Top, 14, e.Bounds.Height - 1);
                        e.Graphics.DrawLines(Pens.Blue, new Point[3]
                        {
                            new Point(e.Bounds.Right - 12, e.Bounds.Y + 4),
                            new Point(e.Bounds.Right - 9, e.Bounds.Y + 7),
                            new Point(e.Bounds.Right - 2, e.Bounds.Y)
                        });
                        e.Graphics.DrawLines(Pens.Green, new Point[3]
                        {
                            new Point(e.Bounds.Right - 12, e.Bounds.Y + 8),
                            new Point(e.Bounds.Right - 9, e.Bounds.Y + 11),
                            new Point(e.Bounds.Right - 2, e.Bounds.Y + 4)
                        });
                        e.Graphics.DrawLines(Pens.Purple, new Point[3]
                        {
                            new Point(e.Bounds.Right - 12, e.Bounds.Y + 12),
                            new Point(e.Bounds.Right - 9, e.Bounds.Y + 15),
                            new Point(e.Bounds.Right - 2, e.Bounds.Y + 8)
                        });
                    }
                }
                else if (e.Col == 2 && visualParameter.Field.ParamInfo != null && !string.IsNullOrEmpty(visualParameter.Field.ParamInfo.Documentation.Text))
                {
                    Rectangle rectangle = new Rectangle(e.Bounds.X + 3, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16);
                    e.Graphics.DrawImage(Resources.Comments.ToBitmap(), rectangle);
                }
            }
        }
        // Search icon for the same field kinds MouseDown turns into link popups. Counter and IData
        // link fields skip it when ResMem is set.
        if (e.Col == 5 && visualParameter != null && (visualParameter.Field is aClsFieldXXX || visualParameter.Field is aClsFieldXXXLink || visualParameter.Field is FieldCSIFixed || ((Sdo is ClsSdoIData) && visualParameter.Field.Name.StartsWith("Status")) || ((Sdo is ClsSdoCounter) && visualParameter.Field.Name.StartsWith("Status"))) && (ResMem == null || (!(visualParameter.Field is FieldCounterLink) && !(visualParameter.Field is FieldIDataLink))))
        {
            e.Graphics.DrawImage(Resources.FindNext, e.Bounds.Left + 4, e.Bounds.Y + 1, 16, 16);
        }
        // Same condition as MouseDown and ShowFactorySetting: the icon appears only when the
        // factory value differs from the current one.
        if (e.Col == 6 && visualParameter != null)
        {
            aClsField factorySetting = factorySettingsHelper.GetFactorySetting(visualParameter.Field);
            if (factorySetting != null && factorySetting.Int64Value != visualParameter.Field.Int64Value)
            {
                Bitmap factoryReset = Resources.FactoryReset;
                Rectangle destRect = new Rectangle(e.Bounds.Left + (e.Bounds.Width - factoryReset.Width) / 2, e.Bounds.Y + (e.Bounds.Height - factoryReset.Height) / 2, factoryReset.Width, factoryReset.Height);
                e.Graphics.DrawImage(factoryReset, destRect);
            }
        }
        if (EnableOnlineDownload && e.Col == 7 && visualParameter != null && visualParameter.VisInfoPar.AccesLevel == eAccessLevel.Online)
        {
            Icon onlineDownload = Resources.OnlineDownload;
            Rectangle destRect2 = new Rectangle(e.Bounds.Left + (e.Bounds.Width - onlineDownload.Width) / 2, e.Bounds.Y + (e.Bounds.Height - onlineDownload.Height) / 2, onlineDownload.Width, onlineDownload.Height);
            e.Graphics.DrawImage(onlineDownload.ToBitmap(), destRect2);
        }
    }

    /// <summary>
    /// The bar leaves the leftmost 33 pixels of the cell free and is 34 pixels narrower than the
    /// cell. Example: the 220-pixel value column gives a 186-pixel bar, and value 0.5 fills 93
    /// pixels. A fill of 1 pixel or less is not drawn.
    /// </summary>
    private void DrawPct(double value, OwnerDrawCellEventArgs e)
    {
        Rectangle bounds = e.Bounds;
        bounds.Width -= 34;
        bounds.X += 33;
        bounds.Height--;
        Brush brush = new LinearGradientBrush(bounds, Color.White, SystemColors.Control, 270f);
        e.Graphics.FillRectangle(brush, bounds);
        e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds);
        bounds.Width = Convert.ToInt32(value * (double)bounds.Width);
        if (bounds.Width > 1)
        {
            brush.Dispose();
            brush = new LinearGradientBrush(bounds, Color.FromArgb(200, 225, 230), Color.FromArgb(130, 149, 150), 90f);
            e.Graphics.FillRectangle(brush, bounds);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds);
            brush.Dispose();
        }
    }

    /// <summary>
    /// Focus is set first because UcSdoObj_ButtonClick reads the row from ActiveCell, not from its
    /// event arguments.
    /// </summary>
    private void UcSdoObj_Button2Click(FlexCell.Cell clickedCell)
    {
        clickedCell.SetFocus();
        UcSdoObj_ButtonClick(null, new ButtonClickEventArgs(clickedCell.Row, clickedCell.Col));
    }

    /// <summary>
    /// The first Rebuild happens here, after the constructor has turned AutoRedraw back on.
    /// </summary>
    private void UcSdoObj_Load(object sender, EventArgs e)
    {
        Rebuild();
    }

    /// <summary>
    /// Disposes the designer components when disposing, then the base grid.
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
    /// Starts the grid with 9 columns and a single fixed row; Rebuild adds the data rows. It also
    /// wires every handler used above, including Load, which performs the first build.
    /// </summary>
    private void InitializeComponent()
    {
        base.SuspendLayout();
        base.BackColor1 = SystemColors.Control;
        base.BackColor2 = SystemColors.Control;
        base.BackColorActiveCellSel = SystemColors.GradientActiveCaption;
        base.BorderColor = Color.Empty;
        base.CellBorderColor = Color.DimGray;
        base.CellBorderColorFixed = SystemColors.Control;
        base.Cols = 9;
        base.EnterKeyMoveTo = MoveToEnum.MoveToRight;
        base.GridColor = base.BackColor1;
        base.Name = "UcSdoObj";
        base.ReadonlyFocusRect = FocusRectEnum.None;
        base.Rows = 1;
        base.ScrollBars = ScrollBarsEnum.Vertical;
        base.SelectionBorderColor = Color.Empty;
        base.Size = new Size(818, 688);
        Button2Click += UcSdoObj_Button2Click;
        base.KeyDown += UcSdoObj_KeyDown;
        base.KeyPress += UcSdoObj_KeyPress;
        base.MouseDown += UcSdoObj_MouseDown;
        base.MouseMove += UcSdoObj_MouseMove;
        base.ButtonClick += UcSdoObj_ButtonClick;
        base.CellChange += UcSdoObj_CellChange;
        base.ComboClick += UcSdoObj_ComboClick;
        base.ComboDropDown += UcSdoObj_ComboDropDown;
        base.OwnerDrawCell += UcSdoObj_OwnerDrawCell;
        base.Load += UcSdoObj_Load;
        base.ResumeLayout(false);
    }
}
