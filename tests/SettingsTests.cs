/*
 * Reads Settings.xml text through XmlSerializer into the MultiMonitor model, the way the plugin
 * does. The tests cover a full file, an older file without some elements, and a file whose
 * Platforms element is empty. They pin down that missing text elements read as null, a missing
 * number as 0, and an empty Platforms as an empty list.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using MultiMonitor2022.Model.Settings;
using Xunit;

namespace MultiMonitor2022.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The root element name MultiMonitor comes from the class name, since the class sets no
        /// XmlRoot.
        /// </summary>
        private static MultiMonitor Read(string xml) => (MultiMonitor)new XmlSerializer(typeof(MultiMonitor)).Deserialize(new StringReader(xml));

        [Fact]
        public void SavedFileReadsBackWithItsValuesAndPlatforms()
        {
            // Lowercase names such as game and dontHide must match the XmlElement attributes; the
            // rest use the property names as they are.
            MultiMonitor MM = Read(@"<MultiMonitor>
  <Settings>
    <game>Box Front</game><game2>3D Box Model</game2><platform>Platform Banner</platform>
    <category>Category Device</category><playlist>Playlist ClearLogo</playlist>
    <BBmonitor3>3</BBmonitor3><LBmonitor2>2</LBmonitor2><LBmonitor3>1</LBmonitor3>
    <UseBB3>True</UseBB3><UseLB2>False</UseLB2><UseLB3>True</UseLB3>
    <dontHide>True</dontHide><stretch>False</stretch><Box3Dzoom>5</Box3Dzoom><CustomFolder>C:\Art</CustomFolder>
  </Settings>
  <Platforms>
    <Platform><Name>Arcade</Name><Image1>Marquee</Image1><Image2>*Game Controls</Image2></Platform>
    <Platform><Name>Sega Genesis</Name><Image1>Cart Front</Image1><Image2>Box Back</Image2></Platform>
  </Platforms>
</MultiMonitor>");

            Settings s = MM.Settings;
            Assert.Equal(new[] { "Box Front", "3D Box Model", "Platform Banner", "Category Device", "Playlist ClearLogo" },
                new[] { s.Game, s.Game2, s.Platform, s.Category, s.Playlist });
            Assert.Equal(new[] { 3, 2, 1 }, new[] { s.BBmonitor3, s.LBmonitor2, s.LBmonitor3 });
            // bool.Parse ignores case, so "True" here and "true" in the older file both parse.
            Assert.Equal(new[] { true, false, true, true, false },
                new[] { s.UseBB3, s.UseLB2, s.UseLB3, s.DontHide, s.Stretch }.Select(bool.Parse));
            Assert.Equal(5, s.Box3Dzoom);
            Assert.Equal(@"C:\Art", s.CustomFolder);
            // Platform entries sit directly inside Platforms with no extra wrapper, because the
            // list is marked XmlElement.
            Assert.Equal(2, MM.Platforms.Platform.Count());
            Assert.Equal(("Sega Genesis", "Cart Front", "Box Back"), (MM.Platforms.Platform[1].Name, MM.Platforms.Platform[1].Image1, MM.Platforms.Platform[1].Image2));
        }

        [Fact]
        public void OlderFileReadsMissingPartsAsNullOrZero()
        {
            MultiMonitor MM = Read(@"<MultiMonitor><Settings>
    <game>Screenshot</game><game2>Box Front</game2><BBmonitor3>1</BBmonitor3><LBmonitor2>1</LBmonitor2><LBmonitor3>1</LBmonitor3>
    <UseBB3>true</UseBB3><UseLB2>true</UseLB2><UseLB3>false</UseLB3><stretch>false</stretch>
  </Settings></MultiMonitor>");

            // Absent elements leave reference properties null and the double at its default 0.
            Assert.Null(MM.Platforms);
            Assert.Null(MM.Settings.DontHide);
            Assert.Equal(0, MM.Settings.Box3Dzoom);
            Assert.False(bool.Parse(MM.Settings.UseLB3));
        }

        [Fact]
        public void PlatformsLeftEmptyBySaveReadAsNoOverrides()
        {
            // The empty element still creates a Platforms object, and its initialized list stays
            // empty.
            MultiMonitor MM = Read("<MultiMonitor><Settings><UseLB2>true</UseLB2></Settings><Platforms /></MultiMonitor>");

            Assert.Empty(MM.Platforms.Platform);
        }
    }
}
