/*
 * Read-only description of a command, giving its category id, group id, help file and help topic
 * as strings on top of its Id.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IBaseCommandDefinition : ICommandStructureElement
	{
		string CategoryId
		{
			get;
		}

		string HelpFile
		{
			get;
		}

		string HelpID
		{
			get;
		}

		string GroupId
		{
			get;
		}
	}
}
