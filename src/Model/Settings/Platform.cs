namespace MultiMonitor2022.Model.Settings
{
    //====================================================================================================================================
    /// <summary>
    /// A platform's own image types: one entry under Platforms in Settings.xml, and one row of the
    /// custom images grid.
    /// </summary>
    public class Platform
    {
        public string Name { get; set; }
        public string Image1 { get; set; }
        public string Image2 { get; set; }
    }
}
