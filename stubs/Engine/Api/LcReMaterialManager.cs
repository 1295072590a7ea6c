// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcReMaterialManager, the engine's material library
// with its browser, editor and texture editor windows (native, drawn into windows the GUI gives it).
// A plain stand-in: there is no material library, so nothing is drawn; it keeps the windows it was
// given, the callbacks, the sizes and the enabled state, and reads them back.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcReMaterialManager
    {
        private static readonly LcReMaterialManager s_instance = new LcReMaterialManager();

        private LcReMaterialManager()
        {
            IsRenderGUIEnabled = true;
        }

        public static LcReMaterialManager Instance()
        {
            return s_instance;
        }

        public IntPtr MaterialBrowserWindow { get; private set; }
        public IntPtr TextureEditorWindow { get; private set; }
        public LcReMaterialIntopInterface Callbacks { get; private set; }
        public bool IsRenderGUIEnabled { get; private set; }
        public System.Drawing.Rectangle MaterialBrowserBounds { get; private set; }
        public System.Drawing.Rectangle MaterialEditorBounds { get; private set; }
        public System.Drawing.Rectangle TextureEditorBounds { get; private set; }

        public void CreateMaterialBrowser(IntPtr parent, LcReMaterialIntopInterface callbacks)
        {
            MaterialBrowserWindow = parent;
            Callbacks = callbacks;
        }

        public void CreateMaterialEditor(IntPtr appearancePage, IntPtr informationPage, LcReMaterialIntopInterface callbacks)
        {
            Callbacks = callbacks;
        }

        public void CreateTextureEditor(IntPtr parent)
        {
            TextureEditorWindow = parent;
        }

        public void DestroyTextureEditor()
        {
            TextureEditorWindow = IntPtr.Zero;
        }

        public void ResizeMaterialBrowserControl(int left, int top, int width, int height)
        {
            MaterialBrowserBounds = new System.Drawing.Rectangle(left, top, width, height);
        }

        public void ResizeMaterialEditor(int left, int top, int width, int height)
        {
            MaterialEditorBounds = new System.Drawing.Rectangle(left, top, width, height);
        }

        public void ResizeTextureEditor(int left, int top, int width, int height)
        {
            TextureEditorBounds = new System.Drawing.Rectangle(left, top, width, height);
        }

        public void SetFocusOnMaterialBrowser()
        {
        }

        public void SetRenderGUIEnabled(bool enabled)
        {
            IsRenderGUIEnabled = enabled;
        }
    }
}
