using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Roamer.SelectionSets.View;

/// <summary>
/// Contains a function to set the style for named controls within the ControlTemplate.
/// </summary>
/// <remarks>
/// A helper property class to allow DataTrigger Setters to set the Style of parts.
/// </remarks>
internal static class Part
{
    /// <summary>
    /// Registers the attached StyleSetter property.
    /// </summary>
    static Part()
    {
        StyleSetterProperty = DependencyProperty.RegisterAttached(
            "StyleSetter",
            typeof(PartStyleSetter),
            typeof(Part),
            new PropertyMetadata(StyleSetterChanged));
    }

    /// <summary>
    /// Keep track of being loaded to push setting the style.
    /// </summary>
    static void StyleSetterChanged(
        DependencyObject sender,
        DependencyPropertyChangedEventArgs e)
    {
        // The cast throws for any target that is not a Control, since only Control has a Template.
        var control = (Control)sender;
        // Subscribing only on the null-to-value transition keeps one Loaded handler per control,
        // so replacing one setter with another neither doubles nor drops it.
        if (e.OldValue == null && e.NewValue != null)
        {
            control.Loaded += ControlLoaded;
        }

        // Clearing the property unsubscribes, so a later load leaves the part's style untouched.
        if (e.OldValue != null && e.NewValue == null)
        {
            control.Loaded -= ControlLoaded;
        }
    }

    /// <summary>
    /// Once loaded, find the part, and set the style.
    /// </summary>
    static void ControlLoaded(object sender, RoutedEventArgs e)
    {
        // The handler reads the setter at load time, so a value swapped in before loading is the
        // one applied.
        Control control = (Control)sender;
        PartStyleSetter styleSetter = GetStyleSetter(control);

        string partName = styleSetter.Part;
        // FindName searches the control's current template namescope; a part name not in the
        // template leaves part null and nothing is styled.
        var part = control.Template.FindName(partName, control);
        if (part is FrameworkElement found)
        {
            found.Style = styleSetter.Style;
        }
    }

    /// <summary>
    /// Gets the DependencyProperty for XAML.
    /// </summary>
    static public DependencyProperty StyleSetterProperty { get; private set; }

    /// <summary>
    /// Gets the style setter for a named template part of a Control.
    /// </summary>
    [AttachedPropertyBrowsableForType(typeof(Control))]
    static public PartStyleSetter GetStyleSetter(DependencyObject obj)
    {
        return (PartStyleSetter)obj.GetValue(StyleSetterProperty);
    }

    /// <summary>
    /// Sets a style onto a named template part of a Control.
    /// </summary>
    static public void SetStyleSetter(DependencyObject obj, PartStyleSetter value)
    {
        obj.SetValue(StyleSetterProperty, value);
    }
}
