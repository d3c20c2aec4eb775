/*
 * Builds a settings window for a multi-monitor plugin. It fills the dropdowns with monitor numbers
 * and image-type names, then loads Settings.xml into the controls. If the file is missing it is
 * first created with defaults, and missing newer elements are added to it. Save writes the
 * controls and the per-platform rows of the custImages grid back into the same file, then copies
 * the values into static fields of SystemEvents. The constructor order matters: GetVersion decides
 * the entries GenerateLists adds, and ReadXML needs those filled lists and the shared gImage
 * collection. The Test buttons preview an image on the LB2 monitor using the current, unsaved
 * control values.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using MultiMonitor2022.Common;
using MultiMonitor2022.Model.Settings;
using MultiMonitor2022.View;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using Unbroken.LaunchBox.Plugins.Data;
using Unbroken.LaunchBox.Plugins;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Drawing;

namespace MultiMonitor2022
{
    //====================================================================================================================================
    public partial class SetupImages : Window
    {
        /// <summary>
        /// Folder of the executing assembly; ReadXML, Save_Button_Click and ResetSystemEventsValues
        /// all combine it with "Settings.xml", so the three always work on the same file.
        /// </summary>
        private readonly string pluginFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        //=========================================================================================
        public static IntPtr tempImage = IntPtr.Zero;
        /// <summary>
        /// Product version parts of LaunchBox.exe, set by GetVersion and read by GenerateLists to
        /// decide whether "3D Box Model" is offered.
        /// </summary>
        private int major = 0;
        private int minor = 0;
        /// <summary>
        /// Game image type names. One collection is the ItemsSource of gameList, gameList1 and the
        /// image1 and image2 grid columns, so an entry added here appears in all four.
        /// </summary>
        private ObservableCollection<string> gImage { get; set; }

        //=========================================================================================
        public SetupImages()
        {
            // Must run first, because every later call fills or reads named controls created here.
            InitializeComponent();
            // GetVersion has to come before GenerateLists, and GenerateLists before ReadXML, which
            // sets combo box text and binds grid columns to gImage.
            GetVersion();
            GenerateLists();
            ReadXML();

            // Platform picker used only by Test_Click. Names are sorted alphabetically, and index
            // 0 preselects the first so SelectedValue is set before any click.
            AllPlatforms.ItemsSource = PluginHelper.DataManager.GetAllPlatforms().Select(r => r.Name).OrderBy(r => r).ToList();
            AllPlatforms.SelectedIndex = 0;
        }

        //=========================================================================================================
        private void GetVersion()
        {
            // Reads the version of LaunchBox.exe located in the application's base directory.
            string path = System.AppDomain.CurrentDomain.BaseDirectory + "/LaunchBox.exe";

            // For a product version of 13.1 this gives major 13 and minor 1, which passes the
            // version test in GenerateLists. Each call reads the file's version info again.
            major = FileVersionInfo.GetVersionInfo(path).ProductMajorPart;
            minor = FileVersionInfo.GetVersionInfo(path).ProductMinorPart;
        }
        //===========================================================================
        private void GenerateLists() //used to create the listss of values in the dropdown menus
        {
            //add monitor numbers
            for (int i = 0; i < System.Windows.Forms.Screen.AllScreens.Length; i++)
            {
                // One entry per connected screen, numbered from 1. Three screens give 1, 2, 3 in
                // each dropdown, and later code subtracts 1 to get the AllScreens index.
                BBmonitor3Number.Items.Add(i + 1);
                LBmonitor2Number.Items.Add(i + 1);
                LBmonitor3Number.Items.Add(i + 1);
            }

            //add images types for use with the 2nd (3rd) monitor
            gImage = new ObservableCollection<string>()
            {
                "Screenshot", "Box Front", "Marquee", "Box Back", "Box 3D", "Cart 3D", "Cart Front", "Cart Back", "Game Clear Logo",
                "Game Background", "*Game Controls", "Advertisement Flyer", "Box-Front-Reconstructed", "Fanart-Box-Front", "*Custom Folder"
            };

            // 13.1 and every later version add the option, while 13.0 and 12.x do not.
            if (major > 13 || (major == 13 && minor >= 1)) gImage.Add("3D Box Model");
            // Both game dropdowns share the same collection instance as their item source.
            gameList.ItemsSource = gImage;
            gameList1.ItemsSource = gImage;

            //add platform types
            List<String> platform = new List<string>() { "Platform Device", "Platform Background", "Default Box", "Default 3D Box",
                "Platform Banner", "Default Cart", "Default 3D Cart", "Platform Clear Logo", "Platform Fanart" };

            // The platform, playlist and category lists below are fixed and do not depend on the
            // version.
            platformList.ItemsSource = platform;

            //add playlist types
            List<String> playlist = new List<string>() { "Playlist Banner", "Playlist Device", "Playlist ClearLogo", "Playlist Background",
                "Playlist Default Box","Playlist Default 3DBox", "Playlist Default Cart", "Playlist Default 3DCart" };

            playlistList.ItemsSource = playlist;

            //add category types
            List<String> category = new List<string>() { "Category Banner", "Category Device", "Category ClearLogo", "Category Background" };
            categoryList.ItemsSource = category;
        }

        //=========================================================================================
        private void ReadXML()
        {
            // Same file name and folder as used by Save_Button_Click and ResetSystemEventsValues.
            string path = Path.Combine(pluginFolder, "Settings.xml");

            // When the file exists, its values are shown. Otherwise the else branch writes a
            // default file and calls ReadXML again, which then takes this branch.
            if (File.Exists(path))
            {
                //get all the values from the settings.xml file and put them in the current window
                try
                {
                    // The element names the serializer expects come from the MultiMonitor model,
                    // not from this method.
                    XmlSerializer serializer = new XmlSerializer(typeof(MultiMonitor));

                    using (StreamReader reader = new StreamReader(path))
                    {
                        MultiMonitor MM = (MultiMonitor)serializer.Deserialize(reader);

                        // Copies the saved global image choices into the dropdowns. gameList and
                        // gameList1 also become the default images for grid rows built below.
                        gameList.Text = MM.Settings.Game;
                        gameList1.Text = MM.Settings.Game2;
                        platformList.Text = MM.Settings.Platform;
                        categoryList.Text = MM.Settings.Category;
                        playlistList.Text = MM.Settings.Playlist;
                        // Monitor numbers become strings such as "2", matching the items
                        // GenerateLists added.
                        BBmonitor3Number.Text = MM.Settings.BBmonitor3.ToString();
                        LBmonitor2Number.Text = MM.Settings.LBmonitor2.ToString();
                        LBmonitor3Number.Text = MM.Settings.LBmonitor3.ToString();
                        // bool.Parse accepts "true" or "false" in any letter case, so the
                        // "True"/"False" written by Save works. Any other value throws into the
                        // outer catch and shows the error box.
                        UseBB3.IsChecked = bool.Parse(MM.Settings.UseBB3);
                        UseLB2.IsChecked = bool.Parse(MM.Settings.UseLB2);
                        UseLB3.IsChecked = bool.Parse(MM.Settings.UseLB3);

                        //create a list with all platforms in the setttings.xml that have a custom image
                        ObservableCollection<Model.Settings.Platform> savedPlatforms = new ObservableCollection<Model.Settings.Platform>();
                        // If MM.Platforms is null, the count is a null int?. Comparing i against
                        // it is false, so the loop runs zero times and a file without a Platforms
                        // element gives an empty list.
                        for (int i = 0; i < MM?.Platforms?.Platform.Count(); i++)
                        {
                            // Only Name, Image1 and Image2 are copied into the working list.
                            savedPlatforms.Add(new Model.Settings.Platform() { Name = MM.Platforms.Platform[i].Name, Image1 = MM.Platforms.Platform[i].Image1, Image2 = MM.Platforms.Platform[i].Image2 });
                        }
                            
                        //get all the platforms in the LaunchBox database
                        IPlatform[] allPlatforms = PluginHelper.DataManager.GetAllPlatforms();

                        ObservableCollection<Model.Settings.Platform> customImages = new ObservableCollection<Model.Settings.Platform>();

                        //cross-reference the two lists and enter values into the custImages grid
                        foreach (IPlatform item in allPlatforms)
                        {
                            Model.Settings.Platform xPlat = null;
                            // If several saved entries share the name, the loop leaves the last
                            // one in xPlat. With no match, xPlat stays null.
                            foreach (Model.Settings.Platform x in savedPlatforms.Where(x => x.Name == item.Name))
                            {
                                xPlat = x;
                            }

                            // Each column falls back to the global choice unless a saved value
                            // exists. With Game "Screenshot", Game2 "Box Front" and a saved Image1
                            // "Marquee" with Image2 null, the row becomes "Marquee"/"Box Front".
                            string image1 = MM.Settings.Game;
                            if (xPlat?.Image1 != null) image1 = xPlat.Image1;

                            string image2 = MM.Settings.Game2;
                            if (xPlat?.Image2 != null) image2 = xPlat.Image2;

                            customImages.Add(new Model.Settings.Platform { Name = item.Name, Image1 = image1, Image2 = image2 });
                        }

                        // Rows are sorted by platform name into a fresh collection, which becomes
                        // the grid's source.
                        custImages.ItemsSource = new ObservableCollection<Model.Settings.Platform>(customImages.OrderBy(item => item.Name));

                        //bind the columns to the list of game box types
                        image1.ItemsSource = gImage;
                        image2.ItemsSource = gImage;

                        // Closing the reader here releases the file before the blocks below may
                        // save to it.
                        reader.Close();

                        //start importing the settings that don't exist in Settings.xml for the older versions
                        //make sure the user still has all the saved values if they install this plugin but don't change the settings
                        //it "fixes" the Settings.xml file
                        XDocument xmlDoc = XDocument.Load(path);

                        // Each of the four blocks reads one newer setting. If the element is
                        // missing, the parse or the .Value on a null result throws. The catch then
                        // appends the element with its default under the first Settings element,
                        // saves, and calls ReadXML again to reload every control from the updated
                        // file.
                        try
                        {
                            dontHide.IsChecked = bool.Parse(MM.Settings.DontHide);
                        }
                        catch
                        {
                            XElement lastOne = xmlDoc.Descendants("Settings").FirstOrDefault();
                            lastOne.Add(new XElement("dontHide", "false"));
                            xmlDoc.Save(path);
                            ReadXML();
                        }

                        try
                        {
                            stretch.IsChecked = bool.Parse(MM.Settings.Stretch);
                        }
                        catch
                        {
                            XElement lastOne = xmlDoc.Descendants("Settings").FirstOrDefault();
                            lastOne.Add(new XElement("stretch", "false"));
                            xmlDoc.Save(path);
                            ReadXML();
                        }

                        try
                        {
                            BoxModelZoom.Value = Convert.ToDouble(xmlDoc.Descendants("Box3Dzoom").FirstOrDefault().Value);
                        }
                        catch
                        {
                            XElement lastOne = xmlDoc.Descendants("Settings").FirstOrDefault();
                            lastOne.Add(new XElement("Box3Dzoom", "3"));
                            xmlDoc.Save(path);
                            ReadXML();
                        }
                        try
                        {
                            // An empty CustomFolder element yields "" without throwing, so this
                            // catch runs only when the element is absent.
                            InputTextBox.Text = xmlDoc.Descendants("CustomFolder").FirstOrDefault().Value;
                        }
                        catch
                        {
                            XElement lastOne = xmlDoc.Descendants("Settings").FirstOrDefault();
                            lastOne.Add(new XElement("CustomFolder", string.Empty));
                            xmlDoc.Save(path);
                            ReadXML();
                        }
                    }
                }
                catch (Exception ex) { MyMessageBox.Show("Error:", "Error opening xml", ex.Message); }
            }
            else
            {
                //missing Settings.xml file, so create a new one and populate with default values
                int numMonitors = System.Windows.Forms.Screen.AllScreens.Length;
                // Default monitor numbers by screen count: three or more screens give 3, 2, 3; two
                // give 2, 2, 2; one gives 1, 1, 1.
                string bb;
                string lb2;
                string lb3;
                if (numMonitors >= 3)
                {
                    bb = "3";
                    lb2 = "2";
                    lb3 = "3";
                }
                else if (numMonitors == 2)
                {
                    bb = "2";
                    lb2 = "2";
                    lb3 = "2";
                }
                else
                {
                    bb = "1";
                    lb2 = "1";
                    lb3 = "1";
                }

                XDocument doc;

                // Element names here must match those the catch blocks above and Save_Button_Click
                // look up by name. No Platforms element is written; Save adds one the first time a
                // custom row needs it.
                doc = new XDocument(
                    new XElement("MultiMonitor",            //root
                    new XElement("Settings",                //Settings
                    new XElement("game", "Screenshot"),     //Image on LB2
                    new XElement("game2", "Box Front"),     //Image on LB3
                    new XElement("platform", "Platform Device"),
                    new XElement("category", "Category Banner"),
                    new XElement("playlist", "Playlist Banner"),
                    new XElement("BBmonitor3", bb),        //actual monitor # for Big Box
                    new XElement("LBmonitor2", lb2),        //actual monitor # for LB2
                    new XElement("LBmonitor3", lb3),        //actual monitor # for LB3
                    new XElement("UseBB3", "true"),         //checkbox to use Big Box on monitor 3
                    new XElement("UseLB2", "true"),         //checkbox to use 2nd monitor
                    new XElement("UseLB3", "true"),         //checkbox to use 3rd monitor
                    new XElement("dontHide", "false"),      //checkbox to hide the Launchbox GUI during gameplay on LB2
                    new XElement("stretch", "false"),       //checkbox to stretch the image on LB2 to fit full monitor
                    new XElement("Box3Dzoom", "3"),         //percentage to zoom the 3D Box Model
                    new XElement("CustomFolder") ) ) ) ;      //path to the auto-design images if folder is choosen

                // Writing the file first lets the recursive call below take the file-exists
                // branch.
                doc.Save(path); //save the XDoc with all the default settings values entered above

                ReadXML(); //load the newly created settings into the GUI
            } //if the file exists
        } //ReadXML function


        //=========================================================================================
        private void ResetDataGrid_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the grid with every platform set to the current game dropdown values,
            // discarding overrides shown in the grid. The file is unchanged until Save, which then
            // drops the Platform entries of rows equal to the globals.
            IPlatform[] allPlatforms = PluginHelper.DataManager.GetAllPlatforms();
            ObservableCollection<Model.Settings.Platform> customImages = new ObservableCollection<Model.Settings.Platform>();

            foreach (IPlatform item in allPlatforms)
            {
                customImages.Add(new Model.Settings.Platform { Name = item.Name, Image1 = gameList.Text, Image2 = gameList1.Text});
            }

            custImages.ItemsSource = new ObservableCollection<Model.Settings.Platform>(customImages.OrderBy(item => item.Name));

        }

        //=========================================================================================
        private void Save_Button_Click(object sender, RoutedEventArgs e)
        {
            // Directory.Exists is false for an empty path. With no valid folder, saving is refused
            // if either global game image or any grid row uses "*Custom Folder".
            if (!Directory.Exists(InputTextBox.Text))
            {
                if ((gameList.Text == "*Custom Folder") || (gameList1.Text == "*Custom Folder"))
                {
                    MyMessageBox.Show("You have a game image set to \"*Custom Folder\" but the folder doesn't exist.", "Folder Does not Exist", "Either change the image type(s) or select a valid folder");
                    return;
                }
                else
                {
                    if (custImages.Items.Cast<Model.Settings.Platform>().Any(row => row.Image1 == "*Custom Folder" || row.Image2 == "*Custom Folder"))
                    {
                        MyMessageBox.Show("You have a game image set to \"*Custom Folder\" but the folder doesn't exist.", "Folder Does not Exist:", "Either change the image type(s) or select a valid folder");
                        return;
                    }
                }
            }

            string path = Path.Combine(pluginFolder, "Settings.xml");

            // The file on disk is edited in place, so elements not set here keep their content.
            // Every element looked up below is expected to exist, which ReadXML ensures by adding
            // missing ones.
            XDocument xmlDoc = XDocument.Load(path);

            xmlDoc.Descendants("game").FirstOrDefault().Value = gameList.Text;
            xmlDoc.Descendants("game2").FirstOrDefault().Value = gameList1.Text;
            xmlDoc.Descendants("platform").FirstOrDefault().Value = platformList.Text;
            xmlDoc.Descendants("category").FirstOrDefault().Value = categoryList.Text;
            xmlDoc.Descendants("playlist").FirstOrDefault().Value = playlistList.Text;
            xmlDoc.Descendants("BBmonitor3").FirstOrDefault().Value = BBmonitor3Number.Text;
            xmlDoc.Descendants("LBmonitor2").FirstOrDefault().Value = LBmonitor2Number.Text;
            xmlDoc.Descendants("LBmonitor3").FirstOrDefault().Value = LBmonitor3Number.Text;
            // IsChecked.ToString gives "True" or "False", which ReadXML parses back with
            // bool.Parse.
            xmlDoc.Descendants("UseBB3").FirstOrDefault().Value = UseBB3.IsChecked.ToString();
            xmlDoc.Descendants("UseLB2").FirstOrDefault().Value = UseLB2.IsChecked.ToString();
            xmlDoc.Descendants("UseLB3").FirstOrDefault().Value = UseLB3.IsChecked.ToString();
            xmlDoc.Descendants("dontHide").FirstOrDefault().Value = dontHide.IsChecked.ToString();
            xmlDoc.Descendants("stretch").FirstOrDefault().Value = stretch.IsChecked.ToString();
            xmlDoc.Descendants("Box3Dzoom").FirstOrDefault().Value = BoxModelZoom.Value.ToString();
            xmlDoc.Descendants("CustomFolder").FirstOrDefault().Value = InputTextBox.Text;

            //get all the platforms from Settings.xml
            List<string> settingsPlatformNames = xmlDoc.Descendants("Platforms")
                                  .Elements("Platform")
                                  .Elements("Name")
                                  .Select(item => item.Value).ToList();

            //This is the array of platforms in the custom images grid
            //compare it to the one from the Settings.xml
            foreach (Model.Settings.Platform row in custImages.Items)
            {
                // A row is stored only when it differs from the global choices. With globals
                // "Screenshot"/"Box Front", a row "Screenshot"/"Marquee" is written, while a row
                // "Screenshot"/"Box Front" is removed from the file if present.
                if (row.Image1 != gameList.Text || row.Image2 != gameList1.Text)
                {
                    if (settingsPlatformNames.Contains(row.Name))
                    {
                        // sets the Image1 and Image2 value
                        XElement updateNode = xmlDoc.Descendants("Platform").SingleOrDefault(p => p.Element("Name").Value == row.Name);
                        updateNode.Element("Image1").Value = row.Image1;
                        updateNode.Element("Image2").Value = row.Image2;
                    }
                    else
                    {
                        // The Platforms container is created on the first row that needs storing
                        // and added under the root.
                        if (xmlDoc.Descendants("Platforms").FirstOrDefault() == null)
                        {
                            XElement newplatforms = new XElement("Platforms");
                            xmlDoc.Element("MultiMonitor").Add(newplatforms);
                        }

                        // New entries follow the Name, Image1, Image2 layout that ReadXML and
                        // ResetSystemEventsValues deserialize.
                        XElement n = new XElement("Platform",
                                            new XElement("Name", row.Name),
                                            new XElement("Image1", row.Image1),
                                            new XElement("Image2", row.Image2));
                        xmlDoc.Element("MultiMonitor").Element("Platforms").Add(n);
                    }
                }
                else
                {
                    // A row matching the globals needs no entry, so any stored one is removed.
                    if (settingsPlatformNames.Contains(row.Name))
                    {
                        XElement xElementToRemove = xmlDoc.Descendants("Platform").SingleOrDefault(p => p.Element("Name").Value == row.Name);
                        xElementToRemove.Remove();
                    }
                }
            }

            //Since you can remove a platform in LaunchBox. Remove any platforms from the Settings.xml that are no longer in LaunchBox
            List<string> launchBoxPlatforms = PluginHelper.DataManager.GetAllPlatforms().Select(r => r.Name).ToList();
            // Second pass: entries saved for platforms no longer in the database are deleted from
            // the file.
            foreach (string item in settingsPlatformNames)
            {
                if (!launchBoxPlatforms.Contains(item))
                {
                    XElement xElementToRemove = xmlDoc.Descendants("Platform").SingleOrDefault(p => p.Element("Name").Value == item);
                    xElementToRemove.Remove();
                }
            }

            // Save the updated XML document
            try
            {
                // A failed save only shows a message. ResetSystemEventsValues still runs
                // afterwards.
                xmlDoc.Save(path);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("Error saving Settings.xml", "ERROR", ex.Message);
                
            }

            // Applies the values to the running plugin without a restart.
            ResetSystemEventsValues();
        } //--------------------------------------------------

        //=========================================================================================
        private void ResetSystemEventsValues()
        {
            // Global image choices and checkbox states come straight from the controls.
            // Per-platform overrides are taken by re-reading the Settings.xml just written.
            Methods.Log("\n************************************************************");
            Methods.Log("Settings.xml saved.  Resetting images and monitors");
            //basic settings
            SystemEvents.gameImage = gameList.Text;
            SystemEvents.gameImage2 = gameList1.Text;
            SystemEvents.platformImage = platformList.Text;
            SystemEvents.categoryImage = categoryList.Text;
            SystemEvents.playlistImage = playlistList.Text;
            // The cast truncates the zoom value, so 3.7 becomes 3.
            SystemEvents.Box3Dzoom = (int)BoxModelZoom.Value;
            SystemEvents.customFolder = InputTextBox.Text;
            string path = Path.Combine(pluginFolder, "Settings.xml");

            //re-load the Settings.xml file

            XmlSerializer serializer = new XmlSerializer(typeof(MultiMonitor));
            using (StreamReader reader = new StreamReader(path))
            {
                MultiMonitor MM = (MultiMonitor)serializer.Deserialize(reader);

                //set the custom platform images
                SystemEvents.customPlatformImages = new ObservableCollection<Model.Settings.Platform>();
                // Both collections are rebuilt from the file. setupPlatforms lists the names of
                // the platforms in customPlatformImages, in the same order.
                SystemEvents.setupPlatforms = new List<string>();
                for (int i = 0; i < MM?.Platforms?.Platform.Count(); i++)
                {
                    SystemEvents.customPlatformImages.Add(new Model.Settings.Platform() { Name = MM.Platforms.Platform[i].Name, Image1 = MM.Platforms.Platform[i].Image1, Image2 = MM.Platforms.Platform[i].Image2 });
                    SystemEvents.setupPlatforms.Add(MM.Platforms.Platform[i].Name);
                }

                //Gather settings from the checkboxes
                SystemEvents.UseLB2 = UseLB2.IsChecked.Value;
                SystemEvents.UseLB3 = UseLB3.IsChecked.Value; //checkbox to use Launchbox on 3rd monitor
                SystemEvents.dontHide = dontHide.IsChecked.Value;
                SystemEvents.stretch = stretch.IsChecked.Value;

                //monitors
                if (SystemEvents.UseLB2 == false) //if the user chose to NOT use a LB2
                {
                    SystemEvents.allGoodLB2 = false;
                    Methods.Log("LaunchBox 2nd monitor is turned off in Settings");
                }
                else //if the user chose to use a LB2
                {
                    //Get the monitors
                    string LB_Two = LBmonitor2Number.Text;
                    string LB_Three = LBmonitor3Number.Text;

                    //-------------------------------------------------------------------------
                    int useMonitor2 = Convert.ToInt32(LB_Two) - 1;
                    // Bounds is read only when CheckMonitors returns true for this index.
                    SystemEvents.allGoodLB2 = Methods.CheckMonitors("LB2", useMonitor2);
                    if (SystemEvents.allGoodLB2)
                    {
                        SystemEvents.LB2monitor = System.Windows.Forms.Screen.AllScreens[useMonitor2].Bounds;
                        Methods.Log(string.Format("\tLB2Mon WxH = {0} x {1}\n\tAll Good 2 = {2}\n",
                            SystemEvents.LB2monitor.Width, SystemEvents.LB2monitor.Height, SystemEvents.allGoodLB2));
                    }
                    else
                    {
                        Methods.Log("Something is screwy with the LB 2nd monitor setting.\n\tIt's set to use monitor #" + LB_Two + ".");
                    }

                    // Logged only when LB2 is in use; stretch was already copied to SystemEvents
                    // above.
                    if (stretch.IsChecked.Value) Methods.Log("LaunchBox 2nd monitor Stretch is turned on in Settings");

                    //-------------------------------------------------------------------------
                    if (SystemEvents.UseLB3 == false) //if the user chose to NOT use a LB3
                    {
                        Methods.Log("LaunchBox 3rd monitor is turned off in Settings");
                    }
                    else //if the user chose to use a LB3
                    {
                        // Same 1-based to 0-based conversion as for LB2.
                        int useLB3 = Convert.ToInt32(LB_Three) - 1;
                        SystemEvents.allGoodLB3 = Methods.CheckMonitors("LB3", useLB3);
                        if (SystemEvents.allGoodLB3)
                        {
                            SystemEvents.LB3monitor = System.Windows.Forms.Screen.AllScreens[useLB3].Bounds;
                            Methods.Log(string.Format("\tLB3Mon WxH = {0} x {1}\n\tAll Good 3 = {2}\n",
                                SystemEvents.LB3monitor.Width, SystemEvents.LB3monitor.Height, SystemEvents.allGoodLB3));
                        }
                        else
                        {
                            Methods.Log("Something is screwy with the LB 3rd monitor setting.\n\tIt's set to use monitor #" + LB_Three + ".");
                        }
                    }
                }//end of if Use LB2

                Methods.Log("************************************************************");
            }//end of using
        }//FUNCTION

        /// <summary>
        /// Closes this window and opens the theme setup window in its place.
        /// </summary>
        private void Themes_Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            SetupThemes setupThemes = new SetupThemes();
            setupThemes.Show();
        }

        private async void Identify_Displays_Button_Click(object sender, RoutedEventArgs e)
        {
            // The displays are labelled one after another. Each label stays for 1.5 seconds, so
            // three monitors take about 4.5 seconds. The wait is awaited, so the dispatcher can
            // draw the label meanwhile.
            for (int i = 0; i < System.Windows.Forms.Screen.AllScreens.Length; i++)
            {
                Rectangle m = System.Windows.Forms.Screen.AllScreens[i].Bounds;
                View.SplashScreen s = new View.SplashScreen
                {
                    Left = m.Left,
                    Top = m.Top,
                    Width = m.Width,
                    Height = m.Height
                };
                // The label fills the window, and its font is half the screen height. A
                // 1080-pixel-tall screen gives a font size of 540.
                s.moni.Width = s.Width;
                s.moni.Height = s.Height;
                s.moni.FontSize = s.Height / 2;
                s.moni.Content = (i + 1).ToString();
                // WPF does not allow AllowsTransparency to change once a window is shown, so it is
                // set before Show.
                s.AllowsTransparency = true;
                s.Show();

                await Task.Delay(1500);

                s.Close();
            }

        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the window be dragged by pressing the left mouse button on any area that does
            // not handle the event itself.
            DragMove();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            // Closes any open test preview before closing the settings window.
            Test.CloseWindow(tempImage);
            this.Close();
        }

        /// <summary>
        /// Previews "3Dmodel" for a random game of the picked platform on the chosen LB2 monitor.
        /// It uses the unsaved stretch and zoom controls, so settings can be tried before Save.
        /// </summary>
        private void Test_Click(object sender, RoutedEventArgs e)
        {
            //switch to monitor 2 to get the width and height values of the monitor

            string LB_Two = this.LBmonitor2Number.Text;
            // Number from the dropdown minus 1 gives the AllScreens index, for example "2" gives
            // 1.
            int monitor = Convert.ToInt32(LB_Two) - 1;
            Rectangle LB2monitor = System.Windows.Forms.Screen.AllScreens[monitor].Bounds;

            //----------------------------------------------------------------------
            string primeImage = "3Dmodel";
            bool stretch1 = stretch.IsChecked.Value;
            IPlatform[] allPlatforms = PluginHelper.DataManager.GetAllPlatforms();
            string selectedPlatform = AllPlatforms.SelectedValue.ToString();
            IPlatform platform = allPlatforms.Where(r => r.Name == selectedPlatform)?.FirstOrDefault();
            // Returns without a message when the platform is not found or has no games.
            if (platform == null || platform.GetAllGames(false, false).Length == 0) return;

            //----------------------------------------------------------------------
            Random rnd = new Random();
            // The upper bound is exclusive, so with 10 games the index is 0 to 9.
            int index = rnd.Next(0, platform.GetAllGames(false, false).Count());
            IGame aGame = platform.GetAllGames(false, false)[index];

            double Box3Dzoom = BoxModelZoom.Value;

            // Dispatcher.Invoke runs the call on the UI thread. This click handler is already on
            // that thread, so the call runs at once.
            Application.Current.Dispatcher.Invoke(() => Test.OpenWindow(LB2monitor, primeImage, 1, stretch1, aGame, false, Box3Dzoom));
        }

        private void CloseTest_Click(object sender, RoutedEventArgs e)
        {
            Test.CloseWindow(tempImage);
        }

        //=========================================================================================
        private void CFolder_Click(object sender, RoutedEventArgs e)
        {
            // Shows the input panel; YesButton_Click and CancelButton_Click hide it again.
            InputBox.Visibility = Visibility.Visible;
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts in an Images folder under the current working directory, or in the
            // typed folder if that exists.
            string initialDir = Path.Combine(System.IO.Directory.GetCurrentDirectory(), "Images");
            if (!String.IsNullOrEmpty(InputTextBox.Text) && System.IO.Directory.Exists(InputTextBox.Text))
                initialDir = InputTextBox.Text;

            using (CommonOpenFileDialog dlg = new CommonOpenFileDialog("Select Custom Folder"))
            {
                dlg.IsFolderPicker = true;
                dlg.InitialDirectory = initialDir;

                if (dlg.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    // Only an OK result changes the path. Cancelling keeps the previous text.
                    InputTextBox.Text = dlg.FileName;
                }

                // Runs after the dialog whatever its result, bringing this window back to the
                // front.
                ReFocus();
            }
        }
       
        //=========================================================================================
        private void ReFocus()
        {
            // Shows, focuses and activates the window, and restores it from a minimized state.
            this.Show();
            this.Focus();
            this.Activate();
            this.WindowState = WindowState.Normal;
        }

        //=========================================================================================
        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            // The panel closes only for an existing folder. Otherwise a message explains why, and
            // the panel stays open.
            if (!String.IsNullOrEmpty(InputTextBox.Text) && System.IO.Directory.Exists(InputTextBox.Text))
            {
                InputBox.Visibility = Visibility.Collapsed;
            }
            else if (String.IsNullOrEmpty(InputTextBox.Text))
            {
                MyMessageBox.Show("Click Browse to select a folder", "No Folder Selected", "or click Cancel to close", TaskDialogStandardIcon.None, TaskDialogStandardButtons.None);
            }
            else
            {
                MyMessageBox.Show("Click Browse to select a valid folder", "Folder Does Not Exist", "or click Cancel to clear", TaskDialogStandardIcon.None, TaskDialogStandardButtons.None);
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the path means Save refuses any "*Custom Folder" choice until a folder is
            // picked again.
            InputBox.Visibility = Visibility.Collapsed;
            InputTextBox.Text = String.Empty;
        }
    }//end of class
}//-----------------------------------------------------------------------------------
