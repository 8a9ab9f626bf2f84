using System;
using System.IO;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.Storage
{
    /// <summary>
    /// The cores are found under LocalApplicationData, which Mono takes from XDG_DATA_HOME; the
    /// test sets it for the whole process.
    /// </summary>
    [Collection("Storage")]
    public class CoresTests
    {
        [Fact]
        public void Cores_DataCoreAndTextCore_AreLoadedInTheBackground()
        {
            string savedDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            using (var temp = new TempFolder())
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", temp.Path);
                try
                {
                    Directory.CreateDirectory(Paths.DefaultObriTiaPath);
                    new ClsDc5(new UcListings(), "tester", true).Save(Cte.Dc5PathObriTia, "tester", false, Cte.Dc5Format, 7);
                    File.Copy(temp.CreateTc5("seed.tc5"), Cte.Tc5PathObriTia);

                    ClsCores cores = ClsCores.LoadCoresInBackground();
                    DateTime until = DateTime.Now.AddMinutes(1);
                    while (!(cores.IsDc5LoadingFinished && cores.IsTc5LoadingFinished) && DateTime.Now < until) Thread.Sleep(50);

                    Assert.NotNull(cores.Tc5);
                    Assert.Equal(Cte.Tc5PathObriTia, cores.Tc5.OrigFileName);
                    Assert.NotNull(cores.Dc5);
                    Assert.Equal(7, cores.Dc5Build);
                    cores.Tc5.Close();
                }
                finally { Environment.SetEnvironmentVariable("XDG_DATA_HOME", savedDataHome); }
            }
        }

        /// <summary>A stream the zip writer cannot seek back in, so it writes each size after the data.</summary>
        private sealed class ForwardOnlyStream : MemoryStream
        {
            public override bool CanSeek => false;
        }

        [Fact]
        public void ZipFolder_EntryWhoseSizeFollowsItsData_IsUnzippedWhole()
        {
            using (var temp = new TempFolder())
            {
                byte[] content = new byte[3000];
                for (int i = 0; i < content.Length; i++) content[i] = (byte)(i % 251);
                var zip = new ForwardOnlyStream();
                using (var zos = new ZipOutputStream(zip))
                {
                    zos.PutNextEntry(new ZipEntry("App/data.bin"));
                    zos.Write(content, 0, content.Length);
                }

                ZipFolder.UnZipToFolder(zip.ToArray(), temp.Path);

                Assert.Equal(content, File.ReadAllBytes(Path.Combine(temp.Path, "App", "data.bin")));

                // Zipped again to a stream, the stream is handed back open.
                using (MemoryStream again = ZipFolder.Zip(Path.Combine(temp.Path, "App"), null))
                {
                    again.Position = 0;
                    Assert.NotNull(new ZipInputStream(again).GetNextEntry());
                }
            }
        }
    }
}
