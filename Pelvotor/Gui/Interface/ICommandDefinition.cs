/*
 * Adds settable presentation data to a base command definition: an icon, an accelerator character,
 * shortcut text and whether the command toggles.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface ICommandDefinition : IBaseCommandDefinition, ICommandStructureElement
	{
		string Icon
		{
			get;
			set;
		}

		char Accelerator
		{
			get;
			set;
		}

		string Shortcut
		{
			get;
			set;
		}

		bool Toggles
		{
			get;
			set;
		}
	}
}
