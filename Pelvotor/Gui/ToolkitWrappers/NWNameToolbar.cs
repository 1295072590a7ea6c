using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
  /// <summary>
  /// Surfaces the abstract dialog from Janus in a simple way.
  /// </summary>
  public class NWNameToolbar : Janus.Windows.UI.CommandBars.NameCommandBarForm
  {
    /// <summary>
    /// Dialog types.
    /// </summary>
    public enum DialogType
    {
      NewToolbar,
      RenameToolbar
    };

    /// <summary>
    /// Designer components.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Dispose.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Initialize component values.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();

      // Properties
      this.btnOK.Text = NWString.GetResString("GenericGUI_OK");
      this.btnCancel.Text = NWString.GetResString("GenericGUI_Cancel");

      this.label1.Size = new System.Drawing.Size(94, 13);
      this.label1.Text = NWString.GetResString("JanusCommands_ToolbarName");
      this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;

      this.ClientSize = new System.Drawing.Size(264, 76);
      this.Name = "NWNameToolbar";

      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Construct the base form with appropriate strings.
    /// </summary>
    /// <param name="type">Which type of dialog should we make?</param>
    public NWNameToolbar(NWNameToolbar.DialogType type)
    {
      // Components are initialised before the title is set, so the title chosen by type is the
      // last value written.
      this.InitializeComponent();
      // A value outside the enumeration leaves the title as initialised.
      switch (type)
      {
        case NWNameToolbar.DialogType.NewToolbar:
          this.Text = NWString.GetResString("JanusCommands_NewToolbarDlgTitle");
          break;
        case NWNameToolbar.DialogType.RenameToolbar:
          this.Text = NWString.GetResString("JanusCommands_RenameToolbarDlgTitle");
          break;
      }
    }
  }
}
