/*
 * Forms the root of a dock layout tree as an ordered list of child nodes, which may be window
 * layouts or group layouts with children of their own. The Add overloads wrap a window or a group
 * in a new layout node, append it and return it, ignoring null. FindWindow walks the tree depth
 * first in insertion order, and FromFile builds a whole tree by reading a layout document.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace PelvoTor.Gui.Dock
{
    public class NWDockLayout : Interface.IDockLayout
    {
        protected List<Interface.IDockWindowLayout> childLayouts = new List<Interface.IDockWindowLayout>();

        public ReadOnlyCollection<Interface.IDockWindowLayout> ChildWindows
        {
            get
            {
                // Each call makes a new read-only wrapper over the live list, so it shows later
                // additions but cannot be used to change them.
                return (new ReadOnlyCollection<Interface.IDockWindowLayout>(childLayouts));
            }
        }

        public void Add(Interface.IDockWindowLayout childLayout)
        {
            if (childLayout == null)
                return;

            childLayouts.Add(childLayout);
        }

        public Interface.IDockWindowLayout Add(Interface.IDockWindow childWnd)
        {
            if (childWnd == null)
                return (null);

            NWDockWindowLayout newChild = new NWDockWindowLayout(childWnd);
            childLayouts.Add(newChild);

            return (newChild);
        }

        public Interface.IDockGroupLayout Add(Interface.IDockGroup childGroup)
        {
            if (childGroup == null)
                return (null);

            NWDockGroupLayout newChild = new NWDockGroupLayout(childGroup);
            childLayouts.Add(newChild);

            return (newChild);
        }

        /// <summary>
        /// Unlike the Add overloads this has no null case; it always appends a new group of the
        /// given style.
        /// </summary>
        public Interface.IDockGroupLayout CreateGroup(Interface.DockGroupType style)
        {
            NWDockGroupLayout newChild = new NWDockGroupLayout(style);
            childLayouts.Add(newChild);

            return (newChild);
        }

        /// <summary>
        /// Checks each child's LayoutId first, then searches inside it if it is a group; the first
        /// match wins. Example: children [A, group G holding B], search "B": A fails and is not a
        /// group, G's id fails, G.FindWindow returns B, and the loop stops.
        /// </summary>
        public Interface.IDockWindowLayout FindWindow(string wndId)
        {
            Interface.IDockWindowLayout found_window = null;
            foreach (Interface.IDockWindowLayout childLayout in this.ChildWindows)
            {
                if (childLayout.LayoutId == wndId)
                {
                    found_window = childLayout;
                }
                else
                {
                    Interface.IDockGroupLayout childGroup = childLayout as Interface.IDockGroupLayout;
                    if (childGroup != null)
                    {
                        found_window = childGroup.FindWindow(wndId);
                    }
                }

                // found_window is reassigned on every pass, so a group that returns null leaves it
                // null and the search goes on to the next child.
                if (found_window != null)
                    break;
            }

            return (found_window);
        }

        /// <summary>
        /// Parsing is left to NWDockLayoutDocument; this only opens the file and returns its
        /// layout.
        /// </summary>
        public static Interface.IDockLayout FromFile(string filepath)
        {
            NWDockLayoutDocument doc = new NWDockLayoutDocument(filepath);

            return (doc.GetLayout());
        }
    }
}
