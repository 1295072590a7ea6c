/// <summary>
/// 72-byte native C++ value, marked for runtime buffer-overrun protection through UnsafeValueType.
/// </summary>
[global::System.Runtime.CompilerServices.UnsafeValueType]
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
internal struct LcOglJsonProteinAsset
{
	private long value;
}
