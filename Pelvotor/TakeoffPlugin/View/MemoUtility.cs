using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
  /// <summary>
  /// Caches results keyed by the argument pair. Each Memoize call gets its own dictionary, which is
  /// never cleared and is not thread safe.
  /// </summary>
  public static class MemoUtility
  {
    // Return cached value if exists.
    // Otherwise, call f with given arguments a and b and cache return
    //   for further call.
    public static Func<A, B, R> Memoize<A, B, R>(Func<A, B, R> f)
    {
      var map = new Dictionary<KeyValuePair<A, B>, R>();
      return (a, b) =>
      {
        var key = new KeyValuePair<A, B>(a, b);
        R value;
        // The key uses KeyValuePair's default equality. A null key in a reference type makes the
        // Dictionary throw.
        if (map.TryGetValue(key, out value))
        {
          return value;
        }
        value = f(a, b);
        map.Add(key, value);
        return value;
      };
    }
  }
}
