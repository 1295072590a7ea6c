/*
 * Common base of command structure items, each identified by a read-only string Id.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface ICommandStructureElement
	{
		string Id
		{
			get;
		}
	}
}
