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
            }
        }
    }
}
