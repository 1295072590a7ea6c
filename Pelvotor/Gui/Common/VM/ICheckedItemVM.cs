/*
 * Declares the text, the three-state nullable check and the enabled flag of a checkable item.
 */
namespace Autodesk.Pelvotor.Gui.Common.VM
{
	public interface ICheckedItemVM
	{
		string Text { get; set; }
		bool? IsChecked { get; set; }
		bool IsEnabled { get; set; }
	}
}
