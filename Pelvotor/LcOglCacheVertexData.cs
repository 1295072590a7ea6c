/// <summary>
/// Reserves 152 bytes for a native C++ value that managed code cannot inspect.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 152)]
internal struct LcOglCacheVertexData
{
	private long value;
}
