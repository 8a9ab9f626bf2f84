namespace Hi5spm
{
    /// <summary>
    /// Expansion codes in a controller's module layout besides the module types: a slot with no
    /// module installed.
    /// </summary>
    public enum eExpansions_M5 : byte
    {
        NOT_INSTALLED = 0xFE
    }
}
