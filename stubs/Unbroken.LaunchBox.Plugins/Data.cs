// Stand-in for LaunchBox's data interfaces (Unbroken.LaunchBox.Plugins.Data) and plain classes
// that the host fills. The class names Platform, PlatformCategory and Playlist are the ones that
// SystemEvents switches on.
using System.Collections.Generic;

namespace Unbroken.LaunchBox.Plugins.Data
{
    public interface IGame
    {
        string Title { get; }
        string Platform { get; }
        string ApplicationPath { get; }
    }

    public interface IPlatform
    {
        string Name { get; }
        IGame[] GetAllGames(bool includeHidden, bool includeBroken);
    }

    public interface IPlatformCategory
    {
        string Name { get; }
    }

    public interface IPlaylist
    {
        string Name { get; }
    }
}

namespace Unbroken.LaunchBox.Plugins.Host
{
    using Unbroken.LaunchBox.Plugins.Data;

    public class Game : IGame
    {
        public string Title { get; set; }
        public string Platform { get; set; }
        public string ApplicationPath { get; set; }
        public override string ToString() => Title;
    }

    /// <summary>
    /// A platform and its games. Categories and playlists are selected in the same place, so they
    /// share it.
    /// </summary>
    public class Platform : IPlatform
    {
        public string Name { get; set; }
        public List<IGame> Games { get; } = new List<IGame>();
        public IGame[] GetAllGames(bool includeHidden, bool includeBroken) => Games.ToArray();
        public override string ToString() => Name;
    }

    public class PlatformCategory : Platform, IPlatformCategory
    {
    }

    public class Playlist : Platform, IPlaylist
    {
    }
}
