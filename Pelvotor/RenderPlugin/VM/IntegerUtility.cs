/*
 * Inclusive, stepped integer ranges, built by counting how many steps fit and scaling each index
 * from the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    public static class IntegerUtility
    {
        public static IEnumerable<int> To(this int start, int end, int step = 1)
        {
            // Example: 0.To(59, 15) has count (59 + 15) / 15 = 4, which gives 0, 15, 30, 45.
            return Enumerable.Range(start, (end - start + step) / step).Select(i => start + (i - start) * step);
        }

        public static IEnumerable<int> From(this int end, int start, int step = 1)
        {
            return Enumerable.Range(start, (end - start + step) / step).Select(i => start + (i - start) * step);
        }
    }
}
