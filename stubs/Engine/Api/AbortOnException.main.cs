// Engine stand-in (Autodesk.Pelvotor.Api.Interop.AbortOnException, partial): the guard's actions, with
// the delegate types the callers name. As CallFunc: the action runs, an exception passes to the caller.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class AbortOnException
    {
        public delegate void Action1<T1>(T1 arg1);
        public delegate void Action2<T1, T2>(T1 arg1, T2 arg2);
        public delegate void Action3<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

        public static void CallAction<T1>(Action1<T1> action, T1 arg1)
        {
            action(arg1);
        }

        public static void CallAction<T1, T2>(Action2<T1, T2> action, T1 arg1, T2 arg2)
        {
            action(arg1, arg2);
        }

        public static void CallAction<T1, T2, T3>(Action3<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
        {
            action(arg1, arg2, arg3);
        }
    }
}
