/*
 * A subclass of NWRibbonButton with an empty constructor and no members of its own. It behaves
 * exactly like the base button.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Windows;


namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [System.Diagnostics.DebuggerDisplay("[{GetType().Name},nq]")]
    class NWRibbonSelectSamePropertyButton :NWRibbonButton
    {
		public NWRibbonSelectSamePropertyButton()
        {
        }
    }
}
