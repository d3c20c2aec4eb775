/*
 * Tests the artwork lookups in Methods against files laid out under a temporary LaunchBox folder.
 * Methods searches Images under the current directory, so the constructor switches to the
 * temporary folder and Dispose switches back and deletes it. The working directory is
 * process-wide, which is why the class joins a named xUnit collection: tests in one collection
 * don't run in parallel.
 */
using System;
using System.IO;
using MultiMonitor2022.Common;
using Unbroken.LaunchBox.Plugins.Host;
using Xunit;

namespace MultiMonitor2022.Tests
{
    /// <summary>
    /// Each test runs in a fresh LaunchBox folder as the working directory.
    /// </summary>
    [Collection("LaunchBox folder")]
    public class ImageLookupTests : IDisposable
    {
        private readonly string previousFolder = Directory.GetCurrentDirectory();
        /// <summary>
        /// CreateTempSubdirectory makes a new, uniquely named folder for each test instance.
        /// </summary>
        private readonly string launchBox = Directory.CreateTempSubdirectory("launchbox").FullName;

        public ImageLookupTests()
        {
            Directory.SetCurrentDirectory(launchBox);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previousFolder);
            Directory.Delete(launchBox, true);
        }

        /// <summary>
        /// Files are left empty because the lookups only look at names and extensions.
        /// </summary>
        private string AddFile(params string[] parts)
        {
            string path = Path.Combine(launchBox, Path.Combine(parts));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "");
            return path;
        }

        [Fact]
        public void GameImagesAreFoundByTypeAndTitle()
        {
            // ':', the apostrophe and '?' all become '_', so the expected file names start "Zelda_
            // The Hero_s Quest_".
            var game = new Game { Title = "Zelda: The Hero's Quest?", Platform = "Nintendo Entertainment System" };
            // Sits in a region subfolder and ends in "-01", the suffix and depth that game lookups
            // under Images search.
            string boxFront = AddFile("Images", "Nintendo Entertainment System", "Box - Front", "North America", "Zelda_ The Hero_s Quest_-01.png");
            string custom = AddFile("Custom", "Zelda_ The Hero_s Quest_.jpg");
            // customFolder is a static field, so this value carries over to any later test that
            // reads it.
            SystemEvents.customFolder = Path.GetDirectoryName(custom);

            Assert.Equal(boxFront, Methods.GetGameImage(game, "Box Front"));
            Assert.Equal(custom, Methods.GetGameImage(game, "*Custom Folder"));
            Assert.Equal("3Dmodel", Methods.GetGameImage(game, "3D Box Model"));
            // Screenshot maps to "Screenshot - Gameplay", which doesn't exist here, so the result
            // is null.
            Assert.Null(Methods.GetGameImage(game, "Screenshot"));
            // The Box - Front folder exists but holds no "Metroid-01.*" file.
            Assert.Null(Methods.GetGameImage(new Game { Title = "Metroid", Platform = game.Platform }, "Box Front"));
        }

        [Fact]
        public void PlatformCategoryAndPlaylistImagesAreTheFirstImageInTheirFolder()
        {
            // Matches the "*" pattern, but .db isn't an image extension, so it is skipped.
            AddFile("Images", "Platforms", "Arcade", "Device", "Thumbs.db");
            string device = AddFile("Images", "Platforms", "Arcade", "Device", "cabinet.png");
            string banner = AddFile("Images", "Platform Categories", "Consoles", "Banner", "banner.jpg");
            string background = AddFile("Images", "Playlists", "Favorites", "Background", "wall.png");

            Assert.Equal(device, Methods.GetPlatformImage(new Platform { Name = "Arcade" }, "Platform Device"));
            Assert.Equal(banner, Methods.GetCategoryImage(new PlatformCategory { Name = "Consoles" }, "Category Banner"));
            Assert.Equal(background, Methods.GetPlaylistImage(new Playlist { Name = "Favorites" }, "Playlist Background"));
            // A null platform gives a null name, which returns null before any folder is checked.
            Assert.Null(Methods.GetPlatformImage(null, "Platform Device"));
            Assert.Null(Methods.GetPlatformImage(new Platform { Name = "Arcade" }, "Platform Banner"));
        }
    }
}
