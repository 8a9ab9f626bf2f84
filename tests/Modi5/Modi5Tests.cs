using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mk5Common.UI.UserControls;
using Mk5LibCom.COP;
using Modi5;
using Modi5.Forms;
using Modi5.UserControls;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.Modi5
{
    /// <summary>The jobs of FrmModi5, on its screens, with a .cs5 the fixture makes.</summary>
    [Collection("Modi5")]
    public class Modi5Tests
    {
        private readonly Modi5Fixture modi5;

        public Modi5Tests(Modi5Fixture modi5) => this.modi5 = modi5;

        private UcControllerEditor Editor() => User.Show(User.Find<UcControllerEditor>(modi5.Form));

        private aClsController Controller => Editor().Controller;

        /// <summary>The program's settings (its Properties.Settings).</summary>
        private static System.Configuration.ApplicationSettingsBase Settings =>
            (System.Configuration.ApplicationSettingsBase)typeof(FrmModi5).Assembly.GetType("Modi5.Properties.Settings").GetProperty("Default").GetValue(null);

        private ClsBFDigIn DigitalInput(int io) => (ClsBFDigIn)Controller.Source.Hardware.Master.IOs.OfType<ClsIoDI>().ElementAt(io).Nodes[0];

        private void AddDigitalInput(int io) =>
            Controller.Source.Hardware.Master.IOs.OfType<ClsIoDI>().ElementAt(io).AddBaseFunction(new ClsBFDigIn(Controller.Source, Controller.ResMem, Controller.FreeCSIs));

        /// <summary>The master module's digital input tree, as the editor shows it.</summary>
        private TreeView DigitalInputs()
        {
            UcControllerEditor editor = Editor();
            Assert.True(editor.TryToSelect(Controller.Source.Hardware.Master.IOs.OfType<ClsIoDI>().First()));
            return User.Find<TreeView>(User.Find<UcModule>(editor), "treeDI");
        }

        private void Menu(string text) =>
            modi5.Form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>().Prepend(m)).First(i => i.Text == text).PerformClick();

        /// <summary>
        /// Clicks the item of the passport's compare menu, answers the dialogs it opens (the
        /// connection and message boxes with OK, the upload when it is done), and gives the text of
        /// the report it shows, else the messages.
        /// </summary>
        private string Compare(string item)
        {
            string messages = "";
            bool done = false;
            User.Every<Form>(frm =>
            {
                if (done) return true;
                if (frm.GetType().Name == "MessageBoxForm")
                    messages += User.MessageText(frm);
                if (frm.GetType().Name == "MessageBoxForm" || frm is FrmConnection) User.Click(frm, "OK");
                else if (frm is Mk5LibCom.FrmUpload && frm.Controls.Find("btnAbortClose", true).Single().Text == "Close") User.Click(frm, "Close");
                return false;
            });
            ((ToolStripMenuItem)typeof(UcPassport).GetField(item, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(User.Find<UcPassport>(modi5.Form))).PerformClick();
            done = true;
            FrmReport report = Application.OpenForms.OfType<FrmReport>().SingleOrDefault();
            if (report == null) return messages;
            using (report) return User.Find<TextBox>(report).Text;
        }

        [Fact]
        public void Cs5_IsOpened_WithItsPassportAndModules()
        {
            Assert.True(modi5.Form.OpenCs5(modi5.NewCs5("open.cs5")));

            Assert.Equal("AIP123456", User.Find<TextBox>(User.Find<UcPassport>(modi5.Form), "txtSerial").Text);
            TreeView tree = User.Find<TreeView>(Editor(), "tvController");
            Assert.Equal(new[] { "Master module: Mk5_Standard", "General Settings", "Special Alarms" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void FileThatIsNoCs5_IsNotOpened()
        {
            string path = modi5.Temp.File("text.cs5");
            File.WriteAllText(path, "no controller");

            User.Answer("OK");
            Assert.False(modi5.Form.OpenCs5(path));
        }

        [Fact]
        public void BaseFunction_IsAddedToAFreeInput_AndRemoved()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("add.cs5"));
            TreeNode io = DigitalInputs().Nodes[2];

            User.RightClick(io);
            io.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => IOContextMenuItems.Add.Equals(i.Tag)).PerformClick();
            Assert.IsType<ClsBFDigIn>(Assert.Single(io.Nodes.Cast<TreeNode>()));

            User.RightClick(io.Nodes[0]);
            User.Answer("Yes");
            io.Nodes[0].ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text.Contains("Remove")).PerformClick();
            Assert.Empty(io.Nodes);

            // A locked input, and an output whose text type the controller lacks, offer no Add.
            User.RightClick(io);
            io.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Lock").PerformClick();
            User.RightClick(io);
            Assert.False(io.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => IOContextMenuItems.Add.Equals(i.Tag)).Enabled);
            aClsIo output = Controller.Source.Hardware.Master.IOs.OfType<aClsIoDO>().First();
            Assert.True(Editor().TryToSelect(output));
            User.RightClick(output);
            Assert.False(output.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => IOContextMenuItems.Add.Equals(i.Tag)).Enabled);
        }

        [Fact]
        public void Protection_IsMovedToTheOtherDigitalInput()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("move.cs5"));
            TreeView inputs = DigitalInputs();
            var from = (aClsBaseFunction)inputs.Nodes[0].Nodes[0];
            var to = (aClsBaseFunction)inputs.Nodes[1].Nodes[0];
            var protection = (ClsFuncProtection)from.Nodes[0];

            User.RightClick(protection);
            User.WhenShown<FrmMovePSS>(frm =>
            {
                User.Find<ListBox>(frm, "lbTargets").SelectedItem = to;
                User.Click(frm, "OK");
            });
            protection.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text.StartsWith("Move")).PerformClick();

            Assert.Empty(from.Nodes);
            Assert.Same(protection, to.Nodes[0]);
            Assert.Same(to, protection.BF);
        }

        [Fact]
        public void Parameter_IsFound_AndItsDatasetShown()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("search.cs5")); // the Passport tab is in front

            Menu("Find...");
            FrmFamSearch search = Application.OpenForms.OfType<FrmFamSearch>().Single();
            User.Find<TextBox>(search, "textBox1").Text = "Trigger";
            User.Click(search, "Find");
            var found = User.Find<ListBox>(search, "lbFound");
            found.SelectedIndex = 0;
            search.Close();

            UcSdoObj shown = User.Find<UcSdoObj>(User.Find<UcControllerEditor>(modi5.Form));
            Assert.True(shown.Visible);
            ClsSdo protection = (ClsSdo)DigitalInput(0).Nodes[0].Nodes[0];
            Assert.Same(protection, Assert.Single(found.Items.Cast<object>()));
            Assert.Same(protection, shown.Sdo);
        }

        [Fact]
        public void FreeCsiText_IsEditedFromTheTextCore()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("csi.cs5"));
            UcCSIGrid grid = User.Show(User.Find<UcCSIGrid>(modi5.Form));

            grid.Cell(1, 1).SetFocus();
            User.WhenShown<FrmCSI>(frm =>
            {
                User.Find<ComboBox>(frm, "cboDescription").SelectedItem = "Door alarm";
                User.Click(frm, "OK");
            });
            User.Raise(grid, "OnDoubleClick", EventArgs.Empty);

            Assert.Equal("Door alarm", Controller.FreeCSIs.Single().Description);
            Assert.Equal("Door alarm", grid.Cell(1, 1).Text);
        }

        [Fact]
        public void RawObjectDictionaryEntry_IsAddedAndItsBytesEdited()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("od.cs5"));
            UcFoefel foefel = User.Show(User.Find<UcFoefel>(modi5.Form));

            User.WhenShown<FrmInputbox>(frm =>
            {
                User.Find<TextBox>(frm).Text = "2A00";
                User.Click(frm, "OK");
            });
            User.Find<ListBox>(foefel, "lbIndexes").ContextMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => i.Name == "mnuAddIndex").PerformClick();
            var grid = User.Find<FlexCell.Grid>(foefel, "grid1");
            grid.Cell(1, 1).SetFocus();
            User.WhenShown<FrmFoefel>(frm =>
            {
                User.Find<TextBox>(frm, "txtHex").Text = "12345678";
                User.Click(frm, "OK");
            });
            User.Raise(grid, "OnDoubleClick", EventArgs.Empty);

            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, Controller.OdFile["2A00"].DataBytes);
            Assert.Equal("120", grid.Cell(1, 4).Text);
        }

        [Fact]
        public void Language_IsAddedToTheTextResources_ViewedAndRemoved()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("language.cs5"));
            aClsResMem resMem = Controller.ResMem;

            User.WhenShown<FrmResLangAdd>(frm =>
            {
                var languages = User.Find<global::DevExpress.XtraEditors.CheckedListBoxControl>(frm, "clbLanguage");
                languages.SetItemChecked(Enumerable.Range(0, ((ListBox)languages).Items.Count).Single(i => ((ClsLanguage)languages.GetItemValue(i)).Code == "DE"), true);
                User.Click(frm, "Add languague(s)");
            });
            Menu("Add language...");
            string[] viewed = null;
            User.WhenShown<FrmResMemViewAll>(frm =>
            {
                var grid = User.Find<FlexCell.Grid>(frm, "grid1");
                viewed = Enumerable.Range(1, grid.Cols - 1).Select(c => grid.Cell(0, c).Text + ": " + grid.Cell(resMem.GetTextOTI(eTextResBlock.DigInTexts, "DIGIN", 1), c).Text).ToArray();
                frm.Close();
            });
            Menu("View all...");
            Assert.Equal("Tuer", resMem.GetTextFromResLang("DIGIN", "DE", 1, false, false));

            User.WhenShown<FrmResLangRemove>(frm =>
            {
                var languages = User.Find<CheckedListBox>(frm, "chlbLanguages");
                languages.SetItemChecked(languages.Items.Cast<object>().ToList().FindIndex(l => l.ToString().Contains("German")), true);
                User.Answer("Yes");
                User.Click(frm, "Delete");
            });
            Menu("Remove language...");

            Assert.Contains("German: Tuer", viewed);
            Assert.Contains("English: Door", viewed);
            Assert.Equal(new[] { "EN", "XX" }, resMem.UniqueLanguages.Keys.OrderBy(k => k));
        }

        [Fact]
        public void ViewAll_MarksTheTextsThatTheFirstLanguageLacks()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("viewall.cs5"));
            aClsResMem resMem = Controller.ResMem;
            aClsResLang last = resMem.UniqueLanguages.Values.Last();
            while (last.Texts.Count <= resMem.UniqueLanguages.Values.First().Texts.Count) last.Texts.Add("Extra");
            string lastRowOfFirst = null;
            User.WhenShown<FrmResMemViewAll>(frm =>
            {
                var grid = User.Find<FlexCell.Grid>(frm, "grid1");
                lastRowOfFirst = grid.Cell(grid.Rows - 1, 1).Text;
                frm.Close();
            });
            Menu("View all...");

            Assert.Equal("### MISSING ###", lastRowOfFirst);
        }

        [Fact]
        public void Text_IsImportedFromTheTextCore()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("import.cs5"));

            // The texts of a type load in the background once the block and type are chosen.
            User.Every<FrmTextFromTc5>(frm =>
            {
                var select = User.Find<UcSelectTextBlockAndType>(frm);
                var grid = User.Find<FlexCell.Grid>(frm, "grid1");
                if (!grid.AutoRedraw) return false;
                if (select.CurrentTextResourceBlock != eTextResBlock.DigInTexts) select.CurrentTextResourceBlock = eTextResBlock.DigInTexts;
                else if (grid.Rows == 1) User.All<RadioButton>(select).Single(rb => rb.Text == "DIGIN").PerformClick();
                else
                {
                    grid.Cell(Enumerable.Range(1, grid.Rows - 1).Single(r => grid.Cell(r, 2).Text == "3"), 1).Text = "1";
                    User.Click(frm, "Import 1 Text");
                    return true;
                }
                return false;
            });
            Menu("Import texts from Text_Core...");

            Assert.NotEqual(ushort.MaxValue, Controller.ResMem.GetTextOTI(eTextResBlock.DigInTexts, "DIGIN", 3));
            Assert.Equal("Gate", Controller.ResMem.GetTextFromResLang("DIGIN", "EN", 3, false, false));
        }

        [Fact]
        public void TextTags_AreExportedToExcel_ImportedBack_AndApplied()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("tags.cs5"));
            UcTextResourcesTags tags = User.Show(User.Find<UcTextResourcesTags>(modi5.Form));
            int row = Enumerable.Range(1, tags.Rows - 1).Single(r => tags.Cell(r, 1).Text == "DIGIN" && tags.Cell(r, 2).Text == "1");
            string excel = modi5.Temp.File("tags.xlsx");

            tags.Cell(row, 3).Text = "X1";
            User.WhenShown<Form>(dialog =>
            {
                User.All<ComboBox>(dialog).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = excel;
                User.Click(dialog, "Save");
            }, dialog => dialog.GetType().Name == "DialogForm");
            Menu("Export tags to Excel...");
            Menu("Clear tags");
            Assert.Equal("", tags.Cell(row, 3).Text);
            tags.ImportTags(excel);
            Assert.Equal("X1", tags.Cell(row, 3).Text);
            Menu("Apply tags");

            Assert.Equal("X1 Door", tags.Cell(row, 4).Text);
            Assert.Equal("X1 Door", Controller.ResMem.GetTextFromResLang("DIGIN", "EN", 1, false, false));
        }

        [Fact]
        public void Cs5_IsSaved_AndReadBackChanged()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("save.cs5"));
            DigitalInput(0).Dataset["Delay"].Value = 250;
            string path = modi5.Temp.File("saved.cs5");

            Assert.True(modi5.Form.SaveCs5(path));
            Assert.True(modi5.Form.OpenCs5(path));

            Assert.Equal(250L, DigitalInput(0).Dataset["Delay"].Int64Value);
            Assert.Equal("[Save]", downloadBlocks.FromFile(path, out _).passport.Log.Last().Comment);
        }

        [Fact]
        public void Controller_GetsTheDownload_AndIsReadBack()
        {
            using (var flash = new ControllerFlash(modi5.MemoryMap))
            {
                modi5.Form.OpenCs5(modi5.NewCs5("download.cs5"));
                DigitalInput(0).Dataset["Delay"].Value = 300;
                Controller.ResMem.AddTextModi5(eTextResBlock.DigInTexts, "DIGIN", 3);

                // A wrong address is refused, and the dialog stays for a right one.
                User.WhenShown<FrmConnection>(frm =>
                {
                    User.Find<TextBox>(frm, "txtControllerIp").Text = "controller";
                    User.Find<ComboBox>(frm, "cboNetworkCard").Text = ControllerFlash.CardIp;
                    User.Answer("OK");
                    User.Click(frm, "OK");
                    User.Find<TextBox>(frm, "txtControllerIp").Text = ControllerFlash.Ip;
                    User.Click(frm, "OK");
                });
                Assert.True(modi5.Form.DownloadToController());

                User.WhenShown<FrmConnection>(frm => User.Click(frm, "OK"));
                User.WhenShown<Mk5LibCom.FrmUpload>(frm => User.Click(frm, "Close"), frm => frm.Controls.Find("btnAbortClose", true).Single().Text == "Close");
                Assert.True(modi5.Form.ReadFromController());
            }

            Assert.Equal(ControllerFlash.Ip, Settings["ContIp"]);
            Assert.Equal(300L, DigitalInput(0).Dataset["Delay"].Int64Value);
            Assert.Equal("Gate", Controller.ResMem.GetTextFromResLang("DIGIN", "EN", 3, false, false));
            var history = User.Find<FlexCell.Grid>(User.Find<UcPassport>(modi5.Form), "HistGrid");
            Assert.StartsWith("Modi5", history.Cell(1, 1).Text);
            Assert.StartsWith("Download", history.Cell(1, 2).Text);
        }

        [Fact]
        public void Configuration_IsComparedToTheController_InAFreshSession()
        {
            using (var flash = new ControllerFlash(modi5.MemoryMap))
            {
                modi5.Form.OpenCs5(modi5.NewCs5("controller.cs5"));
                User.WhenShown<FrmConnection>(frm =>
                {
                    User.Find<TextBox>(frm, "txtControllerIp").Text = ControllerFlash.Ip;
                    User.Find<ComboBox>(frm, "cboNetworkCard").Text = ControllerFlash.CardIp;
                    User.Click(frm, "OK");
                });
                Assert.True(modi5.Form.DownloadToController());
                Mk5FtpSender.NetworkCardIPAddress = null; // a new session: the sender knows no card yet
                AddDigitalInput(2);

                Assert.Contains("Added basefunction 'Master module: Mk5_Standard > Digital Input 3", Compare("mnuCompareToCont"));
            }
        }

        [Fact]
        public void Configuration_IsComparedToTheOriginalDownload_OfAFileThatHasOne()
        {
            modi5.Form.OpenCs5(modi5.NewCs5("plain.cs5"));
            Assert.Contains("no original settings found", Compare("mnuCompareToOrigDl"));

            modi5.Form.OpenCs5(modi5.NewCs5("original.cs5", original: true));
            AddDigitalInput(2);
            Assert.Contains("Added basefunction 'Master module: Mk5_Standard > Digital Input 3", Compare("mnuCompareToOrigDl"));
        }

        [Fact]
        public void Download_IsRefused_WhenTheCopMustBeUpdated_AndTheCheckLevelIsError()
        {
            object level = Settings["COPCheckLevel"];
            using (var flash = new ControllerFlash(modi5.MemoryMap))
            {
                File.WriteAllText(Path.Combine(flash.Folder, "version.dat"), "OS: test\nPSI_COP: 21113.1.5.9\n");
                modi5.Form.OpenCs5(modi5.NewCs5("cop.cs5"));
                Settings["COPCheckLevel"] = COPCheckLevel.Error;
                try
                {
                    User.WhenShown<FrmConnection>(frm =>
                    {
                        User.Find<TextBox>(frm, "txtControllerIp").Text = ControllerFlash.Ip;
                        User.Find<ComboBox>(frm, "cboNetworkCard").Text = ControllerFlash.CardIp;
                        User.Answer("OK");
                        User.Click(frm, "OK");
                    });

                    Assert.False(modi5.Form.DownloadToController());
                    Assert.False(File.Exists(Path.Combine(flash.Folder, "SECT0001.dat")));
                }
                finally { Settings["COPCheckLevel"] = level; }
            }
        }
    }
}
