/*
 * Mouse buttons as bit flags, so Left | Right combines to 5.
 */
using System;

namespace PelvoTor.Gui
{
    /// <summary>
    /// modelled on System.Windows.Forms.MouseButtons
    /// </summary>
    [Flags]
    public enum NWMouseButton
    {
        None = 0,

        Left = 1,

        Middle = 2,

        Right = 4,

        Wheel = 8,
    }
}
