/*
 * Gzip helpers. One decompresses a file with progress and removes the partial output on failure.
 * One compresses a file on a worker thread while the calling thread pumps the UI. Two work on
 * bytes in memory. The file compressor takes its paths from two static fields set just before its
 * thread starts.
 */
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Windows.Forms;

namespace telvedor
{

    public class ClsZip
    {
        static public void UnGzip(string _SPathZipped, string _SPathOriginal)
        {
            UnGzip(_SPathZipped, _SPathOriginal, null);
        }
        static public void UnGzip(string pathZipped, string pathOriginal, ProgressBar progressBar)
        {
            byte[] buffer = File.ReadAllBytes(pathZipped);
            // 0x1f 0x8b is the gzip signature and 8 is the deflate method byte.
            if (!(buffer[0] == 0x1f && buffer[1] == 0x8b && buffer[2] == 8))
            {
                throw new Exception("The file " + pathZipped + " is not zipped with the gzip algorithm!");
            }
            if (File.Exists(pathZipped))
            {
                GZipInputStream sourceStream = new GZipInputStream(File.OpenRead(pathZipped));
                Directory.CreateDirectory(Path.GetDirectoryName(pathOriginal)); //Creates all directories if non exists.
                FileStream dsetStream = File.Create(pathOriginal);

                int size, totalSize;

                // The percentage is the stream's Position times 100 divided by the compressed file
                // size, clamped to 0–100. For example, 5000 of 20000 gives 25. If the size is 0 or
                // does not fit in an int, 10,000,000 is used instead.
                int.TryParse(new FileInfo(pathZipped).Length.ToString(), out totalSize);
                if(totalSize < 1)
                {
                    totalSize = 10000000;
                }
                byte[] data = new byte[1024 * 16];
                
                try
                {
                    do
                    {
                        Core5Funcs.SetPBarValThreadsafe(progressBar, Math.Max(0, Math.Min(100, Convert.ToInt32(sourceStream.Position * 100 / totalSize))));
                        size = sourceStream.Read(data, 0, data.Length);
                        if (0 < size)
                        {
                            dsetStream.Write(data, 0, size);
                        }
                        // The loop runs on the calling thread, so pumping messages keeps the form
                        // and the progress bar responsive.
                        Application.DoEvents();
                    }
                    while (0 < size);
                }
                catch (Exception)
                {
                    // A failure deletes the partial output file and rethrows the original
                    // exception.
                    dsetStream.Close();
                    File.Delete(pathOriginal);
                    throw;
                }
                finally
                {
                    // Both streams are always closed, also when a read error removes the partial
                    // output and is passed on above.
                    dsetStream.Close();
                    sourceStream.Close();
                }
            }
            else
            {
                MessageBox.Show("File doesn't exists: " + pathZipped);
            }
        }

        public static Stream UnZip(byte[] bs)
        {
            // The caller owns the returned stream. Passing true keeps the inner MemoryStream open
            // after the gzip stream is closed.
            return new System.IO.Compression.GZipStream(new MemoryStream(bs), System.IO.Compression.CompressionMode.Decompress, true);
        }

        //integrated specially for async operation
        static private string SPathGZip, SPathDB;
        /// <summary>
        /// Reads the whole source file into memory and writes it as gzip. Errors are shown in a
        /// message box and not thrown. The finally block finishes the gzip output in every case.
        /// </summary>
        static private void GZip() 
        {
            
            Crc32 crc = new Crc32();
            GZipOutputStream dest = new GZipOutputStream(File.Create(SPathGZip));
            try
            {
                FileStream fsIn = File.OpenRead(SPathDB);
                byte[] buffer = new byte[fsIn.Length];
                fsIn.Read(buffer, 0, buffer.Length);

                ZipEntry entry = new ZipEntry(SPathDB);
                entry.DateTime = DateTime.Now;
                entry.Size = fsIn.Length;
                fsIn.Close();

                crc.Reset();
                crc.Update(buffer);

                entry.Crc = crc.Value;
                dest.Write(buffer, 0, buffer.Length);

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                dest.Finish();
                dest.Close();
            }

        }
        static public void GZip(string _SPathZipped, string _SPathOriginal)
        {
            System.Threading.Thread t;
            SPathGZip = _SPathZipped;
            SPathDB = _SPathOriginal; 
            t = new System.Threading.Thread(ClsZip.GZip);
            t.Start();
            // Blocks the caller until the worker stops, checking every 10 ms and pumping UI
            // messages in between.
            while (t.ThreadState != System.Threading.ThreadState.Stopped)
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
            }  
           

        }

        static public byte[] Zip(string s)
        {
            using (MemoryStream mem = new MemoryStream())
            {
                System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(mem,System.IO.Compression.CompressionMode.Compress, true);
                StreamWriter wr = new StreamWriter(zip, System.Text.Encoding.UTF8);
                wr.Write(s);
                // Closing the writer flushes it and closes the gzip stream, so the gzip footer is
                // in mem before ToArray copies the bytes.
                wr.Close();
                wr.Dispose();
                zip.Close();
                return mem.ToArray();
            }
        }

        static public byte[] Zip(System.IO.MemoryStream MS)
        {
            using (MemoryStream mem = new MemoryStream())
            {
                using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(mem, System.IO.Compression.CompressionMode.Compress))
                {
                    // Compresses the whole content of MS regardless of its Position. The inner
                    // using ends before ToArray, so the output is complete.
                    zip.Write(MS.ToArray(), 0, (int)MS.Length);
                }
                return mem.ToArray();
            }
        }
    }
}
