using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// A Binding Converter which converts a TakeoffUnits full length string into its Unit abbreviation string
    /// </summary>
    [MarkupExtensionReturnType(typeof(FullUnitsToAbbrevUnitsConverter))]
    public sealed class FullUnitsToAbbrevUnitsExtension : MarkupExtension
    {
        #region Constructors
        /// <summary>
        /// Default constructor is needed to support XAML based Instantiation.
        /// </summary>
        public FullUnitsToAbbrevUnitsExtension()
        {
        }
        #endregion
        #region IMarkExtension implementation
        /// <summary>
        /// Creates the shared converter on first use and returns it to every later caller; the
        /// service provider is not consulted.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if(null == m_converter)
            {
                m_converter = new FullUnitsToAbbrevUnitsConverter();
            }

            return(m_converter);
        }
        #endregion
        #region Private Members
        /// <summary>
        /// Static, so every use of the extension in any XAML shares one converter instance.
        /// </summary>
        private static FullUnitsToAbbrevUnitsConverter m_converter;
        #endregion
    }
}
