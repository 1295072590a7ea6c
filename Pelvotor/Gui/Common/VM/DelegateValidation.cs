/*
 * Holds drag-and-drop details whose setters are limited to this assembly, and wraps a delegate as
 * an IPropertyValidation.
 */
using System.Globalization;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    public class DropParameters
    {
        internal DropParameters() { }
        public System.Windows.DragDropEffects DropEffect { get; internal set; }
        public System.Windows.IDataObject DataObject { get; internal set; }
        public object Instructions { get; internal set; }
        public object Parameter { get; internal set; }
    }

    public class DelegatePropertyValidator<PropertyType> : IPropertyValidation
    {
        public DelegatePropertyValidator(System.Func<PropertyType, CultureInfo, string> del)
        {
            m_del = del;
        }

        public string Validate(object property_data, CultureInfo cultureInfo)
        {
            // The cast throws when property_data is not a PropertyType, or is null and
            // PropertyType is a value type. The delegate's returned string comes back unchanged.
            return m_del((PropertyType)property_data, cultureInfo);
        }

        private readonly System.Func<PropertyType, CultureInfo, string> m_del;
    }
}
