using Autodesk.Pelvotor.Api;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Clash
{
  /// <summary>
  /// Compares VMs and orders by their assigned user.
  /// </summary>
  /// <remarks>Null values are sorted to the end.</remarks>
  public class AssigneeComparer : IComparer<object>
  {
    /// <summary>
    /// The mapping function for getting the user from the VM.
    /// </summary>
    private Func<object, Assignee> m_mapper = null;

    /// <summary>
    /// Constructor specifying a mapping function.
    /// </summary>
    /// <param name="mapper">Mapping function.</param>
    public AssigneeComparer(Func<object, Assignee> mapper)
    {
      m_mapper = mapper;
    }
    /// <summary>
    /// Performs a comparison of the names of contained Assignee objects.
    /// </summary>
    /// <param name="x">First to compare.</param>
    /// <param name="y">Second to compare.</param>
    int IComparer<object>.Compare(object x, object y)
    {
      Assignee left = m_mapper(x);
      Assignee right = m_mapper(y);

      // Reference equality also covers both mappers returning null, giving 0.
      if (left == right)
      {
        return 0;
      }
      else if (left != null && right != null && !left.Assigned && !right.Assigned)
      {
        return 0;
      }
      else if (left != null && (right == null || !right.Assigned))
      {
        return 1;
      }
      else if (right != null && (left == null || !left.Assigned))
      {
        return -1;
      }

      // Reached only when both are non-null and assigned; ordinal-free culture comparison of
      // display names.
      return left.DisplayName.CompareTo(right.DisplayName);
    }
  }
}
