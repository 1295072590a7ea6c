/*
 * Holds where a layout item sits in a grid: its start cell X and Y, how many cells it spans each
 * way, its alignment inside the cell and the directions it fills. The properties are plain get/set
 * over private fields and do no range checks, so negative starts or zero spans pass through
 * unchanged; IControlLayoutItem.CellProperties carries an instance.
 */
namespace PelvoTor.Gui.Interface
{
  public class CellProperties
  {
    private int startX;
    private int startY;
    /// <summary>
    /// Spans start at 1, so an item built with the parameterless or three-argument constructor
    /// covers exactly one cell; the other fields keep their zero defaults, which are AlignH.Left,
    /// AlignV.Top and NWDirection.None.
    /// </summary>
    private int spanX = 1;
    private int spanY = 1;
    private AlignH alignH;
    private AlignV alignV;
    private NWDirection fill;
    public CellProperties() { }
    /// <summary>
    /// Sets start and fill only, so the spans stay at 1 and the alignment stays at Left and Top.
    /// </summary>
    public CellProperties(int startCellX, int startCellY, NWDirection fill)
    {
      this.StartX = startCellX;
      this.StartY = startCellY;
      this.Fill = fill;
    }
    public CellProperties(int startCellX, int startCellY, int spanX,
                          int spanY, AlignH h, AlignV v, NWDirection fill)
    {
      this.StartX = startCellX;
      this.StartY = startCellY;
      this.SpanX = spanX;
      this.SpanY = spanY;
      this.HorizontalAlignment = h;
      this.VerticalAlignment = v;
      this.Fill = fill;
    }
    public int StartX
    {
      get
      {
        return startX;
      }
      set
      {
        startX = value;
      }
    }
    public int StartY
    {
      get
      {
        return startY;
      }
      set
      {
        startY = value;
      }
    }
    public int SpanX
    {
      get
      {
        return spanX;
      }
      set
      {
        spanX = value;
      }
    }
    public int SpanY
    {
      get
      {
        return spanY;
      }
      set
      {
        spanY = value;
      }
    }
    public AlignH HorizontalAlignment
    {
      get
      {
        return alignH;
      }
      set
      {
        alignH = value;
      }
    }
    public AlignV VerticalAlignment
    {
      get
      {
        return alignV;
      }
      set
      {
        alignV = value;
      }
    }
    public NWDirection Fill
    {
      get
      {
        return fill;
      }
      set
      {
        fill = value;
      }
    }
  }
}
