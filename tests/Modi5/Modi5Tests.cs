using System.Linq;
using System.Windows.Forms;
using Modi5;
using Xunit;

namespace Telvedor.Tests.Modi5
{
    [Collection("Modi5")]
    public class Modi5Tests
    {
        private readonly Modi5Fixture modi5;

        public Modi5Tests(Modi5Fixture modi5) => this.modi5 = modi5;

        private T Find<T>(Control parent) where T : Control => parent.Controls.OfType<T>().Concat(parent.Controls.Cast<Control>().Select(Find<T>)).FirstOrDefault(c => c != null);

        [Fact]
        public void Cs5_IsOpened_WithItsPassportAndModules()
        {
            Assert.True(modi5.Form.OpenCs5(modi5.NewCs5("open.cs5")));

            UcPassport passport = Find<UcPassport>(modi5.Form);
            Assert.Equal("AIP123456", passport.Controls.Find("txtSerial", true).Single().Text);
            TreeView tree = (TreeView)Find<UcControllerEditor>(modi5.Form).Controls.Find("tvController", true).Single();
            Assert.Equal("Master module: Mk5_Standard", tree.Nodes[0].Text);
        }
    }
}
