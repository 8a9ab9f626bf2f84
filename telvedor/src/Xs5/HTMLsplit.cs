/*
 * Packs a directory tree into one binary stream of entries and reads entries back out. Each entry
 * is a 4-byte big-endian size, a one-byte name length, the ASCII name and the file bytes;
 * CompileDir writes them through getFileHeader, and GetFile and RemoveFile walk the same layout
 * from position 0. FinishStream appends an 8-byte zero end marker that RemoveEndBytes strips
 * again. It also builds two text descriptions of a machine.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace telvedor.Xs5
{
    public static class HTMLsplit
    {
        /// <summary>
        /// Size field (4 bytes) plus the name-length byte; the name follows immediately.
        /// </summary>
        private const int headerlength = 5;

        /// <summary>
        /// Closing the writer also closes the MemoryStream, so the result can be read with ToArray,
        /// as SetFolder does, but not written or seeked. No end marker is added.
        /// </summary>
        public static MemoryStream GetHtmlZippedStream(string rootfolder, bool RemoveVariablePart)
        {
            var _WebApp = new MemoryStream();
            var nw = new BinaryWriter(_WebApp);

            CompileDir(new DirectoryInfo(rootfolder), "", nw, RemoveVariablePart);
            nw.Close();
            return _WebApp;
        }

        public static byte[] ZipFile(string fileName, byte[] subFileData)
        {
            // Empty or missing data yields an empty array, not a header-only entry.
            if (subFileData == null || subFileData.Length == 0)
                return new byte[0];                                                  //!!!-&gt; return empty array
            //----------------------------------------------------------------------
            var _WebApp = new MemoryStream();
            var nw = new BinaryWriter(_WebApp);
            nw.Write(getFileHeader(fileName, subFileData.Length));
            nw.Write(subFileData);
            nw.Flush();
            var result = _WebApp.ToArray();
            //~~~~~~~~~~
            nw.Close();

            return result;
        }

        public static void FinishStream(MemoryStream _WebApp)
        {
            // Eight zero bytes read back as size 0 and an empty name, which ends RemoveFile's
            // loop.
            _WebApp.Write(new byte[8], 0, 8);
        }

        public static MemoryStream RemoveEndBytes(MemoryStream strm)
        {
            return new MemoryStream(strm.ToArray(), 0, (int)strm.Length - 8);
        }

        /// <summary>
        /// Writes every file of di, then recurses into each subdirectory, so entries come out
        /// depth-first with files before folders. The returned string is all written names
        /// concatenated with no separator. path is the name prefix relative to the root, built with
        /// backslashes, so root files get names like \index.html.
        /// </summary>
        internal static string CompileDir(DirectoryInfo di, string path, BinaryWriter bw, bool RemoveVariablePart)
        {
            string result = "";

            FileInfo[] fi = di.GetFiles();
            foreach (FileInfo f in fi)
            {
                string fn = path + "\\" + f.Name;

                //_____Remove Brands ________
                #region _____Remove Brands ________

                if (RemoveVariablePart && fn.EndsWith("DC5/Brands/BrandLogo.gif", StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show("Test");
                    continue; //!!!
                }
                if (RemoveVariablePart && fn.EndsWith("DC5/Brands/url.txt", StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show("Test");
                    continue; //!!!
                }
                if (RemoveVariablePart && fn.EndsWith("DC5/Brands/color.txt", StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show("Test");
                    continue; //!!!
                }
                if (RemoveVariablePart && path.EndsWith("DC5/Brands/Languages", StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show("Test");
                    continue; //!!!
                }

                //_____Regular files ________

                if (RemoveVariablePart && fn.EndsWith("BrandLogo.gif", StringComparison.InvariantCultureIgnoreCase))
                    continue; //!!!
                // Suffix matches are case-insensitive on the whole name, so any file ending in
                // url.txt, such as \myurl.txt, is dropped too.
                if (RemoveVariablePart && fn.EndsWith("url.txt", StringComparison.InvariantCultureIgnoreCase))
                    continue; //!!!
                if (RemoveVariablePart && fn.EndsWith("colors.txt", StringComparison.InvariantCultureIgnoreCase))
                    continue; //!!!
                // Any path starting with \Languages matches at every depth, so files in \Languages
                // and \Languages\en are all skipped, though their folders are still visited.
                if (RemoveVariablePart && path.StartsWith("\\Languages", StringComparison.InvariantCultureIgnoreCase))
                    continue; //!!!
                #endregion _____Remove Brands ________

                result += fn;

                // The header size comes from the length read when the folder was listed; the copy
                // below must write exactly that many bytes for readers to stay aligned.
                bw.Write(getFileHeader(fn, f.Length));

                int readbytes = 0;
                byte[] buf = new byte[1024];
                FileStream fs = new FileStream(f.FullName, FileMode.Open, FileAccess.Read);
                while ((readbytes = fs.Read(buf, 0, 1024)) > 0)
                {
                    bw.Write(buf, 0, readbytes);
                }
                fs.Close();
                bw.Flush();
                //--------------------------------------------------------------
            }

            DirectoryInfo[] dirs = di.GetDirectories();
            foreach (DirectoryInfo d in dirs)
            {
                result += CompileDir(d, path + "\\" + d.Name, bw, RemoveVariablePart);
            }
            return result;
        }

        /// <summary>
        /// Example: name \a.txt (6 chars) and size 300 give 00 00 01 2C, then 06, then the 6 name
        /// bytes, 11 bytes in all.
        /// </summary>
        internal static byte[] getFileHeader(string srcfilename, long srcfilesize)
        {
            // filename format: filename.len (1 byte) + filename
            // filesize format: filesize (4 bytes)

            if (srcfilename.Length > byte.MaxValue)
                throw new HTMLSplitException("File name field length > " + byte.MaxValue);

            if (srcfilesize > int.MaxValue)
                throw new HTMLSplitException("File size > " + int.MaxValue);

            // Length is counted in chars and the name is encoded as ASCII, one byte per char, so
            // non-ASCII characters become '?' and the count still matches.
            byte fnlen = (byte)srcfilename.Length;

            byte[] result = new byte[headerlength + fnlen];

            // The size bytes are reversed from BitConverter's order; on little-endian hosts this
            // yields big-endian, matching how the readers rebuild it byte by byte.
            byte[] helper = BitConverter.GetBytes((uint)srcfilesize);
            //-------------------------------------------------- 
            Array.Reverse(helper);
            //--------------------------------------------------
            helper.CopyTo(result, 0);
            BitConverter.GetBytes((short)fnlen).CopyTo(result, 4);
            Encoding.ASCII.GetBytes(srcfilename).CopyTo(result, 

            headerlength);

            return result;
        }

        /// <summary>
        /// Returns a new stream holding each entry whose name does not start with _FileOrDirName,
        /// compared case-insensitively, so \Languages drops all files beneath that folder. The end
        /// marker is not copied, and on an error a message is shown and the entries copied so far
        /// are returned.
        /// </summary>
        public static MemoryStream RemoveFile(string _FileOrDirName, Stream _OriginalStream)
        {
            var rStream = new MemoryStream();

            _OriginalStream.Position = 0;
            var br = new BinaryReader(_OriginalStream);

            try
            {
                // Stops once fewer than 5 bytes remain, too few for another header.
                while (_OriginalStream.Position <= _OriginalStream.Length - headerlength)
                {
                    // Read
                    long _Position = _OriginalStream.Position;

                    uint _FileSize = (uint)(br.ReadByte() << 24 | br.ReadByte() << 16 | br.ReadByte() << 8 | br.ReadByte());
                    if (_FileSize == UInt32.MaxValue)
                        break;

                    // ReadString reads a length-prefixed string; for names under 128 chars its
                    // one-byte prefix is exactly the header's length byte.
                    string _FileName = br.ReadString();

                    if (_FileSize == 0 && string.IsNullOrEmpty(_FileName))
                        // End of data
                        break;

                    if (_FileName.ToLowerInvariant().StartsWith(_FileOrDirName.ToLowerInvariant()))
                    {
                        // To skip: file name, and file position, and file length
                        _OriginalStream.Position += _FileSize;
                    }
                    else
                    {
                        // To copy: file name, and file position, and file length
                        byte[] buf = new byte[headerlength + _FileName.Length + _FileSize];
                        _OriginalStream.Position = _Position;
                        _OriginalStream.Read(buf, 0, buf.Length);
                        rStream.Write(buf, 0, buf.Length);
                    }

                }
            }
            catch (Exception exc)
            {

                MessageBox.Show(exc.Message);
            }

            return rStream;
        }
        public static MemoryStream GetFile(string _FileName, Stream _OriginalStream)
        {
            // The caller's position is put back before returning a found file or after the loop
            // ends.
            long _SavePosition = _OriginalStream.Position;

            _OriginalStream.Position = 0;
            var br = new BinaryReader(_OriginalStream);

            try
            {
                while (_OriginalStream.Position <= _OriginalStream.Length - headerlength)
                {
                    uint _FileSize = (uint)(br.ReadByte() << 24 | br.ReadByte() << 16 | br.ReadByte() << 8 | br.ReadByte());
                    if (_FileSize == UInt32.MaxValue)
                        // File is not found
                        return null;

                    string _Name = br.ReadString();

                    // Matches the whole name case-insensitively, including its leading backslash,
                    // e.g. \index.html.
                    if (_Name.ToLowerInvariant() == _FileName.ToLowerInvariant())
                    {
                        // Required file hes just found
                        byte[] buf = new byte[_FileSize];
                        _OriginalStream.Read(buf, 0, (int)_FileSize);
                        _OriginalStream.Position = _SavePosition;
                        return new MemoryStream(buf);
                    }
                    else
                    {
                        // Skip file name, and file position, and file length
                        _OriginalStream.Position += _FileSize;
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Website: Can't read file " + _FileName + "!\n\n" + exc.Message);
            }

            _OriginalStream.Position = _SavePosition;
            return null;
        }

        /// <summary>
        /// Writes key=value lines; disposing the writer also closes ms, so the returned stream is
        /// closed and only ToArray still works on it.
        /// </summary>
        public static MemoryStream CreateMachineStream(string _Model, string _Gen, string _Serial, string _OS, string _App, string _WebApp, int _RegulationType)
        {
            var ms = new MemoryStream();
            using (var writer = new StreamWriter(ms))
            {
                writer.WriteLine($"FileVer={"1.0"}");
                writer.WriteLine($"Model={_Model}");
                writer.WriteLine($"Generation={_Gen}");
                writer.WriteLine($"Serial={_Serial}");
                writer.WriteLine($"OS={_OS}");
                writer.WriteLine($"App={_App}");
                writer.WriteLine($"WebApp={_WebApp}");
                writer.WriteLine($"RegulationType={_RegulationType}");
                writer.Flush();
            }
            return ms;
        }

        /// <summary>
        /// Builds script assignments to machine between begin and end marker comments. Generation
        /// and RegulationType are inserted unquoted, so _Gen must already be a valid script value;
        /// the other values go inside double quotes as given.
        /// </summary>
        public static string MakeXBMachine(string _Model, string _Gen, string _Serial, string _OS, string _App, string _WebApp, int _RegulationType)
        {
            return "/*machine_begin*/" + "\n" +
                "machine['FileVer'] = \"1.0\";" + "\n" +
           "machine['Model'] = \"" + _Model + "\";" + "\n" +
           "machine['Generation'] = " + _Gen + ";" + "\n" +
           "machine['Serial'] = \"" + _Serial + "\";" + "\n" +
           "machine['OS'] = \"" + _OS + "\";" + "\n" +
           "machine['App'] = \"" + _App + "\";" + "\n" +
           "machine['WebApp'] = \"" + _WebApp + "\";" + "\n" +
           "machine['RegulationType'] = " + _RegulationType + ";" + "\n" +
           "/*machine_end*/" + "\n";
        }
    }

    public class HTMLSplitException : Exception
    {
        public HTMLSplitException(String message) : base(message) { }
    }
}
