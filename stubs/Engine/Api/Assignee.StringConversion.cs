// Host API stand-in (Autodesk.Pelvotor.Api.Assignee, partial): an assignee given where a name is asked
// (a comment's Author) stands for its display name.
namespace Autodesk.Pelvotor.Api
{
    public partial class Assignee
    {
        public static implicit operator string(Assignee assignee)
        {
            return assignee?.DisplayName;
        }
    }
}
