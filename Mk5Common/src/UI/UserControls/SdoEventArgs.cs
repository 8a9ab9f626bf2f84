using System;
using telvedor;

namespace Mk5Common.UI.UserControls
{
    /// <summary>
    /// The dataset to show, raised by UcModuleBase.ShowSdo.
    /// </summary>
    public class SdoEventArgs : EventArgs
    {
        public ClsSdo Sdo { get; }

        public SdoEventArgs(ClsSdo sdo)
        {
            Sdo = sdo;
        }
    }
}
