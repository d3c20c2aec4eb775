// Stand-in for LaunchBox's plugin interfaces (Unbroken.LaunchBox.Plugins), with only the members
// that MultiMonitor2022 and the example host use. LaunchBox itself is not rebuilt.
using System.Drawing;

namespace Unbroken.LaunchBox.Plugins
{
    public interface ISystemEventsPlugin
    {
        void OnEventRaised(string eventType);
    }

    public interface ISystemMenuItemPlugin
    {
        string Caption { get; }
        Image IconImage { get; }
        bool ShowInLaunchBox { get; }
        bool ShowInBigBox { get; }
        bool AllowInBigBoxWhenLocked { get; }
        void OnSelected();
    }

    public interface IBigBoxThemeElementPlugin
    {
        void OnSelectionChanged(FilterType filterType, string filterValue, Data.IPlatform platform, Data.IPlatformCategory category, Data.IPlaylist playlist, Data.IGame game);
        bool OnUp(bool held);
        bool OnDown(bool held);
        bool OnLeft(bool held);
        bool OnRight(bool held);
        bool OnPageUp();
        bool OnPageDown();
        bool OnEnter();
        bool OnEscape();
    }

    public enum FilterType
    {
        None,
        Platform,
        PlatformCategory,
        Playlist
    }

    /// <summary>
    /// The host sets both managers before it raises any event.
    /// </summary>
    public static class PluginHelper
    {
        public static DataManager DataManager { get; set; }
        public static StateManager StateManager { get; set; }
    }
}
