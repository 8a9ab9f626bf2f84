using telvedor.PF.Handlers.Sdo.ManualProductionOutpuTest;
using System.Collections.Generic;

namespace telvedor.Helpers
{
    /// <summary>
    /// None is 0, so an unset RelaisTestType means the machine has no relay test.
    /// </summary>
    public enum RelaisTestType { 
        None, //Machine does not support 'RelaisTest'(DO) 
        Automatic, //Machine supports and uses 'AutomaticRelaisTest' (DO)
        Manual //Machine supports and uses 'ManualProductionOutputTest'
    }

    public interface IRelaisTest
    {

        List<DigitalOutputTest> Tests { get; }

        bool IsAvailable { get; }
    }
}
