using System;
using telvedor;

namespace Mk5Common.UI.UserControls
{
    /// <summary>
    /// The function to show, raised by UcModuleBase.ShowFunction.
    /// </summary>
    public class FunctionEventArgs : EventArgs
    {
        public aClsFunction Function { get; }

        public FunctionEventArgs(aClsFunction function)
        {
            Function = function;
        }
    }
}
