using System;

namespace PelvoTor.Gui
{
    /// <summary>
    /// Represent keystrokes that can be held while pressing a button.
    /// e.g. Alt - Left mouse button
    /// </summary>
    [Flags]
    public enum NWModifier
    {
        /// <summary>
        /// The values are single bits, so modifiers combine with bitwise OR. For example, Shift
        /// with Control is 2 | 4 = 6.
        /// </summary>
        Alt = 8,

        /// <summary>
        /// Neither alt, control, or shift is being held 
        /// while pressing the specified button
        /// </summary>
        None = 0,

        Shift = 2,

        Control = 4,
    }
}
