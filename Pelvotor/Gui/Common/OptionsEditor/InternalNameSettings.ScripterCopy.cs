/*
 * Exposes a user-profile option that selects whether option names show as user names, internal
 * names, or both. The option is defined lazily on first use, with eUserNames as its default.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Interface;


namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public static class InternalNameSettings
    {
        public enum Names
        { 
            eUserNames,
            eInternalNames,
            eUserAndInternalNames,
        }

        const string s_names_path = "interface.developer.show_internal_option_names";
        public static bool Initialise()
        {
            // Returns true only on the call that defines the option; later calls do nothing and
            // return false.
            if (!s_initialised)
            {
                LcUOption.DefineName(s_names_path, new NamedConstant((int)Names.eUserNames, "RoamerGUI_ShowNames"), LcUOptionSetProfile.USER);
                s_initialised = true;
                return true;
            }
            return false;
        }

        public static Names ShowInternalNames
        {
            get
            {
                // Makes sure the option is defined before it is read.
                Initialise();
                return (Names)LcUOption.GetName(s_names_path).GetPtr().Value;
            }
        }

        static bool s_initialised = false;
    }
    
}
