// Stand-in for Microsoft.Office.Interop.MSProject.Project, an open MS Project plan.
namespace Microsoft.Office.Interop.MSProject
{
    public class Project
    {
        public Task ProjectSummaryTask { get; internal set; }

        public int NumberOfTasks { get; internal set; }
    }
}
