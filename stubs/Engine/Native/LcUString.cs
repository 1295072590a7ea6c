// Engine stand-in: the native LcUString: a pointer to its own copy of an ANSI text (in the stand-in's
// native memory, see Module1.@new).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct LcUString
{
    public sbyte* m_text;

    public void Set(sbyte* text)
    {
        if (text == null)
        {
            m_text = null;
            return;
        }
        int n = 0;
        while (text[n] != 0)
            n++;
        m_text = (sbyte*)Module1.@new((uint)n + 1);
        for (int i = 0; i < n; i++)
            m_text[i] = text[i];
    }
}
