/*
 * Orders clash issues by ascending grid level elevation, so that issues with no elevation come
 * before those with one and two without elevation tie; any pair that is not two ClashIssueVM
 * objects is ordered by its ToString text.
 */
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Clash
{
  /// <summary>
  /// Compares elevations.
  /// </summary>
  class ElevationComparer : IComparer<object>
  {
    int IComparer<object>.Compare(object x, object y)
    {
      ClashIssueVM v = x as ClashIssueVM;
      ClashIssueVM w = y as ClashIssueVM;

      if (v != null && w != null)
      {
        if (v.GridLevelElevation.HasValue && w.GridLevelElevation.HasValue)
        {
          return v.GridLevelElevation.Value.CompareTo(w.GridLevelElevation.Value);
        }
        // For example, an issue with no elevation against one at 3.0 returns -1.
        if (!v.GridLevelElevation.HasValue && w.GridLevelElevation.HasValue)
        {
          return -1;
        }
        if (v.GridLevelElevation.HasValue && !w.GridLevelElevation.HasValue)
        {
          return 1;
        }
        return 0;
      }

      return x.ToString().CompareTo(y.ToString());
    }
  }
}
