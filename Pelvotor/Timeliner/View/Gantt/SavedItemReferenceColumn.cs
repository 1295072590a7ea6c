/*
 * Paints a saved-item reference cell as text: the reference's DisplayString when looking the item
 * up in the main document's state finds it, otherwise an empty string, so references whose item is
 * not found draw blank.
 */
using System.Drawing;
using Autodesk.Pelvotor.Api;
using ILOG.Views.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    using Graphics = System.Drawing.Graphics;
    #region SavedItemReferenceColumn
    internal class SavedItemReferenceColumn : GanttTableColumn<SavedItemReference>
    {
        protected override void WrappedPaint(SavedItemReference val, Graphics g, Rectangle bounds, int rowIndex, Brush background, Brush foreground, Font font, bool isRightToLeft)
        {

            string display_value;
            if (PelvoTor.clr.LcOpSavedItemsElement.GetItem(Api.Application.MainDocument.State, val)
                == null)
            {
                display_value = "";
            }
            else
            {
                display_value = val.DisplayString;
            }

            g.DrawString(display_value, font, foreground, bounds, StringFormat);
        }
    }
    #endregion
}
