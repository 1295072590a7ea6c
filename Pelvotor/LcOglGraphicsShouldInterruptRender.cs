/// <summary>
/// Eight-byte native C++ value whose single long field spans the whole declared size.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
internal struct LcOglGraphicsShouldInterruptRender
{
	private long value;
}
