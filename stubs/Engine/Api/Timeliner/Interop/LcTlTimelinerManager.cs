// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTlTimelinerManager, engine helpers of the TimeLiner:
// a comment added to a task (kept with the task) and the default TimeLiner rules (the engine's rule
// set is not here: none are added).
using Autodesk.Pelvotor.Api.Timeliner;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcTlTimelinerManager
    {
        public static void AddCommentToTimelinerTask(TimelinerTask task, string body)
        {
            task.Comments.Add(new Comment(body));
        }

        public static void LoadDefaultRules(PelvoTor.clr.LcOpState state, RuleCollection rules)
        {
        }
    }
}
