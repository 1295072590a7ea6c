/*
 * Serializable layout for a whole dialog, written under a DialogLayout root element, recording its
 * size, location and the layouts of its child controls. Child layouts are kept in a dictionary
 * keyed by LayoutId, so adding a child whose id is already present replaces the earlier one.
 * ChildLayouts converts that dictionary into an array of ChildControl elements for serialization
 * and back again.
 */
namespace PelvoTor.Gui.Layout
{
    using System.Collections.Generic;
    using System.Drawing;

    using Interface;

    using System.Xml.Serialization;

    [XmlRoot("DialogLayout")]
    public class NWDialogLayout : NWDialogControlLayout, IWndLayout
    {
        private Size m_size = new Size();
        private Point m_location = new Point();
        private Dictionary<string, NWDialogControlLayout> m_child_layouts = new Dictionary<string, NWDialogControlLayout>();
        public NWDialogLayout()
        {
            
        }

        public Size Size
        {

            get { return m_size; }

            set { m_size = value; }

        }

        public Point Location
        {

            get { return m_location; }

            set { m_location = value; }

        }

        [XmlElement("ChildControl")]
        public NWDialogControlLayout[] ChildLayouts
        {
            get
            {
                NWDialogControlLayout[] children = new NWDialogControlLayout[m_child_layouts.Count];

                int i = 0;
                foreach (NWDialogControlLayout layout in m_child_layouts.Values)
                {
                    children[i] = layout;
                    i++;
                }

                return children;
            }
            set
            {
                // A null array keeps the existing children; any other array replaces them all.
                if (value == null)
                    return;

                m_child_layouts.Clear();

                foreach (NWDialogControlLayout childLayout in value)
                {
                    m_child_layouts[childLayout.LayoutId] = childLayout;
                }
            }

        }

        public void AddLayout(NWDialogControlLayout child)
        {
            m_child_layouts[child.LayoutId] = child; 
        }
    }

}
