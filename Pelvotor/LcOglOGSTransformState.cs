/// <summary>
/// 144-byte native C++ value flagged UnsafeValueType, so the runtime treats it as
/// overrun-sensitive.
/// </summary>
[global::System.Runtime.CompilerServices.UnsafeValueType]
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 144)]
internal struct LcOglOGSTransformState
{
	private long value;
}
