using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using telvedor;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using telvedor.Xs5;
using Telvedor.Tests.Storage;
using Xunit;

namespace Telvedor.Tests.PF
{
    /// <summary>The text-resource memories that are downloaded to Mk5 and Mk5s controllers.</summary>
    public class ResourceMemoryTests
    {
        [Fact]
        public void Mk5ResourceMemory_TwoLanguages_TheTextIsReadBackFromTheImage()
        {
            using (var temp = new TempFolder())
            {
                ClsCores cores = TextCores.Open(temp);
                try
                {
                    TextCores.AddMk5Text(cores.Tc5, "EN", "HELP", 1, "Help");
                    TextCores.AddMk5Text(cores.Tc5, "DE", "HELP", 1, "Hilfe");
                    TextCores.AddMk5Text(cores.Tc5, "EN", "PRES", 3, "Pressure");
                    TextCores.AddMk5Text(cores.Tc5, "DE", "PRES", 3, "Druck über");
                    var resMem = new ClsMk5ResMem(eResMemFormat.v1, eTextResFormat.TRF_02, cores);
                    resMem.AddText(eTextResBlock.AppDefTexts, "HELP", 1, 1);
                    ushort oti = resMem.AddText(eTextResBlock.AnInTexts, "PRES", 3, 1);
                    resMem.AddLanguage("EN", false);
                    resMem.AddLanguage("DE", false);
                    foreach (aClsResLang lang in resMem.UniqueLanguages.Values)
                        Assert.True(lang.AssembleTexts(""));

                    byte[] image = resMem.RawData.ToArray();

                    // the second language block, read as the controller upload reads it
                    int block = BitConverter.ToInt32(image, 12 + 4);
                    var strm = new MemoryStream(image) { Position = block + BitConverter.ToInt32(image, block + 4) };
                    int count = BitConverter.ToInt32(image, block + 12);
                    var texts = new List<string>();
                    int read = 0;
                    while (read < count)
                        texts.Add(cores.Tc5.Languages["DE"].GetTextFromRawData(strm, cores.Tc5.CharSets[0], null, ref read, eTextResFormat.TRF_02));

                    Assert.Equal(2, image[2]);
                    Assert.Equal(2, image[block]);
                    Assert.Equal("Druck über", texts[oti - 1]);
                    Assert.Equal(new[] { "Hilfe", "Druck über" }, texts);
                    Assert.Equal("Druck über", resMem.GetTextFromResLang("PRES", "DE", 3, false, false));
                    // a text field finds its text by the OTI, in the first block and in a later one
                    Assert.Equal("HELP", resMem.GetTextParams(1).TextType);
                    Assert.Equal(3, resMem.GetTextParams(oti).Seq);
                }
                finally { cores.Tc5.Close(); }
            }
        }

        [Fact]
        public void Mk5sTextResources_ATextOfALaterBlock_IsNumberedWhileTheBlocksBeforeItAreEmpty()
        {
            var texts = new ClsMk5sTextResources(eTextResFormat.TRF_01);
            Assert.Equal((ushort)0, texts[eTextResBlock.AnInTexts].AddText("PRES", 3, 0));
            Assert.Equal((ushort)1, texts[eTextResBlock.DigInTexts].AddText("DIGIN", 1, 0));
        }

        /// <summary>
        /// A Mk5s resource memory with the basic texts LANG 1 and HELP 1 and the analog input text
        /// PRES 3, in English and (as test language) German.
        /// </summary>
        private static ClsMk5sResMem Mk5sResMem(ClsCores cores, string germanName)
        {
            foreach (var (lang, name, help, pressure) in new[] { ("EN", "English", "Help", "Pressure"), ("DE", germanName, "Hilfe", "Druck") })
            {
                TextCores.AddMk5sText(cores.Tc5, lang, "LANG", 1, name);
                TextCores.AddMk5sText(cores.Tc5, lang, "HELP", 1, help);
                TextCores.AddMk5sText(cores.Tc5, lang, "PRES", 3, pressure);
            }
            cores.Dc5.Mk5sTexts.Add(new ClsMk5sTextDef(false, "LANG", 1, 0, 0, 0, true, false, false, false, "LANG0001", 100, "English", "", "", "", 0, 0));
            cores.Dc5.Mk5sTexts.Add(new ClsMk5sTextDef(false, "HELP", 1, 0, 0, 0, true, false, false, false, "HELP0001", 100, "Help", "", "", "", 0, 0));
            cores.Dc5.Mk5sTexts.Add(new ClsMk5sTextDef(false, "PRES", 3, 0, 0, 0, false, false, false, false, "PRES0003", 100, "Pressure", "", "", "", 0, 0));
            var resMem = new ClsMk5sResMem(eResMemFormat.v1, eTextResFormat.TRF_01, cores);
            resMem.AddText(eTextResBlock.AppDefTexts, "LANG", 1, 0);
            resMem.AddText(eTextResBlock.AppDefTexts, "HELP", 1, 0);
            resMem.AddText(eTextResBlock.AnInTexts, "PRES", 3, 0);
            resMem.AddLanguage("EN", false);
            resMem.AddLanguage("DE", true);
            foreach (aClsResLang lang in resMem.UniqueLanguages.Values)
                Assert.True(lang.AssembleTexts(""));
            return resMem;
        }

