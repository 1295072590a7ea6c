/// <summary>
/// Opaque 24-byte native C++ value with a single int at its start.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
internal struct LcOglTextGlyphAtlas2D
{
	private int value;
}
