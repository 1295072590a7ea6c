/*
 * Provides small UI helpers: an extension that runs an action on each item with its zero-based
 * position, a memoizer caching a two-argument function's results by argument pair, and a single
 * shared creator for the section plane settings dock window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;


namespace Autodesk.Pelvotor.Gui.Roamer
{
    public static class Enumerator
    {
        public static void Enumerate<T>(this IEnumerable<T> ie, Action<T, int> action)
        {
            // For items a, b, c the action receives (a,0), (b,1), (c,2); an empty sequence never
            // calls it.
            var index = 0;
            foreach (var item in ie)
            {
                // Call the action with the specified action
                // and the correspondent count
                action(item, index++);
            }
        }
    }

    public static class MemoUtility
    {
        /// <summary>
        /// Memoise - to cache previous result if exists
        /// </summary>
        public static Func<A, B, R> Memoize<A, B, R>(Func<A, B, R> f)
        {
            // Captured by the returned delegate, so each Memoize call gets its own cache that
            // lives as long as that delegate; entries are never removed.
            var map = new Dictionary<KeyValuePair<A, B>, R>();
            return (a, b) =>
            {
                var key = new KeyValuePair<A, B>(a, b);
                R value;
                if (map.TryGetValue(key, out value))
                {
                    return value;
                }
                // Only reached on a cache miss; if f throws, nothing is stored and the next call
                // retries.
                value = f(a, b);
                map.Add(key, value);

                return value;
            };
        }
    }

    //Section Plane Settings Dock Window
    public class SectionPlaneSettingsDockWindow : Gui.Generic.WPFControlCreator
    {
        public static readonly Gui.Generic.WPFControlCreator Instance = new SectionPlaneSettingsDockWindow();

        private static readonly Guid Id = Guid.Parse("866D357C-F81F-49a2-BA5A-C1A623C7B85C");

        /// <summary>
        /// Private so Instance stays the only creator.
        /// </summary>
        private SectionPlaneSettingsDockWindow()
        {
        }

        override protected FrameworkElement CreateControl()
        {
            return new SectionPlaneSettingsControl();
        }

        public override void CreateDockWindow(ToolkitWrappers.NWForm mainWin)
        {
            Initialise(
                mainWin.CreateDockWindow(this, Api.Application.Resources.GetStringSafe("RoamerGUI_SectionPlaneSettings"),
                                         WindowType.SectionPlane.ToString(), Id, true, true));

            // Set after Initialise, since DockWindow is read here.
            DockWindow.HelpID = "dlg_SECTION_PLANE_SETTINGS";
        }
    }
}
