/*
 * Attached Bindings property that lets markup assign a whole InputBindingCollection to an element.
 * Each change removes the previous collection's bindings from the element's own InputBindings and
 * adds the new collection's. Replacing or clearing the value therefore keeps the element in step.
 */
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public static class InputBindingsEx
    {
        static InputBindingsEx()
        {
            BindingsProperty = DependencyProperty.RegisterAttached(
                "Bindings", typeof(InputBindingCollection), typeof(InputBindingsEx),
                new PropertyMetadata(BindingsChanged));
        }

        private static void BindingsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The cast requires the property to be set on a UIElement; on any other owner it
            // throws InvalidCastException.
            UIElement element = (UIElement)sender;
            if (e.OldValue != null)
            {
                foreach (InputBinding command in (InputBindingCollection)e.OldValue)
                {
                    // Only bindings from the old collection are removed; bindings added to the
                    // element by other means stay.
                    element.InputBindings.Remove(command);
                }
            }
            if (e.NewValue != null)
            {
                foreach (InputBinding command in (InputBindingCollection)e.NewValue)
                {
                    element.InputBindings.Add(command);
                }
            }
        }

        public static DependencyProperty BindingsProperty { get; private set; }

        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static InputBindingCollection GetBindings(DependencyObject obj)
        {
            return (InputBindingCollection)obj.GetValue(BindingsProperty);
        }

        public static void SetBindings(DependencyObject obj, InputBindingCollection value)
        {
            obj.SetValue(BindingsProperty, value);
        }
    }
}
