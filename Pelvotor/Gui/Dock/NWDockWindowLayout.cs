/*
 * Describes the saved layout of a single dock window: its shared geometry plus the layouts of the
 * dialog controls inside it, keyed by control ID. XmlSerializer reads and writes it as a
 * DockWindow element, and an array property exposes the controls as repeated ChildControl
 * elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Layout;

namespace Autodesk.Pelvotor.Gui.Dock
{
    [XmlRoot("DockWindow")]
    public class NWDockWindowLayout : NWDockWndBaseLayout, IInternalLayout
    {
        public NWDockWindowLayout() : base()
        {
        }

        public NWDockWindowLayout(IDockWindow wnd) : base()
        {
            // The ID comes from the window name, and both docked and floating size start at the
            // window's default size.
            LayoutId = wnd.Name;
            Size = wnd.DefaultSize;
            FloatingSize = wnd.DefaultSize;
        }

        /// <summary>
        /// use to add the control layout. Stored in layout in the hash for fast look up 
        /// </summary>
        public void AddLayout(NWDialogControlLayout child)
        {
            // A control whose ID is already stored replaces the earlier entry.
            m_child_layouts[child.LayoutId] = child;
        }

        /// <summary>
        /// pass the children to xml serializer in the array format
        /// </summary>
        [XmlElement(ElementName = "ChildControl")]
        public NWDialogControlLayout[] ChildLayouts
        {
            get 
            {
                NWDialogControlLayout[] layouts = new NWDialogControlLayout[m_child_layouts.Count];
                int i = 0;
                foreach (NWDialogControlLayout child in m_child_layouts.Values)
                {
                    layouts[i] = child;
                    ++i;
                }

                return layouts;
            }
            set
            {
            // A null array leaves the current controls in place; otherwise the dictionary is
            // rebuilt from the array, and when IDs repeat the last control wins.
            if (value != null)
            {
                m_child_layouts.Clear();
                foreach (NWDialogControlLayout child in value)
                {
                    m_child_layouts[child.LayoutId] = child;
                }
            }
            }
        }

        private Dictionary<string, NWDialogControlLayout> m_child_layouts = new Dictionary<string, NWDialogControlLayout>();
        
    }
}
