/*
 * Holds a tab's caption and its page, which may be either a logical control or a WinForms control,
 * together with a visibility flag.
 */
namespace PelvoTor.Gui.Logic
{
  using PelvoTor.Gui.Interface;
  using System.Windows.Forms;

  public class NWTabPage
  {
    /// <summary>
    /// Typed as object because either constructor may fill it, so readers of Page must check which
    /// kind it holds.
    /// </summary>
    private object page = null;
    private string text = string.Empty;
    /// <summary>
    /// Neither constructor sets this, so a new page reports not visible until Visible is assigned.
    /// </summary>
    private bool visible = false;

    public NWTabPage(string tabText, ILogicalControl pageObject)
    {
      this.text = tabText;
      this.page = pageObject;
    }

    public NWTabPage(string tabText, Control pageObject)
    {
      this.text = tabText;
      this.page = pageObject;
    }

    public string Text
    {
      get
      {
        return this.text;
      }
    }

    public object Page
    {
      get
      {
        return this.page;
      }
    }

    public bool Visible
    {
      get
      {
        return this.visible;
      }
      set
      {
        this.visible = value;
      }
    }
  }
}
