/*
 * A ribbon command item that always shows its text. Its tooltip comes from the application
 * resource "cmd_RoamerGUI_DynamicWorkspace".
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Windows;
using Autodesk.Windows.Configuration;


namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    [System.Diagnostics.DebuggerDisplay("[{GetType().Name},nq]")]
    public class NWRibbonLoadWorkspaceCommandItem : NWRibbonCommandItem
    {
        /// <inheritdoc />
        public NWRibbonLoadWorkspaceCommandItem()
        {
            this.ShowText = true;
        }


        /// <inheritdoc />
        protected override void OnItemInitialized(object sender, EventArgs e)
        {
            // Tooltip
            this.ToolTip = Application.Current.Resources["cmd_RoamerGUI_DynamicWorkspace"] as RibbonToolTip;
            // A missing resource, or one that is not a RibbonToolTip, makes the as-cast return
            // null. In that case a placeholder naming the item's text is used.
            if (this.ToolTip == null)
            {
                this.ToolTip = "MISSING TOOLTIP" + "\n(" + this.Text + ")";
            }

            // The base runs after the tooltip is set.
            base.OnItemInitialized(sender,e);
        }
    }
}
