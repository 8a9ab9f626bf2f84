using telvedor.Xs5;

namespace telvedor.sql
{
    /// <summary>
    /// A row of the OperatingSystems table; the image bytes are held in File, inherited from
    /// aClsXs5.
    /// </summary>
    public class ClsBs5 : aClsXs5
    {
        public ClsBs5(string _FileName)
        {
            FileName = _FileName;
        }

        public ClsBs5()
        {
        }
        /// <summary>
        /// Interprets the File and loads it into a ClsBs5File
        /// </summary>
        public ClsBs5File GetBs5File()
        {
            // Parses the stored bytes on every call; the result is not cached.
            return ClsBs5File.FromBytes(File);
        }
    }
}
