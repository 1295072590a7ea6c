/*
 * A text column whose cells trim overflowing text with an ellipsis. The column's own binding is
 * also applied to each cell's ToolTip, so hovering shows the full value.
 */
namespace Autodesk.Pelvotor.Gui.Common.View
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;

  public class DataGridToolTipTextColumn : DataGridTextColumn
  {
    protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
    {
      var textblock = (TextBlock)base.GenerateElement(cell, dataItem);
      textblock.TextTrimming = TextTrimming.CharacterEllipsis;

      ApplyBinding(textblock, FrameworkElement.ToolTipProperty);

      return textblock;
    }

    internal void ApplyBinding(
      DependencyObject target, DependencyProperty property)
    {
      // When the column has no binding, any ToolTip binding on the target is cleared rather than
      // left stale.
      var binding_base = this.Binding;
      if (binding_base == null)
      {
        BindingOperations.ClearBinding(target, property);
      }
      else
      {
        BindingOperations.SetBinding(target, property, binding_base);
      }
    }
  }
}
