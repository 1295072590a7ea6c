/// <summary>
/// Opaque 448-byte native C++ value; UnsafeValueType asks the runtime to guard this buffer against
/// overruns.
/// </summary>
[global::System.Runtime.CompilerServices.UnsafeValueType]
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 448)]
internal struct LcOglGraphicsContext
{
	private long value;
}