        [Fact]
        public void Mk5sResourceMemory_TwoLanguages_TheTextIsReadBackFromTheImage()
        {
            using (var temp = new TempFolder())
            {
                ClsCores cores = TextCores.Open(temp);
                try
                {
                    ClsMk5sResMem resMem = Mk5sResMem(cores, "Deutsch");

                    MemoryStream image = resMem.RawData;

                    Assert.Equal(new[] { "Deutsch", "Hilfe", "Druck" }, ClsMk5sResMemFactory.GetTexts(image, 2));
                    Assert.Equal(new[] { "English", "Help", "Pressure" }, ClsMk5sResMemFactory.GetTexts(image, 1));

                    // and as the upload of a controller reads it back
                    var source = new aClsMk5Source { AppSettings = new ClsAppSettings(cores) };
                    var uploaded = new ClsMk5sResMem(source, resMem.GetMplOtiTexttypeMap(), "", image);
                    Assert.True(uploaded.UniqueLanguages["DE"].IsTestLanguage);
                    Assert.Equal("Druck", uploaded.GetTextFromResLang("PRES", "DE", 3, false, false));
                    Assert.Equal(image.ToArray(), uploaded.RawData.ToArray());
                }
                finally { cores.Tc5.Close(); }
            }
        }

        [Fact]
        public void Mk5sHeader_HoldsFormatsLengthBasicTextsLanguagesAndTestFlag()
        {
            using (var temp = new TempFolder())
            {
                ClsCores cores = TextCores.Open(temp);
                try
                {
                    MemoryStream image = Mk5sResMem(cores, "Deutsch").RawData;

                    Assert.Equal(eResMemFormat.v1, ClsMk5sResMemFactory.GetResMemFormat(image));
                    Assert.Equal(eTextResFormat.TRF_01, ClsMk5sResMemFactory.GetTextResFormat(image));
                    Assert.Equal((int)image.Length, ClsMk5sResMemFactory.GetResMemLength(image));
                    Assert.Equal(2, ClsMk5sResMemFactory.GetStartOfNonBasicTexts(image));
                    Assert.Equal(new List<int> { 1, 2 }, ClsMk5sResMemFactory.GetLangIDs(image));
                    Assert.False(ClsMk5sResMemFactory.IsTestLanguage(image, 1));
                    Assert.True(ClsMk5sResMemFactory.IsTestLanguage(image, 2));
                    Assert.Throws<Exception>(() => ClsMk5sResMemFactory.GetTexts(image, 3));
                }
                finally { cores.Tc5.Close(); }
            }
        }

        [Fact]
        public void Mk5sLanguageName_IsCutAt40CharactersInTheHeader()
        {
            using (var temp = new TempFolder())
            {
                ClsCores cores = TextCores.Open(temp);
                try
                {
                    string longName = new string('a', 40) + "bcd";

                    byte[] image = Mk5sResMem(cores, longName).RawData.ToArray();

                    // resource header 12, texts header 16, English header 116, then the German id
                    int nameField = 12 + 16 + 116 + 4;
                    Assert.Equal(new string('a', 40), Encoding.Unicode.GetString(image, nameField, 80));
                    Assert.Equal(1, BitConverter.ToInt32(image, nameField + 80 + 4));
                    Assert.Equal(longName, ClsMk5sResMemFactory.GetTexts(new MemoryStream(image), 2)[0]);
                }
                finally { cores.Tc5.Close(); }
            }
        }
    }
}
