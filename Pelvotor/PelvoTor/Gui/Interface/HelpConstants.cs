/*
 * Help constants, plus event data whose Handled field is set by an override-help handler.
 */
namespace PelvoTor.Gui.Interface
{
	public class HelpConstants
	{
		public const int None = 0;
	}
	public class OverrideHelpArgs : System.EventArgs
	{
    public bool Handled;
	}
}
