/*
 * Keeps a set of known command ids, command bars and popup menus, and merges another layout into
 * them. UpdateCustomLayout first drops ids that CommandManager no longer knows and collects
 * registered commands not yet listed as new. It then removes popups absent from the baseline and
 * copies in the bars and popups it lacks. Refs are merged into existing containers, with each
 * insert placed beside its source neighbours. Last, the newly created containers are pruned of
 * commands that existing containers already hold. AddCommandBars rebuilds the scratch collections
 * the later steps read, so it must run before UpdateExistingCommandBars, UpdateExistingPopups and
 * UpdateNewContainers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Command;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  public class LegacyToolbarLayout : IToolbarLayout
  {
    /// <summary>
    /// Set only while Add runs. While true, UpdateCommandRefs inserts refs that have no match, and
    /// its fallback position is the end of the list rather than the source index.
    /// </summary>
    bool m_adding;
    /// <summary>
    /// Command ids this layout knows about. A registered command whose id is not in this list
    /// counts as new during UpdateCustomLayout.
    /// </summary>
    List<String> m_commands = new List<String> ();
    ICommandOptions m_command_options = new LegacyToolbarOptions ();
    CommandBarCollection m_command_bars = new CommandBarCollection ();
    PopupMenuCollection m_popup_menus = new PopupMenuCollection ();
    /// <summary>
    /// Filled by IdentifyNewCommands and keyed by command id. It is cleared only there, so Add sees
    /// whatever the last UpdateCustomLayout left.
    /// </summary>
    Dictionary<String, IBaseCommand> m_new_commands = new Dictionary<String, IBaseCommand> ();
    /// <summary>
    /// Scratch collections rebuilt by AddCommandBars: the bars and popups created in the current
    /// merge, and snapshots of those present before it, so the update steps can loop while
    /// CommandBarList and PopupList change.
    /// </summary>
    CommandBarCollection m_newCommandBars = new CommandBarCollection ();
    PopupMenuCollection m_newPopups = new PopupMenuCollection ();
    CommandBarCollection m_existingCommandBars = new CommandBarCollection ();
    PopupMenuCollection m_existingPopups = new PopupMenuCollection ();

    public LegacyToolbarLayout ()
    {
    }

    /// <summary>
    /// Returns null when the path is empty or the file does not exist. Otherwise the layout comes
    /// from a LegacyToolbarDocument loaded from that path.
    /// </summary>
    public static IToolbarLayout FromFile (string filepath)
    {
      if (!String.IsNullOrEmpty (filepath) && File.Exists (filepath)) {
        LegacyToolbarDocument newDoc = new LegacyToolbarDocument (filepath);
        return newDoc.GetLayout ();
      }
      return null;
    }

    /// <summary>
    /// Adds a layout for the menu and, through recursion, for each nested popup among its commands.
    /// The id check returns early for a menu already present, so a menu reached twice is added once
    /// and a menu that contains itself does not loop.
    /// </summary>
    internal void ImportMenu (IPopupMenu menu)
    {
      if (m_popup_menus.Contains (menu.CommandId))
        return;

      LegacyPopupMenuLayout menuLayout = new LegacyPopupMenuLayout (menu);

      PopupList.Add (menuLayout);
      foreach (IBaseCommand cmd in menu.Commands) {
        if (cmd is IPopupMenu) {
          ImportMenu (cmd as IPopupMenu);
        }
      }
    }
 
    public ICommandOptions Options {
      get {
        return m_command_options;
      }
    }

    public CommandBarCollection CommandBarList {
      get {
        return m_command_bars;
      }
    }
    
    public PopupMenuCollection PopupList {
      get {
        return m_popup_menus;
      }
    }

    /// <summary>
    /// Returns null instead of throwing when the id is missing. The merge steps rely on that null
    /// to spot containers absent from the other layout.
    /// </summary>
    public ICommandBarLayout GetCommandBar (String Id)
    {
      if (m_command_bars.Contains (Id)) {
        return m_command_bars [Id];
      }
      return null;
    }

    public IPopupMenuLayout GetPopupMenu (String Id)
    {
      if (m_popup_menus.Contains (Id)) {
        return m_popup_menus [Id];
      }
      return null;
    }

    /// <summary>
    /// New commands must be identified first, because the merge reads m_new_commands.
    /// </summary>
    public void UpdateCustomLayout (ref IToolbarLayout baselineToolbarLayout)
    {
      IdentifyNewCommands ();
      UpdateCommandBars (ref baselineToolbarLayout);
    }

    /// <summary>
    /// Walks m_commands backwards so a removal does not skip the following entry. Ids that are no
    /// longer registered are dropped along with every ref to them. Registered commands that are not
    /// PopupMenu and not yet listed go into m_new_commands, but they are not added to m_commands
    /// here.
    /// </summary>
    private void IdentifyNewCommands ()
    {
      m_new_commands.Clear ();
      for (int i = m_commands.Count - 1; i >= 0; --i) {
        string commandId = m_commands [i];
        IBaseCommand command = CommandManager.FindCommand (commandId);
        if (command == null) {
          m_commands.Remove (commandId);
          RemoveCommandRefs (commandId);
        }
      }

      foreach (IBaseCommand command in CommandManager.Commands) {
        if (command is PopupMenu)
          continue;

        if (!m_commands.Contains (command.CommandId)) {
          m_new_commands [command.CommandId] = command;
        }
      }
    }

    /// <summary>
    /// With m_adding set, refs that have no match in an existing container are inserted rather than
    /// ignored. Unlike UpdateCustomLayout, this removes no popups and does not run
    /// UpdateNewContainers.
    /// </summary>
    public void Add (ref IToolbarLayout addLayout)
    {
      m_adding = true;
      AddCommandBars (ref addLayout);
      UpdateExistingCommandBars (ref addLayout);
      UpdateExistingPopups (ref addLayout);
      m_adding = false;
    }

    /// <summary>
    /// Duplicates are ignored, so each id appears at most once.
    /// </summary>
    internal void AddCommand (string commandId)
    {
      if (!m_commands.Contains (commandId))
        m_commands.Add (commandId);
    }

    internal bool ContainsCommand (string commandId)
    {
      return m_commands.Contains (commandId);
    }

    private void UpdateCommandBars (ref IToolbarLayout mergingLayout)
    {
      // Remove old popups.
      for (int n = PopupList.Count - 1; n >= 0; --n) {
        // Walks backwards so removals do not skip entries. A popup missing from the merging layout
        // is removed together with every ref that points to it.
        IPopupMenuLayout menuLayout = PopupList [n];
        if (mergingLayout.GetPopupMenu (menuLayout.Id) == null) {
          PopupList.Remove (menuLayout);
          RemoveCommandRefs (menuLayout.Id);
        }
      }

      AddCommandBars (ref mergingLayout);
      UpdateExistingCommandBars (ref mergingLayout);
      UpdateExistingPopups (ref mergingLayout);

      // Runs after the existing containers are updated, so the containers created in this merge
      // can be checked against the snapshot containers.
      UpdateNewContainers<ICommandBarLayout> (m_newCommandBars, m_existingCommandBars, CommandBarList, ref mergingLayout);
      UpdateNewContainers<IPopupMenuLayout> (m_newPopups, m_existingPopups, PopupList, ref mergingLayout);
    }

    /// <summary>
    /// For each bar or popup in mergingLayout whose id is not in the snapshot, creates a fresh
    /// container, copies its properties and refs, and records it in both the live list and the
    /// new-item list. A new bar is a MenuBarLayout when the source bar is one, otherwise a
    /// ToolbarLayout.
    /// </summary>
    private void AddCommandBars (ref IToolbarLayout mergingLayout)
    {
      //Clear previous collections.
      m_newCommandBars.Clear ();
      m_newPopups.Clear ();
      m_existingCommandBars.Clear ();
      m_existingPopups.Clear ();

      // Build static collections of existing items so we can
      // safely modify the actual collections.
      for (int n = 0; n < CommandBarList.Count; ++n) {
        ICommandBarLayout cmdBar = CommandBarList [n];
        m_existingCommandBars.Add (cmdBar);
      }

      for (int n = 0; n < PopupList.Count; ++n) {
        IPopupMenuLayout menu = PopupList [n];
        m_existingPopups.Add (menu);
      }

      // Add any missing bars to the layout, (dynamic update).
      foreach (ICommandBarLayout barLayout in mergingLayout.CommandBarList) {
        if (!m_existingCommandBars.Contains (barLayout.Id)) {
          ICommandBarLayout newLayout = null;
          if (barLayout is MenuBarLayout) {
            newLayout = new MenuBarLayout (barLayout.Id);
          }
          else {
            newLayout = new ToolbarLayout (barLayout.Id);
          }
          UpdateCommandBarProps (newLayout, mergingLayout);
          CommandBarList.Add (newLayout);
          m_newCommandBars.Add (newLayout);
        }
      }

      foreach (IPopupMenuLayout popupLayout in mergingLayout.PopupList) {
        if (!m_existingPopups.Contains (popupLayout.Id)) {
          IPopupMenuLayout newLayout = new LegacyPopupMenuLayout (popupLayout.Id);
          UpdatePopupProps (newLayout, mergingLayout);
          PopupList.Add (newLayout);
          m_newPopups.Add (newLayout);
        }
      }
    }

    void UpdateCommandBarProps (ICommandBarLayout toBar, IToolbarLayout fromLayout)
    {
      ICommandBarLayout fromBar = fromLayout.GetCommandBar (toBar.Id);
      // Leaves the target untouched if fromLayout has no bar with this id.
      if (fromBar == null)
        return;

      toBar.Title = fromBar.Title;
      toBar.Dock = fromBar.Dock;
      toBar.Row = fromBar.Row;
      toBar.Position = fromBar.Position;
      toBar.FloatSize = fromBar.FloatSize;
      toBar.Visible = fromBar.Visible;
      CopyCommandRefs (toBar, fromBar, fromLayout);
    }

    void UpdatePopupProps (IPopupMenuLayout toPopup, IToolbarLayout fromLayout)
    {
      IPopupMenuLayout fromPopup = fromLayout.GetPopupMenu (toPopup.Id);
      if (fromPopup == null)
        return;

      toPopup.ButtonMenu = fromPopup.ButtonMenu;
      toPopup.Icon = fromPopup.Icon;
      CopyCommandRefs (toPopup, fromPopup, fromLayout);
    }

    /// <summary>
    /// Builds new separator, placeholder and toolbar-command ref objects rather than adding the
    /// source refs. Refs of any other type are skipped.
    /// </summary>
    void CopyCommandRefs (ICommandContainerDefinition toContainer, ICommandContainerDefinition fromContainer, IToolbarLayout fromLayout)
    {
      foreach (ICommandRefDefinition cmdRef in fromContainer.Commands) {
        ICommandRefDefinition newCmdRef = null;
        if (cmdRef is SeparatorRef) {
          newCmdRef = new SeparatorRef ();
        }
        else if (cmdRef is PlaceholderRef) {
          newCmdRef = new PlaceholderRef ();
        }
        else if (cmdRef is ToolbarCommandRef) {
          newCmdRef = new ToolbarCommandRef (cmdRef as ToolbarCommandRef);
        }
        if (newCmdRef != null)
          toContainer.AddCommand (newCmdRef);
      }
    }

    /// <summary>
    /// Checks the command ids first, then popups, then bars, and removes the id only from the first
    /// collection that has it. Refs to the id are removed from the bars and popups whichever branch
    /// ran.
    /// </summary>
    public void RemoveDefinition (string Id)
    {
      if (m_commands.Contains (Id)) {
        m_commands.Remove (Id);
      }
      else if (PopupList.Contains (Id)) {
        PopupList.Remove (Id);
      }
      else if (CommandBarList.Contains (Id)) {
        CommandBarList.Remove (Id);
      }
      RemoveCommandRefs (Id);
    }

    /// <summary>
    /// Passes the id to RemoveCommand on each bar and popup. Given a popup id, this also detaches
    /// the entry that opens that popup.
    /// </summary>
    protected void RemoveCommandRefs (String commandId)
    {
      // Remove from all commandbars.
      for (int n = 0; n < CommandBarList.Count; n++) {
        CommandBarList [n].RemoveCommand (commandId);
      }

      // Remove from all the menus.
      for (int n = 0; n < PopupList.Count; n++) {
        PopupList [n].RemoveCommand (commandId);
      }
    }

    private void UpdateExistingCommandBars (ref IToolbarLayout mergingLayout)
    {
      // Update existing command bars with new commands.
      foreach (ICommandBarLayout existingBar in m_existingCommandBars) {
        ICommandBarLayout mergeBar = mergingLayout.GetCommandBar (existingBar.Id);
        if (mergeBar != null) {
          UpdateCommandRefs (existingBar, mergeBar);
          IEnumerator<ICommandRefDefinition> cmdEnum = existingBar.Commands.GetEnumerator ();
          // Emptiness is tested by trying to fetch the first command, because Commands is only
          // enumerated.
          if (!cmdEnum.MoveNext ()) {
            // Hide bars without commands.
            existingBar.Visible = false;
          }
        }
        else {
          IEnumerator<ICommandRefDefinition> cmdEnum = existingBar.Commands.GetEnumerator ();
          if (!cmdEnum.MoveNext ()) {
            // Remove bars without commands.
            CommandBarList.Remove (existingBar);
          }
        }
      }
    }

    private void UpdateExistingPopups (ref IToolbarLayout mergingLayout)
    {
      // Update existing popups with new commands.
      foreach (IPopupMenuLayout existingPopup in m_existingPopups) {
        IPopupMenuLayout mergePopup = mergingLayout.GetPopupMenu (existingPopup.Id);
        if (mergePopup != null) {
          existingPopup.AllowCustomize = mergePopup.AllowCustomize;
          existingPopup.Icon = mergePopup.Icon;
          existingPopup.ButtonMenu = mergePopup.ButtonMenu;
          UpdateCommandRefs (existingPopup, mergePopup);
        }

        // Remove popups with no commands.
        IEnumerator<ICommandRefDefinition> cmdEnum = existingPopup.Commands.GetEnumerator ();
        if (!cmdEnum.MoveNext ()) {
          RemoveCommandRefs (existingPopup.Id);
        }
      }
    }

    /// <summary>
    /// Refs for new popups and new commands are always copied in. Any other ref is paired with an
    /// existing ref and updates it in place. If there is no pair, it is inserted only while adding.
    /// Both Commands collections are assumed to be CommandRefList.
    /// </summary>
    private void UpdateCommandRefs (ICommandContainerDefinition existingContainer, ICommandContainerDefinition mergeContainer)
    {
      CommandRefList fromCommands = mergeContainer.Commands as CommandRefList;

      for (int n = 0; n < fromCommands.Count; n++) {
        ToolbarCommandRef newCommandRef = null;
        IPopupMenuLayout newPopup = null;
        ToolbarCommandRef cmdRef = fromCommands [n] as ToolbarCommandRef;
        if (cmdRef != null) {
          if (m_newPopups.Contains (cmdRef.Id)) {
            newPopup = m_newPopups [cmdRef.Id];
            newCommandRef = new ToolbarCommandRef (cmdRef);
          }
          else if (m_new_commands.ContainsKey (cmdRef.Id)) {
            newCommandRef = new ToolbarCommandRef (cmdRef);
          }
          if (newCommandRef == null) {
            // The existing container doesn't have this command.
            // Search the rest of the currently defined commands.
            CommandRefList existingCommands = existingContainer.Commands as CommandRefList;
            List<ICommandRefDefinition> existingCmdRefs = existingCommands.FindAllCommands (cmdRef.Id);
            List<ICommandRefDefinition> fromCmdRefs = fromCommands.FindAllCommands (cmdRef.Id);
            ToolbarCommandRef existingCmdRef = null;
            // Pairing is by occurrence only when the id repeats in the source and the source has
            // at least as many copies. For example, with three source copies and two existing
            // ones, the third (j = 2) has no counterpart and is inserted as new.
            if (fromCmdRefs.Count > 1 && fromCmdRefs.Count >= existingCmdRefs.Count) {
              for (int j = 0; j < fromCmdRefs.Count; ++j) {
                if (Object.ReferenceEquals (cmdRef, fromCmdRefs [j])) {
                  if (existingCmdRefs.Count - 1 < j) {
                    newCommandRef = new ToolbarCommandRef (cmdRef);
                    break;
                  }

                  existingCmdRef = existingCmdRefs [j] as ToolbarCommandRef;
                  break;
                }
              }
            }
            else {
              // Otherwise the first existing ref with this id is the one updated.
              existingCmdRef = existingCommands.FindCommand (cmdRef.Id) as ToolbarCommandRef;
            }

            if (existingCmdRef != null) {
              // Modify button state.
              if (cmdRef.Accelerator != (char)Keys.None && String.IsNullOrEmpty (existingCmdRef.CustomText)) {
                existingCmdRef.Accelerator = cmdRef.Accelerator;
              }

              // If the source has no control class, an existing control is reset to an embedded
              // command. If the source has one, it is copied only when the existing ref has none,
              // so a non-empty existing class is never overwritten. A paired ref is never
              // inserted.
              if (String.IsNullOrEmpty (cmdRef.ControlClass)) {
                if (String.IsNullOrEmpty (existingCmdRef.ControlClass))
                  continue;

                existingCmdRef.ControlClass = String.Empty;
                existingCmdRef.ControlType = ControlCommandType.Embedded;
              }
              else {
                if (!String.IsNullOrEmpty (existingCmdRef.ControlClass))
                  continue;

                existingCmdRef.ControlClass = cmdRef.ControlClass;
                existingCmdRef.ControlType = cmdRef.ControlType;
              }
              continue;
            }
            else if (m_adding) {
              newCommandRef = new ToolbarCommandRef (cmdRef);
            }
          }

          if (newCommandRef != null) {
            // Identify position and type of neighbours.
            ICommandRefDefinition prevCommandRef = null;
            ICommandRefDefinition nextCommandRef = null;
            bool leadingSep = false;
            bool trailingSep = false;
            if (n > 0) {
              prevCommandRef = fromCommands [n - 1];
              if (prevCommandRef is SeparatorRef) {
                leadingSep = true;
                if (n > 1) {
                  prevCommandRef = fromCommands [n - 2];
                }
                else {
                  prevCommandRef = null;
                }
              }
            }
            if (n < fromCommands.Count - 1) {
              nextCommandRef = fromCommands [n + 1];
              if (nextCommandRef is SeparatorRef) {
                trailingSep = true;
                if (n < fromCommands.Count - 2) {
                  nextCommandRef = fromCommands [n + 2];
                }
                else {
                  nextCommandRef = null;
                }
              }
            }

            // Given commands neighbours fit as much as possible in the list.

            int index = -1;
            ICommandContainerDefinition container = null;

            CommandRefList existingList = existingContainer.Commands as CommandRefList;
            // First tries this container: the slot after the previous neighbour, or else the slot
            // of the next neighbour.
            if (prevCommandRef != null) {
              int ix = existingList.FindIndexOf (prevCommandRef.Id);
              if (ix >= 0) {
                index = ix + 1;
                container = existingContainer;
              }
            }
            // If the following neighbour is found, the insertion index becomes its slot, so the
            // command lands right before it, including when the neighbour is at position 0.
            if (index < 0 && nextCommandRef != null) {
              int ix = existingList.FindIndexOf (nextCommandRef.Id);
              if (ix >= 0) {
                index = ix;
                container = existingContainer;
              }
            }
            // Falls back to other containers of the same kind. On success FindCommandRef repoints
            // existingContainer, which is passed by ref, so later loop iterations also work
            // against that container.
            if (index < 0) {
              if (prevCommandRef != null) {
                int ix = FindCommandRef (prevCommandRef.Id, ref existingContainer);
                if (ix >= 0) {
                  index = ix + 1;
                  container = existingContainer;
                }
              }
              if (container == null && nextCommandRef != null) {
                int ix = FindCommandRef (nextCommandRef.Id, ref existingContainer);
                if (ix >= 0) {
                  index = ix;
                  container = existingContainer;
                }
              }
            }

            // Last resort inside the current container. While not adding, the source index is used
            // if it lies inside the list, otherwise the end. For example, n = 3 in a list of five
            // gives index 3, but while adding it gives 5.
            if (index < 0) {
              container = existingContainer;
              if (n < existingList.Count && !m_adding)
                index = n;
              else
                index = existingList.Count;
            }

            if (container != null && index >= 0) {
              existingList = container.Commands as CommandRefList;
              ToolbarCommandRef insertedCmdRef = existingList.FindCommand (newCommandRef.Id) as ToolbarCommandRef;
              // Inserts only when the target has no ref with this id, or has one whose control
              // class differs.
              if (insertedCmdRef == null || !String.Equals (insertedCmdRef.ControlClass, newCommandRef.ControlClass)) {
                // A separator already at the slot is stepped past. Otherwise one is inserted if
                // the slot is past the start and is either at the end of the list or not right
                // after a separator.
                if (leadingSep) {
                  if (index < existingList.Count && existingList [index] is SeparatorRef) {
                    index++;
                  }
                  else if (index <= 0 || index >= existingList.Count || !(existingList [index - 1] is SeparatorRef)) {
                    if (index > 0) {
                      SeparatorRef newSep = new SeparatorRef ();
                      container.InsertCommand (newSep, index);
                      index++;
                    }
                  }
                }
                container.InsertCommand (newCommandRef, index);
                if (trailingSep) {
                  // A trailing separator is added only when an item follows the new ref and that
                  // item is not already a separator. At the end of the list none is added.
                  if (index + 1 < existingList.Count && !(existingList [index + 1] is SeparatorRef)) {
                    SeparatorRef newSep = new SeparatorRef ();
                    container.InsertCommand (newSep, index + 1);
                  }
                }

                // When a new popup's entry was inserted, any of that popup's commands that also
                // sit directly in this container are removed from it.
                if (newPopup != null) {
                  CommandRefList cmdList = newPopup.Commands as CommandRefList;
                  for (int i = 0; i < cmdList.Count; ++i) {
                    ICommandRefDefinition cmdDef = cmdList [i];
                    if (cmdDef is SeparatorRef)
                      continue;
                    if (existingList.FindCommand (cmdDef.Id) != null) {
                      container.RemoveCommand (cmdDef.Id);
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// For a popup, searches every popup for the first one holding the id. For a bar, searches only
    /// bars with the same BarType. On success, container is repointed to the holder and the index
    /// returned. Otherwise it returns -1 and leaves container unchanged, as it does for any other
    /// container type.
    /// </summary>
    int FindCommandRef (String commandId, ref ICommandContainerDefinition container)
    {
      if (container is IPopupMenuLayout) {
        foreach (IPopupMenuLayout menuLayout in PopupList) {
          CommandRefList list = menuLayout.Commands as CommandRefList;
          int ix = list.FindIndexOf (commandId);
          if (ix >= 0) {
            container = menuLayout;
            return ix;
          }
        }
      }
      else if (container is ICommandBarLayout) {
        NWCommandType type = (container as ICommandBarLayout).BarType;
        foreach (ICommandBarLayout barLayout in CommandBarList) {
          if (barLayout.BarType != type)
            continue;
          CommandRefList list = barLayout.Commands as CommandRefList;
          int ix = list.FindIndexOf (commandId);
          if (ix >= 0) {
            container = barLayout;
            return ix;
          }
        }
      }
      return -1;
    }

    /// <summary>
    /// Prunes the containers created in this merge. Popups that disallow customizing are skipped.
    /// Separators, placeholders, new popups and new commands are kept. Any other ref is removed
    /// unless a snapshot container accounts for it.
    /// </summary>
    void UpdateNewContainers<ContainerType> (KeyedCollection<string, ContainerType> newContainers,
      KeyedCollection<string, ContainerType> existingContainers, KeyedCollection<string, ContainerType> allContainersOfType,
      ref IToolbarLayout mergingLayout) where ContainerType : ICommandContainerDefinition
    {
      foreach (ContainerType containerType in newContainers) {
        ICommandContainerDefinition container = containerType;
        IPopupMenuLayout popup = container as IPopupMenuLayout;
        if (popup != null && !popup.AllowCustomize)
          continue;
        CommandRefList commands = container.Commands as CommandRefList;
        for (int n = 0; n < commands.Count; ++n) {
          ICommandRefDefinition cmd = commands [n];
          if (cmd is SeparatorRef || cmd is PlaceholderRef) {
            continue;
          }

          if (m_newPopups.Contains (cmd.Id)) {
            continue;
          }

          if (m_new_commands.ContainsKey (cmd.Id)) {
            continue;
          }

          bool removeCmd = true;
          foreach (ContainerType existingContainerType in existingContainers) {
            ICommandContainerDefinition existingContainer = existingContainerType;
            CommandRefList existingCommands = existingContainer.Commands as CommandRefList;
            // An existing container that references this new container by id keeps the ref.
            if (existingCommands.FindCommand (container.Id) != null) {
              // The existing container already has it's commands.
              removeCmd = false;
            }
            else if (existingCommands.FindCommand (cmd.Id) != null) {
              // Look for exact match when searching for command that has a menu with
              // the same command id.
              ICommandContainerDefinition existingCmdContainer = null;
              if (mergingLayout.PopupList.Contains (existingContainer.Id)) {
                existingCmdContainer = mergingLayout.PopupList [existingContainer.Id];
              }
              else if (mergingLayout.CommandBarList.Contains (existingContainer.Id)) {
                existingCmdContainer = mergingLayout.CommandBarList [existingContainer.Id];
              }

              if (existingCmdContainer != null) {
                CommandRefList existingCommandsByType = existingCmdContainer.Commands as CommandRefList;
                if (existingCommandsByType.FindCommand (cmd.Id) != null) {
                  // Exact match found. Keep it.
                  removeCmd = false;
                  continue;
                }
              }

              IToolbarCommandRef cmdRef = cmd as IToolbarCommandRef;
              IToolbarCommandRef existCmdRef = existingCommands.FindCommand (cmd.Id) as IToolbarCommandRef;
              if (cmdRef != null) {
                cmdRef.CustomText = existCmdRef.CustomText;
                cmdRef.CustomStyle = existCmdRef.CustomStyle;
              }
              existingCommands.RemoveCommand (existCmdRef.Id);
              removeCmd = false;
            }
          }

          if (removeCmd) {
            container.RemoveCommand (cmd.Id);
            // Steps back so the ref that shifted into slot n is not skipped.
            n--;
          }
        }

        // If there's not commands left, remove this container from the new list.
        if (commands.Count <= 0) {
          allContainersOfType.Remove (container.Id);
          RemoveCommandRefs (container.Id);
        }
      }
    }
  }
}
