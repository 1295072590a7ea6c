/*
 * P/Invoke bindings to kernel32 for console attachment, library loading, export lookup and the
 * current thread id.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Gui.Interface.Native
{
    public class Kernel32
    {
        [DllImport(
            "kernel32.dll", SetLastError=true)]
        public static extern bool AttachConsole(uint dwProcessId);

        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr LoadLibraryW(string lpFileName);

        /// <summary>
        /// GetProcAddress takes only ANSI names and has no W variant, hence Ansi with
        /// ExactSpelling.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentThreadId();
    }
}
