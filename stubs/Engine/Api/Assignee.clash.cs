// Engine stand-in: host API Assignee, the member Clash Detective reads: whether it names someone.
namespace Autodesk.Pelvotor.Api
{
    public partial class Assignee
    {
        public bool Assigned { get { return !string.IsNullOrEmpty(DisplayName); } }
    }
}
