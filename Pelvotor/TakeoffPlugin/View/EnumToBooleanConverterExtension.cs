using System;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// Wraps the EnumToBooleanConverter
    /// </summary>
    [MarkupExtensionReturnType(typeof(EnumToBooleanConverter))]
    public sealed class EnumToBooleanConverterExtension : MarkupExtension
    {
        #region Private Fields
        /// <summary>
        /// Static, so one converter is shared by every radio button binding that uses this
        /// extension.
        /// </summary>
        private static EnumToBooleanConverter m_converter; 
        #endregion
        #region Constructors
        /// <summary>
        /// Default constructor is needed to support XAML based Instantiation.
        /// </summary>
        public EnumToBooleanConverterExtension()
        {
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Lazily creates the shared converter and returns the same instance for every service
        /// provider.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Note:<br />
            // (a) A different instance could be returned for different service provider<br />
            // (b) Internally a cache can also be maintained to improve performance<br />
            if (m_converter == null)
            {
                m_converter = new EnumToBooleanConverter();
            }
            return m_converter;
        } 
        #endregion
    }
}
