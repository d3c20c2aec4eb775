// Example host: stands in for LaunchBox and Big Box, which load the plugin. It fills LaunchBox's data
// with a few platforms, a category and a playlist, loads the plugin's classes as LaunchBox does and
// raises LaunchBox's events. Started with --bigbox it plays Big Box.
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Unbroken.LaunchBox.Plugins;
using Unbroken.LaunchBox.Plugins.Data;
using Unbroken.LaunchBox.Plugins.Host;

namespace LaunchBox
{
    public static class Program
    {
        /// <summary>
        /// A plugin class is loaded when it implements at least one of these interfaces; a class
        /// that implements several is created only once and turns up under each OfType filter
        /// below.
        /// </summary>
        private static readonly Type[] pluginTypes = { typeof(ISystemEventsPlugin), typeof(ISystemMenuItemPlugin), typeof(IBigBoxThemeElementPlugin) };

        [STAThread]
        public static void Main(string[] args)
        {
            // LaunchBox runs in its own folder, which holds Data\Settings.xml and Images\.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            // LINQ Contains compares the whole argument exactly, so "--BigBox" or "-bigbox" starts
            // LaunchBox mode.
            bool bigBox = args.Contains("--bigbox");
            DataManager data = CreateData();
            StateManager state = new StateManager { IsBigBox = bigBox };
            // Both managers are set before the plugin assembly is loaded, so plugin constructors
            // and every later event can read PluginHelper.
            PluginHelper.DataManager = data;
            PluginHelper.StateManager = state;

            // Application.Current exists from here on, before any plugin class is constructed or
            // any window is built.
            Application app = new Application();
            // Every public class of the plugin that implements one of the plugin interfaces.
            List<object> plugins = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "MultiMonitor2022.dll")).GetExportedTypes()
                .Where(t => t.IsClass && !t.IsAbstract && pluginTypes.Any(p => p.IsAssignableFrom(t)))
                .Select(Activator.CreateInstance).ToList();
            // Taken once at startup; the selection and key handlers reuse this list.
            List<IBigBoxThemeElementPlugin> themeElements = plugins.OfType<IBigBoxThemeElementPlugin>().ToList();
            // A plugin's error is shown rather than ending the host.
            TextBlock status = new TextBlock { Margin = new Thickness(4) };
            // Calls every events plugin in load order; an exception is caught, written to the
            // status line, and the loop goes on to the next plugin, so a later failure overwrites
            // an earlier message.
            void Raise(string eventType)
            {
                foreach (ISystemEventsPlugin plugin in plugins.OfType<ISystemEventsPlugin>())
                {
                    try { plugin.OnEventRaised(eventType); }
                    catch (Exception e) { status.Text = eventType + ": " + e.Message; }
                }
            }
            // Play and Exit Game do nothing until a game row is selected, for example right after
            // choosing a platform row.
            void RaiseForGame(string eventType) { if (state.SelectedGame != null) Raise(eventType); }

            StackPanel bar = new StackPanel { Orientation = Orientation.Horizontal };
            bar.Children.Add(NewButton("Play", () => RaiseForGame("GameStarting")));
            bar.Children.Add(NewButton("Exit Game", () => RaiseForGame("GameExited")));
            foreach (ISystemMenuItemPlugin item in plugins.OfType<ISystemMenuItemPlugin>())
            {
                // Converts the System.Drawing icon to WPF through PNG bytes in memory; Save leaves
                // the stream at its end, so Position goes back to 0 before BitmapFrame reads it.
                MemoryStream icon = new MemoryStream();
                item.IconImage.Save(icon, ImageFormat.Png);
                icon.Position = 0;
                StackPanel content = new StackPanel { Orientation = Orientation.Horizontal };
                content.Children.Add(new Image { Source = BitmapFrame.Create(icon), Width = 16, Height = 16 });
                content.Children.Add(new TextBlock { Text = item.Caption });
                Button tools = NewButton(content, item.OnSelected);
                // The button is still built, but collapsed when the plugin asks not to appear in
                // the running frontend.
                tools.Visibility = (bigBox ? item.ShowInBigBox : item.ShowInLaunchBox) ? Visibility.Visible : Visibility.Collapsed;
                bar.Children.Add(tools);
            }

