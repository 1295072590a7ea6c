using System;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
  /// <summary>
  /// Class encapsulating creation properties for a plugin dock tool that will be mapped to an
  /// actual command.
  /// </summary>
  public class LegacyDockToolPluginCommandProps
  {
    /// <summary>
    /// -1 means no placement, for both the menu and the toolbar.
    /// </summary>
    public LegacyDockToolPluginCommandProps() 
    {
      // default to -1, means no placement
      MenuInsertAt = -1;
      ToolbarInsertAt = -1;
    }

    /// <summary>
    /// Category to place the dock tool command into on the Customize commands tab. May be null.
    /// </summary>
    public String Category
    {
      get { return m_category; }
      set { m_category = value; }
    }

    /// <summary>
    /// Menu to place the dock tool command into. If the menu does not exist, it will be created. May be null.
    /// </summary>
    public String Menu
    { 
      get { return m_menu; }
      set { m_menu = value; }
    }
      
    /// <summary>
    /// Position in the menu to insert, or -1 for no placement in the menu.  If the insertion point is
    /// higher than Menu.Commands.Count, then the command will be appended to the end of the Menu. 
    /// Meaningless if the Menu is empty, the command will be appended to the end of the menu. 
    /// Will throw an exception if >= 0 and Menu is null. If this position falls between two separators,
    /// then the command will be inserted between the separators.
    /// </summary>
    public int MenuInsertAt 
    {
      get { return m_menuPos; }
      set { m_menuPos = value; }
    }
      
    /// <summary>
    /// Toolbar to place the dock tool command into. If the toolbar does not exist, it will be created. May be null.
    /// </summary>
    public String Toolbar
    {
      get { return m_toolbar; }
      set { m_toolbar = value; }
    }

    /// <summary>
    /// Position in the toolbar to insert, or -1 for no placingment in the toolbar. If the insertion point
    /// is higher than Toolbar.Commands.Count, then the command will be appended to the end of the Toolbar.
    /// Meaningless if the Toolbar is empty, the command will be appended to the end of the toolbar.
    /// Will throw an exception if >= 0 and Toolbar is null.
    /// </summary>
    public int ToolbarInsertAt
    { 
      get { return m_toolbarPos; }
      set { m_toolbarPos = value; }
    }

    /* Private Members */
    private String m_category;
    private String m_menu;
    private int    m_menuPos; 
    private String m_toolbar;
    private int    m_toolbarPos;
  }
}
