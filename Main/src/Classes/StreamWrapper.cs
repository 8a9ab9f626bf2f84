using System.IO;
using System.Text;

namespace Main.Classes
{
    /// <summary>
    /// Reads and writes one length-prefixed UTF-8 string on a stream, such as the databases pipe
    /// between a second start and the running program. The stream itself stays open.
    /// </summary>
    public class StreamWrapper
    {
        private readonly Stream stream;

        public StreamWrapper(Stream stream)
        {
            this.stream = stream;
        }

        public string ReadString()
        {
            using (var reader = new BinaryReader(stream, Encoding.UTF8, true))
                return reader.ReadString();
        }

        public void WriteString(string text)
        {
            using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
                writer.Write(text);
            stream.Flush();
        }
    }
}
