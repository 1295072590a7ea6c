using System;
using System.Windows.Threading;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Windows;
using System.Windows;

/*
 * This custom implementation of ICookieGenerator is required
 * when using a custom control class or other ribbon items
 * than the ones provided by Pelvotor.
 * 
 */
namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    /// <summary>
    /// This class is used to generate a cookie when it needs
    /// to be generated in a custum way.
    /// Generally you do not need this if your own ribbon classes
    /// derive from supported classes or you are using a slot.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("[{GetType().Name},nq]")]
    internal class NWRibbonCookieGenerator : ICookieGenerator
    {
        /// <summary>
        /// Cookies have the form "Cookie|" + id, or "Cookie|SplitChild|" + id for child command
        /// items.
        /// </summary>
        public static readonly string CookiePrefix = "Cookie|";
        public static readonly string SplitChildPrefix = "SplitChild|";

        public string GenerateCookie(Object obj)
        {
            return GenerateObjectCookie(obj);
        }

        /// <summary>
        /// Order matters: NWRibbonCommandItem, command-item QAT buttons and split-child buttons
        /// must be tested before the general RibbonItem case, or they would lose the SplitChild
        /// prefix.
        /// </summary>
        public static string GenerateObjectCookie(Object obj)
        {
            // first check if the object is a tab
            if (obj is RibbonTab tab)
            {
                // the id of the tab
                return GenerateCookieString(tab.Id);
            }

            // Panel cookies come from the source's Id, so a panel keeps its cookie when its items
            // are re-ordered.
            if (obj is RibbonPanel panel)
            {
                // the id of the source item in the panel, which is the ribbon group when the panel items are re-ordered
                return GenerateCookieString(panel.Source.Id);
            }

            // take the ribbon button command item
            if (obj is NWRibbonCommandItem commandItem)
            {
                // if its a split child button, prefix it
                return GenerateCookieString(SplitChildPrefix+commandItem.Id);
            }

            // QAT button command item
            if (obj is NWQATButton buttonCommandItemqat && buttonCommandItemqat.IsCommandItem)
            {
                // if its a split child button, prefix it
                return GenerateCookieString(SplitChildPrefix+buttonCommandItemqat.Id);
            }

            if (obj is NWRibbonButton ribButton && ribButton.IsSplitChild)
            {
                // if its a split child button, prefix it
                return GenerateCookieString(SplitChildPrefix + ribButton.Id);
            }

            // Separators get no cookie; null is also returned for objects that are not ribbon
            // items.
            if (obj is RibbonSeparator)
            {
                return null;
            }

            // take the ribbon button item
            if (obj is RibbonItem item)
            {
                return GenerateCookieString(item.Id);
            }

            return null;
        }

        public static string GenerateCookieString(string id)
        {
            return CookiePrefix + id;
        }
    }
}
