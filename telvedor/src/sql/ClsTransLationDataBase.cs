/*
 * Opens a translation database by copying it to a temporary working file, or by creating a new one
 * there, and wraps seven SqlTable instances over one ClsSQL connection. A transaction stays open
 * from construction onward. Save writes every loaded row, commits, starts a new transaction and
 * copies the working file back over OriginalPath. Close commits, closes the connection and deletes
 * the working file, and the finalizer calls it. Query helpers return sorted source texts or
 * destination texts filtered by type and sequence.
 */
using telvedor.Tc5.Models.DestText;
using telvedor.Tc5.Models.SourceText;

namespace telvedor.sql
{
    public class ClsTransLationDataBase
    {
        SqlTable<ClsTjInfo> Info;

        public SqlTable<ClsTjSourceText> SourceTexts;
        public SqlTable<ClsTjDestText> DestTexts;
        public SqlTable<ClsTjSourceWebText> SourceWebTexts;
        public SqlTable<ClsTjDestWebText> DestWebTexts;
        public SqlTable<ClsTjSourceMk5sText> SourceMk5sTexts;
        public SqlTable<ClsTjDestMk5sText> DestMk5sTexts;

        public bool Changed;

        public ClsTjInfo TjInfo => Info[0];

        public string OriginalPath { get; private set; }

        ClsSQL Sql = new ClsSQL();
        /// <summary>
        /// GetTempFileName creates an empty file when the object is built, and all database work
        /// goes to that file, so the original changes only when Save copies back.
        /// </summary>
        string m_WorkingPath = System.IO.Path.GetTempFileName();

        public ClsTransLationDataBase(string _Path, SqlTableAction _Action)
        {
            OriginalPath = _Path;

            if (_Action == SqlTableAction.CreateNewTable)
            {
                Sql.DB_CreateNew(m_WorkingPath);
            }
            else
            {
                // Overwrite must be true because GetTempFileName has already created the target
                // file.
                System.IO.File.Copy(OriginalPath, m_WorkingPath, true);
                Sql.DB_Open(m_WorkingPath);
            }

            // The transaction starts before the tables are built, so their creation or loading
            // runs inside it.
            Sql.TransAction_StartNew();
            SourceTexts = new SqlTable<ClsTjSourceText>("SourceTexts", Sql, _Action, this);
            DestTexts = new SqlTable<ClsTjDestText>("DestTexts", Sql, _Action, this);
            SourceWebTexts = new SqlTable<ClsTjSourceWebText>("SourceWebTexts", Sql, _Action, this);
            DestWebTexts = new SqlTable<ClsTjDestWebText>("DestWebTexts", Sql, _Action, this);

            // The Mk5s tables are created even when an existing file is opened, if that file lacks
            // them.
            if (_Action == SqlTableAction.CreateNewTable || !Sql.TableExists("SourceMk5sTexts"))
            {
                SourceMk5sTexts = new SqlTable<ClsTjSourceMk5sText>("SourceMk5sTexts", Sql, SqlTableAction.CreateNewTable, this);
            }
            else
            {
                SourceMk5sTexts = new SqlTable<ClsTjSourceMk5sText>("SourceMk5sTexts", Sql, _Action, this);
            }

            if (_Action == SqlTableAction.CreateNewTable || !Sql.TableExists("DestMk5sTexts"))
            {
                DestMk5sTexts = new SqlTable<ClsTjDestMk5sText>("DestMk5sTexts", Sql, SqlTableAction.CreateNewTable, this);
            }
            else
            {
                DestMk5sTexts = new SqlTable<ClsTjDestMk5sText>("DestMk5sTexts", Sql, _Action, this);
            }


            // TjInfo reads row 0 of this table, so a new database gets one default row here.
            Info = new SqlTable<ClsTjInfo>("Info", Sql, _Action, this);
            if (_Action == SqlTableAction.CreateNewTable)
            {
                Info.Add(new ClsTjInfo());
            }
        }

        ~ClsTransLationDataBase() => Close();

        public void Save()
        {
            Info.SaveAllLoaded();
            DestTexts.SaveAllLoaded();
            DestWebTexts.SaveAllLoaded();
            DestMk5sTexts.SaveAllLoaded();
            SourceTexts.SaveAllLoaded();
            SourceWebTexts.SaveAllLoaded();
            SourceMk5sTexts.SaveAllLoaded();

            Sql.Transaction_Commit();
            // A new transaction opens at once so that later edits are grouped again. The copy runs
            // after the commit, so the copied file holds the committed data.
            Sql.TransAction_StartNew();

            System.IO.File.Copy(m_WorkingPath, OriginalPath, true);
        }

        public void Close()
        {
            if (Sql != null)
            {
                Sql.Transaction_Commit();
                Sql.DB_Close();
                // The original file is only updated by Save, so anything not saved is discarded
                // with the working copy.
                Core5Funcs.DeleteFile(m_WorkingPath);
            }
        }

        /// <summary>
        /// Rows are ordered by TextType, then by Seq plus one, then by LangCode.
        /// </summary>
        public ClsTjSourceText[] GetSortedSourceTexts() =>
              SourceTexts.QueryObjects("ORDER BY TextType, Seq + 1, LangCode");

        public ClsTjSourceWebText[] GetSortedSourceWebTexts() =>
            SourceWebTexts.QueryObjects("ORDER BY TextType, Seq + 1, LangCode");

        public ClsTjSourceMk5sText[] GetSortedSourceMk5sTexts() =>
            SourceMk5sTexts.QueryObjects("ORDER BY TextType, Seq + 1, LangCode");

        /// <summary>
        /// Single quotes in textType are doubled so that the value stays inside the SQL literal,
        /// for example it's becomes 'it''s'. Seq and fontsize are integers and are formatted
        /// directly.
        /// </summary>
        public ClsTjDestText[] GetFilteredDestinationTexts(string textType, int seq, int fontsize) =>
            DestTexts.QueryObjects(string.Format("WHERE TextType == '{0}' AND Seq == '{1}' AND Font = {2}",
                textType?.Replace("'", "''"), seq, fontsize));

        public ClsTjDestWebText[] GetFilteredDestinationWebTexts(string textType, int seq) =>
            DestWebTexts.QueryObjects(string.Format("WHERE TextType == '{0}' AND Seq == '{1}'",
                textType?.Replace("'", "''"), seq));

        public ClsTjDestMk5sText[] GetFilteredDestinationMk5sTexts(string textType, int seq, int fontsize) =>
            DestMk5sTexts.QueryObjects(string.Format("WHERE TextType == '{0}' AND Seq == '{1}' AND Font = {2}",
                textType?.Replace("'", "''"), seq, fontsize));

    }

}
