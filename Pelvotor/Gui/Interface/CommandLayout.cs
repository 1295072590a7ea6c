using System.Collections.ObjectModel;
namespace Autodesk.Pelvotor.Gui.Interface
{
  /// <summary>
  /// Keyed by category Id; adding a second category with the same Id throws ArgumentException.
  /// </summary>
  public class CategoryCollection : KeyedCollection<string, ICommandCategory>
  {
    public CategoryCollection() : base() { }
    protected override string GetKeyForItem(ICommandCategory category)
    {
      return category.Id;
    }
  }
  /// <summary>
  /// Keyed by command Id; a duplicate Id throws on Add.
  /// </summary>
  public class BaseCommandCollection : KeyedCollection<string, IBaseCommandLayout>
  {
    public BaseCommandCollection() : base() { }
    protected override string GetKeyForItem(IBaseCommandLayout command)
    {
      return command.Id;
    }
  }
  /// <summary>
  /// Keyed by Id. Separators and placeholders are items here too, so each needs its own Id or the
  /// second Add throws.
  /// </summary>
  public class CommandRefCollection : KeyedCollection<string, ICommandRef>
  {
    public CommandRefCollection() : base() { }
    protected override string GetKeyForItem(ICommandRef command)
    {
      return command.Id;
    }
    /// <summary>
    /// Returns the index of the n-th separator, counting from zero, or -1 when there are fewer than
    /// n+1 separators.
    /// </summary>
    public int FindSeparator(int n)
    {
      // The count starts at -1 so that the first separator brings it to 0. For example, with [cmd,
      // sep, cmd, sep], FindSeparator(1) returns 3.
      int separatorCount = -1;
      for (int i = 0; i < Count; ++i)
      {
        if (this[i].CommandType == NWCommandType.Separator)
        {
          ++separatorCount;
        }
        // The check runs on every item, so a negative n matches nothing, and n = -1 returns 0
        // before any separator is reached.
        if (separatorCount == n)
        {
          return i;
        }
      }
      return -1;
    }
    /// <summary>
    /// Works the same way as FindSeparator, but counts Placeholder entries; it returns -1 when none
    /// is found.
    /// </summary>
    public int FindPlaceholder(int n)
    {
      int placeholderCount = -1;
      for (int i = 0; i < Count; ++i)
      {
        if (this[i].CommandType == NWCommandType.Placeholder)
        {
          ++placeholderCount;
        }
        if (placeholderCount == n)
        {
          return i;
        }
      }
      return -1;
    }
  }
  /// <summary>
  /// Shared key lookup for command bars and popup menus; each container is keyed by its Id.
  /// </summary>
  public abstract class CommandContainerCollection<CommandContainerType>
    : KeyedCollection<string, CommandContainerType>
    where CommandContainerType : ICommandContainerLayout
  {
    public CommandContainerCollection() : base() { }
    protected override string GetKeyForItem(CommandContainerType cmdContainer)
    {
      return cmdContainer.Id;
    }
  }
#if OLDER_COPY // older copy of CommandBarCollection: the newer one (CommandBarCollection.cs) is built
  public class CommandBarCollection : CommandContainerCollection<ICommandBarLayout> { }
#endif
#if OLDER_COPY // older copy of PopupMenuCollection: the newer one (PopupMenuCollection.cs) is built
  public class PopupMenuCollection : CommandContainerCollection<IPopupMenuLayout> { }
#endif
}
