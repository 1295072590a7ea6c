/*
 * Composite whose children are added and removed one at a time and arranged by its IControlLayout.
 * InitializeContainer returns a bool.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface ILogicalContainer : ILogicalComposite, ILogicalControl, IHelp, IContextMenu
	{
		bool InitializeContainer();

		void AddControl(ILogicalControl child);

		void RemoveControl(ILogicalControl child);

		IControlLayout Layout
		{
			get;
		}
	}
}
