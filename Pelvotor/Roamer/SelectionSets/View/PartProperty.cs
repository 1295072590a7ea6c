/*
 * Lets markup set a property on a named part inside a control's template. Setting either attached
 * property to a PartPropertySetter hooks the control's Loaded event. On load, the part is found by
 * name in the applied template, and the setter's property is either bound or assigned on it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Roamer.SelectionSets.View
{
    internal static class PartProperty
    {
        public static DependencyProperty SetterProperty { get; private set; }
        public static DependencyProperty SPSetterProperty { get; private set; }
        static PartProperty()
        {
            SetterProperty = DependencyProperty.RegisterAttached("Setter", typeof(PartPropertySetter), typeof(PartProperty), new PropertyMetadata(SetterChanged));
            SPSetterProperty = DependencyProperty.RegisterAttached("SPSetter", typeof(PartPropertySetter), typeof(PartProperty), new PropertyMetadata(SetterChanged));
        }

        /// <summary>
        /// Both attached properties share this handler, so Setter and SPSetter let one control
        /// target two parts independently; setting a value to null adds nothing.
        /// </summary>
        private static void SetterChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                // The cast means these properties only work on Control instances.
                Control control = (Control)sender;
                // The lookup waits for Loaded because template parts exist only once the template
                // is applied; a handler is added each time a non-null value is set.
                control.Loaded +=
                    (s, args) =>
                    {
                        Control c = (Control)s;
                        PartPropertySetter partPropertySetter = (PartPropertySetter)e.NewValue;
                        string part = partPropertySetter.Part;

                        // If no part has that name, or it isn't a FrameworkElement, nothing is
                        // applied.
                        object x = c.Template.FindName(part, c);
                        var element = x as FrameworkElement;
                        if (element != null)
                        {
                            DependencyProperty p = partPropertySetter.Setter.Property;
                            object val = partPropertySetter.Setter.Value;
                            // A Binding given as the setter's Value is attached as a binding
                            // rather than stored as a literal object.
                            var bindingBase = val as BindingBase;
                            if (bindingBase != null)
                            {
                                element.SetBinding(p, bindingBase);
                            }
                            else
                            {
                                element.SetValue(p, val);
                            }
                        }
                    };
            }
        }

        public static PartPropertySetter GetSetter(DependencyObject obj)
        {
            return (PartPropertySetter)obj.GetValue(SetterProperty);
        }

        public static void SetSetter(DependencyObject obj, PartPropertySetter value)
        {
            obj.SetValue(SetterProperty, value);
        }

        public static PartPropertySetter GetSPSetter(DependencyObject obj)
        {
            return (PartPropertySetter)obj.GetValue(SPSetterProperty);
        }

        public static void SetSPSetter(DependencyObject obj, PartPropertySetter value)
        {
            obj.SetValue(SPSetterProperty, value);
        }
    }

    internal class PartPropertySetter
    {
        public string Part { get; set; }
        public Setter Setter { get; set; }
    }
}
