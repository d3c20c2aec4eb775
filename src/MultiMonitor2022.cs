using MultiMonitor2022;
using MultiMonitor2022.Common;
using System;
using System.Windows;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using Unbroken.LaunchBox.Plugins;
using Cursor = System.Windows.Forms.Cursor;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using Unbroken.LaunchBox.Plugins.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

namespace MultiMonitor2022
{
    public class Test // Contains methods for image and window management.
    {
        public static void OpenWindow(Rectangle monitor, string imgPath, int w, bool stretch = false, IGame? game = null, bool rotate = false, double Box3Dzoom = 3) // Method to open an image in a new window.
        {
            OpenWindow(ref SetupImages.tempImage, monitor, imgPath, stretch, game, Box3Dzoom);
        }
        // Opens the window and keeps its handle in slot: the setup's test window, or one of SystemEvents' two.
        public static void OpenWindow(ref IntPtr slot, Rectangle monitor, string imgPath, bool stretch, IGame game, double Box3Dzoom)
        {
            IntPtr hWnd;//makes a new intpointer to store the window handle after showing it
            try
            {
                var w_test = new ImageWindow // Create a new ImageWindow instance.
                {
                    Left = monitor.Left, // Set the window's left position.
                    Top = monitor.Top, // Set the window's top position.
                    Width = monitor.Width, // Set the window's width.
                    Height = monitor.Height // Set the window's height.
                };
                // Fill ignores the aspect ratio, while the Image default, Uniform, keeps it.
                if (stretch) w_test.image1.Stretch = System.Windows.Media.Stretch.Fill;
                if (game != null)
                {
                    // Showing the 3D box hides the picture, so imgPath goes unused here.
                    w_test.image1.Visibility = Visibility.Collapsed;
                    w_test.threeDModel.Visibility = Visibility.Visible;
                    // Maps the setting 1 to 5 to a divisor, where 1 gives the smallest box and 5
                    // the largest. Other values are used as the divisor directly, and the default
                    // 3 becomes 2.
                    if (Box3Dzoom == 1) Box3Dzoom = 3; else if (Box3Dzoom == 2) Box3Dzoom = 2.5; else if (Box3Dzoom == 3) Box3Dzoom = 2; else if (Box3Dzoom == 4) Box3Dzoom = 1.5; else if (Box3Dzoom == 5) Box3Dzoom = 1;
                    // The box keeps the monitor's shorter side and divides the longer one, so
                    // 1920x1080 at setting 3 gives a 960x1080 box.
                    if (monitor.Width > monitor.Height)
                    {
                        w_test.threeDModel.Height = monitor.Height;
                        w_test.threeDModel.Width = monitor.Width / Box3Dzoom;
                    }
                    else
                    {
                        w_test.threeDModel.Height = monitor.Height / Box3Dzoom;
                        w_test.threeDModel.Width = monitor.Width;
                    }
                    w_test.threeDModel.DataContext = game;
                }
                else
                {
                    w_test.threeDModel.Visibility = Visibility.Collapsed;
                    // A relative imgPath throws here and ends in the catch below.
                    w_test.image1.Source = new BitmapImage(new Uri(imgPath)); // Set the image source.
                    w_test.image1.Width = w_test.Width; // Set the image width.
                    w_test.image1.Height = w_test.Height; // Set the image height.
                }
                w_test.Show(); // Show the window
                // The handle exists only once Show has created the native window.
                hWnd = new WindowInteropHelper(w_test).Handle;//gets the window handle of the just opened window
            }
            catch //if anything goes wrong
            {
                CloseWindow(SystemEvents.hWnd);//closes the screen dimmer, if enabled
                return;
            }
            // The previous window closes only after the new one is shown, and stays open when
            // opening failed.
            CloseWindow(slot); // Close the previous window.
            slot = hWnd; // Store the new window's handle.
        }
        public static void CloseWindow(IntPtr hWnd) // Method to close a window by its handle.
        {
            try
            {
                // 0x0010 is WM_CLOSE. Errors are ignored so a stale handle cannot stop the caller.
                MonitorInfo.SendMessage(hWnd, 0x0010, IntPtr.Zero, IntPtr.Zero); // Send a close message to the window.
            }
            catch { }
        }
    }
    public class ToolsMenu : ISystemMenuItemPlugin // Class for Tools menu item functionality.
    {
        readonly string ver = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
        public string Caption => "MultiMonitor Setup (v" + ver + ")"; // Get the caption for the menu item.
        public Image IconImage => Resource.MultiMonitor; // Get the icon image for the menu item.
        public bool ShowInLaunchBox => true; // Determine if the menu item should be shown in LaunchBox.
        public bool ShowInBigBox => false; // Determine if the menu item should be shown in BigBox.
        public bool AllowInBigBoxWhenLocked => false; // Determine if the menu item should be allowed in BigBox when locked.
        public void OnSelected() // Method to execute when the menu item is selected.
        {
            new SetupImages().Show(); // Show the setup images window.
        }
    }

}
