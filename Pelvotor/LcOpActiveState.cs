/// <summary>
/// Opaque eight-byte native C++ value, stored as one long.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
internal struct LcOpActiveState
{
	private long value;
}
