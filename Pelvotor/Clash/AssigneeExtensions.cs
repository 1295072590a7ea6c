/*
 * Matches two assignees by internal ID when both have one, otherwise by display name ignoring case
 * in the current culture; a null second assignee never matches.
 */
using System;


namespace Autodesk.Pelvotor.Clash
{
  public static class AssigneeExtensions
  {
    public static bool Matches(this Api.Assignee a, Api.Assignee b)
    {
      if (b == null)
      {
        return false;
      }
      if (!(string.IsNullOrWhiteSpace(a.InternalId) || string.IsNullOrWhiteSpace(b.InternalId)))
      {
        return string.Equals(a.InternalId, b.InternalId);
      }
      return string.Equals(a.DisplayName, b.DisplayName, StringComparison.CurrentCultureIgnoreCase);
    }
  }
}
