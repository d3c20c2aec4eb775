using System.Collections.Generic;
using System.Xml.Serialization;

namespace MultiMonitor2022.Model.Settings
{
    //====================================================================================================================================
    /// <summary>
    /// The plugin's Settings.xml, as SetupImages.ReadXML writes it and Save_Button_Click edits it.
    /// </summary>
    public class MultiMonitor
    {
        public Settings Settings { get; set; }
        /// <summary>
        /// Null when the file has no Platforms element.
        /// </summary>
        public Platforms Platforms { get; set; }
    }

    //=========================================================================================
    public class Settings
    {
        [XmlElement("game")] public string Game { get; set; }
        [XmlElement("game2")] public string Game2 { get; set; }
        [XmlElement("platform")] public string Platform { get; set; }
        [XmlElement("category")] public string Category { get; set; }
        [XmlElement("playlist")] public string Playlist { get; set; }
        public int BBmonitor3 { get; set; }
        public int LBmonitor2 { get; set; }
        public int LBmonitor3 { get; set; }
        // The booleans stay text: the callers bool.Parse them, and a missing element reads as null.
        public string UseBB3 { get; set; }
        public string UseLB2 { get; set; }
        public string UseLB3 { get; set; }
        [XmlElement("dontHide")] public string DontHide { get; set; }
        [XmlElement("stretch")] public string Stretch { get; set; }
        // 0 when the element is missing.
        public double Box3Dzoom { get; set; }
        public string CustomFolder { get; set; }
    }

    //=========================================================================================
    public class Platforms
    {
        // Empty, not null, when every override has been removed and only <Platforms /> is left.
        [XmlElement("Platform")] public List<Platform> Platform { get; set; } = new List<Platform>();
    }
}
