using System;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// Defines an interface for signalling that the control's visibility must be ensured
	/// </summary>
	public interface ISignalEnsureVisible
	{
		/// <summary>
		/// Raised by the component so the hosting view scrolls the item into view.
		/// </summary>
		event EventHandler<EnsureVisibleEventArgs> EnsureVisible;
	}
}
