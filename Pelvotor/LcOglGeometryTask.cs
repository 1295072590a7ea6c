/// <summary>
/// Holds a 32-byte native C++ value with no members visible to managed code.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
internal struct LcOglGeometryTask
{
	private long value;
}
