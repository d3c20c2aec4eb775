/*
 * A Big Box theme element that takes no part in navigation. Its selection handler is empty, and
 * every key handler returns false, which leaves each press for Big Box to handle as usual.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Unbroken.LaunchBox.Plugins;
using Unbroken.LaunchBox.Plugins.Data;

namespace MultiMonitor2022
{
    public class BBselectionChanged : UserControl, IBigBoxThemeElementPlugin
    {
        /// <summary>
        /// Selection changes are acted on in SystemEvents.OnEventRaised under "SelectionChanged".
        /// This handler does nothing with its arguments.
        /// </summary>
        public void OnSelectionChanged(FilterType filterType, string filterValue, IPlatform platform, IPlatformCategory category, IPlaylist playlist, IGame game)
        {
        }

        public bool OnDown(bool held)
        {
            // False on every direction, held or not, so the element never captures input.
            return false;
        }

        public bool OnEnter()
        {
            return false;
        }

        public bool OnEscape()
        {
            return false;
        }

        public bool OnLeft(bool held)
        {
            return false;
        }

        public bool OnPageDown()
        {
            return false;
        }

        public bool OnPageUp()
        {
            return false;
        }

        public bool OnRight(bool held)
        {
            return false;
        }

        public bool OnUp(bool held)
        {
            return false;
        }
    }
}
