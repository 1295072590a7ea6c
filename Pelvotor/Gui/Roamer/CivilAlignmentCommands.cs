/*
 * Drives three ribbon commands for civil alignments: a toggle for the document's alignment
 * display, a toggle for the alignment panel and a combo box that picks the current alignment. Each
 * CanExecute handler disables its command when the view model reports no alignments; otherwise it
 * copies the current state into the command's On flag or item list. Each OnExecute handler flips
 * that state or sets the current alignment.
 */
namespace Autodesk.Pelvotor.Gui.Roamer
{
  using System.Linq;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Gui.Command;

  public class CivilAlignmentCommands : NWCommandHandler
  {
    /// <summary>
    /// Every handler reads HaveAlignments, Alignments and the current alignment through this one
    /// object taken from CivilAlignmentVM.Instance.
    /// </summary>
    private CivilAlignmentVM m_data = CivilAlignmentVM.Instance;

    public void RoamerGUI_CIVIL_ALIGNMENT_SHOW_OnExecute(ToggleCommand command)
    {
      bool enabled = Application.MainDocument.Alignments.Enabled;
      Application.MainDocument.Alignments.Enabled = !enabled;
    }

    public void RoamerGUI_CIVIL_ALIGNMENT_SHOW_CanExecute(ToggleCommand command)
    {
      if (this.m_data.HaveAlignments)
      {
        command.Enabled = true;
        command.On = Application.MainDocument.Alignments.Enabled;
      }
      else
      {
        command.Enabled = false;
      }
    }

    public void RoamerGUI_CIVIL_ALIGNMENT_PANEL_OnExecute(ToggleCommand command)
    {
      bool enabled = CivilAlignmentPanelHolder.Instance.Enabled;
      CivilAlignmentPanelHolder.Instance.Enabled = !enabled;
    }

    public void RoamerGUI_CIVIL_ALIGNMENT_PANEL_CanExecute(ToggleCommand command)
    {
      if (this.m_data.HaveAlignments)
      {
        command.Enabled = true;
        command.On = CivilAlignmentPanelHolder.Instance.Enabled;
      }
      else
      {
        command.Enabled = false;
      }
    }

    public void RoamerGUI_CIVIL_ALIGNMENTS_OnExecute(ComboCommand command, ComboCommandEventArgs e)
    {
      // The combo index is used directly as an index into Alignments, which works because
      // CanExecute adds the names in the same order as Alignments.
      this.m_data.CurrentAlignment = this.m_data.Alignments[e.NewValue];
      command.CurrentItem = e.NewValue;
    }

    public void RoamerGUI_CIVIL_ALIGNMENTS_CanExecute(ComboCommand command)
    {
      if (this.m_data.HaveAlignments)
      {
        command.Enabled = true;

        var alignments = this.m_data.Alignments;

        // The items are rebuilt only when the counts differ: for example, 3 items against 4
        // alignments clears the list and re-adds all four names in order.
        if (command.GetValidValues().Count() != alignments.Count())
        {
          command.Clear();
          foreach (var alignment in alignments)
          {
            command.AddItem(alignment.Name);
          }
        }

        command.CurrentItem = this.m_data.CurrentAlignmentIndex;
      }
      else
      {
        command.Enabled = false;
        // Clearing the list here means no stale names stay behind once the alignments are gone.
        command.Clear();
      }
    }
  }
}
