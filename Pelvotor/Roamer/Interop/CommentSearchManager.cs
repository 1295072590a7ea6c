/*
 * Exposes a SearchResultsChanged event that OnSearchResultsChanged raises with empty arguments;
 * disposal does no cleanup of its own.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public class CommentSearchManager : ICommentSearchListener, IDisposable
  {
    public event EventHandler SearchResultsChanged;

    public void OnSearchResultsChanged()
    {
      // The delegate is copied first so a subscriber removed between the null check and the call
      // cannot cause a null invocation; with no subscribers nothing is raised.
      EventHandler searchResultsChanged = this.SearchResultsChanged;
      if (searchResultsChanged == null)
        return;
      searchResultsChanged(this, EventArgs.Empty);
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
