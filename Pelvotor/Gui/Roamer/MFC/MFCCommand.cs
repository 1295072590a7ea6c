/*
 * Toolbar command that first tries to open a help topic numbered from its own command id, and
 * otherwise falls back to the base command's help.
 */
using System;

using Autodesk.Pelvotor.Gui.LegacyToolbars;
using Autodesk.Pelvotor.OdViewDll;

namespace Autodesk.Pelvotor.Gui.Roamer.MFC
{
    public class MFCCommand : ToolbarCommand
    {
        public MFCCommand( String uniqueName) : base( uniqueName ){}
        public MFCCommand(ToolbarCommand baseCommand) : base( baseCommand ) {}
        public MFCCommand( string text, String uniqueName ) : base( uniqueName ) { }

        public override void ShowHelp()
        {
            // The topic-number path is tried only when no HelpID string is set and a HelpFile is
            // named.
            if (string.IsNullOrEmpty(HelpID))
            {
                if (!String.IsNullOrEmpty(HelpFile))
                {
                    try
                    {
                        // Enum.Parse throws ArgumentException when Id is not an ECmdId member
                        // name. The empty catch below then lets control fall through to the base
                        // help.
                        Bridge.ECmdId cmdid = (Bridge.ECmdId)Enum.Parse(typeof(Bridge.ECmdId), Id);
                        // For example, a command whose ECmdId value is 100 opens topic 65636.
                        int id = (int)cmdid + HelpOffset;
                        string locale_help_file = string.Empty;
                        // If no localized help file is found, control leaves the try and reaches
                        // the base help.
                        if (Gui.NWHelp.GetLocaleHelp(HelpFile, ref locale_help_file))
                        {
                            System.Windows.Forms.Help.ShowHelp( null, locale_help_file,
                                                                System.Windows.Forms.HelpNavigator.TopicId,
                                                                id.ToString());
                            // Sets NWHelp.IgnoreHelpRequest after the topic is shown, and the
                            // return skips the base help.
                            Gui.NWHelp.IgnoreHelpRequest = true;
                            return;
                        }                        
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
            base.ShowHelp();
        }

        static int HelpOffset = 65536;

    }
}
