// Engine stand-in: AbortOnException's action form with no argument (Action0) that the Glue task
// manager (015) runs its tasks through; the stand-in calls the action and lets an exception pass.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class AbortOnException
    {
        public delegate void Action0();

        // Generic so that a bare lambda passed to CallAction still binds to the Action form (a lambda
        // gives no type to infer TAction from); an Action0 binds here.
        public static void CallAction<TAction>(TAction action) where TAction : class
        {
            ((Action0)(object)action)();
        }
    }
}
