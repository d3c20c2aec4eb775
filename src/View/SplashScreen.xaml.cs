namespace MultiMonitor2022.View
{
    /// <summary>
    /// Shows a monitor's number over it, for Identify Displays.
    /// </summary>
    public partial class SplashScreen
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
