// The program's own missing class Autodesk.Pelvotor.RenderPlugin.View.DisplayAttribute (no file held
// it), written from its callers (the location dialog's enums): the key of the UI string that shows a
// value of an enum in the dialog.
using System;

namespace Autodesk.Pelvotor.RenderPlugin.View
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DisplayAttribute : Attribute
    {
        public DisplayAttribute(string key)
        {
            Key = key;
        }

        /// <summary>The resource key of the text.</summary>
        public string Key { get; private set; }

        /// <summary>The text of the key (the key itself when there is none).</summary>
        public string Text
        {
            get { return Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(Key); }
        }
    }
}
