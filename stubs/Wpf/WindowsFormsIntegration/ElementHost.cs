// Stands in for WPF's WindowsFormsIntegration under Mono, which has no WPF: the host of a WPF
// screen on a Windows Forms form, here an empty control that keeps its child without showing it.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        public UIElement Child { get; set; }
    }
}
