/// <summary>
/// Twelve-byte native C++ value; the int field occupies just its first four bytes.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 12)]
internal struct LcOglOGSConsolidationStates
{
	private int value;
}
