/*
 * Hosts the unmanaged material browser inside a WinForms user control. The constructor hands the
 * control's own window handle and the shared MaterialBrowserIntop callback object to
 * LcReMaterialManager, then pushes the current render GUI enabled state when the event watcher
 * plugin is loaded. Size and focus changes are forwarded to the unmanaged browser so it follows
 * the control's bounds and keyboard focus.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

#pragma warning disable 618
namespace Autodesk.Pelvotor.RenderPlugin
{
    public class MaterialBrowserControl : UserControl
    {
        /// <summary>
        /// Constructor of the MaterialBrowserControl
        /// </summary>
        public MaterialBrowserControl()
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // Create material browser in the unmanaged code.
            Autodesk.Pelvotor.Api.Interop.LcReMaterialManager.Instance().CreateMaterialBrowser(this.Handle, MaterialBrowserIntop.Instance);

            // MyPlugin is null while the event watcher plugin is not loaded, and then no enabled
            // state is pushed from here.
            if (RenderEventWatcherPlugin.MyPlugin != null)
            {
                Autodesk.Pelvotor.Api.Interop.LcReMaterialManager.Instance().SetRenderGUIEnabled(RenderEventWatcherPlugin.MyPlugin.IsRenderGUIEnabled);
            }
         }

        // When panel size is changed, resize the MaterialBrowserControl widow.
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Base handling runs first; the browser then gets the control's position in its parent
            // and its current client width and height.
            Autodesk.Pelvotor.Api.Interop.LcReMaterialManager.Instance().ResizeMaterialBrowserControl(this.Left, this.Top, this.ClientRectangle.Width, this.ClientRectangle.Height);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Autodesk.Pelvotor.Api.Interop.LcReMaterialManager.Instance().SetFocusOnMaterialBrowser();
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MaterialBrowserControl
            // 
            this.ResumeLayout(false);

        }
    }
}
#pragma warning restore 618
