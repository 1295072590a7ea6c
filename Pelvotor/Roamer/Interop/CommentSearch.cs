/*
 * Defines the data carried through comment searching: CommentSearchParams holds the query filters,
 * CommentSearchResult describes one match together with a native comment iterator pointer, and
 * CommentViewResult pairs a result list with an optional selected index. CommentSearch owns the
 * result list exposed through Results and releases it when disposed.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public class CommentSearchParams
  {
    public string body;
    public string author;
    public string id;
    public uint? status;
    public bool match_case;
    public bool match_accents;
    public bool match_char_widths;
    public uint date_method;
    public ValueType first_date;
    public ValueType second_date;
    public uint previous_months;
    public uint previous_days;
    public List<string> plugin_names;
    public bool is_quick_find;
  }

  public partial class CommentSearchResult
  {
    public string icon_resource_name;
    public string name;
    public string body;
    public DateTime date;
    public string author;
    public ulong id;
    public LcOpComment.EStatus status;
    public uint comment_index;
    public unsafe LcOpCommentIt* comment_it_ptr;
  }

  public partial class CommentSearch : IDisposable
  {
    /// <summary>
    /// Backing store for Results; DisposeThis disposes it when it implements IDisposable, so any
    /// list assigned here becomes owned by this object.
    /// </summary>
    private IList<CommentSearchResult> m_results_item;
    private List<CommentSearchResult> m_results;
    private unsafe NativeCommentList* m_comment_list;
    private unsafe NativeNotifyList* m_notify_list;
    private unsafe LcOpState* m_state;

    /// <summary>
    /// Explicit disposal goes through DisposeThis, which handles the result list before calling
    /// DispThisGC; the disposing-false path calls DispThisGC alone and leaves managed objects
    /// untouched.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
        this.DisposeThis();
      else
        this.DispThisGC();
    }

    private void DisposeThis()
    {
      if (this.m_results_item is IDisposable)
        (this.m_results_item as IDisposable).Dispose();
      this.m_results_item = (IList<CommentSearchResult>) null;
      this.DispThisGC();
    }

    public IList<CommentSearchResult> Results
    {
      get => this.m_results_item;
      // Assigning replaces the stored list without disposing the previous one.
      set => this.m_results_item = value;
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }

  public class CommentViewResult
  {
    public List<CommentSearchResult> comments;
    public int? selected_comment_index;
  }
}
