/*
 * Keeps Takeoff2DMarkup objects in a doubly linked list between two sentinel nodes, with a
 * dictionary from markup Id to node so that lookup, removal and reordering by Id never walk the
 * list. Add inserts at the front, so forward enumeration yields the newest markup first and the
 * reverse enumerator yields the oldest first. MoveToFront and MoveToEnd relink an existing node
 * without touching the dictionary. Each public change keeps the list and the dictionary in step,
 * so a node is linked while its Id is a key. The enumerators walk the live nodes from one sentinel
 * and stop before reaching the other.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D {
  using System ;
  using System.Collections ;
  using System.Collections.Generic ;

  public class TakeoffMarkupCollection : IEnumerable<Takeoff2DMarkup> {
    /// <summary>
    /// Maps each markup Id to its list node. Its Count is the collection's Count, and the lookup
    /// methods check it before touching any links.
    /// </summary>
    private Dictionary<long, MarkupNode> m_collections ;
    /// <summary>
    /// m_first and m_last are sentinels that hold no markup. Real nodes lie between them, so
    /// relinking at either end needs no null checks.
    /// </summary>
    private MarkupNode                   m_first ;
    private MarkupNode                   m_last ;

    public TakeoffMarkupCollection() {
      m_collections = new Dictionary<long, MarkupNode>( 1024 ) ;

      m_first = new MarkupNode() ;
      m_last = new MarkupNode() ;
      // An empty collection is just the two sentinels linked to each other, so Front equals End.
      m_first.m_next = m_last ;
      m_last.m_prev = m_first ;
    }

    #region IEnumerable
    public IEnumerator<Takeoff2DMarkup> GetEnumerator() {
      return new CollectionEnumerator( this ) ;
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator() ;
    }

    public IEnumerator<Takeoff2DMarkup> GetReverseEnumerator() {
      return new RevertCollectionEnumerator( this ) ;
    }
    #endregion

    #region Manipulate the deque
    public bool Contains( long id ) {
      return m_collections.ContainsKey( id ) ;
    }

    public int Count {
      get {
        return m_collections.Count ;
      }
    }

    /// <summary>
    /// Unlike the indexer, this returns null for an unknown id instead of letting the dictionary
    /// throw KeyNotFoundException.
    /// </summary>
    public Takeoff2DMarkup GetMarkup( long id ) {
      if ( m_collections.ContainsKey( id ) ) {
        return m_collections[id].m_markup ;
      }
      return null ;
    }

    public Takeoff2DMarkup this[long id] {
      get {
        return m_collections[id].m_markup ;
      }
    }

    /// <summary>
    /// On an empty collection Front is the m_last sentinel, whose m_markup is null, so Head returns
    /// null rather than throwing. Tail likewise reads the m_first sentinel and also returns null.
    /// </summary>
    public Takeoff2DMarkup Head {
      get {
        return Front.m_markup ;
      }
    }

    public Takeoff2DMarkup Tail {
      get {
        return End.m_prev.m_markup ;
      }
    }

    /// <summary>
    /// Unlinks the node from its neighbours and relinks it directly after m_first. It returns false
    /// when the id is unknown or the node is already first, and the order is then unchanged.
    /// </summary>
    public bool MoveToFront( long id ) {
      if ( m_collections.ContainsKey( id ) ) {
        MarkupNode node = m_collections[id] ;
        if ( node != Front ) {
          node.m_prev.m_next = node.m_next ;
          node.m_next.m_prev = node.m_prev ;

          node.m_next = m_first.m_next ;
          node.m_prev = m_first ;
          m_first.m_next.m_prev = node ;
          m_first.m_next = node ;
          return true ;
        }
      }
      return false ;
    }

    public bool MoveToEnd( long id ) {
      if ( m_collections.ContainsKey( id ) ) {
        MarkupNode node = m_collections[id] ;
        // End.m_prev is the current last node, so a node already in that place needs no relinking
        // and false is returned.
        if ( node != End.m_prev ) {
          node.m_prev.m_next = node.m_next ;
          node.m_next.m_prev = node.m_prev ;

          node.m_next = m_last ;
          node.m_prev = m_last.m_prev ;
          m_last.m_prev.m_next = node ;
          m_last.m_prev = node ;
          return true ;
        }
      }
      return false ;
    }

    /// <summary>
    /// Links the node directly after m_first and uses the markup's Id as the key. Dictionary.Add
    /// throws on an Id that is already present.
    /// </summary>
    public void Add( Takeoff2DMarkup markup ) {
      MarkupNode node = new MarkupNode() ;
      node.m_markup = markup ;
      node.m_next = m_first.m_next ;
      node.m_prev = m_first ;
      m_first.m_next.m_prev = node ;
      m_first.m_next = node ;

      m_collections.Add( markup.Id, node ) ;
    }

    /// <summary>
    /// An unknown id is ignored. Only the neighbours are rejoined; the removed node keeps its own
    /// links.
    /// </summary>
    public void Remove( long id ) {
      bool has = m_collections.ContainsKey( id ) ;
      if ( has ) {
        MarkupNode node = m_collections[id] ;
        node.m_prev.m_next = node.m_next ;
        node.m_next.m_prev = node.m_prev ;

        m_collections.Remove( id ) ;
      }
    }

    /// <summary>
    /// Pops from the front until only the sentinels remain, and each pop drops that markup's Id
    /// from the dictionary.
    /// </summary>
    public void Clear() {
      while ( Front != End ) {
        PopFront() ;
      }
    }

    /// <summary>
    /// Detaches the last real node, clears its links and removes its Id. On an empty collection it
    /// returns the End sentinel unchanged, so a caller must compare the result with End.
    /// </summary>
    private MarkupNode PopEnd() {
      MarkupNode node ;
      if ( End.m_prev != m_first ) {
        node = End.m_prev ;
      } else {
        node = End ;
      }

      if ( node != End ) {
        node.m_prev.m_next = node.m_next ;
        node.m_next.m_prev = node.m_prev ;
        node.m_prev = null ;
        node.m_next = null ;
        m_collections.Remove( node.m_markup.Id ) ;
      }
      return node ;
    }

    /// <summary>
    /// When the collection is empty, Front is End, and the sentinel is returned untouched.
    /// </summary>
    private MarkupNode PopFront() {
      MarkupNode node = Front ;
      if ( node != End ) {
        node.m_prev.m_next = node.m_next ;
        node.m_next.m_prev = node.m_prev ;
        node.m_prev = null ;
        node.m_next = null ;
        m_collections.Remove( node.m_markup.Id ) ;
      }
      return node ;
    }

    private MarkupNode Front {
      get {
        return m_first.m_next ;
      }
    }

    private MarkupNode End {
      get {
        return m_last ;
      }
    }
    #endregion

    private class MarkupNode {
      public Takeoff2DMarkup m_markup ;
      public MarkupNode      m_next ;
      public MarkupNode      m_prev ;
    }

    private class CollectionEnumerator : IEnumerator<Takeoff2DMarkup> {
      private TakeoffMarkupCollection m_markup_collection ;
      private MarkupNode              m_current ;

      public CollectionEnumerator( TakeoffMarkupCollection collection ) {
        m_markup_collection = collection ;
        // Starts on the m_first sentinel, before the first item, so Current throws until MoveNext
        // succeeds.
        m_current = m_markup_collection.m_first ;
      }

      public Takeoff2DMarkup Current {
        get {
          if ( m_current == m_markup_collection.m_first || m_current == m_markup_collection.m_last ) {
            throw new System.InvalidOperationException() ;
          }
          return m_current.m_markup ;
        }
      }

      public void Dispose() {
      }

      object System.Collections.IEnumerator.Current {
        get {
          return Current ;
        }
      }

      public bool MoveNext() {
        // Never steps onto m_last. With items A then B, MoveNext moves from m_first to A, then to
        // B, and the third call returns false with Current still on B.
        if ( m_current != m_markup_collection.m_last && m_current.m_next != m_markup_collection.m_last ) {
          m_current = m_current.m_next ;
          return true ;
        } else {
          return false ;
        }
      }

      public void Reset() {
        m_current = m_markup_collection.m_first ;
      }
    }

    private class RevertCollectionEnumerator : IEnumerator<Takeoff2DMarkup> {
      private TakeoffMarkupCollection m_markup_collection ;
      private MarkupNode              m_current ;

      public RevertCollectionEnumerator( TakeoffMarkupCollection collection ) {
        m_markup_collection = collection ;
        // This is the mirror of the forward enumerator: it starts on m_last and follows m_prev, so
        // items come oldest first.
        m_current = m_markup_collection.m_last ;
      }

      public Takeoff2DMarkup Current {
        get {
          if ( m_current == m_markup_collection.m_first || m_current == m_markup_collection.m_last ) {
            throw new System.InvalidOperationException() ;
          }
          return m_current.m_markup ;
        }
      }

      public void Dispose() {
      }

      object System.Collections.IEnumerator.Current {
        get {
          return Current ;
        }
      }

      public bool MoveNext() {
        // Stops before m_first, just as the forward MoveNext stops before m_last.
        if ( m_current != m_markup_collection.m_first && m_current.m_prev != m_markup_collection.m_first ) {
          m_current = m_current.m_prev ;
          return true ;
        } else {
          return false ;
        }
      }

      public void Reset() {
        m_current = m_markup_collection.m_last ;
      }
    }
  }
}
