/*
 * Packs a folder tree into a zip archive that goes to a file, a byte array or a memory stream, and
 * extracts an archive into a folder. It raises eProcessed with progress text as bytes are handled.
 * Each Zip overload stores its open stream and root path in static fields, then RecursiveZip walks
 * the folders and writes each file as an entry named by its path below that root. Extraction first
 * adds up the declared entry sizes, then reads the archive a second time and checks each entry's
 * target path before writing it.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace telvedor
{
    public static class ZipFolder
    {
        // event
        public delegate void delProcessed(string text);
        /// <summary>
        /// Invoked directly by whichever method is running, with text such as "Zipping: 1.5KB /
        /// 3.0MB". Nothing is raised when there is no subscriber.
        /// </summary>
        public static event delProcessed eProcessed;

        /// <summary>
        /// Zips a folder.
        /// </summary>
        /// <param name="inputFolderPath"> Input folder path</param>
        public static byte[] Zip(string inputFolderPath)
        {
            // Goes through a temporary file with no password, then reads the file back and deletes
            // it.
            String temp = Path.GetTempFileName();
            Zip(inputFolderPath, temp, null);
            byte[] bin = File.ReadAllBytes(temp);
            File.Delete(temp);
            return bin;
        }
        /// <summary>
        /// Zips a folder.
        /// </summary>
        /// <param name="inputFolderPath"> Input folder path</param>
        /// <param name="outputPathAndFile"> Output path and file</param>
        /// <param name="password"> Password</param>        
        public static void Zip(string inputFolderPath, string outputPathAndFile, string password)
        {
            try
            {
                zos = new ZipOutputStream(File.Create(outputPathAndFile));
                zos.SetLevel(9);
                zos.Password = password;
                // The trailing backslash makes each stripped entry name relative. With StartPath
                // C:\data\, the file C:\data\sub\a.txt becomes sub\a.txt.
                StartPath = inputFolderPath + @"\";
                RecursiveZip(StartPath);
            }
            catch (Exception ex)
            {
                // Any failure reaches the caller as a plain Exception that carries only the
                // original message.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (zos != null)
                {
                    // Finish writes the archive's central directory before Close. Setting zos to
                    // null lets the next call start fresh.
                    zos.Finish();
                    zos.Close();
                    zos = null;
                }
            }
            return;
        }
        /// <summary>
        /// Zips a folder.
        /// </summary>
        /// <param name="inputFolderPath"> Input folder path</param>
        /// <param name="password"> Password</param>
        public static MemoryStream Zip(string inputFolderPath, string password)
        {
            try
            {
                MemoryStream mem = new MemoryStream();
                // The zip stream does not own mem, so Close in the finally block leaves the
                // returned stream open, positioned at its end.
                zos = new ZipOutputStream(mem) { IsStreamOwner = false };
                zos.SetLevel(9);
                zos.Password = password;
                StartPath = inputFolderPath + @"\";
                RecursiveZip(StartPath);
                // The finally block still runs after this return, so the archive is finished
                // before the caller gets the stream.
                return mem;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (zos != null)
                {
                    zos.Finish();
                    zos.Close();
                    zos = null;
                }
            }
        }

        /// <summary>
        /// These fields are shared by the Zip overloads and RecursiveZip. A Zip call sets zos and
        /// StartPath before the tree is walked.
        /// </summary>
        private static ZipOutputStream zos;
        private static ZipEntry ze;
        private static string StartPath;
        private static void RecursiveZip(string path)
        {
            // len covers this folder and all its subfolders, but pos counts only this folder's
            // files, so progress starts again for each folder visited.
            long len = LengthToZip(path);
            long pos = 0;

            if (Directory.Exists(path))
            {
                foreach (string f in Directory.GetFiles(path))
                {
                    ze = new ZipEntry(f.Replace(StartPath, ""));
                    zos.PutNextEntry(ze);
                    byte[] bin = File.ReadAllBytes(f);
                    zos.Write(bin, 0, bin.Length);
                    pos += bin.Length;
                    if (eProcessed != null) eProcessed("Zipping: " + FormatSize(pos) + " / " + FormatSize(len));
                }
                foreach (string f in Directory.GetDirectories(path))
                {
                    RecursiveZip(f);
                }
            }
            else
            {
                // A start folder that is missing, or a folder removed during the walk, ends the
                // zip with this exception.
                throw new Exception("The specified path (" + path + ") does not exists");
            }
        }
        /// <summary>
        /// Adds up file lengths through the whole subtree. A missing folder counts as 0.
        /// </summary>
        private static long LengthToZip(string path)
        {
            long total = 0;
            if (Directory.Exists(path))
            {
                foreach (string f in Directory.GetFiles(path))
                {
                    total += (new FileInfo(f)).Length;
                }
                foreach (string f in Directory.GetDirectories(path))
                {
                    total += LengthToZip(f);
                }
            }
            return total;
        }
        /// <summary>
        /// Picks the largest binary unit that fits and prints one decimal place. For example, 1536
        /// gives 1.5KB and 3145728 gives 3.0MB, while a negative size gives 0.0B.
        /// </summary>
        private static string FormatSize(long size)
        {
            double newSize = 0;
            string code = "B";
            if (size >= 0)
            {
                newSize = (double)size;
                if (size >= Math.Pow(2, 40))
                {
                    newSize = (double)size / (double)Math.Pow(2, 40);
                    code = "TB";
                }
                else if (size >= Math.Pow(2, 30))
                {
                    newSize = (double)size / (double)Math.Pow(2, 30);
                    code = "GB";
                }
                else if (size >= Math.Pow(2, 20))
                {
                    newSize = (double)size / (double)Math.Pow(2, 20);
                    code = "MB";
                }
                else if (size >= Math.Pow(2, 10))
                {
                    newSize = (double)size / (double)Math.Pow(2, 10);
                    code = "KB";
                }
            }
            return newSize.ToString("F1") + code;
        }

        /// <summary>
        /// Writes the bytes to a temporary file and extracts it with no password, asking for the
        /// temporary file to be deleted afterwards.
        /// </summary>
        public static void UnZipToFolder(Byte[] Bin_Data, string outputFolder)
        {
            String temp = Path.GetTempFileName();
            File.WriteAllBytes(temp, Bin_Data);
            UnZipToFolder(temp, outputFolder, null, true);
        }
        /// <summary>
        /// Unzips a file.
        /// </summary>
        /// <param name="zipPathAndFile"> Zip path and file</param>
        /// <param name="outputFolder"> Output folder</param>
        /// <param name="password"> Password</param>
        /// <param name="deleteZipFile"> Delete zip file </param>
        public static void UnZipToFolder(string zipPathAndFile, string outputFolder, string password, bool deleteZipFile)
        {
            if (File.Exists(zipPathAndFile))
            {
                // The sizes are added up first so that progress messages can show a total.
                long len = LengthToUnzip(zipPathAndFile, password);
                long pos = 0;

                // root is the full output path ending in a separator, so a sibling folder such as
                // C:\out2 cannot pass the prefix test meant for C:\out.
                string root = Path.GetFullPath(string.IsNullOrEmpty(outputFolder) ? "." : outputFolder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    root += Path.DirectorySeparatorChar;

                FileStream fs = File.OpenRead(zipPathAndFile);
                ZipInputStream zf = new ZipInputStream(fs);
                zf.Password = password;
                ZipEntry ent = zf.GetNextEntry();
                while (ent != null)
                {
                    // An entry named ..\x.txt resolves above the output folder, so it fails this
                    // test. Extraction then stops with an exception after both streams are closed.
                    string pt = Path.GetFullPath(Path.Combine(outputFolder, ent.Name));
                    if (!pt.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    {
                        zf.Close();
                        fs.Close();
                        throw new Exception("The entry (" + ent.Name + ") is outside the output folder");
                    }
                    if (ent.IsDirectory)
                    {
                        Directory.CreateDirectory(pt);
                        ent = zf.GetNextEntry();
                        continue;
                    }
                    string folder = Path.GetDirectoryName(pt);
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    FileStream wr = File.Create(pt);
                    byte[] dt = new byte[1048576];
                    // Copies until the file reaches the declared entry size, or to the end of the
                    // entry when its size is unknown (-1).
                    while (ent.Size < 0 || ent.Size > wr.Length)
                    {
                        // Each read asks for no more than the bytes still missing. An entry of
                        // 2,500,000 bytes is read as 1048576, 1048576 and 402848.
                        int bR = zf.Read(dt, 0, ent.Size < 0 ? dt.Length : (int)Math.Min(dt.Length, ent.Size - wr.Length));
                        // A read of 0 means the entry's data has ended, which stops the loop even
                        // if the file is shorter than its declared size.
                        if (bR <= 0) break;
                        wr.Write(dt, 0, bR);
                        pos += bR;
                        if (eProcessed != null) eProcessed("Unzipping: " + FormatSize(pos) + " / " + FormatSize(len));
                    }
                    wr.Close();
                    ent = zf.GetNextEntry();
                }
                zf.Close();
                fs.Close();
            }
            // Runs even when the archive did not exist, and deleting a missing file raises no
            // error.
            if (deleteZipFile) File.Delete(zipPathAndFile);
        }
        /// <summary>
        /// Reads through the whole archive once just to add up each entry's declared Size. A
        /// missing file gives 0.
        /// </summary>
        private static long LengthToUnzip(string path, string password)
        {
            long len = 0;
            if (File.Exists(path))
            {
                FileStream fs = File.OpenRead(path);
                ZipInputStream zf = new ZipInputStream(fs);
                zf.Password = password;
                ZipEntry ent = zf.GetNextEntry();
                while (ent != null)
                {
                    len += ent.Size;
                    ent = zf.GetNextEntry();
                }
                zf.Close();
                fs.Close();
            }
            return len;
        }
    }
}
