// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTlGUISettingsElement, the TimeLiner GUI settings the
// engine keeps with a document: the names the user gave the ten user columns (kept per document state).
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcTlGUISettingsElement
    {
        private static readonly ConditionalWeakTable<object, string[]> s_names = new ConditionalWeakTable<object, string[]>();

        public static bool GetUserColumnName(int index, out string name, PelvoTor.clr.LcOpState state)
        {
            name = s_names.GetValue(state, s => new string[10])[index];
            return name != null;
        }

        public static void SetUserColumnName(int index, string name, PelvoTor.clr.LcOpState state)
        {
            s_names.GetValue(state, s => new string[10])[index] = name;
        }
    }
}
