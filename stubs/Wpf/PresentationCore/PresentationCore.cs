// Stands in for WPF's PresentationCore under Mono, which has no WPF: only the base classes of the
// WPF screens that the program's main form holds, so that the form loads; the screens themselves
// are not shown under Mono.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    public abstract class Visual : DependencyObject
    {
    }
}

namespace System.Windows
{
    public class UIElement : Media.Visual
    {
    }
}
