using System.Drawing;
using System.Collections.ObjectModel;
using System.Windows.Forms;
namespace Autodesk.Pelvotor.Gui.Interface
{
#if OLDER_COPY // older copy of ICommand: the newer one (IToolbarCommand.cs, the same command under its newer name) is built
  /// <summary>
  /// Represents a single command.
  /// </summary>
  public interface ICommand : IHelp
  {
    #region Events
    /// <summary>
    /// Occurs when the command's action is invoked.
    /// </summary>
    event NWCommandEventHandler Activated;
    /// <summary>
    /// Occurs when the command's state should be updated.
    /// </summary>
    event NWCommandEventHandler Update;
    /// <summary>
    /// Occurs when the command's popup menu is preparing to show.
    /// </summary>
    event NWCommandEventHandler BeforePopup;
    /// <summary>
    /// Occurs when the command's popup menu has closed.
    /// </summary>
    event NWCommandEventHandler PopupClosed;
    #endregion
    #region Accessors
    string Id { get; }
    string Text { get; set; }
    string ToolTip { get; }
    char Accelerator { get; set; }
    string Icon { get; set; }
    /// <summary>
    /// The type here is the Windows Forms Shortcut enum, while IBaseCommandLayout.Shortcut is a
    /// string.
    /// </summary>
    Shortcut Shortcut { get; set; }
    bool Toggle { get; set; }
    bool Extended { get; set; }
    string ControlClass { get; set; }
    ControlCommandType ControlType { get; set; }
    object InputControl { get; set; }
    string StatusBarInfo { get; set; }
    string Category {get; set;}
    /// <summary>
    /// Checked state; it takes effect only when Toggle is set.
    /// </summary>
    bool On { get; set; }
    bool Enabled { get; set; }
    bool Visible { get; set; }
    /// <summary>
    /// Dynamic items are the ones removed by ICommandContainer.ClearDynamicItems.
    /// </summary>
    bool IsDynamic { get; set; }
    bool AllowCustomize { get; set; }
    NWCommandEventHandler ClickHandler { get; set; }
    NWCommandEventHandler UpdateHandler { get; set; }
    NWCommandEventHandler PopupHandler { get; set; }
    NWCommandEventHandler PopupClosedHandler { get; set; }
    NWCommandEventHandler InitHandler { get; set; }
    NWCommandEventHandler ButtonMenuUpdateHandler { get; set; }
    /// <summary>
    /// A free slot for caller data; this interface never reads it.
    /// </summary>
    object Data { get; set; }
    #endregion
    #region Methods
    void Expand();
    void Collapse();
    #endregion
  }
#endif
  public interface ICommandCategory
  {
    string Id { get; }
    BaseCommandCollection CommandList { get; }
  }
#if OLDER_COPY // older copy of ICommandContainer: the newer one (ICommandContainer.cs) is built
  public interface ICommandContainer
  {
    #region Accessors
    string Id { get; }
    #endregion
    #region Methods
    /// <summary>
    /// The Add and Insert methods return the index of the item in the container.
    /// </summary>
    int AddItem(string commandId);
    int AddItem(string commandId, string differentText);
    int AddItem(ICommand commandItem);
    int AddItem(ICommand commandItem, string differentText);
    int InsertItem(string commandId, int index);
    int InsertItem(string commandId, string differentText, int index);
    int InsertItem(ICommand commandItem, int index);
    int InsertItem(ICommand commandItem, string differentText, int index);
    int AddSeparator();
    int InsertSeparator(int index);
    int AddPlaceholder();
    int InsertPlaceholder(int index);
    IMenu AddPopupMenu(IMenu menuItem);
    IMenu AddPopupMenu(string itemText);
    IMenu InsertPopupMenu(IMenu menuItem, int index);
    IMenu InsertPopupMenu(string itemText, int index);
    ICommand AddDynamicItem(string commandId);
    ICommand AddDynamicItem(string commandId, bool isMenu);
    ICommand InsertDynamicItem(string commandId, int index);
    ICommand InsertDynamicItem(string commandId, bool isMenu, int index);
    void ClearDynamicItems();
    bool Contains(ICommand commandItem);
    bool Contains(string commandId);
    /// <summary>
    /// Tests whether itemId sits at the given position, not anywhere in the container.
    /// </summary>
    bool Contains(string itemId, int position);
    void RemoveItem(ICommand commandItem);
    void RemoveItem(int index);
    void RemovePopupMenu(IMenu menuItem);
    void Clear();
    ICommand CommandAt(Point p);
    int IndexOf(ICommand commandItem);
    int IndexOf(string commandId);
    ICommand GetCommand(string commandId);
    ReadOnlyCollection<ICommand> GetCommands();
    int GetPlaceholder();
    /// <summary>
    /// Returns the n-th separator, counting from zero, as in CommandRefCollection.FindSeparator.
    /// </summary>
    int FindSeparator(int n);
    int Count { get; }
    bool Enabled { get; set; }
    bool Visible { get; set; }
    #endregion
  }
#endif
}
