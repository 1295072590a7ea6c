/// <summary>
/// Eight-byte opaque native C++ value; its long field fills the whole declared size.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
internal struct LcOglVertexDataGenerator
{
	private long value;

	/// <summary>
	/// Public nested 80-byte native value type, not CLS-compliant; declaring it here adds no bytes
	/// to the outer struct.
	/// </summary>
	[global::System.Runtime.CompilerServices.NativeCppClass]
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 80)]
	[global::System.CLSCompliant(false)]
	public struct LcOglVertexDataDescriptor
	{
		private long value;
	}
}
