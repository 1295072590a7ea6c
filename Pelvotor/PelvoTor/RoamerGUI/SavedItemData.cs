/*
 * Payload for one dynamic saved-item menu command: the item's type and child index.
 */
using System;

using PelvoTor.Gui.ToolkitWrappers;

namespace PelvoTor.RoamerGUI
{
    public class SavedItemData
    {
        public PelvoTor.clr.LcOpSavedItemTypes.Type m_type;
        public int m_ndx;
    }
}
