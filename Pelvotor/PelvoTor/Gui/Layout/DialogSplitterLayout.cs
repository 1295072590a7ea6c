/*
 * Layout record for a splitter, holding only its splitter distance on top of the base dialog
 * control layout data.
 */
namespace PelvoTor.Gui.Layout
{
    using System.Xml.Serialization;

    public class DialogSplitterLayout : NWDialogControlLayout
    {
        private int m_splitter_distance;

        public DialogSplitterLayout()
        {
        }

        public int SplitterDistance
        {
            get { return m_splitter_distance; }
            set { m_splitter_distance = value; }
        }
    }
}
