namespace Autodesk.Pelvotor.Roamer.Interop
{
	public partial class SelectionSetCommentFoundNotify
	{
		private static SelectionSetsFoundCommentNotify m_notify_instance;

		private static LcRmSelectionSetsCommentsSet m_internal;

		public static void Initialise()
		{
			Init();
		}

		/// <summary>
		/// Detaches the notifier and ends the native comments set; a later subscription starts
		/// them again.
		/// </summary>
		public static void Terminate()
		{
			if (m_internal != null)
			{
				m_internal.SetNotify(null);
				LcRmSelectionSetsCommentsSet.Terminate();
			}
			m_internal = null;
			m_notify_instance = null;
		}

		/// <summary>
		/// Starts the native comments set once and registers the one notifier that raises
		/// FoundComment.
		/// </summary>
		private static void Init()
		{
			if (m_internal != null)
				return;
			if (!LcRmSelectionSetsCommentsSet.IsInitialised())
				LcRmSelectionSetsCommentsSet.Initialise();
			m_internal = LcRmSelectionSetsCommentsSet.GetInstance();
			m_notify_instance = new SelectionSetsFoundCommentNotify();
			m_internal.SetNotify(m_notify_instance);
		}
	}
}
