/*
 * Holds the rows of the "Languages" table, read through the owning ClsTc5's Sql connection. It
 * looks up a single language by name, byte ID or two-letter code with a linear scan.
 */
#pragma warning disable CS1591

namespace telvedor.sql
{
    public class ClsLanguages : SqlTable<ClsLanguage>
    {
        public ClsLanguages(SqlTableAction _Action, ClsTc5 _Tc5)
            : base("Languages", _Tc5.Sql, _Action, _Tc5)
        {
        }

        public ClsLanguage Find(string _Name)
        {
            // Each lookup returns the first match in enumeration order, or null if none is found.
            // Names are compared case-sensitively.
            foreach (var lang in this)
                if (lang.Name == _Name)
                    return lang;
            return null;
        }

        public ClsLanguage Find(byte _ID)
        {
            foreach (var lang in this)
                if (lang.ID == _ID)
                    return lang;
            return null;
        }

        public ClsLanguage this[string LangCode]
        {
            get
            {
                // The indexer matches the two-letter Code, not the Name.
                foreach (var lang in this)
                    if (lang.Code == LangCode)
                        return lang;
                return null;
            }
        }
    }
}
#pragma warning restore CS1591
