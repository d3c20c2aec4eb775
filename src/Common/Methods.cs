using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Unbroken.LaunchBox.Plugins.Data;

namespace MultiMonitor2022.Common
{
    //====================================================================================================================================
    /// <summary>
    /// Shared by the startup and selection events and the setup window: the log, the monitor
    /// check, the image lookups and the artwork windows. The static fields hold no WPF or WinForms
    /// type, so the lookups and the log load without either.
    /// </summary>
    public static class Methods
    {
        /// <summary>
        /// The folder that holds the plugin assembly, and so Settings.xml and the log.
        /// </summary>
        public static readonly string pluginFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        private static string logFile;

        /// <summary>
        /// Each image type that SetupImages.GenerateLists offers, and the folder under Images that
        /// LaunchBox keeps it in. The names differ across the four lists, so one table serves all.
        /// </summary>
        private static readonly Dictionary<string, string> imageFolders = new Dictionary<string, string>
        {
            // game
            ["Screenshot"] = "Screenshot - Gameplay", ["Box Front"] = "Box - Front", ["Marquee"] = "Arcade - Marquee",
            ["Box Back"] = "Box - Back", ["Box 3D"] = "Box - 3D", ["Cart 3D"] = "Cart - 3D", ["Cart Front"] = "Cart - Front",
            ["Cart Back"] = "Cart - Back", ["Game Clear Logo"] = "Clear Logo", ["Game Background"] = "Fanart - Background",
            ["*Game Controls"] = "Arcade - Controls Information", ["Advertisement Flyer"] = "Advertisement Flyer - Front",
            ["Box-Front-Reconstructed"] = "Box - Front - Reconstructed", ["Fanart-Box-Front"] = "Fanart - Box - Front",
            // platform
            ["Platform Device"] = "Device", ["Platform Background"] = "Background", ["Default Box"] = "Box - Front",
            ["Default 3D Box"] = "Box - 3D", ["Platform Banner"] = "Banner", ["Default Cart"] = "Cart - Front",
            ["Default 3D Cart"] = "Cart - 3D", ["Platform Clear Logo"] = "Clear Logo", ["Platform Fanart"] = "Fanart",
            // category
            ["Category Banner"] = "Banner", ["Category Device"] = "Device", ["Category ClearLogo"] = "Clear Logo",
            ["Category Background"] = "Background",
            // playlist
            ["Playlist Banner"] = "Banner", ["Playlist Device"] = "Device", ["Playlist ClearLogo"] = "Clear Logo",
            ["Playlist Background"] = "Background", ["Playlist Default Box"] = "Box - Front", ["Playlist Default 3DBox"] = "Box - 3D",
            ["Playlist Default Cart"] = "Cart - Front", ["Playlist Default 3DCart"] = "Cart - 3D"
        };

        private static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".gif", ".bmp" };

        /// <summary>
        /// What Windows file names can't hold, and the apostrophe: LaunchBox writes each as '_'.
        /// </summary>
        private static readonly char[] replacedChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '\'' };

        //=========================================================================================
        /// <summary>
        /// Starts a fresh log for "LB" or "BB" in the plugin folder.
        /// </summary>
        public static void SetUpLogFile(string frontend)
        {
            logFile = Path.Combine(pluginFolder, "MultiMonitor_" + frontend + ".log");
            File.WriteAllText(logFile, "MultiMonitor " + frontend + " log, " + DateTime.Now + Environment.NewLine);
        }

        public static void Log(string text)
        {
            File.AppendAllText(logFile, text + Environment.NewLine);
        }

        //=========================================================================================
        /// <summary>
        /// True when the 0-based index names a connected monitor.
        /// </summary>
        public static bool CheckMonitors(string setting, int index)
        {
            if (index >= 0 && index < System.Windows.Forms.Screen.AllScreens.Length) return true;
            Log(setting + " is set to monitor #" + (index + 1) + ", which isn't connected.");
            return false;
        }

        //=========================================================================================
        /// <summary>
        /// The game's image of that type, found in its platform's folder or a region subfolder, or
        /// null. "3D Box Model" gives the marker "3Dmodel".
        /// </summary>
        public static string GetGameImage(IGame game, string type)
        {
            if (type == "3D Box Model") return "3Dmodel";
            string title = new string(game.Title.Select(c => replacedChars.Contains(c) ? '_' : c).ToArray());
            if (type == "*Custom Folder") return FindImage(SystemEvents.customFolder, title + ".*", false);
            if (!imageFolders.TryGetValue(type ?? string.Empty, out string folder)) return null;
            return FindImage(Path.Combine(Directory.GetCurrentDirectory(), "Images", game.Platform, folder), title + "-01.*", true);
        }

        public static string GetPlatformImage(IPlatform platform, string type) => GetItemImage("Platforms", platform?.Name, type);

        public static string GetCategoryImage(IPlatformCategory category, string type) => GetItemImage("Platform Categories", category?.Name, type);

        public static string GetPlaylistImage(IPlaylist playlist, string type) => GetItemImage("Playlists", playlist?.Name, type);

        /// <summary>
        /// The first image in Images\group\name\ and the type's folder, or null.
        /// </summary>
        private static string GetItemImage(string group, string name, string type)
        {
            if (name == null || !imageFolders.TryGetValue(type ?? string.Empty, out string folder)) return null;
            return FindImage(Path.Combine(Directory.GetCurrentDirectory(), "Images", group, name, folder), "*", false);
        }

        /// <summary>
        /// The first image file in the folder that fits the pattern, then in its subfolders when asked.
        /// </summary>
        private static string FindImage(string folder, string pattern, bool subfolders)
        {
            if (!Directory.Exists(folder)) return null;
            IEnumerable<string> files = Directory.EnumerateFiles(folder, pattern).OrderBy(f => f);
            if (subfolders) files = files.Concat(Directory.EnumerateFiles(folder, pattern, SearchOption.AllDirectories).OrderBy(f => f));
            return files.FirstOrDefault(f => imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
        }

        //=========================================================================================
        /// <summary>
        /// Opens the image, or the 3D box of game, on the monitor. The window's handle goes to
        /// SystemEvents.hWnd when w is 1 and to SystemEvents.hWnd2 when w is 2.
        /// </summary>
        public static void OpenWindow(Rectangle monitor, string imgPath, int w, bool stretch, IGame game, bool rotate, double Box3Dzoom)
        {
            if (w == 1) Test.OpenWindow(ref SystemEvents.hWnd, monitor, imgPath, stretch, game, Box3Dzoom);
            else Test.OpenWindow(ref SystemEvents.hWnd2, monitor, imgPath, stretch, game, Box3Dzoom);
        }

        public static void CloseWindow(IntPtr hWnd) => Test.CloseWindow(hWnd);

        /// <summary>
        /// Brings LaunchBox or Big Box back to the front after a game exits.
        /// </summary>
        public static void SetForeGroundMainWindowHandle()
        {
            if (SystemEvents.LB_BBwindow != null) MonitorInfo.SetForegroundWindow(SystemEvents.LB_BBwindow.MainWindowHandle);
        }
    }
}
