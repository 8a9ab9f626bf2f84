/*
 * Table of download combinations named Download_Combinations, read through the parent's Sql
 * object.
 */
namespace telvedor.sql
{
    public class ClsDownloadCombinations : SqlTable<ClsDownloadCombination>
    {
        public ClsDownloadCombination this[string as5, string master]
        {
            get
            {
                // Linear scan returning the first row with exact, case-sensitive As5 and master
                // matches, or null.
                foreach (ClsDownloadCombination i in this)
                {
                    if (i.As5 == as5 && i.MasterModuleCode == master)
                    {
                        return i;
                    }
                }

                return null;
            }
        }

        public ClsDownloadCombinations(SqlTableAction action, IClsDs5 parent) : base("Download_Combinations", parent.Sql, action, parent)
        {
        }
    }
}
