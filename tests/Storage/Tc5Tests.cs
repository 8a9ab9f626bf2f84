using System.Collections.Generic;
using System.IO;
using System.Linq;
using telvedor;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.Storage
{
    [Collection("Storage")]
    public class Tc5Tests
    {
        [Fact]
        public void Tc5_LanguageAndItsTexts_AreReadBackAfterSave()
        {
            using (var temp = new TempFolder())
            {
                var tc5 = ClsTc5.FromSql(temp.CreateTc5("Text_Core.tc5"));
                tc5.Languages.Add(new ClsLanguage { Name = "Nederlands", ID = 3, Code = "NL", BasicMapCharSet = 0 });
                tc5.Mk5Texts.Add(new ClsMk5Text { LangCode = "NL", Type = "ALARM", Seq = 7, FontSize = 1, PixelSize = 120, Lines = 1, Text = "Motor te warm" });
                Assert.True(tc5.SaveToSql(temp.File("saved.tc5")));
                tc5.Close();

                var back = ClsTc5.FromSql(temp.File("saved.tc5"));
                try
                {
                    Assert.Equal(Cte.Tc5Format, back.Info.Tc5Format);
                    Assert.Equal("Nederlands", back.Languages["NL"].Name);
                    Assert.Equal(3, back.Languages.Find("Nederlands").ID);
                    var texts = back.Texts(eTextType.Mk5);
                    Assert.Equal("Motor te warm", texts["NL", "ALARM", 7, 1].Text);
                }
                finally { back.Close(); }
            }
        }

        [Fact]
        public void SqlTable_OlderTable_GetsTheNewColumnsAndKeepsItsRows()
        {
            using (var temp = new TempFolder())
            {
                // Languages before the extended charset existed.
                string path = temp.CreateTc5("old.tc5", sql =>
                {
                    sql.AddTable("Languages", true, "Name", "ID", "Code", "Basic_Charset");
                    sql.AddRow("Languages", "English", "1", "EN", "2");
                });

                var tc5 = ClsTc5.FromSql(path);
                try
                {
                    Assert.Equal(5, tc5.Sql.GetColCount("Languages"));
                    var english = tc5.Languages["EN"];
                    Assert.Equal("English", english.Name);
                    Assert.Equal(2, english.BasicMapCharSet);
                }
                finally { tc5.Close(); }
            }
        }

        private static ClsCharset Charset(ushort id, params ushort[] unicodes) => new ClsCharset { ID = id, Unicodes = new List<ushort>(unicodes) };

        private static byte[] Encode(string text, ClsCharset basic, ClsCharset extended, eTextResFormat format) =>
            new ClsLanguage().GetRawTextData(text, basic, extended, format).ToArray();

        [Fact]
        public void TextEncoding_WritesCharsetIndicesAndATerminator()
        {
            var basic = Charset(0, 0, 0, 0, 0, 'A', 'B');
            Assert.Equal(new byte[] { 4, 5, 4, 0 }, Encode("ABA", basic, null, eTextResFormat.TRF_01));
            Assert.Equal(new byte[] { 0 }, Encode(null, basic, null, eTextResFormat.TRF_01));
            Assert.Throws<Core5Exception>(() => Encode("AC", basic, null, eTextResFormat.TRF_01));
        }

        [Fact]
        public void TextEncoding_IndexAbove255_IsHighByteFirstExceptInMk4Format()
        {
            var wide = Charset(0, Enumerable.Range(0, 300).Select(i => (ushort)(0x4E00 + i)).ToArray());
            string character = ((char)(0x4E00 + 0x123)).ToString();
            Assert.Equal(new byte[] { 0x01, 0x23, 0 }, Encode(character, wide, null, eTextResFormat.TRF_01));
            Assert.Equal(new byte[] { 0x23, 0x01, 0 }, Encode(character, wide, null, eTextResFormat.TRF_00));
        }

        [Fact]
        public void TextDecoding_IndexAbove511_IsReadBackAsWritten()
        {
            var wide = Charset(0, Enumerable.Range(0, 900).Select(i => (ushort)(0x4E00 + i)).ToArray());
            string text = ((char)(0x4E00 + 0x234)).ToString() + (char)(0x4E00 + 0x334);
            foreach (var format in new[] { eTextResFormat.TRF_00, eTextResFormat.TRF_01 })
            {
                int read = 0;
                var raw = new MemoryStream(Encode(text, wide, null, format));
                Assert.Equal(text, new ClsLanguage().GetTextFromRawData(raw, wide, null, ref read, format));
            }
        }

        [Fact]
        public void TextEncoding_WithExtendedCharset_WritesTwoBytesPerCharacter_ExtendedFirst()
        {
            var basic = Charset(0, 0, 0, 0, 0, 'A', 'x');
            var extended = Charset(256, 0, 'x');
            Assert.Equal(new byte[] { 4, 0, 1, 1, 0, 0 }, Encode("Ax", basic, extended, eTextResFormat.TRF_01));
        }
    }
}
