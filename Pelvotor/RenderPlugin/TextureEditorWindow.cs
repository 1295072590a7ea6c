/*
 * Floating form hosting the unmanaged texture editor. Its only instance is created when the type
 * is first used, and MaterialBrowserIntop passes that instance's window handle to the manager to
 * create the editor. On load it sets localized texts, sizes the editor to the client area and
 * pushes the current render GUI enabled state. Later resizes are forwarded, and closing only hides
 * the form so the same instance can be shown again.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Pelvotor.Api.Interop;

#pragma warning disable 618
namespace Autodesk.Pelvotor.RenderPlugin
{
    public class TextureEditorWindow : Form
    {
        public static TextureEditorWindow Instantce
        {
            get
            {
                return textureEditor;
            }
        }

        /// <summary>
        /// Private, so Instantce is the only way to reach the window.
        /// </summary>
        private TextureEditorWindow()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.Text = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("MateiralEditor_TextureEditor_Title");
            this.Font = Autodesk.Pelvotor.Gui.DisplaySettings.DialogFont;

            // Sizes the editor to the full client area, with origin 0,0, before the form is first
            // shown.
            LcReMaterialManager.Instance().ResizeTextureEditor(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

            if (RenderEventWatcherPlugin.MyPlugin != null)
            {
                LcReMaterialManager.Instance().SetRenderGUIEnabled(RenderEventWatcherPlugin.MyPlugin.IsRenderGUIEnabled);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Runs after base handling on every resize, including ones the user makes by dragging
            // the border.
            LcReMaterialManager.Instance().ResizeTextureEditor(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            LcReMaterialManager.Instance().DestroyTextureEditor();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling the close and hiding keeps the single instance and its window handle
            // alive for the next ShowTextureEditor call.
            e.Cancel = true;
            this.Hide();
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Detaches the help handler that InitializeComponent attached.
            HelpRequested -= new HelpEventHandler(TextureEditorWindow_HelpRequested);

            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.HelpRequested += new HelpEventHandler(TextureEditorWindow_HelpRequested);

            // 
            // TextureEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 611);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextureEditorWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Texture Editor";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// This function is to launch the F1 help for this dialog. For other dialog, here should retrieve
        /// the proper help ID.
        /// </summary>
        private void TextureEditorWindow_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // External help file name is the same as application name.
            NWHelp.ShowHelp(NWHelp.DefaultHelpFile, "dlg_TextureEditor");
        }

        private System.ComponentModel.IContainer components;
        private static TextureEditorWindow textureEditor = new TextureEditorWindow();
    }
}
#pragma warning restore 618
