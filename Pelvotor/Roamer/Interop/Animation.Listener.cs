namespace Autodesk.Pelvotor.Roamer.Interop
{
	public partial class Animation
	{
		/// <summary>
		/// The listener that holds the KeyFrameChanged and AnimationAdded handlers, and the
		/// observer of the main document's animations that calls it; both are set by Initialise.
		/// </summary>
		private static AnimationListenerImpl m_listener;

		private static LcRmAnimationObserver m_observer;
	}
}
