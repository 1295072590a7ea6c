/// <summary>
/// Opaque 24-byte native C++ value, held only as fixed-size raw storage.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
internal struct LcOglCacheNode
{
	private long value;
}
