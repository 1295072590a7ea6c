/*
 * Logical button model: a ClickArgs arriving at EventReceiver raises Clicked, and assigning the
 * image, image docking side or text alignment passes an argument describing the new value to
 * OnLogicChanged. Other event arguments go to the base class.
 */
using System;

using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
  public class LogButton
    : LogLabeledControl
  {
    #region Class Members

    private DockPosition imageAlign = DockPosition.Right;
    private AlignH m_text_align = AlignH.Center;
    private System.Drawing.Image m_image;

    #endregion // Class Members

    #region Public Methods

    /// <summary>
    /// A ClickArgs raises Clicked with this button as sender, not the sender passed in; a null e
    /// throws before any dispatch.
    /// </summary>
    public override void EventReceiver(object sender, EventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");

      ClickArgs c = e as ClickArgs;
      if (c != null)
      {
        OnClicked(this, e);
      }
      else
      {
        // default event model....
        base.EventReceiver(sender, e);
      }
    }

    #endregion // Public Methods

    #region Public Properties

    public System.Drawing.Image Image
    {
      get { return m_image; }
      set
      {
        m_image = value;
        // Notifies on every assignment, even when the value is unchanged.
        this.OnLogicChanged(this, new ImageChangedArgs(m_image));
      }
    }

    public DockPosition ImageAlignment
    {
      get { return imageAlign; }
      set
      {
        imageAlign = value;
        this.OnLogicChanged(this, new PositionChangedArgs(imageAlign));
      }
    }

    #endregion // Public Properties

    #region Events

    /// <summary>
    /// Handlers get o as the sender.
    /// </summary>
    protected void OnClicked(object o, EventArgs e)
    {
      if (Clicked != null)
      {
        Clicked(o, e);
      }
    }

    public event EventHandler Clicked;

    public AlignH AlignText
    {
      get { return m_text_align; }
      set
      {
        m_text_align = value;
        TextAlignArgs e = new TextAlignArgs(m_text_align);
        OnLogicChanged(this, e);
      }
    }

    #endregion // Events
  }
}
