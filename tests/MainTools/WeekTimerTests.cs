using System;
using Main.UserControls;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>The week timer editor: eight switch points a day, each one field of action, hour and minute.</summary>
    public class WeekTimerTests
    {
        private static ClsSdoWeekTimer NewWeekTimer()
        {
            var dc5 = new ClsDc5(new UcListings(), "tester", true);
            var app = new ClsApp(dc5, "tester", "1900071234", "", eControllerType.Mk5);
            app.WeekTimers.SupportedActions = 0xFF;
            var source = new aClsMk5Source(app, new ClsAppSettings(new ClsCores(dc5, null)), "Controller", eControllerType.Mk5, eFamilyType.Unknown, eTextType.Mk5);
            var sdo = new ClsSdoWeekTimer(new ClsSdoDef(dc5, "Week timer", "260D", eSdoType.Normal, "tester"), 0, source, null);
            sdo.Init();
            return sdo;
        }

        [Fact]
        public void EditedSwitchPoint_IsEncodedInItsDaysField()
        {
            ClsSdoWeekTimer sdo = NewWeekTimer();
            using (var editor = new UcWeekTimer(sdo, new ClsUnitSettings()))
            {
                // row 10: Tuesday's second switch point, field 9
                Assert.Equal("Tuesday", editor.Cell(9, 1).Text);
                editor.Cell(10, 4).Text = "5";
                editor.Cell(10, 2).Text = "13";
                editor.Cell(10, 3).Text = "5";

                Assert.Equal(0x05000000u + 13 * 60 + 5, (uint)sdo[9].Value);
                Assert.Equal("13", editor.Cell(10, 2).Text);
                Assert.Equal(0u, (uint)sdo[8].Value);
                Assert.Equal("", editor.Cell(9, 2).Text); // an empty switch point shows no time
            }
        }

        [Theory]
        [InlineData(2, "24")]
        [InlineData(3, "60")]
        [InlineData(2, "x")]
        public void TimeOutOfRange_IsRefusedAndTheFieldShownAgain(int column, string text)
        {
            ClsSdoWeekTimer sdo = NewWeekTimer();
            using (var editor = new UcWeekTimer(sdo, new ClsUnitSettings()))
            {
                editor.Cell(1, 4).Text = "2";
                editor.Cell(1, 2).Text = "6";
                uint before = (uint)sdo[0].Value;

                editor.Cell(1, column).Text = text;

                Assert.Equal(before, (uint)sdo[0].Value);
                Assert.Equal(column == 2 ? "6" : "0", editor.Cell(1, column).Text);
            }
        }
    }
}
