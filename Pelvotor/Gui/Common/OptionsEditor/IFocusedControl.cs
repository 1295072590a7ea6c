namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
	/// <summary>
	/// Defines an object that can be told by the GUI that it has focus and
	/// commit its values back to the corresponding options.
	/// </summary>
	public interface IFocusedControl
	{
		/// <summary>
		/// Commits the control's outstanding value
		/// </summary>
		/// <returns>true if the value entered is valid, false otherwise</returns>
		bool CommitSelection();
	}
}
