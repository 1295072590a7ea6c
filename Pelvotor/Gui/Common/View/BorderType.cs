namespace Autodesk.Pelvotor.Gui.Common.View
{
    using System;

    /// <summary>
    /// Unset is the first member, so it is the default value of an unassigned BorderType field.
    /// </summary>
    public enum BorderType
    {
        /// <summary>
        /// Remove any border or project style
        /// </summary>
        Unset,
        /// <summary>
        /// Single pixel no border
        /// </summary>
        None,
        /// <summary>
        /// Single pixel left border
        /// </summary>
        Left,
        /// <summary>
        /// Single pixel middle gray border
        /// </summary>
        Middle,
        /// <summary>
        /// Single pixel right border
        /// </summary>
        Right
    }
}
