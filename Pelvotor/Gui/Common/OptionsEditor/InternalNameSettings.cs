/*
 * Defines and reads the developer option that chooses whether option names are shown as user
 * names, internal names or both. Reading ShowInternalNames always makes sure the option is defined
 * first, with user names as its default.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    public static class InternalNameSettings
    {
        public enum Names { eUserNames, eInternalNames, eUserAndInternalNames };
        public static Names ShowInternalNames
        {
            get
            {
                Initialise();
                return (Names)LcUOption.GetName(s_names_path).GetPtr().Value;
            }
        }

        /// <summary>
        /// Defines the option only on the first call and returns true then; later calls return
        /// false and change nothing.
        /// </summary>
        public static bool Initialise()
        {
            if (!s_initialised)
            {
                LcUOption.DefineName(
                    s_names_path, new NamedConstant((int)Names.eUserNames, "RoamerGUI_ShowNames"),
                    LcUOptionSetProfile.LcUOPTIONSET_PROFILE_CONSOLIDATED_INDEPENDENT);
                s_initialised = true;
                return true;
            }
            return false;
        }

        private static bool s_initialised = false;
        private const string s_names_path = "interface.developer.show_internal_option_names";
    }
}
