/*
 * Holds the digital output tests read from a function's single test SDO, and whether such an SDO
 * exists.
 */
using telvedor.PF.Handlers.Sdo.ManualProductionOutpuTest;
using telvedor.sql;
using System.Collections.Generic;
using System.Linq;

namespace telvedor.Helpers
{
    public class ManualRelaisTest : IRelaisTest
    {
        public bool IsAvailable { get; private set; } = false;

        public List<DigitalOutputTest> Tests { get; private set; } = new List<DigitalOutputTest>();

        public ManualRelaisTest()
        {
        }

        public ManualRelaisTest(ClsFuncGenSett function, ClsTexts<ClsText> texts)
        {
            if(function == null) return;

            // Because of SingleOrDefault, IsAvailable is true only when Nodes holds exactly one
            // entry. More than one entry throws, and Cast throws if any node is not a ClsSdo.
            var testSdo = function.Nodes.Cast<ClsSdo>().SingleOrDefault();

            IsAvailable = testSdo != null;

            if(!IsAvailable) return;

            Tests = new SDO2435Data().GetData(testSdo,texts).ToList();
        }

        public void StartRelaisTest(int id)
        {
            if(!IsAvailable) return;
        }

    }
}
