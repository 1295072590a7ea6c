/*
 * Helpers for the views: wrapping one item as a single-element sequence, and JSON settings that
 * use the invariant culture, omit null values and write NaN or infinite floats as their type's
 * default value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Globalization;

namespace Autodesk.Pelvotor.Bim360.Views
{
    static class Utils
    {
        public static IEnumerable<T> AsEnumerable<T>(this T item)
        {
            yield return item;
        }

        public static JsonSerializerSettings GetJsonSerializerSettings()
        {
            return new JsonSerializerSettings()
            {
                Culture = CultureInfo.InvariantCulture,
                NullValueHandling = NullValueHandling.Ignore,
                FloatFormatHandling = FloatFormatHandling.DefaultValue
            };
        }
    }
}
