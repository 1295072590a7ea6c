// The program's own LocalisedEnum<T> (no file held it; written from its callers in 027 and 010):
// an enum value paired with its display text, for drop-downs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Common
{
    public class LocalisedEnum<T> where T : struct
    {
        public LocalisedEnum(string displayName, T value)
        {
            DisplayName = displayName;
            Value = value;
        }

        public string DisplayName { get; }

        public T Value { get; }

        // The display text of a value looked up by key (prefix and value name); the resources
        // are absent, so the value's name stands.
        public static LocalisedEnum<T> Create(string prefix, T value)
        {
            return new LocalisedEnum<T>(value.ToString(), value);
        }

        // One entry per value of the enum.
        public static List<LocalisedEnum<T>> Create(string prefix)
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Select(v => Create(prefix, v)).ToList();
        }

        // The entry of a value, null if the list has none.
        public static LocalisedEnum<T> Find(T value, IEnumerable<LocalisedEnum<T>> list)
        {
            return list.FirstOrDefault(e => EqualityComparer<T>.Default.Equals(e.Value, value));
        }

        public override string ToString() { return DisplayName; }
    }
}
