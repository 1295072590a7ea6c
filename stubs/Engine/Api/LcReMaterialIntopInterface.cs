// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcReMaterialIntopInterface, the callbacks the engine's
// material browser and editor make into the GUI (show/hide the editor, browser and texture editor,
// pick a colour). The rendering plug-in overrides them; the defaults do nothing.
namespace Autodesk.Pelvotor.Api.Interop
{
    public abstract class LcReMaterialIntopInterface
    {
        protected LcReMaterialIntopInterface()
        {
        }

        public virtual void ShowMaterialEditor(bool visible) { }
        public virtual bool IsMaterialEditorVisible() { return false; }
        public virtual void CreateMaterialEditorWindow() { }
        public virtual bool IsMaterialBrowserVisible() { return false; }
        public virtual void ShowMaterialBrowser(bool visible) { }
        public virtual void CreateTextureEditor() { }
        public virtual void ShowTextureEditor(bool visible) { }
        public virtual void ResizeTextureEditor(int width, int height) { }
        public virtual bool GetColor(ref int red, ref int green, ref int blue) { return false; }
    }
}
