/*
 * Presents a read-only list whose length comes live from an IVirtualLoader<T> and whose entries
 * are VirtualItem<T> wrappers, created and cached per index the first time the indexer reads them;
 * the data itself loads only when a wrapper's Item is read. The class is also its own
 * ICollectionView (CreateView and SourceCollection return this), but it only supports refreshing:
 * sorting, filtering and grouping report false or null, and most currency and editing members
 * throw. Refresh and Clear both go through RefreshOrDefer, which drops the wrapper cache and
 * raises a Reset CollectionChanged. While a DeferRefresh scope is open, that refresh is only
 * recorded, and it runs once the last scope is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;

namespace Autodesk.Pelvotor.Gui.Common.DataVirtualization
{

  public class VirtualCollection<T> : IList<VirtualItem<T>>, INotifyCollectionChanged, INotifyPropertyChanged, ICollectionView, ICollectionViewFactory
  {
    /// <summary>
    /// Wrappers keyed by index; it holds only indexes read since the last refresh, and a refresh
    /// replaces it as a whole.
    /// </summary>
    private Dictionary<int, VirtualItem<T>> items;
    private IVirtualLoader<T> loader;

    private CultureInfo culture;

    /// <summary>
    /// Count of DeferRefresh scopes not yet disposed; scopes may nest.
    /// </summary>
    private int deferRefreshCount;
    /// <summary>
    /// Records that a refresh was asked for while deferred, so EndDeferRefresh can run it later.
    /// </summary>
    private bool needsRefresh;

    public VirtualCollection(IVirtualLoader<T> loader)
    {
      this.loader = loader;
      this.items = new Dictionary<int, VirtualItem<T>>();
    }

    /// <summary>
    /// Linear scan by reference, over cached wrappers only; a wrapper taken before a refresh is no
    /// longer in the new dictionary and gives -1.
    /// </summary>
    public int IndexOf(VirtualItem<T> item)
    {
      foreach (var kv in this.items)
        if (kv.Value == item)
          return kv.Key;
      return -1;
    }

    public VirtualItem<T> this[int index]
    {
      get
      {
        // The index isn't checked against Count here; the loader sees it only when the wrapper's
        // Item is read. Reading this[5] twice returns the same wrapper until the next refresh.
        VirtualItem<T> item;
        if (!this.items.TryGetValue(index, out item))
        {
          item = new VirtualItem<T>(this.loader, index);
          this.items.Add(index, item);
        }

        return item;
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    public bool Contains(VirtualItem<T> item)
    {
      return this.IndexOf(item) != -1;
    }

    public void CopyTo(VirtualItem<T>[] array, int arrayIndex)
    {
      throw new NotSupportedException();
    }

    public bool IsReadOnly
    {
      get { return true; }
    }

    /// <summary>
    /// Count is read again on each step, and each index goes through the indexer, so a full
    /// enumeration creates a wrapper for every index but loads no data.
    /// </summary>
    public IEnumerator<VirtualItem<T>> GetEnumerator()
    {
      for( int i = 0; i < this.Count; ++i )
        yield return this[i];
    }

    /// <summary>
    /// Nothing is removed from the source; clearing only discards cached wrappers through the
    /// normal refresh path.
    /// </summary>
    public void Clear()
    {
      this.RefreshOrDefer();
    }

    public int Count
    {
      // Not cached: each read asks the loader, so the size follows the source between refreshes.
      get { return this.loader.Count; }
    }

    void IList<VirtualItem<T>>.RemoveAt(int index)
    {
      throw new NotImplementedException();
    }

    bool ICollection<VirtualItem<T>>.Remove(VirtualItem<T> item)
    {
      throw new NotSupportedException();
    }

    void IList<VirtualItem<T>>.Insert(int index, VirtualItem<T> item)
    {
      throw new NotSupportedException();
    }

    void ICollection<VirtualItem<T>>.Add(VirtualItem<T> item)
    {
      throw new NotSupportedException();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    /// <summary>
    /// Reset makes bound views re-read every index, which they must do because old wrappers are no
    /// longer in the cache.
    /// </summary>
    private void CollectionReset()
    {
      if (this.CollectionChanged != null)
        this.CollectionChanged( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;
    private void OnPropertyChanged(string property)
    {
      if (this.PropertyChanged != null)
        this.PropertyChanged( this, new PropertyChangedEventArgs( property ) );
    }
    public event PropertyChangedEventHandler PropertyChanged;

    ICollectionView ICollectionViewFactory.CreateView()
    {
      return this;
    }

    private bool IsRefreshDeferred
    {
      get { return this.deferRefreshCount > 0; }
    }

    private void ThrowIfDeferred()
    {
      if (this.IsRefreshDeferred)
        throw new InvalidOperationException( "Can't do this while CollectionView refresh is deferred." );
    }

    /// <summary>
    /// Shared by Clear, ICollectionView.Refresh and EndDeferRefresh.
    /// </summary>
    private void RefreshOrDefer()
    {
      if (this.IsRefreshDeferred)
      {
        this.needsRefresh = true;
        return;
      }

      // Later indexer reads create fresh wrappers, whose Item loads again from the loader instead
      // of reusing old values.
      this.items = new Dictionary<int, VirtualItem<T>>();

      this.CollectionReset();
    }

    public bool CanFilter
    {
      get { return false; }
    }

    public bool CanGroup
    {
      get { return false; }
    }

    public bool CanSort
    {
      get { return false; }
    }

    bool ICollectionView.Contains(object item)
    {
      return this.Contains( (VirtualItem<T>)item );
    }

    CultureInfo ICollectionView.Culture
    {
      get { return this.culture; }
      set
      {
        this.culture = value;
        this.OnPropertyChanged( "Culture" );
      }
    }

    /// <summary>
    /// Each call must be matched by disposing the returned object. Example: two nested scopes with
    /// a Refresh inside leave the count at 2 with the flag set; the first Dispose brings it to 1
    /// and does nothing, the second brings it to 0 and the refresh runs.
    /// </summary>
    IDisposable ICollectionView.DeferRefresh()
    {
      ++this.deferRefreshCount;
      return new RefreshDeferrer( this );
    }

    private void EndDeferRefresh()
    {
      // The decrement comes first, so at zero RefreshOrDefer no longer sees a deferral and
      // refreshes at once; the flag is cleared afterwards.
      if (--this.deferRefreshCount == 0 && needsRefresh)
      {
        this.RefreshOrDefer();
        this.needsRefresh = false;
      }
    }

    Predicate<object> ICollectionView.Filter
    {
      get;
      set;
    }

    ObservableCollection<GroupDescription> ICollectionView.GroupDescriptions
    {
      get { return null; }
    }

    ReadOnlyObservableCollection<object> ICollectionView.Groups
    {
      get { return null; }
    }

    public event System.EventHandler CurrentChanged;

    public event CurrentChangingEventHandler CurrentChanging;

    object ICollectionView.CurrentItem
    {
      get { return null; }
    }

    int ICollectionView.CurrentPosition
    {
      get { throw new NotSupportedException(); }
    }

    bool ICollectionView.IsCurrentAfterLast
    {
      get { throw new NotSupportedException(); }
    }

    bool ICollectionView.IsCurrentBeforeFirst
    {
      get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Asks the loader through Count, so the answer is current without a refresh.
    /// </summary>
    bool ICollectionView.IsEmpty
    {
      get { return this.Count == 0; }
    }

    bool ICollectionView.MoveCurrentTo(object item)
    {
      throw new NotSupportedException();
    }

    bool ICollectionView.MoveCurrentToFirst()
    {
      throw new NotSupportedException();
    }

    bool ICollectionView.MoveCurrentToLast()
    {
      throw new NotSupportedException();
    }

    bool ICollectionView.MoveCurrentToNext()
    {
      throw new NotSupportedException();
    }

    bool ICollectionView.MoveCurrentToPosition(int position)
    {
      throw new NotSupportedException();
    }

    bool ICollectionView.MoveCurrentToPrevious()
    {
      throw new NotSupportedException();
    }

    void ICollectionView.Refresh()
    {
      this.RefreshOrDefer();
    }

    SortDescriptionCollection ICollectionView.SortDescriptions
    {
      get { return null; }
    }

    IEnumerable ICollectionView.SourceCollection
    {
      get { return this; }
    }

    private class RefreshDeferrer : IDisposable
    {
      public RefreshDeferrer(VirtualCollection<T> list)
      {
        this.list = list;
      }

      public void Dispose()
      {
        // Clearing the reference makes a second Dispose a no-op, so one scope lowers the counter
        // only once.
        if( this.list != null )
        {
          this.list.EndDeferRefresh();
          this.list = null;
        }
      }

      private VirtualCollection<T> list;
    }
  }
}
