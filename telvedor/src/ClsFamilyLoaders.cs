/*
 * Table of family loader rows bound to the database table "Families", with lookup and replacement
 * by family name.
 */
using telvedor.sql;

namespace telvedor
{
    public class ClsFamilyLoaders : SqlTable<ClsFamilyLoader>
    {
        /// <summary>
        /// Returns the first row whose FamName matches, or null when none does.
        /// </summary>
        public ClsFamilyLoader this[string _FamName]
        {
            get
            {
                foreach (ClsFamilyLoader Fam in this)
                {
                    if (Fam.FamName == _FamName)
                    {
                        return Fam;
                    }
                }
                return null;
            }
            // Removes the first row with that name and appends the new value, so the replaced row
            // moves to the end of the list; an unknown name throws instead of adding.
            set
            {
                for (int n = 0; n < Count; n++)
                {
                    if (this[n].FamName == _FamName)
                    {
                        RemoveAt(n);
                        Add(value);
                        return;
                    }
                }
                throw new Core5Exception("Family " + _FamName + " doesn't exist, so I can't overwrite it");
            }
        }

        public ClsFamilyLoaders(SqlTableAction _Action, ClsDs5 _Parent) : base("Families", _Parent.Sql, _Action, _Parent) { }
    }
}
