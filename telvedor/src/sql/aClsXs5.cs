/*
 * A row of two columns, FileName as text and bin_File as a blob. File reads the blob on first
 * access and caches it, and setting File updates the cache and writes the blob when the row has a
 * Parent.
 */
using System.IO;

namespace telvedor.sql
{
    public abstract class aClsXs5 : aClsSqlRow
    {
        private byte[] m_File;

        public string FileName;
      
        internal override string[] ParamNames => new[]{"FileName", "bin_File"};

        internal override string[] Parameters {
            // bin_File reads as empty text; the blob is reached only through File.
            get => new string[]{FileName, ""};
            set => FileName = value[0];
        }

        public byte[] File
        {
            get
            {
                if (m_File == null) m_File = TryToReadBinParam("bin_File");
                return  m_File;
            }
            set
            {
                m_File = value;
                TryToSaveBinParam("bin_File", value);
            }
        }

        public override string ToString()
        {
            return FileName; 
        }

        public MemoryStream GetFileAsStream()
        {
            return new MemoryStream(File);
        }
    }
}
