// Engine stand-in: the native LcUString struct (a narrow string: a pointer to its own copy of an ANSI
// text); public because the wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public unsafe struct LcUString
{
    // The string's ANSI text.
    public sbyte* nwiInternalString;

    // Set: the string keeps its own copy of the text (in the engine heap).
    public void Set(sbyte* text)
    {
        if (text == null)
        {
            nwiInternalString = null;
            return;
        }
        int n = 0;
        while (text[n] != 0)
            n++;
        nwiInternalString = (sbyte*)Module1.@new((uint)n + 1);
        for (int i = 0; i < n; i++)
            nwiInternalString[i] = text[i];
    }
}
