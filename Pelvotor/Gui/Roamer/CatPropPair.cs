/*
 * Holds a category and a property, each as a NamedConstant, as one settable pair with no behaviour
 * of its own.
 */
using System.Windows;

using System.Windows.Markup;
using System.Windows.Controls;

using System.Xml.XPath;
using System.Xml.Schema;

using Autodesk.Pelvotor.Api;




namespace Autodesk.Pelvotor.Gui.Roamer
{
    using Autodesk.Pelvotor.Api.Interop;
namespace PropsPanel
{

class CatPropPair
{
    public NamedConstant Category { get; set; }
    public NamedConstant Property { get; set; }
}

}; // namespace PropsPanel

}; // namespace Autodesk.Pelvotor.Gui.Roamer
