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
        Lock,
        /// <summary>
        /// The names UcModule tags its own IO menu items with.
        /// </summary>
        MNU_ADD = Add,
        MNU_REMOVE = Remove,
        MNU_BLOCK_INPUTS = Lock
    }
    #endregion
    #endregion
}
