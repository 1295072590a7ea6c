/*
 * Builds a FontFamily for XAML from the string that LcUResource.FindString returns for Name, with
 * "Segoe UI" passed as the second argument.
 */
using System;
using System.Windows.Markup;
using System.Windows.Media;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    ///     Extension to return a <see cref="System.Windows.Media.FontFamily" /> object for a 
    ///     translated font name.
    /// </summary>
    [MarkupExtensionReturnType(typeof(System.Windows.Media.FontFamily))]
    public class TranslatedFontNameExtension : MarkupExtension
    {

        public TranslatedFontNameExtension(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            string fontName = PelvoTor.clr.LcUResource.FindString(Name, "Segoe UI");
            // If the FontFamily constructor throws, for example on a null or empty name, the
            // exception is swallowed and a default FontFamily is returned instead.
            try
            {
                FontFamily fontFamily = new FontFamily(fontName);
                return fontFamily;
            }
            catch
            {
            }

            return new System.Windows.Media.FontFamily();
        }
    }
}
