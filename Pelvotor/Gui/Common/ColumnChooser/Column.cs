/*
 * A column definition with an id, a display name, a required flag and a visibility flag, whose
 * visibility setter keeps a required column from being switched off once Required is set.
 */
namespace Autodesk.Pelvotor.Gui.Common.ColumnChooser
{
    using System.Windows;

    public sealed class Column
    {
        private bool m_visible;

        public Column()
        {
        }

        /// <summary>
        /// Create a copy of the column
        /// </summary>
        /// <param name="column"></param>
        public Column(Column column)
        {
            // Visible is copied before Required, so the required check in the Visible setter is
            // not yet in force and the source's visibility is kept as it is; the same order holds
            // in the next constructor.
            this.Id = column.Id;
            this.Name = column.Name;
            this.Visible = column.Visible;
            this.Required = column.Required;
        }

        public Column(string id, string name, bool visible, bool required = false)
        {
            this.Id = id;
            this.Name = name;
            this.Visible = visible;
            this.Required = required;
        }

        public string Id { get; set; }

        public string Name { get; set; }

        public bool Required { get; set; }

        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                // Only a real change is handled; for a required column any change request forces
                // the value to true, so setting false on a visible required column leaves it
                // visible.
                if (value != m_visible)
                {
                    if (this.Required)
                    {
                        // required columns mustn't be hid (and always visible by definition)
                        m_visible = true;
                        return;
                    }
                    m_visible = value;
                }
            }
        }
    }
}
