/*
 * Two entry points that each take a command, DoCmd and DoUpdateCmd, plus the IHelp members.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface ICommandLinker : IHelp
	{
		void DoCmd(IBaseCommand command);

		void DoUpdateCmd(IBaseCommand command);
	}
}
