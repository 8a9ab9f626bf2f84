using System.Collections.Generic;
using System.Linq;
using telvedor.Ixnera;
using telvedor.sql;
using Telvedor.Tests.Storage;

namespace Telvedor.Tests.PF
{
    /// <summary>
    /// A Text_Core with one character set and the languages English (id 1) and German (id 2), and
    /// an empty Data_Core beside it.
    /// </summary>
    internal static class TextCores
    {
        public static ClsCores Open(TempFolder temp)
        {
            ClsTc5 tc5 = ClsTc5.FromSql(temp.CreateTc5("Text_Core.tc5"));
            var unicodes = new List<ushort> { 0, 0, 0, 0 };
            unicodes.AddRange(" ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzü".Select(c => (ushort)c));
            tc5.CharSets.Add(new ClsCharset { Name = "Latin", ID = 0, Unicodes = unicodes });
            tc5.Languages.Add(new ClsLanguage { Name = "English", ID = 1, Code = "EN", BasicMapCharSet = 0 });
            tc5.Languages.Add(new ClsLanguage { Name = "German", ID = 2, Code = "DE", BasicMapCharSet = 0 });
            return new ClsCores(new ClsDc5(new UcListings(), "tester", false), tc5);
        }

        public static void AddMk5Text(ClsTc5 tc5, string lang, string type, int seq, string text) =>
            tc5.Mk5Texts.Add(new ClsMk5Text { LangCode = lang, Type = type, Seq = seq, FontSize = 1, PixelSize = 100, Lines = 1, Text = text });

        public static void AddMk5sText(ClsTc5 tc5, string lang, string type, int seq, string text) =>
            tc5.Mk5sTexts.Add(new ClsMk5sText { LangCode = lang, Type = type, Seq = seq, FontSize = 0, PixelSize = 100, Text = text });
    }
}
