// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUResourceStringAttribute, which names the resource
// string (key, with a default Description) that shows an enum value in the UI.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LcUResourceStringAttribute : Attribute
    {
        public LcUResourceStringAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public string Description { get; set; }
    }
}
