/*
 * Defines and reads a user-profile option that chooses how option names are shown: user names,
 * internal names or both. The option is defined the first time it is needed, and its stored
 * integer is read back as a Names value. A command handler class is also declared, with show and
 * update methods for three name-display commands.
 */
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Command;
using PelvoTor.Gui.Interface;

namespace PelvoTor.CommonGUI.OptionsEditor
{
    public static class InternalNameSettings
    {
        /// <summary>
        /// How the name of an option is shown.
        /// </summary>
        public enum Names
        {
            eUserNames,
            eInternalNames,
            eUserAndInternalNames,
        }
 
        /// <summary>
        /// The path of the "show internal names" option
        /// </summary>
        private const string s_names_path = "interface.developer.show_internal_option_names";
 
        public static Names ShowInternalNames {
            get { 
                // Initialise runs before every read so the option is defined before GetName looks
                // it up by path.
                Initialise();
                // The stored integer is cast straight to Names, so 0, 1 and 2 map to user,
                // internal and both in declaration order.
                return (Names) LcUOption.GetName(s_names_path).GetInt(); 
            }
        }
        //Ensure the above name is loaded
        static bool s_initialised;
        public static bool Initialise()
        {
            // The static flag makes DefineName run once, and only that first call returns true.
            if (!s_initialised) {
                LcUName names = new LcUName();
                // The default stored value is eUserNames, so user names are shown until the option
                // is changed.
                LcUOption.DefineName(s_names_path, LcUName.MakeEnumName("RoamerGUI_ShowNames" , (int)Names.eUserNames), LcUOptionSet.Profile.eUser);
                s_initialised = true;
                return true;
            }
            return false;
        }
    }
    public class ExampleHandlerClass : NWCommandHandler
    {
        /// <summary>
        /// Each OnCmd method shows a message box naming the choice, while each OnCmdUI method does
        /// nothing.
        /// </summary>
        public void OptionsEditor_ShowInternalNames_OnCmd(ICommand command) { NWMessageBox.Show("Internal Names clicked");}
        public void OptionsEditor_ShowInternalNames_OnCmdUI(ICommand command) { }
        public void OptionsEditor_ShowExternalNames_OnCmd(ICommand command) { NWMessageBox.Show("External Names clicked"); }
        public void OptionsEditor_ShowExternalNames_OnCmdUI(ICommand command) { }
        public void OptionsEditor_ShowBothNames_OnCmd(ICommand command) { NWMessageBox.Show("Both Names clicked"); }
        public void OptionsEditor_ShowBothNames_OnCmdUI(ICommand command) { }
    }
}
