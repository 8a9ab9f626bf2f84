using System;
using telvedor.Xs5;
using Xunit;

namespace Telvedor.Tests.Storage
{
    [Collection("Storage")]
    public class As5Tests
    {
        [Fact]
        public void As5Descriptor_IsWrittenAndReadBackWithItsFiles()
        {
            using (var temp = new TempFolder())
            {
                System.IO.File.WriteAllBytes(temp.File("app.bin"), new byte[] { 0xDE, 0xAD, 0x00, 0x01 });
                var as5 = new ClsAs5File
                {
                    Application = "1900071234",
                    Device = "MK5 Graphic",
                    Version = "2.5.1.7",
                    BuildCode = 42,
                    Number = "1900 0712 34",
                    MemoryMap = "MM3",
                    CreationDate = new DateTime(2011, 3, 14, 9, 30, 0),
                };
                Assert.True(as5.App_File.SetFile(temp.File("app.bin")));
                Assert.False(as5.CRC_File.SetFile(temp.File("missing.crc")));
                as5.Save(temp.File("app.as5"));

                var back = ClsAs5File.FromFile(temp.File("app.as5"));
                Assert.Equal("1900071234", back.Application);
                Assert.Equal(42, back.BuildCode);
                Assert.Equal(new[] { 2, 5, 1, 7 }, new[] { back.MajorVersion, back.MinorVersion, back.RevisionVersion, back.PatchVersion });
                back.MajorVersion = 3;
                back.PatchVersion = 9;
                Assert.Equal("3.5.1.9", back.Version);
                Assert.Equal(new byte[] { 0xDE, 0xAD, 0x00, 0x01 }, back.App_File.Bin_Data);
                Assert.Equal(temp.File("app.bin"), back.App_File.Path);
                Assert.Null(back.CRC_File.Path);
                Assert.Equal(as5.CreationDate, back.CreationDate);
            }
        }
    }
}
