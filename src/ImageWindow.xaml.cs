/*
 * Constructs the window that Test.OpenWindow sizes to a monitor and fills.
 */
using System.Windows;
using MultiMonitor2022.Common;

namespace MultiMonitor2022
{
    public partial class ImageWindow
    {
        public ImageWindow()
        {
            InitializeComponent();
        }
    }
}
