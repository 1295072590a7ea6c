// Engine stand-in: the native LcUString: a pointer to its own copy of an ANSI text.
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct LcUString
{
    public sbyte* m_text;

    public void Set(sbyte* text)
    {
        if (m_text != null)
            Marshal.FreeHGlobal((IntPtr)m_text);
        m_text = text == null ? null : (sbyte*)Marshal.StringToHGlobalAnsi(new string(text));
    }
}
