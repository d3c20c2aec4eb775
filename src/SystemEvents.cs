/*
 * Reacts to LaunchBox and Big Box system events by showing game, platform, category or playlist
 * images in windows on extra monitors. A startup event reads the plugin's Settings.xml into the
 * static fields, checks the configured monitor numbers and records each valid monitor's bounds.
 * LaunchBox startup also shows the image for the sidebar item that LaunchBox opens on. Each
 * SelectionChanged event works out a primary and secondary image for a newly selected game, or an
 * image for the selected platform, category or playlist when no game is selected, and opens or
 * closes the windows through Common.Methods. GameStarting hides those windows and sets
 * gameRunning, which blocks selection updates until GameExited restores them.
 */
using MultiMonitor2022.Common;
using MultiMonitor2022.Model.Settings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Xml.Serialization;
using Unbroken.LaunchBox.Plugins;
using Unbroken.LaunchBox.Plugins.Data;
using Application = System.Windows.Application;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace MultiMonitor2022
{
    public class SystemEvents : ISystemEventsPlugin
    {
        #region private variables

        /// <summary>
        /// allGoodBB3 is set at Big Box startup only when the configured third monitor passes
        /// CheckMonitors. UseBB3 comes from settings, and when it is false SelectionChanged returns
        /// early in Big Box.
        /// </summary>
        private bool allGoodBB3 = false, UseBB3 = true;
        /// <summary>
        /// Either holds a path from GetGameImage or the marker "3Dmodel". With that marker,
        /// OpenWindow is given the game and Box3Dzoom instead of a plain image.
        /// </summary>
        private string primeImage = string.Empty;
        private string secondImage = string.Empty;
        /// <summary>
        /// Set by GameStarting unless dontHide is on, and cleared by GameExited. While it is true,
        /// SelectionChanged does nothing.
        /// </summary>
        private bool gameRunning = false;
        /// <summary>
        /// The last game whose images were resolved. A selection whose first game equals it is not
        /// treated as a new game.
        /// </summary>
        private IGame currentGame = null;

        #endregion private variables


        #region public variables

        /// <summary>
        /// Filled from settings. dontHide keeps the windows up during play, and stretch is passed
        /// to OpenWindow only for the LaunchBox second monitor.
        /// </summary>
        public static bool UseLB2 = true, UseLB3 = true, dontHide = false, stretch = false;

        /// <summary>
        /// Replaced by the settings value on load, where 0 becomes 3.0.
        /// </summary>
        public static double Box3Dzoom = 2.0;

        /// <summary>
        /// First running process with that name, or null if none is found.
        /// </summary>
        public static Process LB_BBwindow = null;
        /// <summary>
        /// Zero-based indexes into Screen.AllScreens, so a setting of 2 becomes index 1.
        /// </summary>
        private int BB3numberMonitor, LB2numberMonitor, LB3numberMonitor;
        public static bool allGoodLB2, allGoodLB3;
        /// <summary>
        /// hWnd is closed wherever the window opened with index 1 is not shown, and hWnd2 wherever
        /// the index-2 window is not shown. Both are minimized and restored around games.
        /// </summary>
        public static nint hWnd = 0, hWnd2 = 0;
        /// <summary>
        /// Bounds of the validated screens. Each is assigned only after its check passes.
        /// </summary>
        public static Rectangle BB3monitor, LB2monitor, LB3monitor;

        public static string gameImage, gameImage2, customFolder, platformImage, categoryImage, playlistImage;

        /// <summary>
        /// Per-platform image overrides. setupPlatforms holds the same names for the Contains test,
        /// and both are rebuilt on each settings load.
        /// </summary>
        public static ObservableCollection<Platform> customPlatformImages;
        public static List<string> setupPlatforms = new List<string>();
        #endregion public variables

        /// <summary>
        /// Each event name has its own independent if block, and names that match none are ignored.
        /// </summary>
        public void OnEventRaised(string eventType)
        {
            #region BigBoxStartupCompleted

            if (eventType == "BigBoxStartupCompleted")
            {
                Common.Methods.SetUpLogFile("BB");

                LB_BBwindow = Process.GetProcessesByName("BigBox").FirstOrDefault();

                // Without the plugin's settings file the method returns before any setting is
                // read, leaving every flag at its current value.
                string settingsPath = System.IO.Path.Combine(Common.Methods.pluginFolder, "Settings.xml");
                if (!System.IO.File.Exists(settingsPath))
                {
                    Common.Methods.Log("Settings.xml does not exist");
                    return;
                }

                Common.Methods.Log("****************** Initializing setup **********************");
                MultiMonitor allSettings;
                GetAllSettings(settingsPath, out allSettings);

                string BBnumber = allSettings.Settings.BBmonitor3.ToString();
                BB3numberMonitor = Convert.ToInt32(BBnumber) - 1;
                // Bounds are read only after CheckMonitors passes, because indexing AllScreens out
                // of range would throw.
                allGoodBB3 = Common.Methods.CheckMonitors("BB3", BB3numberMonitor);

                if (allGoodBB3)
                {
                    BB3monitor = System.Windows.Forms.Screen.AllScreens[BB3numberMonitor].Bounds;
                    Common.Methods.Log($"\tMon WxH = {BB3monitor.Width} x {BB3monitor.Height}\n\tAll Good = {allGoodBB3}\n");
                }
                else
                {
                    Common.Methods.Log("Something is screwy with the BB 3rd monitor setting.\n\tIt's set to use monitor #" + BBnumber + ".");
                }

                Common.Methods.Log("Default Images");

                Common.Methods.Log($"Game Primary: {gameImage}\tGame Secondary: {gameImage2}");
                Common.Methods.Log($"Platform: {platformImage}    Categoy: {categoryImage}    Playlist: {playlistImage}");

                Common.Methods.Log("************************************************************");
            }

            #endregion BigBoxStartupCompleted

            #region LaunchBoxStartupCompleted

            if (eventType == "LaunchBoxStartupCompleted")
            {
                Common.Methods.SetUpLogFile("LB");

                LB_BBwindow = Process.GetProcessesByName("LaunchBox").FirstOrDefault();

                string settingsPath = System.IO.Path.Combine(Common.Methods.pluginFolder, "Settings.xml");
                if (!System.IO.File.Exists(settingsPath))
                {
                    Common.Methods.Log("Settings.xml does not exist");
                    return;
                }

                Common.Methods.Log("****************** Initializing setup **********************");
                MultiMonitor allSettings;
                GetAllSettings(settingsPath, out allSettings);
                                
                string LBnumber = allSettings.Settings.LBmonitor2.ToString();
                string LB3number = allSettings.Settings.LBmonitor3.ToString();

                // With the second monitor off, setup stops here, so the third monitor is never
                // checked and no startup image is shown.
                if (!UseLB2)
                {
                    allGoodLB2 = false;
                    Common.Methods.Log("LaunchBox 2nd monitor is turned off in Settings");
                    return;
                }

                LB2numberMonitor = Convert.ToInt32(LBnumber) - 1;
                allGoodLB2 = Common.Methods.CheckMonitors("LB2", LB2numberMonitor);

                if (allGoodLB2)
                    LB2monitor = System.Windows.Forms.Screen.AllScreens[LB2numberMonitor].Bounds;
                else
                {
                    Common.Methods.Log("LB 2 monitor is messed up.  Re-run MultiMonitor Setup and don't forget to click Save.");
                    // Clearing UseLB2 makes later SelectionChanged events in LaunchBox return at
                    // once.
                    UseLB2 = false;
                    return;
                }

                Common.Methods.Log($"\tLB2Mon WxH = {LB2monitor.Width} x {LB2monitor.Height}\n\tAll Good 2 = {allGoodLB2}\n");
                if (stretch) Common.Methods.Log("LaunchBox 2nd monitor Stretch is turned on in Settings");

                if (UseLB3)
                {
                    LB3numberMonitor = Convert.ToInt32(LB3number) - 1;
                    allGoodLB3 = Common.Methods.CheckMonitors("LB3", LB3numberMonitor);
                    // The size is logged even when the check fails, in which case LB3monitor keeps
                    // its previous bounds.
                    if (allGoodLB3) LB3monitor = System.Windows.Forms.Screen.AllScreens[LB3numberMonitor].Bounds;
                    Common.Methods.Log($"\tLB3Mon WxH = {LB3monitor.Width} x {LB3monitor.Height}\n\tAll Good 3 = {allGoodLB3}\n");
                }
                else Common.Methods.Log("LaunchBox 3rd monitor is turned off in Settings\n");

                Common.Methods.Log("Default Images");
                Common.Methods.Log($"Game Primary: {gameImage}\tGame Secondary: {gameImage2}");
                Common.Methods.Log($"Platform: {platformImage}    Categoy: {categoryImage}    Playlist: {playlistImage}\n");

                // This is LaunchBox's own Data/Settings.xml under the current directory, not the
                // plugin's file. It tells which sidebar item LaunchBox starts on.
                string xmlFile = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "Data", "Settings.xml");

                XDocument xDoc = XDocument.Load(xmlFile);
                string type = xDoc.Descendants("SideBarValueId").FirstOrDefault().Value;
                // SideBarValueId is split on '-', with part 2 as the filter type and part 1 as its
                // value. For example, "x-Arcade-Platform" gives type "Platform" and value
                // "Arcade".
                string fType = type.Split('-')[2];
                string selectedFilterValue = type.Split('-')[1];

                Common.Methods.Log("LaunchBox starting in: " + fType + " - " + selectedFilterValue);
                var imageFile = string.Empty;
                // Any other filter type leaves imageFile empty.
                switch (fType)
                {
                    case "Platform":
                        imageFile = Common.Methods.GetPlatformImage(PluginHelper.DataManager.GetPlatformByName(selectedFilterValue), platformImage);
                        break;

                    case "Platform Category":
                        imageFile = Common.Methods.GetCategoryImage(PluginHelper.DataManager.GetPlatformCategoryByName(selectedFilterValue), categoryImage);
                        break;

                    case "Playlist":
                        var playlist = PluginHelper.DataManager.GetAllPlaylists().Where(r => r.Name == selectedFilterValue).FirstOrDefault();
                        imageFile = Common.Methods.GetPlaylistImage(playlist, playlistImage);
                        break;
                }

                Common.Methods.Log("Startup image file: " + imageFile);
                if (imageFile != null)
                    Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(LB2monitor, imageFile, 1, stretch, null, false, 3));

                Common.Methods.Log("************************************************************");
            }

            #endregion LaunchBoxStartupCompleted

            #region selectionChanged

            if (eventType == "SelectionChanged")
            {
                // Each host checks its own switch: LaunchBox checks UseLB2 and Big Box checks
                // UseBB3.
                if (!PluginHelper.StateManager.IsBigBox && !UseLB2)
                {
                    Common.Methods.Log("\nUse LB 2nd monitor is turned off.");
                    return;
                }

                if (PluginHelper.StateManager.IsBigBox && !UseBB3)
                {
                    Common.Methods.Log("\nUse BB 3rd monitor is turned off.");
                    return;
                }

                // Selection events are ignored while a game runs, so the hidden windows are not
                // reopened.
                if (gameRunning)
                {
                    return;
                }

                var platform = string.Empty;

                // The first selected game is still currentGame, so the selection has not moved to
                // a new game. In Big Box this is how entering or leaving game details shows up.
                if (PluginHelper.StateManager.GetAllSelectedGames() != null && PluginHelper.StateManager.GetAllSelectedGames()[0] == currentGame)
                {
                    // Without a selected sidebar name there is nothing to show, so both windows
                    // close.
                    if (string.IsNullOrEmpty(PluginHelper.StateManager?.GetSelectedPlatform()?.Name))
                    {
                        Common.Methods.CloseWindow(hWnd);
                        Common.Methods.CloseWindow(hWnd2);
                    }
                    else
                    {
                        if (PluginHelper.StateManager.IsBigBox)
                        {
                            Common.Methods.Log("BB, going in or out of game details");
                            return;
                        }

                        // In LaunchBox, the same game with a sidebar item selected shows that
                        // item's image on the second monitor.
                        var imageFile = GetPlatCatPlayImage();
                        Common.Methods.Log("imageFile = " + imageFile);
                        if (imageFile != null)
                        {
                            if (!PluginHelper.StateManager.IsBigBox)
                                Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(LB2monitor, imageFile, 1, stretch, null, false, 3));
                        }
                        else
                        {
                            Common.Methods.CloseWindow(hWnd);
                            Common.Methods.CloseWindow(hWnd2);
                        }
                    }

                    return;
                }
                else if (PluginHelper.StateManager.GetAllSelectedGames() != null)
                {
                    // A new game is remembered so that a repeat event for it takes the branch
                    // above.
                    currentGame = PluginHelper.StateManager.GetAllSelectedGames()[0];

                    platform = currentGame.Platform;
                    Common.Methods.Log("\nGame: " + currentGame.Title + "\tGame Platform: " + platform);

                    // A platform listed in the settings uses its own Image1/Image2 types. Any
                    // other platform falls back to the global gameImage and gameImage2. For
                    // example, if "Arcade" is configured, its Image1 type drives the primary
                    // image.
                    if (setupPlatforms.Contains(platform))
                    {
                        string pImage = customPlatformImages.Where(r => r.Name == platform).Select(r => r.Image1).FirstOrDefault();
                        string pSecondImage = customPlatformImages.Where(r => r.Name == platform).Select(r => r.Image2).FirstOrDefault();

                        primeImage = Common.Methods.GetGameImage(currentGame, pImage);
                        secondImage = Common.Methods.GetGameImage(currentGame, pSecondImage);
                    }
                    else
                    {
                        primeImage = Common.Methods.GetGameImage(currentGame, gameImage);
                        secondImage = Common.Methods.GetGameImage(currentGame, gameImage2);
                    }
                }
                else
                {
                    // No game is selected, so the sidebar item's image goes to the host's monitor:
                    // LB2 with stretch in LaunchBox, or BB3 without it in Big Box.
                    if (string.IsNullOrEmpty(PluginHelper.StateManager?.GetSelectedPlatform()?.Name))
                    {
                        Common.Methods.CloseWindow(hWnd);
                        Common.Methods.CloseWindow(hWnd2);
                    }
                    else
                    {
                        var imageFile = GetPlatCatPlayImage();
                        Common.Methods.Log("imageFile = " + imageFile);
                        if (imageFile != null)
                        {
                            if (!PluginHelper.StateManager.IsBigBox)
                                Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(LB2monitor, imageFile, 1, stretch, null, false, 3));
                            else Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(BB3monitor, imageFile, 1, false, null, false, 3));
                        }
                        else
                        {
                            Common.Methods.CloseWindow(hWnd);
                            Common.Methods.CloseWindow(hWnd2);
                        }
                    }

                    return;
                }

                // Big Box shows only one extra window, on the third monitor, and
                // BBselectionChanged fills it from the images resolved above.
                if (PluginHelper.StateManager.IsBigBox)
                {
                    BBselectionChanged();
                    return;
                }

                //*********************************************
                if (primeImage == "3Dmodel" || File.Exists(primeImage))
                {
                    Common.Methods.Log("LB2 imageFile= " + primeImage);
                    if (primeImage == "3Dmodel")
                    {
                        Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(LB2monitor, primeImage, 1, stretch, currentGame, false, Box3Dzoom));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(LB2monitor, primeImage, 1, stretch, null, false, 3));
                    }
                }
                else if (!UseLB3 && (File.Exists(secondImage) || secondImage == "3Dmodel"))
                {
                    if (!File.Exists(primeImage))
                    {
                        Common.Methods.Log("LB2 primary image type does not exist: " + gameImage + "\nUsing LB3 image as a backup: " + secondImage);
                    }
                    if (secondImage == "3Dmodel")
                        Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(LB2monitor, secondImage, 1, stretch, currentGame, false, Box3Dzoom));
                    else
                        Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(LB2monitor, secondImage, 1, stretch, null, false, 3));
                }
                else
                {
                    // Neither image is usable, so window 1 closes and the log records which image
                    // type was missing.
                    Common.Methods.CloseWindow(hWnd);
                    if (allGoodLB2)
                    {
                        if (!File.Exists(primeImage)) Common.Methods.Log("LB2 primary image type does not exist: " + gameImage);
                        if (!File.Exists(secondImage) && !UseLB3) Common.Methods.Log("LB2 backup image type [LB3] does not exist: " + gameImage2);
                    }
                    else
                    {
                        Common.Methods.Log("LB2 Something is screwy with the LaunchBox 2nd monitor setting.");
                    }
                }
                //*********************************************
                if (UseLB3 && allGoodLB3 && File.Exists(secondImage))
                {
                    Common.Methods.Log("LB3 imageFile= " + secondImage);

                    Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(LB3monitor, secondImage, 2, false, null, false, 3));
                }
                else
                {
                    // Window 2 closes, and the log separates a missing image from a monitor
                    // problem.
                    Common.Methods.CloseWindow(hWnd2);
                    if (!File.Exists(secondImage)) Common.Methods.Log("LB3 Image does not exist: " + gameImage2);
                    else if (UseLB3) Common.Methods.Log("LB3 Something is screwy with the LaunchBox 3rd monitor setting.");
                }
            }

            #endregion selectionChanged

            #region GameStarting

            if (eventType == "GameStarting")
            {
                // With dontHide on, gameRunning stays false and the windows stay open, so
                // selection events keep updating them.
                if (dontHide)
                {
                    Common.Methods.Log("Starting Game: " + PluginHelper.StateManager.GetAllSelectedGames()[0].Title + "\nKeep image(s) visible during gameplay is checked");
                    return;
                }

                // Set before the Steam check, so Steam games also block selection updates until
                // GameExited.
                gameRunning = true;

                try
                {
                    string appPath = PluginHelper.StateManager.GetAllSelectedGames()[0].ApplicationPath.ToLower();

                    // For Steam launches the windows are closed rather than minimized.
                    if (appPath.StartsWith("steam:"))
                    {
                        Common.Methods.CloseWindow(hWnd);
                        Common.Methods.CloseWindow(hWnd2);
                        Common.Methods.Log("Starting Steam Game");
                        return;
                    }
                }
                catch (Exception e)
                {
                    Common.Methods.Log("error checking Steam game at game-startup\n" + e.Message);
                }

                MonitorInfo.ShowWindow(hWnd, MonitorInfo.EnumForWindow.Minimize);
                MonitorInfo.ShowWindow(hWnd2, MonitorInfo.EnumForWindow.Minimize);

                Common.Methods.Log("Starting Game: " + PluginHelper.StateManager.GetAllSelectedGames()[0].Title);
            }

            #endregion GameStarting

            #region GameExited

            if (eventType == "GameExited")
            {
                // With dontHide on, nothing was hidden and gameRunning was never set.
                if (dontHide) return;
                MonitorInfo.ShowWindow(hWnd, MonitorInfo.EnumForWindow.Restore);
                MonitorInfo.ShowWindow(hWnd2, MonitorInfo.EnumForWindow.Restore);
                Common.Methods.SetForeGroundMainWindowHandle();
                // Cleared after the restore so the next SelectionChanged updates the windows
                // again.
                gameRunning = false;
            }

            #endregion GameExited
        }

        /// <summary>
        /// Mirrors the LaunchBox second-monitor logic on BB3monitor with window index 1 and no
        /// stretch. Unlike that path, the fallback to the secondary image does not depend on
        /// UseLB3, and nothing is shown unless allGoodBB3 is true.
        /// </summary>
        private void BBselectionChanged()
        {
            if (allGoodBB3 && (File.Exists(primeImage) || primeImage == "3Dmodel"))
            {
                Common.Methods.Log("imageFile= " + primeImage);
                if (primeImage == "3Dmodel")
                {
                    Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(BB3monitor, primeImage, 1, false, currentGame, false, Box3Dzoom));
                }
                else Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(BB3monitor, primeImage, 1, false, null, false, 3));
            }
            else if (allGoodBB3 && (File.Exists(secondImage) || secondImage == "3Dmodel"))
            {
                if (!File.Exists(primeImage))
                {
                    Common.Methods.Log("primary image type does not exist: " + gameImage + "\nUsing secondary image as a backup: " + secondImage);
                }
                if (secondImage == "3Dmodel")
                    Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(BB3monitor, secondImage, 1, false, currentGame, false, Box3Dzoom));
                else
                    Application.Current.Dispatcher.Invoke(() => Common.Methods.OpenWindow(BB3monitor, secondImage, 1, false, null, false, 3));
            }
            else
            {
                // The window closes either when neither image is usable or when the BB3 monitor
                // failed its check, and the log tells the two apart.
                Common.Methods.CloseWindow(hWnd);
                if (allGoodBB3)
                {
                    if (!File.Exists(primeImage)) Common.Methods.Log("primary image type does not exist: " + gameImage);
                    if (!File.Exists(secondImage) && !UseLB3) Common.Methods.Log("backup image type [LB3] does not exist: " + gameImage);
                }
                else
                {
                    Common.Methods.Log("Something is screwy with the BB monitor settings.");
                }
            }
        }

        /// <summary>
        /// Callers first make sure the selected sidebar item has a name. Its runtime type name
        /// chooses the lookup, and the item is then found again by name through DataManager.
        /// </summary>
        private string GetPlatCatPlayImage()
        {
            string selectedFilterValue = PluginHelper.StateManager.GetSelectedPlatform().Name;
            var typeName = PluginHelper.StateManager.GetSelectedPlatform().GetType().Name;

            switch (typeName)
            {
                case "Platform":
                    Common.Methods.Log("Platform: " + selectedFilterValue);
                    return Common.Methods.GetPlatformImage(PluginHelper.DataManager.GetPlatformByName(selectedFilterValue), platformImage);

                case "PlatformCategory":
                    Common.Methods.Log("PlatformCategory: " + selectedFilterValue);
                    return Common.Methods.GetCategoryImage(PluginHelper.DataManager.GetPlatformCategoryByName(selectedFilterValue), categoryImage);

                case "Playlist":
                    Common.Methods.Log("Playlist: " + selectedFilterValue);
                    // Returns the first playlist with that name whose image file exists, or null
                    // if none does, which makes callers close both windows.
                    return (from r in PluginHelper.DataManager.GetAllPlaylists() where r.Name == selectedFilterValue
                            where File.Exists(Common.Methods.GetPlaylistImage(r, playlistImage))
                            select Common.Methods.GetPlaylistImage(r, playlistImage)).FirstOrDefault();
            }
            // Any other sidebar type gives an empty string.
            return string.Empty;
        }

        /// <summary>
        /// Deserializes the plugin settings into MultiMonitor and copies them into the static
        /// fields that every event handler reads. It must run before any image or monitor value is
        /// used.
        /// </summary>
        private void GetAllSettings(string xmlFile, out MultiMonitor allSettings)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(MultiMonitor));
            using StreamReader reader = new StreamReader(xmlFile);
            allSettings = (MultiMonitor)serializer.Deserialize(reader);

            gameImage = allSettings.Settings.Game;
            gameImage2 = allSettings.Settings.Game2;

            platformImage = allSettings.Settings.Platform;
            categoryImage = allSettings.Settings.Category;
            playlistImage = allSettings.Settings.Playlist;

            // Each optional setting is wrapped in its own try/catch, so a missing or unparsable
            // value keeps the field's current value. For example, a null DontHide string makes
            // Boolean.Parse throw, which is caught here.
            try
            {
                dontHide = Boolean.Parse(allSettings.Settings.DontHide);
            }
            catch { }

            try
            {
                stretch = Boolean.Parse(allSettings.Settings.Stretch);
            }
            catch { }

            try
            {
                Box3Dzoom = allSettings.Settings.Box3Dzoom;
                // An absent or zero zoom is replaced with 3.0.
                if (Box3Dzoom == 0) Box3Dzoom = 3.0;
            }
            catch { }

            try
            {
                customFolder = allSettings.Settings.CustomFolder;
            }
            catch { }

            // These three parses are not wrapped, so a value Boolean.Parse rejects throws out to
            // OnEventRaised.
            UseLB2 = Boolean.Parse(allSettings.Settings.UseLB2);
            UseLB3 = Boolean.Parse(allSettings.Settings.UseLB3);
            UseBB3 = Boolean.Parse(allSettings.Settings.UseBB3);

            customPlatformImages = new ObservableCollection<Platform>();
            setupPlatforms = new List<string>();
            // If Platforms or its list is null, Count() yields null and i < null is false, so the
            // loop is skipped and both collections stay empty.
            for (int i = 0; i < allSettings?.Platforms?.Platform?.Count(); i++)
            {
                customPlatformImages.Add(new Platform()
                {
                    Name = allSettings.Platforms.Platform[i].Name,
                    Image1 = allSettings.Platforms.Platform[i].Image1,
                    Image2 = allSettings.Platforms.Platform[i].Image2
                });
                // Kept in step with customPlatformImages so the Contains test in SelectionChanged
                // matches the overrides.
                setupPlatforms.Add(allSettings.Platforms.Platform[i].Name);
            }
        }
    }
}
