using NPOI.SS.UserModel;

namespace telvedor.Common
{
    public partial class ExcelWriter
    {
        public ISheet CreateSheet(string name)
        {
            ISheet sheet = workbook.CreateSheet(name);
            AddExistingSheet(name, sheet);
            return sheet;
        }

        /// <summary>
        /// Registers a sheet of this workbook under a name, so GetSheet and the entry methods find
        /// it.
        /// </summary>
        public void AddExistingSheet(string name, ISheet sheet)
        {
            sheets[name] = sheet;
        }
    }
}
