/*
 * Callback object that the unmanaged material manager calls to show or hide the managed material
 * editor, the material browser pane and the texture editor, to create the texture editor, and to
 * ask the user for a colour. Only one instance exists, built when the type is first used. The same
 * object is passed to both CreateMaterialBrowser and CreateMaterialEditor, so every unmanaged
 * window reaches the same managed forms and dock pane.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Generic;

#pragma warning disable 618
namespace Autodesk.Pelvotor.RenderPlugin
{
    /// The class for interop material editor. This one uses singleton pattern.
    internal class MaterialBrowserIntop : LcReMaterialIntopInterface
    {
        private MaterialBrowserIntop() { }
        /// <summary>
        /// Initialised eagerly by the static field; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static MaterialBrowserIntop instantce = new MaterialBrowserIntop();
        public static MaterialBrowserIntop Instance
        {
            get
            {
                return instantce;
            }
        }

        public override void ShowMaterialEditor(bool visible)
        {
            if (visible)
            {
                // An already visible editor is left alone; a hidden one is shown owned by the main
                // window so it stays in front of it.
                if (!MaterialEditorControl.Instance.Visible)
                {
                    MaterialEditorControl.Instance.Show(Autodesk.Pelvotor.Api.Application.Gui.MainWindow);
                }
            }
            else
            {
                MaterialEditorControl.Instance.Hide();
            }
        }

        public override bool IsMaterialEditorVisible()
        {
            if (MaterialEditorControl.Instance == null) return false;
            return MaterialEditorControl.Instance.Visible;
        }

        public override void CreateMaterialEditorWindow()
        {
            base.CreateMaterialEditorWindow();
        }

        public override bool IsMaterialBrowserVisible()
        {
            if (RenderBrowserDockPane.MyPlugin == null) return false;
            return RenderBrowserDockPane.MyPlugin.Visible;
        }

        public override void ShowMaterialBrowser(bool visible)
        {

			if (visible)
			{
				// Nothing happens when the dock pane plugin is not loaded or is already visible;
				// otherwise the pane is activated and its first tab (index 0) is selected.
				if (RenderBrowserDockPane.MyPlugin !=null &&
					!RenderBrowserDockPane.MyPlugin.Visible)
				{
					RenderBrowserDockPane.MyPlugin.ActivatePane();
                    Autodesk.Pelvotor.RenderPlugin.VM.TabsWindowVM vm = RenderBrowserDockPane.ViewModel as Autodesk.Pelvotor.RenderPlugin.VM.TabsWindowVM;
                    if (vm != null)
                    {
                        vm.SelectedIndex = 0;
                    }
				}
			}
			else
			{
				if (RenderBrowserDockPane.MyPlugin != null &&
					RenderBrowserDockPane.MyPlugin.Visible)
				{
					RenderBrowserDockPane.MyPlugin.Visible = false;
				}
            }
        }

        public override void CreateTextureEditor()
        {
            // Reading Handle makes WinForms create the texture editor form's window if it does not
            // exist yet, so the unmanaged editor gets a live parent handle.
            Autodesk.Pelvotor.Api.Interop.LcReMaterialManager.Instance().CreateTextureEditor(TextureEditorWindow.Instantce.Handle);
        }

        public override void ShowTextureEditor(bool visible)
        {
            if (visible)
            {
                if (!TextureEditorWindow.Instantce.Visible)
                {
                    TextureEditorWindow.Instantce.Show(Autodesk.Pelvotor.Api.Application.Gui.MainWindow);
                }
            }
            else
            {
                TextureEditorWindow.Instantce.Hide();
            }
        }

        public override void ResizeTextureEditor(int width, int height)
        {
            TextureEditorWindow.Instantce.Width = width;
        }

        public override bool GetColor(ref int red, ref int green, ref int blue)
        {
            System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog();
            // The dialog starts on the incoming colour, and Color.FromArgb throws if any component
            // is outside 0 to 255. On OK the chosen components are written back through the ref
            // parameters, the custom colour slots are saved and true is returned. On cancel the
            // parameters stay unchanged and false is returned.
            dlg.Color = System.Drawing.Color.FromArgb(red, green, blue);
            CustomColorUtils.SetCustomColors(dlg);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
				red = dlg.Color.R;
				green = dlg.Color.G;
				blue = dlg.Color.B;
                CustomColorUtils.SaveCustomColorSelections(dlg);
                return true;
            }
            
            return false;
        }
    }
}
#pragma warning restore 618
