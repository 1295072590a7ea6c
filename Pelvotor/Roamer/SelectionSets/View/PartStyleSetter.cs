using System.Windows;

namespace Autodesk.Pelvotor.Roamer.SelectionSets.View;

/// <summary>
/// A helper class to help pass in the part and style to set them.
/// </summary>
internal class PartStyleSetter
{
    /// <summary>
    /// The XAML Name set for a Part.
    /// </summary>
    public string Part { get; set; }

    /// <summary>
    /// The Style to set onto a Part.
    /// </summary>
    public Style Style { get; set; }
}
