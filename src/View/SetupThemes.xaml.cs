namespace MultiMonitor2022.View
{
    /// <summary>
    /// The themes window that the setup window's Themes button opens.
    /// </summary>
    public partial class SetupThemes
    {
        public SetupThemes()
        {
            InitializeComponent();
        }
    }
}
