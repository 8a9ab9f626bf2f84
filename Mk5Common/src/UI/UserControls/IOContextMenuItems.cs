namespace Mk5Common.UI.UserControls
{
    #region Structures for ContextMenu-Actions
    #region TEnumItemButton
    /// <summary>
    /// Menupoints of the ContextMenu
    /// </summary>
    public enum IOContextMenuItems
    {
        /// <summary>
        /// Order fixes the underlying values 0, 1, 2; keep it if values are stored.
        /// </summary>
        Add,
        Remove,
        Lock
    }
    #endregion
    #endregion
}
