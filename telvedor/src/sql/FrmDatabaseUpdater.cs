using System.Windows.Forms;

namespace telvedor.sql
{
    /// <summary>
    /// Brings a database older than F07 up to the current layout while it is opened. Before F07
    /// the model list came only from the ProductConnect XML, so the ModelSources table is created
    /// here empty and the load fills it from that XML. The next save stores the current format and
    /// drops the text tables of F05 and older.
    /// </summary>
    public class FrmDatabaseUpdater : FrmBusy
    {
        private FrmDatabaseUpdater() : base("Updating database", "Converting to the current database format...")
        {
        }

        public static void UpdateDatabase(ClsDs5 ds5, bool showUpdateInfo)
        {
            using (var frm = new FrmDatabaseUpdater())
            {
                if (showUpdateInfo) frm.Show();
                ds5.ModelSources = new ClsModelSources(ds5.Sql, SqlTableAction.CreateNewTable, ds5);
            }

            if (showUpdateInfo)
            {
                MessageBox.Show(string.Format("Database is stored in an old format. Next save will update the file format from {0} to {1}!",
                    (int)ds5.Info.Format, (int)Cte.Ds5Format), "Old Database");
            }
        }
    }
}
