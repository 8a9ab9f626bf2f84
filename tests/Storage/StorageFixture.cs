using System;
using System.IO;
using Xunit;
using telvedor;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.Storage
{
    /// <summary>
    /// The storage code pumps WinForms messages (Application.DoEvents) and zips through static
    /// fields, so these tests run one at a time and never beside other tests.
    /// </summary>
    [CollectionDefinition("Storage", DisableParallelization = true)]
    public class StorageCollection { }

    /// <summary>
    /// A temp folder per test, and a Text_Core made the way the program reads one: a gzipped SQLite
    /// file with the text-core tables.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "storage_" + Guid.NewGuid().ToString("N"));

        public TempFolder() => Directory.CreateDirectory(Path);

        public string File(string name) => System.IO.Path.Combine(Path, name);

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }

        /// <summary>
        /// Each table starts with its first column only; opening adds the others.
        /// </summary>
        public string CreateTc5(string name, Action<ClsSQL> extra = null)
        {
            string seed = File(name + ".sqlite");
            var sql = new ClsSQL();
            sql.DB_CreateNew(seed);
            sql.AddTable("CharSet2", true, "Name");
            sql.AddTable("Font", true, "Name");
            sql.AddTable("Languages", true, "Name");
            sql.AddTable("WebTexts", true, "Seq");
            sql.AddTable("Texts2", true, "Language");
            extra?.Invoke(sql);
            sql.DB_Close();
            string tc5 = File(name);
            ClsZip.GZip(tc5, seed);
            return tc5;
        }
    }
}
