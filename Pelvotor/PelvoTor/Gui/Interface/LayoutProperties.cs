/*
 * Holds how a layout item sits inside its parent: either a dock side, or an alignment plus resize
 * directions. The properties are plain get/set over fields, with no checks.
 */
namespace PelvoTor.Gui.Interface
{
  public class LayoutProperties
  {
    private DockPosition dock;
    private AlignH alignH;
    private AlignV alignV;
    private NWDirection resize;
    public LayoutProperties()
    {
    }
    /// <summary>
    /// Sets Dock only, so alignment stays at Left and Top and resize stays at None, because each
    /// enum's first member is zero.
    /// </summary>
    public LayoutProperties(DockPosition d)   // For panels
    {
      this.Dock = d;
    }
    public LayoutProperties(AlignH h, AlignV v, NWDirection r)
    {
      this.HorizontalAlignment = h;
      this.VerticalAlignment = v;
      this.Resize = r;
    }
    public DockPosition Dock
    {
      get
      {
        return dock;
      }
      set
      {
        dock = value;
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
    public NWDirection Resize
    {
      get
      {
        return resize;
      }
      set
      {
        resize = value;
      }
    }
  }
}
