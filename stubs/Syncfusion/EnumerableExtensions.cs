// Stand-in for Syncfusion.Data.Extensions.EnumerableExtensions (partial): the position of an item in a sequence.
using System.Collections.Generic;

namespace Syncfusion.Data.Extensions
{
    public static partial class EnumerableExtensions
    {
        /// <summary>The index of the first item equal to value; -1 if none.</summary>
        public static int IndexOf<T>(this IEnumerable<T> source, T value)
        {
            int i = 0;
            foreach (T item in source)
            {
                if (EqualityComparer<T>.Default.Equals(item, value))
                    return i;
                i++;
            }
            return -1;
        }
    }
}
