/*
 * Tooltip user control whose Title and Description dependency properties fill two text blocks from
 * its XAML, each block shown only while its string is non-empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  /// <summary>
  /// Interaction logic for NWToolTip.xaml and for it to be used as a tooltip
  /// </summary>
  public partial class NWToolTip: UserControl
  {
    public NWToolTip()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The callback fires only when the value changes, so until a non-null title is set, the title
    /// block keeps the visibility its XAML gives it.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
      DependencyProperty.Register("Title", typeof (string), typeof (NWToolTip), 
      new UIPropertyMetadata(new PropertyChangedCallback(TitleChanged)));

    public string Title
    {
      get { return (string) GetValue(TitleProperty); }
      set { SetValue(TitleProperty, value); }
    }

    /// <summary>
    /// Runs on each change of Title; a sender that is not an NWToolTip is ignored, and a non-string
    /// value becomes null, which hides the title.
    /// </summary>
    private static void TitleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var tooltip = sender as NWToolTip;
      if (tooltip == null)
      {
        return;
      }
      var title = e.NewValue as string;
      AddRemoveText(tooltip.titleText, title);
    }

    public static readonly DependencyProperty DescriptionProperty =
      DependencyProperty.Register("Description", typeof(string), typeof(NWToolTip),
      new UIPropertyMetadata(new PropertyChangedCallback(DescriptionChanged)));

    public string Description
    {
      get { return (string)GetValue(DescriptionProperty); }
      set { SetValue(DescriptionProperty, value); }
    }

    private static void DescriptionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var tooltip = sender as NWToolTip;
      if (tooltip == null)
      {
        return;
      }
      var description = e.NewValue as string;
      AddRemoveText(tooltip.descriptionText, description);
    }

    /// <summary>
    /// Null or empty text collapses the block, so it takes no layout space, and its previous Text
    /// stays. Otherwise the text is set and the block shown.
    /// </summary>
    private static void AddRemoveText(TextBlock tb, string text)
    {
      if (string.IsNullOrEmpty(text))
      {
        tb.Visibility = Visibility.Collapsed;
      }
      else
      {
        tb.Text = text;
        tb.Visibility = Visibility.Visible;
      }
    }
  }
}
