// Stand-in for System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute (.NET 5 and later; not in
// .NET Framework 4.8): lets 036's Module1 hand a managed cleanup function to the engine as an
// unmanaged function pointer (the stand-in engine never calls it).
namespace System.Runtime.InteropServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class UnmanagedCallersOnlyAttribute : Attribute
    {
        public Type[] CallConvs;
        public string EntryPoint;
    }
}
