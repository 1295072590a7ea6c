using System.Collections.Generic;

namespace Autodesk.Pelvotor.Clash
{
  /// <summary>
  /// Compares Status enums.
  /// </summary>
  class StatusComparer : IComparer<object>
  {
    /// <summary>
    /// Comparison upon which sorting is based.
    /// </summary>
    /// <param name="x">First to compare.</param>
    /// <param name="y">Second to compare.</param>
    /// <returns>-1 if first is less than second, 0 if equal and
    /// 1 otherwise.</returns>
    int IComparer<object>.Compare(object x, object y)
    {
      ClashIssueVM v = x as ClashIssueVM;
      ClashIssueVM w = y as ClashIssueVM;

      if (v != null && w != null)
      {
        // Orders by the underlying status value, not by its display text.
        return v.Status.Value.CompareTo(w.Status.Value);
      }

      // Non-VM items fall back to comparing their string forms.
      return x.ToString().CompareTo(y.ToString());
    }
  }
}
