/*
 * Help access, where HelpFile and HelpID pick a topic and ShowHelp shows it. OverrideHelpEvent
 * lets handlers step in. The two Try methods return whether help could be shown for the highlight
 * or for a screen point.
 */
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IHelp
	{
		string HelpFile
		{
			get;
			set;
		}

		string HelpID
		{
			get;
			set;
		}

		void ShowHelp();

		event OverrideHelpHandler OverrideHelpEvent;

		bool TryShowHelpForHighlight();

		bool TryShowHelpAtScreenPoint(Point screenPos);
	}
}
