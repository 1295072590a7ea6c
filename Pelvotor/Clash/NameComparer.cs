using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Clash
{
  /// <summary>
  /// Compares Clash names.
  /// </summary>
  class NameComparer : IComparer<object>
  {
    /// <summary>
    /// Windows natural string comparison, so digit runs compare by numeric value: "Clash2" sorts
    /// before "Clash10".
    /// </summary>
    [DllImport("shlwapi.dll",
               EntryPoint="StrCmpLogicalW", 
               CharSet=CharSet.Unicode)]
    static extern int StrCmpLogicalW(string psz1, string psz2);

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
        // Groups always sort ahead of single issues, whatever their names.
        if (v.IsGroup != w.IsGroup)
        {
          return v.IsGroup ? -1 : 1;
        }

        return StrCmpLogicalW(v.Name, w.Name);
      }

      // Fallback when either item is not a ClashIssueVM; compares display text instead.
      return x.ToString().CompareTo(y.ToString());
    }
  }
}
