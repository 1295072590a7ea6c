using System;

namespace Autodesk.Pelvotor.Gui.Interface
{
	/// <summary>
	/// Flags enum, so positions can be combined bitwise; None is zero and matches no side, so test
	/// with HasFlag or a mask, never equality against one side.
	/// </summary>
	[Flags]
	public enum DockPosition
	{
		None = 0,
		Top = 1,
		Bottom = 2,
		Left = 4,
		Right = 8,
		Fill = 16,
		// Undocked, in a window of its own: named by the dock and command bar callers.
		Floating = 32,
	}
}
