// Stand-in for LaunchBox's data and state managers: plain lists and a selection that the host fills.
using System.Collections.Generic;
using System.Linq;
using Unbroken.LaunchBox.Plugins.Data;

namespace Unbroken.LaunchBox.Plugins
{
    public class DataManager
    {
        public List<IPlatform> Platforms { get; } = new List<IPlatform>();
        public List<IPlatformCategory> Categories { get; } = new List<IPlatformCategory>();
        public List<IPlaylist> Playlists { get; } = new List<IPlaylist>();

        public IPlatform[] GetAllPlatforms() => Platforms.ToArray();
        public IPlatform GetPlatformByName(string name) => Platforms.FirstOrDefault(p => p.Name == name);
        public IPlatformCategory GetPlatformCategoryByName(string name) => Categories.FirstOrDefault(c => c.Name == name);
        public IPlaylist[] GetAllPlaylists() => Playlists.ToArray();
    }

    public class StateManager
    {
        public bool IsBigBox { get; set; }
        public IGame SelectedGame { get; set; }
        /// <summary>
        /// The selected platform, category or playlist.
        /// </summary>
        public IPlatform SelectedPlatform { get; set; }

        /// <summary>
        /// Null when no game is selected.
        /// </summary>
        public IGame[] GetAllSelectedGames() => SelectedGame == null ? null : new[] { SelectedGame };
        public IPlatform GetSelectedPlatform() => SelectedPlatform;
    }
}
