/// <summary>
/// Opaque 24-byte native C++ value; the long field covers only its first eight bytes.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
internal struct LcOglJsonFileReference
{
	private long value;
}
