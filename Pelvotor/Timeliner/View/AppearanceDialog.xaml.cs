/*
 * Code-behind for the appearance user control. When a text box loses focus, text that does not
 * parse as a double is replaced by the value from its binding source.
 */
namespace Autodesk.Pelvotor.Timeliner.View
{
  using System;
  using System.CodeDom.Compiler;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;
  using System.Windows.Media.Animation;

  using Autodesk.Pelvotor.Api.DocumentParts;
  using Autodesk.Pelvotor.Api.Timeliner;

  using Autodesk.Pelvotor.Timeliner.VM;

  /// <summary>
  /// Interaction logic for AppearanceDialog.xaml
  /// </summary>
  public partial class AppearanceDialog : System.Windows.Controls.UserControl
  {
    public AppearanceDialog()
    {
      this.InitializeComponent();
    }

    #region User Interaction

    private void TextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      TextBox value_box = (TextBox)sender;
      try
      {
        // The result is discarded; the call only tests whether the text parses under the current
        // culture.
        System.Convert.ToDouble(value_box.Text);
      }
      catch (FormatException)
      {
        // Pulls the bound source value back into the box, so typing "abc" restores the last
        // accepted number.
        value_box.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
      }
    }

    #endregion
  }
}
