/*
 * Wraps a WinForms control created by a subclass and translates in both directions between it and
 * a logical control. WinForms events become argument objects raised through BaseControlEvent, and
 * commands arrive as argument objects through EventReceiver. The constructor runs a fixed
 * sequence: SetBaseControl must assign baseControl first, because every later step (Tag, font,
 * AutoSize, style, event wiring) dereferences it. Init then copies name, enabled state,
 * visibility, autosize and size from the logical control. Size and location changes made while the
 * top-level window holds mouse capture are held back until capture changes, so listeners get one
 * report instead of a stream.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelvoTor.Api;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.WinformsWrappers;
using System.Runtime.CompilerServices;

namespace PelvoTor.Gui.Physical
{
  public abstract class PhysControl : IPhysicalControl, IDisposable
  {
    /// <summary>
    /// Public, mutable statics shared by every wrapper: reassigning one changes the value seen by
    /// all code that reads it.
    /// </summary>
    public static System.Drawing.Size MinimumControlSize = new Size(75, 23);
    public static System.Windows.Forms.Padding ContainerPadding = new Padding(3);

    /// <summary>
    /// The wrapped WinForms control; subclasses assign it in SetBaseControl, and every member of
    /// this hierarchy dereferences it without a null check.
    /// </summary>
    protected System.Windows.Forms.Control baseControl;
    
    /// <summary>
    /// Called from the base constructor before any derived constructor body runs, so overrides can
    /// rely on derived field initializers but not on derived constructor code.
    /// </summary>
    abstract protected void SetBaseControl();
    public PhysControl()
    {
      SetBaseControl();
      // Tag links the WinForms control back to this wrapper, so code holding only the control can
      // reach it.
      baseControl.Tag = this;
      // Starts from the shared dialog font; OnDialogFontChanged keeps it in step afterwards.
      baseControl.Font = DisplaySettings.DialogFont;
      // The static FontChanged event keeps a reference to this wrapper until Dispose
      // unsubscribes it.
      DisplaySettings.FontChanged += new EventHandler(OnDialogFontChanged);
      baseControl.AutoSize = true;
      // SetControlStyle and ConnectBaseControl are virtual calls made from the constructor;
      // overrides run against the control already created by SetBaseControl.
      SetControlStyle();
      ConnectBaseControl();
      // The handler is stored once, so the same delegate instance is added to and removed from
      // MouseCaptureChanged in OnSizeChanged, OnLocationChanged and UpdateRect.
      m_update_rect = new EventHandler(UpdateRect);
    }

    /// <summary>
    /// Reapplies the shared dialog font each time DisplaySettings raises FontChanged.
    /// </summary>
    private void OnDialogFontChanged(object sender, EventArgs e)
    {
      baseControl.Font = DisplaySettings.DialogFont;
    }

    public void Dispose()
    {
      // A new delegate for the same method on the same object compares equal, so this removes the
      // subscription made in the constructor.
      DisplaySettings.FontChanged -= new EventHandler(OnDialogFontChanged);
      baseControl.Dispose();
    }

    /// <summary>
    /// Hook for subclasses to adjust the control's style; the base version does nothing.
    /// </summary>
    protected virtual void SetControlStyle()
    {
      ;
    }

    /// <summary>
    /// Applies one value to all four sides; for example, 3 gives a margin of 3 on left, top, right
    /// and bottom.
    /// </summary>
    protected void SetMargins(int allSides)
    {
      System.Windows.Forms.Padding margin = new Padding(allSides);
      baseControl.Margin = margin;
    }

    protected void SetPadding(int allSides)
    {
      System.Windows.Forms.Padding padding = new Padding(allSides);
      baseControl.Padding = padding;
    }

    /// <summary>
    /// Subscribes the events common to every wrapped control; overrides add their own subscriptions
    /// and then call this version.
    /// </summary>
    protected virtual void ConnectBaseControl()
    {
      // Events, common to all control
      baseControl.HandleDestroyed += new EventHandler(OnHandleDestroyed);

      baseControl.GotFocus += new EventHandler(OnFocusChanged);
      baseControl.LostFocus += new EventHandler(OnFocusChanged);

      baseControl.MouseEnter += new EventHandler(OnMouseEnter);
      baseControl.MouseLeave += new EventHandler(OnMouseLeave);
      baseControl.MouseHover += new EventHandler(OnMouseHover);
      baseControl.MouseClick += new System.Windows.Forms.MouseEventHandler(OnMouseClick);
      baseControl.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(OnMouseDoubleClick);
      baseControl.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
      baseControl.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);
      baseControl.MouseMove += new System.Windows.Forms.MouseEventHandler(OnMouseMove);
      baseControl.MouseWheel += new System.Windows.Forms.MouseEventHandler(OnMouseWheel);
      baseControl.HelpRequested += new System.Windows.Forms.HelpEventHandler(OnHelpRequested);

      baseControl.KeyUp += new KeyEventHandler(OnKeyUp);
      baseControl.KeyDown += new KeyEventHandler(OnKeyDown);

      baseControl.SizeChanged += new System.EventHandler(this.OnSizeChanged);

      baseControl.LocationChanged += new System.EventHandler(this.OnLocationChanged);

    }

    /// <summary>
    /// logic must be non-null, because its members are read without a check. A logic Size of Empty
    /// or (-1, -1) means no size was chosen, so the control's current size is written back into the
    /// logical control. Any other size goes through the Size setter, which keeps the current value
    /// for a negative component.
    /// </summary>
    public virtual void Init(ILogicalControl logic)
    {
      // Set base attributes
      Name = logic.Name;
      baseControl.Name = logic.Name;
      baseControl.Enabled = logic.Enabled;
      // The logical control stores Hidden, so it is inverted to get Visible.
      baseControl.Visible = ! logic.Hidden;
      baseControl.AutoSize = logic.AutoSize;
      if (logic.Size == System.Drawing.Size.Empty ||
          logic.Size == new System.Drawing.Size(-1, -1))
      {
        logic.Size = baseControl.Size;
      }
      else
      {
        Size = logic.Size;
      }
    }


    /// <summary>
    /// Process general events
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Event type</param>
    virtual public void EventReceiver(Object sender, EventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      // General commands arrive as LogicalControlArgs. The GetVisible and GetScreenPosition types
      // are queries: they are answered by writing the result back into lce.Value, which the sender
      // reads after the call returns.
      LogicalControlArgs lce = e as LogicalControlArgs;
      if (lce != null)
      {
        switch (lce.Type)
        {
          case LogicalControlArgs.EventType.Enabled:
            baseControl.Enabled = (bool)lce.Value;
            break;
          case LogicalControlArgs.EventType.SetVisible:
            if ((bool)lce.Value)
            {
              baseControl.Show();
            }
            else
            {
              baseControl.Hide();
            }
            break;
          case LogicalControlArgs.EventType.GetVisible:
            lce.Value = baseControl.Visible;
            break;
          case LogicalControlArgs.EventType.ToolTip:
            // Does nothing
            break;
          case LogicalControlArgs.EventType.SetCursor:
            // Value must hold a CursorStyle; the cast throws otherwise.
            SetCursor((CursorStyle)lce.Value);
            break;
          case LogicalControlArgs.EventType.AutoSize:
            AutoSize = (bool)lce.Value;
            break;
          case LogicalControlArgs.EventType.SetSize:
            Size = (System.Drawing.Size)lce.Value;
            break;
          case LogicalControlArgs.EventType.GetScreenPosition:
            // Location is relative to the parent's client area, so it is converted with the
            // parent's PointToScreen; a control without a parent returns its raw location.
            System.Drawing.Point screen_pt = baseControl.Location;
            if (baseControl.Parent != null)
            {
              screen_pt = baseControl.Parent.PointToScreen(baseControl.Location);
            }
            lce.Value = screen_pt;
            break;
          case LogicalControlArgs.EventType.Refresh:
            baseControl.Refresh();
            break;
        }
      }
      else
      {
        // Any other argument type is acted on only when it is NWFocusArgs asking for focus; a
        // false Focus flag and all unknown types are ignored.
        NWFocusArgs fce = e as NWFocusArgs;
        if (fce != null && fce.Focus)
        {
          baseControl.Focus();
        }
      }
    }


    /// <summary>
    /// Private shortcut used by the AutoSize command in EventReceiver.
    /// </summary>
    private bool AutoSize
    {
      get
      {
        return baseControl.AutoSize;
      }
      set
      {
        baseControl.AutoSize = value;
      }
    }

    /// <summary>
    /// Causes the control to apply changes to it's layout logic.
    /// </summary>
    public void PerformLayout()
    {
      baseControl.PerformLayout();
    }


    // Events
    public event BaseControlEventHandler BaseControlEvent;

    /// <summary>
    /// Raises BaseControlEvent only for events coming from this wrapper or its control, passing the
    /// control's Name as the sender so listeners identify the control by name. Handlers run
    /// synchronously, so callers can inspect the args afterwards, as OnKeyDown does.
    /// </summary>
    protected void OnBaseControlEvent(object sender, System.EventArgs args)
    {
      if (BaseControlEvent != null)
      {
        // Identify self-generated events
        if (this == sender || baseControl == sender)
        {
          // Pass both kind of events to same handler
          BaseControlEvent(baseControl.Name, args);
        }
      }
    }
    #region IGuiControl Members

    /// <summary>
    /// Gives layout code direct access to the wrapped control, for example to add it to a parent.
    /// </summary>
    public System.Windows.Forms.Control BaseCtrl
    {
      get 
      {
        return baseControl;
      }
    }

    /// <summary>
    /// Explicit interface member that forwards to the public Name, which is stored on baseControl
    /// itself.
    /// </summary>
    string IPhysicalControl.Name
    {
      get
      {
        return Name;
      }
      set
      {
        Name = value;
      }
    }

    public string Name
    {
      get
      {
        return baseControl.Name;
      }
      set
      {
        baseControl.Name = value;
      }
    }

    public bool Visible
    {
      get
      {
        return baseControl.Visible;
      }
      set
      {
        baseControl.Visible = value;
      }
    }
 
    #endregion

    public bool ContainsFocus
    {
      get
      {
        return baseControl.ContainsFocus;
      }
    }

    public bool Focused
    {
      get
      {
        return baseControl.Focused;
      }
    }

    /// <summary>
    /// Tells listeners that the control's native window is gone.
    /// </summary>
    private void OnHandleDestroyed(object sender, EventArgs e)
    {
      HandleDestroyedArgs hdla = new HandleDestroyedArgs();
      OnBaseControlEvent(this, hdla);

    }

    /// <summary>
    /// Reports ContainsFocus rather than which event fired, so focus moving to a child control
    /// still reads as focused. The WinForms sender is the control itself, which OnBaseControlEvent
    /// accepts.
    /// </summary>
    private void OnFocusChanged(object sender, EventArgs e)
    {
      NWFocusArgs newFocus = new NWFocusArgs(baseControl.ContainsFocus);
      OnBaseControlEvent(sender, newFocus);
    }


    /// <summary>
    /// Enter, Leave and Hover carry no mouse arguments, so WinformsBridge fills in the modifier
    /// keys and buttons.
    /// </summary>
    protected virtual void OnMouseEnter(object sender, System.EventArgs e)
    {
      NWMouseArgs mea = new NWMouseArgs();
      mea.Type = NWMouseArgs.EventType.Enter;
      WinformsBridge.SetEventModifiers(mea);
      WinformsBridge.SetEventButtons(mea);
      OnBaseControlEvent(this, mea);
    }

    protected virtual void OnMouseLeave(object sender, System.EventArgs e)
    {
      NWMouseArgs mea = new NWMouseArgs();
      mea.Type = NWMouseArgs.EventType.Leave;
      WinformsBridge.SetEventModifiers(mea);
      WinformsBridge.SetEventButtons(mea);
      OnBaseControlEvent(this, mea);
    }

    protected virtual void OnMouseHover(object sender, System.EventArgs e)
    {
      NWMouseArgs mea = new NWMouseArgs();
      mea.Type = NWMouseArgs.EventType.Hover;
      WinformsBridge.SetEventModifiers(mea);
      WinformsBridge.SetEventButtons(mea);
      OnBaseControlEvent(this, mea);
    }

    /// <summary>
    /// WinformsBridge converts the WinForms arguments relative to baseControl; the handlers from
    /// here through OnMouseDoubleClick differ only in the event type they set.
    /// </summary>
    protected virtual void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      NWMouseArgs mea = WinformsBridge.DefineMouseEvent(baseControl, e);
      mea.Type = NWMouseArgs.EventType.ButtonDown;
      OnBaseControlEvent(this, mea);
    }

    protected virtual void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      NWMouseArgs mea = WinformsBridge.DefineMouseEvent(baseControl, e);
      mea.Type = NWMouseArgs.EventType.ButtonUp;
      OnBaseControlEvent(this, mea);
    }

    protected virtual void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      NWMouseArgs mea = WinformsBridge.DefineMouseEvent(baseControl, e);
      mea.Type = NWMouseArgs.EventType.Move;
      OnBaseControlEvent(this, mea);
    }

    protected virtual void OnMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      NWMouseArgs mea = WinformsBridge.DefineMouseEvent(baseControl, e);
      mea.Type = NWMouseArgs.EventType.Wheel;
      OnBaseControlEvent(this, mea);
    }

    protected virtual void OnMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      NWMouseArgs mea = WinformsBridge.DefineMouseEvent(baseControl, e);
      mea.Type = NWMouseArgs.EventType.Click;
      OnBaseControlEvent(this, mea);
    }
    protected virtual void OnMouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      NWMouseArgs mea = WinformsBridge.DefineMouseEvent(baseControl, e);
      mea.Type = NWMouseArgs.EventType.DblClick;
      OnBaseControlEvent(this, mea);
    }

    /// <summary>
    /// Listeners may set Suppress on the args. Because BaseControlEvent runs synchronously, the
    /// flag is read afterwards and turned into SuppressKeyPress, which keeps the key from reaching
    /// the control.
    /// </summary>
    protected virtual void OnKeyDown(object sender, KeyEventArgs e)
    {
      NWKeyArgs kea = PelvoTor.Gui.WinformsWrappers.WinformsBridge.DefineKeyEvent(e);
      kea.Type = NWKeyArgs.EventType.KeyDown;
      OnBaseControlEvent(this, kea);
      if (kea.Suppress)
      {
        e.SuppressKeyPress = true;
      }
    }

    protected virtual void OnKeyUp(object sender, KeyEventArgs e)
    {
      NWKeyArgs kea = PelvoTor.Gui.WinformsWrappers.WinformsBridge.DefineKeyEvent(e);
      kea.Type = NWKeyArgs.EventType.KeyUp;
      OnBaseControlEvent(this, kea);
      if (kea.Suppress)
      {
        e.SuppressKeyPress = true;
      }
    }

    /// <summary>
    /// Forwards the mouse position at which help was requested.
    /// </summary>
    protected virtual void OnHelpRequested(Object sender, HelpEventArgs args)
    {
      OnBaseControlEvent(this, new HelpRequestArgs(args.MousePos));
    }

    /// <summary>
    /// Before the window handle exists, the new size is reported at once. While the top-level
    /// window has mouse capture, for example during a drag, reporting waits: the first such change
    /// subscribes UpdateRect to the top-level MouseCaptureChanged, and m_capture keeps later
    /// changes from subscribing again. Otherwise the size is reported straight away.
    /// </summary>
    protected virtual void OnSizeChanged(object sender, System.EventArgs e)
    {
      if (!baseControl.Created)
      {
        UpdateSize();
      }
      else if (baseControl.TopLevelControl != null && baseControl.TopLevelControl.Capture)
      {
        if (!m_capture)
        {
          m_capture = true;
          m_top_control = baseControl.TopLevelControl;
          m_top_control.MouseCaptureChanged += m_update_rect;
        }
      }
      else
      {
        UpdateSize();
      }
    }

    /// <summary>
    /// Same deferral rule as OnSizeChanged, sharing the m_capture flag, so a drag that both moves
    /// and resizes subscribes only once.
    /// </summary>
    protected virtual void OnLocationChanged(object sender, System.EventArgs e)
    {
      if (!baseControl.Created)
      {
        UpdateLocation();
      }
      else if (baseControl.TopLevelControl != null && baseControl.TopLevelControl.Capture)
      {
        if (!m_capture)
        {
          m_capture = true;
          m_top_control = baseControl.TopLevelControl;
          m_top_control.MouseCaptureChanged += m_update_rect;
        }
      }
      else
      {
        UpdateLocation();
      }
    }

    /// <summary>
    /// True while UpdateRect is subscribed to m_top_control and a report is pending.
    /// </summary>
    private bool m_capture = false;
    private EventHandler m_update_rect;
    /// <summary>
    /// The top-level control whose MouseCaptureChanged was subscribed, kept so UpdateRect
    /// unsubscribes from the same control.
    /// </summary>
    private Control m_top_control = null;

    /// <summary>
    /// Runs when capture changes. It unsubscribes, then reports both size and location, since
    /// either may have changed during capture. Finally it clears m_capture so the next captured
    /// change subscribes again.
    /// </summary>
    private void UpdateRect(object sender, EventArgs e)
    {
      if (m_top_control != null)
      {
        m_top_control.MouseCaptureChanged -= m_update_rect;
      }

      UpdateSize();
      UpdateLocation();
      m_capture = false;
    }

    /// <summary>
    /// Sends the control's current size, read at the time of the call.
    /// </summary>
    private void UpdateSize()
    {
      SizeChangedEventArgs e = new SizeChangedEventArgs(baseControl.Size);
      OnBaseControlEvent(this, e);
    }

    private void UpdateLocation()
    {
      LocationChangedEventArgs e = new LocationChangedEventArgs(baseControl.Location);
      OnBaseControlEvent(this, e);
    }

    #region Properties
    /// <summary>
    /// Size.
    /// </summary>
    public System.Drawing.Size Size
    {
      get
      {
        return baseControl.Size;
      }
      // A negative component means keep the current value, and MinimumSize is lowered first where
      // needed so WinForms does not enlarge the result. Example: current size 100x30, MinimumSize
      // 80x20, value (-1, 10). Size becomes 100x10, MinimumSize is lowered to 80x10, and the
      // control ends at 100x10.
      set
      {
        System.Drawing.Size size = baseControl.Size;
        // An unchanged size returns early, so no SizeChanged is triggered.
        if (size == value)
        {
          return;
        }
        size = System.Drawing.Size.Empty;
        if (value.Height >= 0)
        {
          size.Height = value.Height;
        }
        else
        {
          size.Height = baseControl.Height;
        }
        if (value.Width >= 0)
        {
          size.Width = value.Width;
        }
        else
        {
          size.Width = baseControl.Width;
        }
        System.Drawing.Size minimum_size = baseControl.MinimumSize;
        if (minimum_size.Width > size.Width)
        {
          minimum_size.Width = size.Width;
        }
        if (minimum_size.Height > size.Height)
        {
          minimum_size.Height = size.Height;
        }
        baseControl.MinimumSize = minimum_size;
        baseControl.Size = size;
      }
    }

    #endregion Properties


    #region Local Functions
    /// <summary>
    /// Maps the toolkit-neutral style to a WinForms cursor. A style not listed keeps the current
    /// cursor.
    /// </summary>
    private void SetCursor(CursorStyle newStyle)
    {
      Cursor cur = baseControl.Cursor;
      switch (newStyle)
      {
        case CursorStyle.Normal:
          cur = System.Windows.Forms.Cursors.Default;
          break;
        case CursorStyle.Arrow:
          cur = System.Windows.Forms.Cursors.Arrow;
          break;
        case CursorStyle.Cross:
          cur = System.Windows.Forms.Cursors.Cross;
          break;
        case CursorStyle.Help:
          cur = System.Windows.Forms.Cursors.Help;
          break;
        case CursorStyle.Wait:
          cur = System.Windows.Forms.Cursors.WaitCursor;
          break;
        case CursorStyle.Hand:
          cur = System.Windows.Forms.Cursors.Hand;
          break;
        case CursorStyle.NotAllowed:
          cur = System.Windows.Forms.Cursors.No;
          break;
      }
      // Assigns only when the cursor actually changes.
      if (baseControl.Cursor != cur)
      {
        baseControl.Cursor = cur;
      }
    }


    #endregion Local Functions
  }
}
