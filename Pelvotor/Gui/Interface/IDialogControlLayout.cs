/*
 * Exposes a settable string LayoutId for a dialog's control layout.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IDialogControlLayout
	{
		string LayoutId
		{
			get;
			set;
		}
	}
}
