/*
 * Holds one process-wide IAssigneeProvider in a settable static property and defines ApiAssignee
 * and AssigneeProviderResult, which pair a list of assignees with an optional total count and a
 * flag for further results.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Interface
{
    public class ApiAssignee : Assignee
    {
        public string   Avatar              { get; set; }
        public string   Email               { get; set; }
        public string   SecondaryText       { get; set; }
        public Dictionary<string, string> AdditionalInfo { get; set; }

        public ApiAssignee() {}

        /// <summary>
        /// Copies only InternalId and DisplayName from the source; Avatar, Email, SecondaryText and
        /// AdditionalInfo stay null.
        /// </summary>
        public ApiAssignee( Assignee a )
        {
            InternalId  = a.InternalId;
            DisplayName = a.DisplayName;
        }
    }

    public class AssigneeProviderResult
    {
        public List<ApiAssignee>    Assignees       { get; set; }
        public int?                 TotalResults    { get; set; }
        public bool                 HasMoreResults  { get; set; }

        public AssigneeProviderResult() {}
    }

    public static class AssigneeProvider
    {
        /// <summary>
        /// Null until some caller assigns it; there is no default provider.
        /// </summary>
        public static IAssigneeProvider Provider { get; set; }
    }
}
