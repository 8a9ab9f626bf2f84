using System.Collections.Generic;
using telvedor;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.Model
{
    [Collection("Model")]
    public class TextWidthTests
    {
        [Fact]
        public void TextWidth_IsTheWidestLineInTheCharsetFont()
        {
            using (var model = new ModelFixture())
            {
                byte[] widths = new byte[256];
                widths['A'] = 7;
                widths['i'] = 2;
                ClsFont font = model.Tc5.FontFiles.Add(new ClsFont { Id = 3, Name = "Test" });
                font.FileWidth = widths;
                ClsCharset basic = model.Tc5.CharSets.Add(new ClsCharset { ID = 1, Name = "Basic" });
                basic.FontSize[0] = 3;
                basic.Unicodes = new List<ushort> { 'A', 'i' };

                Assert.Equal(16, ClsMk5Unicode.GetTextSize("Ai\nAAi", basic, null, 1, model.Tc5.FontFiles));
                // A character in neither charset makes the text -1, whatever the other lines measure.
                Assert.Equal(-1, ClsMk5Unicode.GetTextSize("B\nAAi", basic, null, 1, model.Tc5.FontFiles));
            }
        }

        [Fact]
        public void Charset_TakesUnicodesAndCopiesItsSettings()
        {
            using (var model = new ModelFixture())
            {
                ClsCharset basic = model.Tc5.CharSets.Add(new ClsCharset { ID = 1, Name = "Basic" });
                basic.FontSize[0] = 3;
                // A basic set pads its first four places.
                Assert.True(basic.AddUniCode('A'));
                Assert.Equal(new List<ushort> { 0, 0, 0, 0, 'A' }, basic.Unicodes);

                var copy = (ClsCharset)basic.Copy();

                Assert.Equal("Basic", copy.Name);
                Assert.Equal(new byte[] { 3, 0, 0, 0 }, copy.FontSize);
            }
        }

        [Fact]
        public void TextWidth_MeasuresExtendedCharactersInTheExtendedCharsetsOwnFont()
        {
            using (var model = new ModelFixture())
            {
                byte[] basicWidths = new byte[256];
                basicWidths['A'] = 7;
                ClsFont basicFont = model.Tc5.FontFiles.Add(new ClsFont { Id = 3, Name = "Basic" });
                basicFont.FileWidth = basicWidths;
                byte[] extWidths = new byte[0x400];
                extWidths[0x3A9] = 9;
                ClsFont extFont = model.Tc5.FontFiles.Add(new ClsFont { Id = 5, Name = "Greek" });
                extFont.FileWidth = extWidths;
                ClsCharset basic = model.Tc5.CharSets.Add(new ClsCharset { ID = 1, Name = "Basic" });
                basic.FontSize[0] = 3;
                basic.Unicodes = new List<ushort> { 'A' };
                ClsCharset extended = model.Tc5.CharSets.Add(new ClsCharset { ID = 2, Name = "Greek" });
                extended.FontSize[0] = 5;
                extended.Unicodes = new List<ushort> { 0x3A9 };

                Assert.Equal(16, ClsMk5Unicode.GetTextSize("A\u03A9", basic, extended, 1, model.Tc5.FontFiles));
            }
        }
    }
}
