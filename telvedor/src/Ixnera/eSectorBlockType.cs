namespace telvedor.Ixnera
{
    /// <summary>
    /// Identifiers for specific datablocks in a memory file.
    /// This is used to recognize which type of independent datablocks combined defines a complete Working Memory.
    /// All manipulations are done by doing actions on these independing blocknames. 
    /// </summary>
    public enum eSectorBlockType {
        /// <summary>
        /// Explicit, non-contiguous block codes declared out of numeric order; 125 to 134 form one
        /// run. Check for a clash before adding a value.
        /// </summary>
        page_0=0, 
        od2000=5, 
        iec_crc=36, 
        iec_app=37, 
        http_source=90, 
        os=8, 
        resources=80, 
        saved_data=100, 
        retain=3, 
        passport=125,
        Uboot=126,
        od2000_backup=127,
        licenses=128,
        spm_data=129,
        spare=130,
        service_log=131,
        od2000_specials=132,
        eventlog=133,
        datablock=134,
        Unknown=-1
    }
}
