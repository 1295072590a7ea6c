/*
 * Holds the saved layout of one dock group: its ordered child layouts, its tile or tab style and
 * its active tab, on top of the geometry it shares with single windows. A group is filled in one
 * of two ways. It can snapshot a live IDockGroup, recursing into nested groups and windows, or it
 * can be built piece by piece through the Add overloads and CreateGroup. FindWindow searches the
 * tree depth first, and CalculateSize combines the open children's sizes into one frame size.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Dock
{
    public class NWDockGroupLayout : NWDockWndBaseLayout, IDockGroupLayout
    {
        public NWDockGroupLayout()
        {
            // Groups created without an ID get a fresh GUID so that FindWindow can tell them
            // apart; only the string constructor keeps an ID it is given.
            LayoutId = Guid.NewGuid().ToString();
        }

        public NWDockGroupLayout(DockGroupType style)
        {
            LayoutId = Guid.NewGuid().ToString();
            GroupType = style;
        }

        public NWDockGroupLayout(string uniqueId)
        {
            LayoutId = uniqueId;
        }

        public NWDockGroupLayout(IDockGroup group)
        {
            LayoutId = Guid.NewGuid().ToString();

            // Children are copied in index order; a dock that is neither an IDockGroup nor an
            // IDockWindow gets no layout and is left out, so later indexes shift down.
            for (int i = 0; i < group.Count; ++i)
            {
                IDock dock = group[i];

                IDockGroup childGroup = dock as IDockGroup;
                IDockWindowLayout child = null;
                if (childGroup != null)
                {
                    child = new NWDockGroupLayout(childGroup);
                }
                else
                {
                    IDockWindow childWnd = dock as IDockWindow;
                    if (childWnd != null)
                    {
                        child = new NWDockWindowLayout(childWnd);
                    }
                }

                if (child != null)
                {
                    m_child_layouts.Add(child);
                }
            }
        }

        public Size CalculateSize()
        {
            Size size = Size.Empty;

            // Closed children add nothing. For VerticalTile with open children 200x100 and 150x80,
            // heights sum to 180 and width takes the larger 200, giving 200x180 before the frame
            // extras; Tab instead sums widths and keeps the tallest height, and HorizontalTile
            // keeps the largest of each.
            foreach (IDockWindowLayout child in ChildWindows)
            {
                if (!child.Closed)
                {
                    switch (GroupType)
                    {
                        case DockGroupType.HorizontalTile:
                            if (child.Size.Width > size.Width)
                                size.Width = child.Size.Width;
                            if (child.Size.Height > size.Height)
                                size.Height = child.Size.Height;
                            break;
                        case DockGroupType.VerticalTile:
                            size.Height = size.Height + child.Size.Height;
                            if (child.Size.Width > size.Width)
                                size.Width = child.Size.Width;
                            break;
                        case DockGroupType.Tab:
                            size.Width = size.Width + child.Size.Width;
                            if (child.Size.Height > size.Height)
                                size.Height = child.Size.Height;
                            break;
                    }
                }
            }

            if (GroupType == DockGroupType.HorizontalTile)
                size.Height += SystemInformation.HorizontalScrollBarHeight;

            // Adding a Size adds the 3D border to both width and height, then the caption is added
            // to height alone, so an empty group returns border plus caption rather than zero.
            size += SystemInformation.Border3DSize;
            size.Height += SystemInformation.CaptionHeight;

            return size;
        }

        public int ActiveTabIndex
        {
            get { return m_activetab_index; }
            set { m_activetab_index = value; }
        }

        public DockGroupType GroupType
        {
            get { return m_group_type; }
            set { m_group_type = value; }
        }

        public ReadOnlyCollection<IDockWindowLayout> ChildWindows
        {
            // Each call wraps the live list in a new read-only view, so later Adds show through it
            // but callers cannot change the list.
            get { return new ReadOnlyCollection<IDockWindowLayout>(m_child_layouts); }
        }

        public void Add(IDockWindowLayout childLayout)
        {
            if (childLayout == null)
                return;
            
            m_child_layouts.Add(childLayout);
        }

        public IDockWindowLayout Add(IDockWindow childWnd)
        {
            // Null input returns null and adds nothing; otherwise the new layout is appended last
            // and returned so the caller can keep filling it in.
            if (childWnd == null)
                return null;

            var childLayout = new NWDockWindowLayout(childWnd);
            m_child_layouts.Add(childLayout);

            return childLayout;
        }

        public IDockGroupLayout Add(IDockGroup childGroup)
        {
            if (childGroup == null)
                return null;

            var childLayout = new NWDockGroupLayout(childGroup);
            m_child_layouts.Add(childLayout);

            return childLayout;
        }

        public IDockGroupLayout CreateGroup(DockGroupType style)
        {
            var child = new NWDockGroupLayout(style);
            m_child_layouts.Add(child);

            return child;
        }

        public IDockWindowLayout FindWindow(string wndId)
        {
            IDockWindowLayout layout = null;
            // Depth first in child order: a child whose own ID matches wins, a group included,
            // before its descendants are searched; the first match anywhere stops the loop, and
            // null means no match.
            foreach (IDockWindowLayout child in ChildWindows)
            {
                if (child.LayoutId == wndId)
                {
                    layout = child;
                }
                else
                {
                    IDockGroupLayout groupLayout = child as IDockGroupLayout;
                    if (groupLayout != null)
                    {
                        layout = groupLayout.FindWindow(wndId);
                    }
                }

                if (layout != null)
                    break;
            }

            return layout;
        }

        private DockGroupType m_group_type;
        private int m_activetab_index = -1;
        protected List<IDockWindowLayout> m_child_layouts = new List<IDockWindowLayout>(); 
    }
}
