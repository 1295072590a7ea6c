namespace PelvoTor.Gui.Logic
{
    /// <summary>
    /// The formats available for the display of date and time (to user).
    /// </summary>
    public enum DateTimeFormat
    {
        /// <summary> short date format </summary>
        ShortDate = 0,

        /// <summary> long date format </summary>
        LongDate = 1,

        /// <summary> short time format </summary>
        ShortTime = 2,

        /// <summary> long time format </summary>
        LongTime = 3,

        /// <summary> long date and short time format </summary>
        LongDateShortTime = 4,

        /// <summary> long date and long time format </summary>
        LongDateLongTime = 5,

        /// <summary> short date and short time format </summary>
        ShortDateShortTime = 6,

        /// <summary> short date and long time format </summary>
        ShortDateLongTime = 7,

        /// <summary> custom date time format </summary>
        Custom = 8 // Custom string is in the model interface
    }
}
