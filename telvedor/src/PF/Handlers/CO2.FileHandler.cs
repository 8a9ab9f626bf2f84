/*
 * Reads all records of type T from a file with FileHelpers, mapping them by T's record attributes,
 * and yields an empty list when nothing can be read.
 */
using FileHelpers;
using System;
using System.Collections.Generic;
using System.IO;

namespace telvedor.PF.Handlers
{
    public class FileHandler<T> : IFileHandler<T>
        where T : class
    {
        private readonly string path;

        public IEnumerable<T> Records
        {
            get
            {
                // The engine is built outside the try, so a T that FileHelpers cannot map throws
                // here instead of producing an empty list. The file is read again on every access
                // of Records.
                FileHelperEngine<T> engine = new FileHelperEngine<T>();

                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                    return new List<T>();

                try
                {
                    // Read all records from the file that are linked with the mapping class
                    return engine.ReadFile(path);
                }
                catch (Exception)
                {
                    return new List<T>();
                }
            }
        }

        public FileHandler(string path)
        {
            this.path = path;
        }
    }
}
