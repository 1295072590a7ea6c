namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class CommentSearch
  {
    /// <summary>
    /// Releases the native comment and notify lists; safe to call on a search whose lists were
    /// never made or are already released.
    /// </summary>
    private unsafe void DispThisGC()
    {
      if (this.m_notify_list != null)
        NativeMethods.CommentSearch_FreeNotifyList(this.m_notify_list);
      this.m_notify_list = null;
      if (this.m_comment_list != null)
        NativeMethods.CommentSearch_FreeCommentList(this.m_comment_list);
      this.m_comment_list = null;
      this.m_state = null;
      this.m_results = null;
    }
  }
}
