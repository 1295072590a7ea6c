/*
 * Starts each Tests grid column's visibility from the value stored by TestGridOptions.
 */
using System;
using System.Linq.Expressions;

namespace Autodesk.Pelvotor.Clash
{
  internal class TestsColumnVisOverride : ColumnVisOverride
  {
    public TestsColumnVisOverride(string mappingName, Func<bool> validFunc) : base(mappingName, validFunc)
    {
      IsVisible = TestGridOptions.GetColumnVisible(Key);
    }
  }
}
