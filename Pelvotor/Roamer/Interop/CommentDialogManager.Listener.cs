using System;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.Interop
{
	public partial class CommentDialogManager
	{
		/// <summary>
		/// Registers a native listener with the document's kernel; when the engine asks for the add
		/// comment dialog the listener calls AddCommentDialog on this manager.
		/// </summary>
		public unsafe CommentDialogManager(Document doc)
		{
			m_listener = NativeMethods.CommentDialogListener_New((global::LcOpKernelEx*)doc.State.Handle);
			Module1.SetCommentDialogListener(Module1.AllocCommentDialogListener((ck*)m_listener), this);
			GC.KeepAlive(doc);
		}

		/// <summary>
		/// Releases the native listener and the handle it held on this manager.
		/// </summary>
		private unsafe void bmh()
		{
			if (m_listener != null)
			{
				Module1.FreeCommentDialogListener((ck*)m_listener);
				NativeMethods.CommentDialogListener_Delete(m_listener);
				m_listener = null;
			}
		}
	}
}
