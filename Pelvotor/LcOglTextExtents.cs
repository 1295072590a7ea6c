/// <summary>
/// 48-byte native C++ value with overrun protection, whose only visible field is a leading double.
/// </summary>
[global::System.Runtime.CompilerServices.UnsafeValueType]
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 48)]
internal struct LcOglTextExtents
{
	private double value;
}
