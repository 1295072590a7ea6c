namespace Autodesk.Pelvotor.Gui.Roamer
{
  using System.Windows.Media.Imaging;
  using Autodesk.Pelvotor.Gui.Command;
  using Autodesk.Windows;

  /// <summary>
  /// View model for QAT buttons in the Customize QAT tree view
  /// </summary>
  public class QATButtonVM : QATCommandVM
  {
    /// <summary>
    /// The small image of the command
    /// </summary>
    public BitmapImage Image { get; set; }

    /// <summary>
    /// Creates a new button, or returns null if the command does not exist or is not a supported type.
    /// </summary>
    public static QATButtonVM CreateIfValid(RibbonItem item)
    {
      // Only toggle commands are accepted; other command types give null.
      ToggleCommand command = CommandManager.FindCommand(item.Id) as ToggleCommand;

      // Commands that have no icon in the UI will produce invalid command items, so omit them from the model.
      if (command == null || command.SmallestIcon == null)
      {
        return null;
      }

      // The icon is loaded from its URI when EndInit runs.
      BitmapImage image = new BitmapImage();
      image.BeginInit();
      image.UriSource = command.SmallestIcon;
      image.EndInit();

      QATButtonVM button = new QATButtonVM(item) { Image = image, Text = command.Text };

      // Omit all buttons with & in the text since it indicates that it's not ready to be displayed to the user.
      if (button.Text.Contains("&"))
      {
        return null;
      }

      return button;
    }

    private QATButtonVM(RibbonItem item) : base("QATButtonVM", item)
    {
    }
  }
}
