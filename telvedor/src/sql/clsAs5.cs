using telvedor.Xs5;

namespace telvedor.sql
{
    /// <summary>
    /// A row of the Applications table; the package bytes are held in File, inherited from aClsXs5.
    /// </summary>
    public class ClsAs5 : aClsXs5
    {
        public ClsAs5(string _FileName)
        {
            FileName = _FileName;
        }

        public ClsAs5()
        {
        }

        /// <summary>
        /// Interprets the File and loads it into a ClsAs5File
        /// </summary>
        public ClsAs5File GetAs5File()
        {
            // Parses the stored bytes on every call; the result is not cached, so edits to it are
            // not written back.
            return ClsAs5File.FromBytes(File);
        }
    }
}
