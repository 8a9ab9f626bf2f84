namespace telvedor.Ixnera
{
    /// <summary>
    /// Identifiers for the searchtype of an Sdo
    /// </summary>
    public enum eSearchSdo
    {
        /// <summary>
        /// Search the index
        /// </summary>
        Index,
        /// <summary>
        /// Search the name
        /// </summary>
        Name
    }
}
