using PelvoTor.Gui;
using PelvoTor.Gui.WinformsWrappers;


namespace PelvoTor.CommonGUI.SavedItemsGrid
{
    partial class Grid<SavedType>
    {
        /// <summary>
        /// One cell's value and state in the grid's visible cell table. m_datas rows follow screen
        /// rows, not items, so a cell is reused for whichever item is scrolled onto that row.
        /// </summary>
        class GridElement : PelvoTor.Gui.IGridElement, PelvoTor.Gui.IHideable, PelvoTor.Gui.IDisableable
        {
            private object m_value;
            private bool m_disabled;
            private bool m_hidden;


            /// <summary>
            /// Get/set the value of the cell for this element. The type depends on the type of the cell.
            /// Bad things happen if this type does not agree with reality.
            /// </summary>
            public object Value
            {
                set
                {
                    m_value = value;
                }
                get
                {
                    return m_value;
                }
            }

            /// <summary>
            /// Get/set whether the cell for this element is hidden - that is, does not show any hint of a user interface,
            /// but displays its value as normal
            /// </summary>
            public bool Hidden
            {
                set
                {
                    m_hidden = value;
                }
                get
                {
                    return m_hidden;
                }
            }
            /// <summary>
            /// Get/set whether this cell's value can be changed, or even selected by the user.
            /// This overrides "Hidden" so a disabled cell still shows its value (unlike a hidden cell)
            /// </summary>
            public bool Disabled
            {
                set
                {
                    m_disabled = value;
                }
                get
                {
                    return m_disabled;
                }
            }
        }

    }
}
