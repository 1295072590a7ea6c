/*
 * Represents the top level of a saved docking layout: an ordered list of window and group layouts
 * with no geometry of its own. It is built either from XML through FromFile and
 * NWDockLayoutDocument.GetLayout, or by adding live windows and groups. FindWindow then looks up
 * any layout in the tree by its ID.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Autodesk.Pelvotor.Gui.Dock
{
    using Autodesk.Pelvotor.Gui.Interface;

    public class NWDockLayout : IDockLayout
    {
        public NWDockLayout()
        {
        }

        public ReadOnlyCollection<IDockWindowLayout> ChildWindows
        {
            get { return new ReadOnlyCollection<IDockWindowLayout>(childLayouts); }
        }
        
        public void Add(IDockWindowLayout childLayout)
        {
            if (childLayout == null)
                return;

            childLayouts.Add(childLayout);
        }

        public IDockWindowLayout Add(IDockWindow childWnd)
        {
            if (childWnd == null)
                return null;

            var childLayout = new NWDockWindowLayout(childWnd);
            childLayouts.Add(childLayout);

            return childLayout;
        }

        public IDockGroupLayout Add(IDockGroup childGroup)
        {
            if (childGroup == null)
                return null;

            var childLayout = new NWDockGroupLayout(childGroup);
            childLayouts.Add(childLayout);

            return childLayout;
        }

        public IDockGroupLayout CreateGroup(DockGroupType style)
        {
            var child = new NWDockGroupLayout(style);
            childLayouts.Add(child);

            return child;
        }

        public IDockWindowLayout FindWindow(string wndId)
        {
            IDockWindowLayout layout = null;
            // Searches top-level children in order and recurses into groups; the first layout,
            // window or group, whose ID matches is returned, otherwise null.
            foreach (IDockWindowLayout child in ChildWindows)
            {
                if (child.LayoutId == wndId)
                {
                    layout = child;
                }
                else
                {
                    var groupLayout = child as IDockGroupLayout;
                    if (groupLayout != null)
                    {
                        layout = groupLayout.FindWindow(wndId);
                    }
                }

                if (layout != null)
                {
                    break;
                }
            }

            return layout;
        }
        
        /// <summary>
        /// Null entries never reach this list, since every Add overload drops null input and
        /// CreateGroup always adds a new group.
        /// </summary>
        protected List<IDockWindowLayout> childLayouts = new List<IDockWindowLayout>();

        /// <summary>
        /// Returns null when the file has no usable top-level children. A missing file produces an
        /// empty document, for which GetLayout also returns null.
        /// </summary>
        public static IDockLayout FromFile(string filepath)
        {
           // An existing file without a DockingLayout element throws here, and parse errors from
           // the XML loader propagate unchanged.
           var document = new NWDockLayoutDocument(filepath);
           if (document == null)
           {
              return null;
           }

           return document.GetLayout();
        }
    }
}
