// Stands in for WPF's PresentationFramework under Mono, which has no WPF: only the base classes of
// the WPF screens that the program's main form holds, so that the form loads; the screens
// themselves are not shown under Mono.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
    }

    public class UserControl : ContentControl
    {
    }
}
