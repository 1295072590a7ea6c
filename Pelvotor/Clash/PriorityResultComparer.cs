using System.Collections.Generic;

namespace Autodesk.Pelvotor.Clash
{
  /// <summary>
  /// Compares PriorityResult enums.
  /// </summary>
  class PriorityResultComparer : IComparer<object>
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
        int vValue = (int)v.Priority.Value;
        int wValue = (int)w.Priority.Value;

        // set an unset Priority (0) to the highest value so
        // that ascending order puts highest priority first
        if (vValue == 0)
        {
          vValue = int.MaxValue;
        }

        if (wValue == 0)
        {
          wValue = int.MaxValue;
        }

        // Two unset items both become int.MaxValue and compare equal.
        return vValue.CompareTo(wValue);
      }

      return x.ToString().CompareTo(y.ToString());
    }
  }
}
