// Engine stand-in: Autodesk.Pelvotor.OdViewDll.GlobalOptionsHook, the engine's hook through which the
// options editor is launched at an option path (the GUI derives from it: 021 OptionsEditorImpl, whose
// Launch callers call directly). The modes are those its callers name.
namespace Autodesk.Pelvotor.OdViewDll
{
    public abstract class GlobalOptionsHook
    {
        public enum eOptionsMode
        {
            eOptionsMode_Global,
            SHOW_ADVANCED_VISIBLE,
            ADVANCED_ON_SHIFT
        }

        public abstract void Launch(string path, eOptionsMode advancedFlag);
    }
}
