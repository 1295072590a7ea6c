using System;
using System.Reflection;

namespace Autodesk.Pelvotor.Gui.Utilities
{
    /// <summary>
    /// Names the string-file key of a value's localised label (put on enum fields and the like).
    /// Plugin names the plug-in whose string file holds the key; without it the host's strings are used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
    public class NameFileDescriptionAttribute : Attribute
    {
        public NameFileDescriptionAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }

        public Type Plugin { get; set; }

        /// <summary>
        /// The localised label of a value: looked up by the key its field (or type) carries; a value
        /// with no such attribute gives its own text.
        /// </summary>
        public static string FetchFrom(object value)
        {
            if (value == null)
                return string.Empty;

            Type type = value.GetType();
            MemberInfo member = type.IsEnum ? (MemberInfo)type.GetField(value.ToString()) : type;
            var attribute = member == null ? null : member.GetCustomAttribute<NameFileDescriptionAttribute>();
            if (attribute == null)
                return value.ToString();
            if (attribute.Plugin != null)
                return Api.Plugins.Plugin.TryGetString(attribute.Plugin, attribute.Key) ?? attribute.Key;
            return Api.Application.Resources.GetStringSafe(attribute.Key);
        }
    }
}
