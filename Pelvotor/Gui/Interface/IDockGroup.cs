/*
 * Dock that holds other docks, where members are added, then removed and read by index. They can
 * be shown all together or one at a time, and the group is backed by an untyped DockGroupControl
 * object.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IDockGroup : IDock
	{
		void Add(IDock wnd);

		void Remove(int index);

		IDock this[int index]
		{
			get;
		}

		int Count
		{
			get;
		}

		void Show(bool visible);

		void Show(int index, bool visible);

		object DockGroupControl
		{
			get;
			set;
		}
	}
}
