/*
 * Holds the layout state of a legacy command bar: its identity, bar type, docking and floating
 * placement, visibility, and an ordered list of command references. Subclasses fix the bar type at
 * construction. Adding, inserting and removing commands are all passed straight to a private list.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Command;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  public abstract class LegacyCommandBarLayout : ICommandBarLayout
  {
    /// <summary>
    /// Only this class changes the list; Commands hands it out only as an enumerable sequence, and
    /// the add, insert and remove methods are the way to edit it.
    /// </summary>
    private CommandRefList m_commands = new CommandRefList();

    public LegacyCommandBarLayout(string id, NWCommandType type)
    {
      Id = id;
      BarType = type;
    }

    #region ICommandBarLayout Members

    public string Id { get; protected set; }
    public string Title { get; set; }
    public DockPosition Dock { get; set; }
    public int Row { get; set; }
    public Point Position { get; set; }
    public Size FloatSize { get; set; }
    public bool Visible { get; set; }
    public NWCommandType BarType { get; protected set; }

    public IEnumerable<ICommandRefDefinition> Commands
    {
      get { return m_commands; }
    }

    public void AddCommand(ICommandRefDefinition command)
    {
      m_commands.Add(command);
    }

    public void InsertCommand(ICommandRefDefinition command, int index)
    {
      m_commands.InsertCommand(command, index);
    }

    public void RemoveCommand(string Id)
    {
      m_commands.RemoveCommand(Id);
    }
    #endregion
  }
}