            // Rows run platforms, then categories, then playlists, then every platform's games;
            // CreateData gives 2 + 1 + 1 + 3 = 7 rows.
            ListBox list = new ListBox
            {
                ItemsSource = data.Platforms.Concat<object>(data.Categories).Concat(data.Playlists)
                    .Concat(data.Platforms.SelectMany(p => p.GetAllGames(false, false))).ToList()
            };
            list.SelectionChanged += (s, e) =>
            {
                // Picking a game keeps SelectedPlatform from the last non-game row, so theme
                // elements get that filter together with the game; if a game is picked first, the
                // platform stays null.
                if (list.SelectedItem is IGame game) state.SelectedGame = game;
                else
                {
                    state.SelectedGame = null;
                    // Categories and playlists here derive from the host Platform class, so the
                    // cast succeeds; a cleared selection gives null.
                    state.SelectedPlatform = (IPlatform)list.SelectedItem;
                }
                // Events plugins hear SelectionChanged before any theme element gets
                // OnSelectionChanged.
                Raise("SelectionChanged");
                IPlatform selected = state.SelectedPlatform;
                // Category and playlist are tested first because both also implement IPlatform;
                // otherwise they would report as Platform. Example: selecting "Consoles" gives
                // PlatformCategory, filter value "Consoles", a null platform and the category.
                FilterType filter = selected is IPlatformCategory ? FilterType.PlatformCategory : selected is IPlaylist ? FilterType.Playlist : selected != null ? FilterType.Platform : FilterType.None;
                foreach (IBigBoxThemeElementPlugin element in themeElements)
                    element.OnSelectionChanged(filter, selected?.Name, filter == FilterType.Platform ? selected : null, selected as IPlatformCategory, selected as IPlaylist, state.SelectedGame);
            };
            // Big Box hands the arrow keys to its theme elements first, and moves only when none handles them.
            if (bigBox) list.PreviewKeyDown += (s, e) => e.Handled = (e.Key == Key.Up && themeElements.Any(t => t.OnUp(false)))
                || (e.Key == Key.Down && themeElements.Any(t => t.OnDown(false)));

            // With DockPanel's default LastChildFill, the list is added last so that it fills the
            // space left between the bar and the status line.
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(bar, Dock.Top);
            DockPanel.SetDock(status, Dock.Bottom);
            panel.Children.Add(bar);
            panel.Children.Add(status);
            panel.Children.Add(list);
            Window window = new Window { Title = bigBox ? "Big Box" : "LaunchBox", Width = 600, Height = 400, Content = panel };
            // The startup event is raised once the window has first drawn, through Raise, so a
            // failing plugin only sets the status text.
            window.ContentRendered += (s, e) => Raise(bigBox ? "BigBoxStartupCompleted" : "LaunchBoxStartupCompleted");
            app.Run(window);
        }

        /// <summary>
        /// Content may be a string or an element; the handler drops the sender and event arguments
        /// and just runs the action.
        /// </summary>
        private static Button NewButton(object content, Action click)
        {
            Button button = new Button { Content = content, Margin = new Thickness(4), Padding = new Thickness(8, 2, 8, 2) };
            button.Click += (s, e) => click();
            return button;
        }

        /// <summary>
        /// Categories and playlists are created without games, so selecting them gives theme
        /// elements a filter but no game rows.
        /// </summary>
        private static DataManager CreateData()
        {
            Platform nes = new Platform { Name = "Nintendo Entertainment System" };
            // Each game's Platform holds its platform's Name, the folder under Images that
            // Methods.GetGameImage searches.
            nes.Games.Add(new Game { Title = "Super Mario Bros.", Platform = nes.Name, ApplicationPath = @"Games\NES\Super Mario Bros.nes" });
            nes.Games.Add(new Game { Title = "The Legend of Zelda", Platform = nes.Name, ApplicationPath = @"Games\NES\The Legend of Zelda.nes" });
            Platform genesis = new Platform { Name = "Sega Genesis" };
            genesis.Games.Add(new Game { Title = "Sonic the Hedgehog", Platform = genesis.Name, ApplicationPath = "steam://rungameid/71113" });

            DataManager data = new DataManager();
            data.Platforms.AddRange(new[] { nes, genesis });
            data.Categories.Add(new PlatformCategory { Name = "Consoles" });
            data.Playlists.Add(new Playlist { Name = "Favorites" });
            return data;
        }
    }
}
