using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Modi5.Forms;
using telvedor;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using Telvedor.Tests.Storage;
using Xunit;

namespace Telvedor.Tests.DevExpress
{
    /// <summary>
    /// Forms are made on the test's thread; Mono's WinForms hangs when other tests make theirs on
    /// other threads at the same time.
    /// </summary>
    [CollectionDefinition("DevExpress forms", DisableParallelization = true)]
    public class DevExpressFormsCollection { }

    /// <summary>
    /// The forms whose checked language list (the DevExpress stand-in) decides what their own code
    /// does next.
    /// </summary>
    [Collection("DevExpress forms")]
    public class CheckedListTests
    {
        private static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        private static void Call(object form, string method) =>
            form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

        private static ClsTc5 TextCore(TempFolder temp)
        {
            var tc5 = ClsTc5.FromSql(temp.CreateTc5("Text_Core.tc5"));
            tc5.Languages.Add(new ClsLanguage { Name = "English", ID = 1, Code = "EN", BasicMapCharSet = 0 });
            tc5.Languages.Add(new ClsLanguage { Name = "Nederlands", ID = 3, Code = "NL", BasicMapCharSet = 0 });
            tc5.Languages.Add(new ClsLanguage { Name = "Francais", ID = 4, Code = "FR", BasicMapCharSet = 0 });
            return tc5;
        }

        [Fact]
        public void FrmResLangAdd_TheCheckedLanguage_BecomesTheColumnToFill()
        {
            using (var temp = new TempFolder())
            {
                var tc5 = TextCore(temp);
                try
                {
                    tc5.Mk5sTexts.Add(new ClsMk5sText { LangCode = "EN", Type = "LANG", Seq = 1, FontSize = 0, Text = "English" });
                    var resMem = new ClsMk5sResMem(telvedor.Xs5.eResMemFormat.v1, eTextResFormat.TRF_00, new ClsCores(null, tc5));
                    resMem.AddText(eTextResBlock.AppDefTexts, "LANG", 1, 0);
                    resMem.UniqueLanguages.Add("EN", new ClsMk5sResLang("EN", false, resMem));
                    var ctor = typeof(FrmResLangAdd).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                        new[] { typeof(aClsMk5Source), typeof(ClsTc5), typeof(aClsResMem), typeof(bool) }, null);

                    using (var form = (FrmResLangAdd)ctor.Invoke(new object[] { null, tc5, resMem, true }))
                    {
                        // EN is in the resource memory already, so NL and FR are the candidates.
                        var languages = Field<CheckedListBoxControl>(form, "clbLanguage");
                        languages.SetItemChecked(1, true);

                        // The check handler reads the checks as they are after the click.
                        var grid = Field<FlexCell.Grid>(form, "grid1");
                        Assert.Equal(2, grid.Cols);
                        Assert.Equal(tc5.Languages["FR"].ToString(), grid.Cell(0, 1).Text);
                        Assert.True(Field<Button>(form, "btnAddLanguagues").Enabled);
                    }
                }
                finally { tc5.Close(); }
            }
        }

        [Fact]
        public void FrmReplaceText_LooksOnlyInTheCheckedLanguages()
        {
            using (var temp = new TempFolder())
            {
                var tc5 = TextCore(temp);
                try
                {
                    tc5.Mk5Texts.Add(new ClsMk5Text { LangCode = "EN", Type = "ALARM", Seq = 7, FontSize = 1, PixelSize = 120, Lines = 1, Text = "Motor hot" });
                    tc5.Mk5Texts.Add(new ClsMk5Text { LangCode = "NL", Type = "ALARM", Seq = 7, FontSize = 1, PixelSize = 120, Lines = 1, Text = "Motor heet" });

                    using (var form = new FrmReplaceText(tc5, null, FrmReplaceText.eTextSource.Tc5_Mk5))
                    {
                        Call(form, "hllSelectNone_Click");
                        Field<CheckedListBoxControl>(form, "cbLangs").SetItemChecked(1, true);
                        Field<TextEdit>(form, "txtFind").Text = "hot";
                        Field<TextEdit>(form, "txtReplaceWith").Text = "warm";

                        // A match in a checked language would ask for confirmation; EN is not
                        // checked, so the run ends without asking.
                        Call(form, "btnReplace_Click");
                        var replace = Field<Task<string>>(form, "ReplaceTask");
                        // Waited for on this thread: the form must be disposed on the thread that made it.
                        Assert.True(replace.Wait(10000));
                        for (int i = 0; i < 100 && form.DialogResult == DialogResult.None; i++) System.Threading.Thread.Sleep(50);

                        Assert.Equal(DialogResult.OK, form.DialogResult);
                        Assert.Equal("hot was not found", form.Result);
                        Assert.Equal("Motor hot", tc5.Texts(eTextType.Mk5)["EN", "ALARM", 7, 1].Text);
                    }
                }
                finally { tc5.Close(); }
            }
        }
    }
}
