// Engine stand-in: Autodesk.Pelvotor.Api.Interop.AbortOnException, the engine's guard the GUI runs
// dialogs and callbacks through (the engine ends the program on an exception that escapes). Called
// members only; the stand-in calls the function and lets an exception pass to the caller.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class AbortOnException
    {
        public static TResult CallFunc<TResult>(Func<TResult> func)
        {
            return func();
        }

        public static TResult CallFunc<TArg, TResult>(Func<TArg, TResult> func, TArg arg)
        {
            return func(arg);
        }
    }
}
