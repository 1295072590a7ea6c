namespace Autodesk.Pelvotor.Gui.Interface
{
	public enum DialogButtons
	{
		/// <summary>
		/// Passed to ILogicalControl.ShowDialog to pick the button set; None (11) is last, so new
		/// sets must not reuse its value.
		/// </summary>
		OK = 0,
		OKCancel = 1,
		OKCancelHelp = 2,
		OKCancelApply = 3,
		YesNo = 4,
		YesNoCancel = 5,
		AcceptRejectHelp = 6,
		ApplyCancelHelp = 7,
		OKCancelApplyHelp = 8,
		RetryCancel = 9,
		AbortRetryIgnore = 10,
		None = 11,
		// A lone Cancel button, a lone Close button, and buttons the dialog lays out itself: named by the dialog callers.
		Cancel = 12,
		Close = 13,
		ExplicitLayout = 14,
		// Yes, Yes To All, No; and three buttons labelled by the caller (the takeoff prompts).
		YesNoToAllNo = 15,
		ThreeCustom = 16,
	}
}
