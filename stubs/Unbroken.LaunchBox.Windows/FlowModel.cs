// Stand-in for LaunchBox's 3D box renderer. The renderer is not rebuilt: this element takes its
// place in the layout and draws nothing.
using System.Windows;

namespace Unbroken.LaunchBox.Windows.Controls.CoverFlow
{
    public class FlowModel : FrameworkElement
    {
    }
}
