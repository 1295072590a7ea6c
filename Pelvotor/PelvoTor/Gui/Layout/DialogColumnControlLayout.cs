/*
 * Stores per-column widths for a dialog control's layout so they can be saved and restored through
 * XML serialization. Columns are kept in a dictionary keyed by column index, so each index holds
 * at most one column and a later entry for the same index replaces an earlier one. The Columns
 * property turns that dictionary into an array of Column elements for the XmlSerializer and back,
 * while AddColumn adds or replaces a single entry.
 */
namespace PelvoTor.Gui.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class DialogColumnControlLayout : NWDialogControlLayout
    {
        private Dictionary<int, DialogColumn> m_columns = new Dictionary<int, DialogColumn>();

        public DialogColumnControlLayout()
        {
        }

        [XmlElement("Column")]
        public DialogColumn[] Columns
        {
            get
            {
                DialogColumn[] cols = new DialogColumn[m_columns.Count];

                int i = 0;
                foreach (DialogColumn col in m_columns.Values)
                {
                    cols[i] = col;
                    i++;
                }

                return cols;
            }
            set
            {
                // A null array leaves the current columns untouched instead of clearing them.
                if (value == null)
                    return;

                m_columns.Clear();

                foreach (DialogColumn col in value)
                {
                    m_columns[col.Index] = col;
                }
            }
        }

        public void AddColumn(int index, int width)
        {
            DialogColumn col = new DialogColumn(index, width);
            m_columns[index] = col;
        }
    }

    public class DialogColumn
    {
        private int m_index;
        private int m_width;

        public DialogColumn()
        {
        }

        public DialogColumn(int index, int width)
        {
            Index = index;
            Width = width;
        }

        [XmlAttribute("Index")]
        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        [XmlAttribute("Width")]
        public int Width
        {
            get { return m_width; }
            set { m_width = value; }
        }
    }
}
