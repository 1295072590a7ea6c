/*
 * Saves and restores this split container's splitter distance as a layout record keyed by its
 * Name; a fixed splitter is neither saved nor restored.
 */
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Layout;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
    public class NWSplitContainer : SplitContainer, ISerialiseLayout
    {
        /// <summary>
        /// <seealso cref="Gui.Layout.ISerialiseLayout"/>
        /// </summary>
        public void SetLayout(NWDialogControlLayout layout)
        {
            if (IsSplitterFixed)
            {
                return;
            }

            DialogSplitterLayout splitLayout = layout as DialogSplitterLayout;
            // A record whose LayoutId differs from this container's Name is ignored.
            if (splitLayout.LayoutId == Name)
            {
                SplitterDistance = splitLayout.SplitterDistance;
            }
        }


        /// <summary>
        /// <seealso cref="Gui.Layout.ISerialiseLayout"/>
        /// </summary>
        public NWDialogControlLayout GetLayout()
        {
            // Without a Name the record could not be matched back on restore, so nothing is saved.
            if (string.IsNullOrEmpty(Name) || IsSplitterFixed)
            {
                return null;
            }

            DialogSplitterLayout splitLayout = new DialogSplitterLayout();
            splitLayout.LayoutId = Name;
            splitLayout.SplitterDistance = SplitterDistance;
            return splitLayout;
        }
    }
}
