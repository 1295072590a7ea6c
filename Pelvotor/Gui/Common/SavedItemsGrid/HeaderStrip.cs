/*
 * Uses a ListView as the header row of the saved items grid. The constructor sets the static
 * HEIGHT and MIN_COLUMN_WIDTH from the dialog font and the screen DPI, so each new instance
 * overwrites them. Column widths are saved and restored by index under the control's Name, and
 * SerialisingColumns is true only while SetLayout is writing them.
 */
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Layout;


namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
  // Header column for the saved items grid.
  internal class HeaderStrip : ListView, ISerialiseLayout
  {
    public static int HEIGHT { get; private set; }
    public static int MIN_COLUMN_WIDTH { get; private set; }

    public HeaderStrip()
      : base()
    {
      var graphics= CreateGraphics();
      // This is 16 pixels at 96 DPI, scaled. For example, 144 DPI gives 16 * 144 / 96 = 24.
      MIN_COLUMN_WIDTH= (int)(16.0f * graphics.DpiX / 96.0f);

      Font= DisplaySettings.DialogFont;
      HEIGHT= FontHeight + Margin.Vertical + 2;
    }

    public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
    {
      // A MinimumSize that has been set replaces the layout's preferred size.
      if (MinimumSize != System.Drawing.Size.Empty)
        return MinimumSize;

      return base.GetPreferredSize(proposedSize);
    }
   
    public void SetLayout(NWDialogControlLayout layout)
    {
      var column_layout= layout as DialogColumnControlLayout;
      if (column_layout == null)
        return;

      m_serialising_columns= true;
      var columns= Columns;
      foreach (DialogColumn column in column_layout.Columns)
      {
        // Saved columns whose index is past the current column count are skipped.
        if (column.Index < columns.Count)
          columns[column.Index].Width= column.Width;
      }
      m_serialising_columns= false;
    }

    public NWDialogControlLayout GetLayout()
    {
      // Layouts are keyed by Name, so an unnamed header, or one with no columns, saves nothing.
      if (string.IsNullOrEmpty(Name))
        return null;

      var columns= Columns;
      if (columns.Count == 0)
        return null;

      DialogColumnControlLayout layout= new DialogColumnControlLayout();
      layout.LayoutId= Name;
      foreach (ColumnHeader column in columns)
        layout.AddColumn(column.Index, column.Width);

      return layout;
    }

    public bool SerialisingColumns
    {
      get {return m_serialising_columns;}
    }

    bool m_serialising_columns;
  }
}
