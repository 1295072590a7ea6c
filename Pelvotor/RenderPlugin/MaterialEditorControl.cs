/*
 * Floating form hosting the unmanaged material editor, with an appearance tab page and an
 * information tab page as its two parent windows. One instance is created when the type is first
 * used and is reached through Instance. Closing only hides it, so the unmanaged editor created in
 * OnLoad lives as long as the form. OnLoad applies localized titles before creating the editor,
 * and later size changes are forwarded using the selected tab's size.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Windows.Forms;
using System.ComponentModel;

#pragma warning disable 618
namespace Autodesk.Pelvotor.RenderPlugin
{
    public class MaterialEditorControl : Form
    {
        public static MaterialEditorControl Instance
        {
            get
            {
                return s_material_editor;
            }
        }

        public MaterialEditorControl()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // TryGetString looks up localized text by key, so the keys must match the resource
            // table exactly as spelled here.
            this.Text = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("MateiralEditor_Title");
            this.Font = Autodesk.Pelvotor.Gui.DisplaySettings.DialogFont;

            appearancePage.Text = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("MateiralEditor_AppearanceEditor_Tab");
            informationPage.Text = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("MateiralEditor_InformationEditor_Tab");

            // Create material editor in the unmanaged code.
            Autodesk.Pelvotor.Api.Interop.LcReMaterialManager.Instance().CreateMaterialEditor(appearancePage.Handle, informationPage.Handle, MaterialBrowserIntop.Instance);
            // Skipped when the event watcher plugin is not loaded.
            if (RenderEventWatcherPlugin.MyPlugin != null)
            {
                Autodesk.Pelvotor.Api.Interop.LcReMaterialManager.Instance().SetRenderGUIEnabled(RenderEventWatcherPlugin.MyPlugin.IsRenderGUIEnabled);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            // First sizing of the unmanaged editor, once the form and its tabs have their layout;
            // the origin is 0,0 because the editor sits inside the tab page.
            Autodesk.Pelvotor.Api.Interop.LcReMaterialManager.Instance().ResizeMaterialEditor(0, 0, this.editorTab.SelectedTab.Width, this.editorTab.SelectedTab.Height);
        }

        // When material editor dialog size is changed, resize it.
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Uses the selected tab's client area, and only a size change of the form triggers
            // this, not a tab switch.
            Autodesk.Pelvotor.Api.Interop.LcReMaterialManager.Instance().ResizeMaterialEditor(0, 0, this.editorTab.SelectedTab.ClientRectangle.Width, this.editorTab.SelectedTab.ClientRectangle.Height);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling the close and hiding keeps the single static instance and its window
            // handles alive, so ShowMaterialEditor can show it again.
            e.Cancel = true;
            this.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Detaches the help handler that InitializeComponent attached.
            HelpRequested -= new HelpEventHandler(MaterialEditorControl_HelpRequested);

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            HelpRequested += new HelpEventHandler(MaterialEditorControl_HelpRequested);

            this.editorTab = new System.Windows.Forms.TabControl();
            this.appearancePage = new System.Windows.Forms.TabPage();
            this.informationPage = new System.Windows.Forms.TabPage();
            this.editorTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // editorTab
            // 
            this.editorTab.Controls.Add(appearancePage);
            this.editorTab.Controls.Add(informationPage);
            this.editorTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editorTab.Location = new System.Drawing.Point(0, 0);
            this.editorTab.Name = "editorTab";
            this.editorTab.SelectedIndex = 0;
            this.editorTab.Size = new System.Drawing.Size(150, 150);
            this.editorTab.TabIndex = 0;
            // 
            // appearancePage
            // 
            this.appearancePage.Location = new System.Drawing.Point(4, 22);
            this.appearancePage.Name = "appearancePage";
            this.appearancePage.Padding = new System.Windows.Forms.Padding(3);
            this.appearancePage.Size = new System.Drawing.Size(142, 124);
            this.appearancePage.TabIndex = 0;
            this.appearancePage.Text = "Appearance";
            this.appearancePage.UseVisualStyleBackColor = true;
            // 
            // informationPage
            // 
            this.informationPage.Location = new System.Drawing.Point(4, 22);
            this.informationPage.Name = "informationPage";
            this.informationPage.Padding = new System.Windows.Forms.Padding(3);
            this.informationPage.Size = new System.Drawing.Size(142, 124);
            this.informationPage.TabIndex = 1;
            this.informationPage.Text = "Information";
            this.informationPage.UseVisualStyleBackColor = true;
            // 
            // MaterialEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 611);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Controls.Add(this.editorTab);
            this.Name = "MaterialEditorControl";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.editorTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void MaterialEditorControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Autodesk.Pelvotor.Gui.NWHelp.ShowHelp(NWHelp.DefaultHelpFile, "dlg_MaterialEditor");
        }

        private System.ComponentModel.IContainer components;
        private static MaterialEditorControl s_material_editor = new MaterialEditorControl();
        private System.Windows.Forms.TabControl editorTab;
        private System.Windows.Forms.TabPage appearancePage;
        private System.Windows.Forms.TabPage informationPage;
    }
}
#pragma warning restore 618
