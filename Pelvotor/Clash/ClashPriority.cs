using Autodesk.Pelvotor.Gui.Common;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Clash
{
    /// <summary>
    /// Priority values paired with localised display names for the priority drop-down.
    /// </summary>
    public static class ClashPriority
    {
        public enum Value
        {
            /// <summary>
            /// None is 0, so an unset or default priority maps to None.
            /// </summary>
            None,
            High,
            Medium,
            Low,
        }

        /// <summary>
        /// Values to populatethe drop down box
        /// </summary>
        public static List<LocalisedEnum<Value>> Values { get; } = BuildList();

        /// <summary>
        /// Lookup a Priority value
        /// </summary>
        /// <param name="val">Value to match</param>
        /// <returns>String value of the priority, null if none exists</returns>
        public static LocalisedEnum<Value> Lookup(Value val)
        {
            return LocalisedEnum<Value>.Find(val, Values);
        }

        /// <summary>
        /// Lookup a Priority value
        /// </summary>
        /// <param name="val">Value to match</param>
        /// <returns>String value of the priority, null if none exists</returns>
        public static LocalisedEnum<Value> Lookup(int val)
        {
            // The int is cast unchecked; an undefined number finds no entry and returns whatever
            // Find gives for no match.
            return Lookup((Value)val);
        }

        public static LocalisedEnum<Value> Lookup(string val_string)
        {
            Value val;
            // Enum.TryParse accepts member names and numeric strings, and is case-sensitive with
            // this overload.
            if (System.Enum.TryParse(val_string, out val)) { return Lookup(val); }

            return null;
        }


        private static List<LocalisedEnum<Value>> BuildList()
        {
            // List order sets the drop-down order: High, Medium and Low first, then None with an
            // empty label last.
            return new List<LocalisedEnum<Value>>
            {
                new LocalisedEnum<Value>(ClashDockPane.GetLocalisedString("priority_high"), Value.High),
                new LocalisedEnum<Value>(ClashDockPane.GetLocalisedString("priority_medium"), Value.Medium),
                new LocalisedEnum<Value>(ClashDockPane.GetLocalisedString("priority_low"), Value.Low),
                new LocalisedEnum<Value>("", Value.None),
            };

        }
    }
}
