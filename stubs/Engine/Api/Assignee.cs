// Stand-in for the host API's Autodesk.Pelvotor.Api.Assignee: a person an item can be assigned to,
// known by an internal id (may be empty) and a display name.
namespace Autodesk.Pelvotor.Api
{
    public partial class Assignee
    {
        public Assignee()
        {
        }

        public Assignee(string displayName)
        {
            DisplayName = displayName;
        }

        public Assignee(string internalId, string displayName)
        {
            InternalId = internalId;
            DisplayName = displayName;
        }

        public string InternalId { get; set; }

        public string DisplayName { get; set; }
    }
}
