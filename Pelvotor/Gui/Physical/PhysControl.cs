using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.WinformsWrappers;

namespace Autodesk.Pelvotor.Gui.Physical
{
  /// <summary>
  /// Provides baseline functionality to construct Physical <see cref="Control"/>
  /// derived classes using specific windows-forms or wpf widgets.
  /// </summary>
  public abstract class PhysControl : Interface.IPhysicalControl, IDisposable
  {
    /// <summary>
    /// The winforms control backing this object
    /// </summary>
    protected Control baseControl;

    bool m_show_error;

    ErrorProvider m_error_provider;

    Color m_default_forecolor;

        #region Constructors
    /// <summary>
    /// Initialise a new instance of <see cref="Autodesk.Pelvotor.Gui.Physical.PhysControl"/>
    /// </summary>
    public PhysControl()
    {
      // Derived classes must assign baseControl here; every following line in this constructor
      // dereferences it, so a null result throws at construction.
      SetBaseControl();
      // Tag points back to this wrapper so code holding only the winforms control can reach its
      // PhysControl.
      this.baseControl.Tag = this;
      this.baseControl.Font = DisplaySettings.DialogFont;
      this.baseControl.AutoSize = true;
      // SetControlStyle runs after the defaults above and before ConnectBaseControl, so an
      // override can change font or AutoSize before any event handler is attached.
      SetControlStyle();
      ConnectBaseControl();

      // The delegate is stored once so the same instance can be both added to and removed from
      // MouseCaptureChanged; a fresh delegate would not unsubscribe.
      m_update_rect = new EventHandler(UpdateRect);
    }
    #endregion

    /// <summary>
    /// Disposes the backing winforms control
    /// </summary>
    public void Dispose()
    {
      // Only the winforms control is disposed; the balloon and any capture subscription on the
      // top-level control are left as they are.
      this.baseControl.Dispose();
    }

        #region Control Setup
    /// <summary>
    /// When implemented in a derived class, creates a winforms
    /// <see cref="Control"/> type widget and assigns it to the <see cref="baseControl"/>
    /// member.
    /// </summary>
    protected abstract void SetBaseControl();

    /// <summary>
    /// Provides for configuration of the base control style. In the case of
    /// <see cref="Autodesk.Pelvotor.Gui.Physical.PhysControl"/>
    /// this method does nothing. It can be overidden to perform some configuration
    /// of the <see cref="baseControl"/> once it is created, and before it is
    /// connected.
    /// </summary>
    protected virtual void SetControlStyle()
    {
    }

    /// <summary>
    /// Assigns a uniform value for all of the margins.
    /// </summary>
    /// <param name="allSides">The value for all sides</param>
    protected void SetMargins(int allSides)
    {
      Padding pad = new Padding(allSides);

      this.baseControl.Margin = pad;
    }

    /// <summary>
    /// Assigns a uniform value for all of the padding.
    /// </summary>
    /// <param name="allSides">The value for all sides</param>
    protected void SetPadding(int allSides)
    {
      Padding pad = new Padding(allSides);

      this.baseControl.Padding = pad;
    }

    /// <summary>
    /// Connect relevant base class events to corresponding observer methods
    /// </summary>
    protected virtual void ConnectBaseControl()
    {
      // Every observer here raises BaseControlEvent; an override that skips this base call stops
      // all mouse, key, focus, size and help notifications.
      baseControl.HandleDestroyed += new EventHandler(OnHandleDestroyed);

      baseControl.GotFocus += new EventHandler(OnFocusChanged);
      baseControl.LostFocus += new EventHandler(OnFocusChanged);

      baseControl.MouseEnter += new EventHandler(OnMouseEnter);
      baseControl.MouseLeave += new EventHandler(OnMouseLeave);
      baseControl.MouseHover += new EventHandler(OnMouseHover);
      baseControl.MouseClick += new MouseEventHandler(OnMouseClick);
      baseControl.MouseDoubleClick += new MouseEventHandler(OnMouseDoubleClick);
      baseControl.MouseDown += new MouseEventHandler(OnMouseDown);
      baseControl.MouseUp += new MouseEventHandler(OnMouseUp);
      baseControl.MouseMove += new MouseEventHandler(OnMouseMove);
      baseControl.MouseWheel += new MouseEventHandler(OnMouseWheel);

      baseControl.HelpRequested += new HelpEventHandler(OnHelpRequested);

      baseControl.KeyUp += new KeyEventHandler(OnKeyUp);
      baseControl.KeyDown += new KeyEventHandler(OnKeyDown);

      baseControl.SizeChanged += new EventHandler(OnSizeChanged);
      baseControl.LocationChanged += new EventHandler(OnLocationChanged);

      baseControl.AutoSizeChanged += new EventHandler(OnAutoSizeChanged);
    }
        #endregion

        #region IPhysical Implementation
    /// <summary>
    /// Copies the basic properties of an <see cref="Autodesk.Pelvotor.Gui.Interface.ILogicalControl"/>
    /// to the relevant properties of the winforms <see cref="Control"/> and this control
    /// </summary>
    /// <param name="logic">The <see cref="Autodesk.Pelvotor.Gui.Interface.ILogicalControl"/>
    /// to copy</param>
    public virtual void Init(ILogicalControl logic)
    {
      // Name is set first because BaseControlEvent is raised with baseControl.Name as its sender,
      // which identifies the control to listeners.
      Name = logic.Name;

      baseControl.Name = logic.Name;
      baseControl.Enabled = logic.Enabled;
      baseControl.Visible = !logic.Hidden;
      baseControl.AutoSize = logic.AutoSize;

      // Assigned before Size so any error already flagged on the logic object is kept; it only
      // reaches the ErrorProvider when ShowError is already true.
      ErrorText = logic.ErrorText;

      // An empty size or (-1, -1) means the logic side has no size yet, so it takes the widget's
      // current size instead of imposing one.
      if (logic.Size == Size.Empty || logic.Size == new Size(-1, -1))
        logic.Size = baseControl.Size;
      else
        Size = logic.Size;

      // Recorded after Init so that clearing ShowError without an ErrorProvider restores this
      // colour rather than the red error colour.
      this.m_default_forecolor = baseControl.ForeColor;
    }

    /// <summary>
    /// Chain of events from <see cref="Autodesk.Pelvotor.Gui.Interface.ILogicalControl"/>
    /// to <see cref="PhysControl"/> and to the winforms <see cref="Control"/>,
    /// which is then used to change the presentation of the control
    /// </summary>
    /// <param name="sender">The object wanting to change this control's presentation</param>
    /// <param name="e">The arguments describing how this control is meant to change,
    /// including what and how</param>
    public virtual void EventReceiver(object sender, EventArgs e)
    {

      // Only LogicalControlArgs and NWFocusArgs are handled here; any other argument type is
      // silently ignored.
      if (e == null)
        throw new System.ArgumentNullException("e");

      LogicalControlArgs lca = e as LogicalControlArgs;

      if (lca != null)
      {
        switch (lca.Type)
        {
          case LogicalControlArgs.EventType.Enabled:
            baseControl.Enabled = (bool)lca.Value;
            break;
          case LogicalControlArgs.EventType.SetVisible:
            if ((bool)lca.Value)
              baseControl.Show();
            else
              baseControl.Hide();
            break;
          case LogicalControlArgs.EventType.GetVisible:
            // Get-style requests reply by writing into lca.Value, which the sender reads back
            // after the call.
            lca.Value = baseControl.Visible == true;
            break;
          case LogicalControlArgs.EventType.SetCursor:
            SetCursor((CursorStyle)lca.Value);
            break;
          case LogicalControlArgs.EventType.AutoSize:
            AutoSize = (bool)lca.Value;
            break;
          case LogicalControlArgs.EventType.SetSize:
            Size = (Size)lca.Value;
            break;
          case LogicalControlArgs.EventType.GetScreenPosition:
            // Without a parent, Location is returned unconverted, so the value is only in screen
            // coordinates when a parent exists.
            Point pos = baseControl.Location;
            if (baseControl.Parent != null)
              pos = baseControl.Parent.PointToScreen(baseControl.Location);
            lca.Value = pos;
            break;
          case LogicalControlArgs.EventType.Refresh:
            baseControl.Refresh();
            break;
          case LogicalControlArgs.EventType.ShowError:
            this.ShowError = (bool)lca.Value;
            break;
          case LogicalControlArgs.EventType.ErrorText:
            this.ErrorText = (string)lca.Value;
            break;
          case LogicalControlArgs.EventType.SuspendLayout:
            baseControl.SuspendLayout();
            break;
          case LogicalControlArgs.EventType.ResumeLayout:
            baseControl.ResumeLayout();
            break;
          case LogicalControlArgs.EventType.ShowBalloon:
            ShowBalloon((Autodesk.Pelvotor.Gui.Logic.LogControl.BalloonArgs)lca.Value);
            break;
        }
        // Unrecognised event types fall through the switch and end here without effect.
        return;
      }

      NWFocusArgs fca = e as NWFocusArgs;
      if (fca != null)
      {
        // A focus request with Focus false is ignored; focus is never taken away from the control
        // here.
        if (fca.Focus == true)
          baseControl.Focus();
        return;
      }
    }

    NWBalloonNotification m_balloon;

    /// <summary>
    /// Shows the balloon based on the balloon args provided
    /// </summary>
    /// <param name="ba">Args to define the balloon</param>
    private void ShowBalloon(Logic.LogControl.BalloonArgs ba)
    {
      // One balloon is created lazily and reused, so the link-click handler is attached only once.
      if (m_balloon == null)
      {
        m_balloon = new NWBalloonNotification();

        m_balloon.OnLinkClicked += BalloonOnLinkClicked;
      }

      // The anchor point uses the parent to convert to screen coordinates when the control has
      // a parent; otherwise the location is used unconverted.
      Point anchor = this.BaseCtrl.Location;
      if (this.BaseCtrl.Parent != null)
        anchor = this.BaseCtrl.Parent.PointToScreen(this.BaseCtrl.Location);
      m_balloon.ShowBalloon(ba.Message, ba.LinkText, 1000, ba.Duration, 
        anchor, ba.Icon);
    }

    /// <summary>
    /// Balloon link clicked event
    /// </summary>
    private void BalloonOnLinkClicked()
    { 
       // Sender is this, so the guard in OnBaseControlEvent lets the notification through.
       this.OnBaseControlEvent(this, new LogicalControlArgs(LogicalControlArgs.EventType.BalloonLinkClicked, null));
    }

    /// <summary>
    /// The AutoSize property of the baseControl
    /// </summary>
    private bool AutoSize
    {
      get
      {
        return this.baseControl.AutoSize;
      }
      set
      {
        this.baseControl.AutoSize = value;
      }
    }

    /// <summary>
    /// Informs interested parties that the AutoSize property of the
    /// base control has changed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void OnAutoSizeChanged(object sender, EventArgs e)
    {
      // Reports the widget's AutoSize after the change, so logic stays in step even when layout
      // code changes it.
      OnBaseControlEvent(sender, new LogicalControlArgs(LogicalControlArgs.EventType.AutoSize, this.baseControl.AutoSize));
    }

    /// <summary>
    /// Make the control recompute its layout immediately.
    /// </summary>
    public void PerformLayout()
    {
      this.baseControl.PerformLayout();
    }
    #endregion

        #region Base Events
    /// <summary>
    /// Allows that this control's presentation to be manipulated
    /// as a result of this control's actions, as necessary
    /// </summary>
    public event BaseControlEventHandler BaseControlEvent;

    /// <summary>
    /// In the event that <see cref="PhysControl.BaseControlEvent"/> is noticed,
    /// informs the instigator that a change in this control has occurred.
    /// </summary>
    /// <param name="sender">The object that is informing of the change</param>
    /// <param name="args">The type of change that is occurring</param>
    protected void OnBaseControlEvent(Object sender, EventArgs args)
    {
      // Events are forwarded only when raised by this wrapper or its own widget; any other sender
      // is dropped. Listeners receive the control name as sender, not this object.
      if (BaseControlEvent != null)
        if (this == sender || baseControl == sender)
        {
          BaseControlEvent(baseControl.Name, args);
        }
    }
        #endregion

    /// <summary>
    /// Gets the Winforms <see cref="Control"/> backing this object
    /// </summary>
    public Control BaseCtrl
    {
      get
      {
        return baseControl;
      }
    }

    #region IPhysical Properties
    /// <summary>
    /// The name successfully assigned to the <see cref="baseControl"/>.
    /// May not be the same as the <see cref="Name"/> provided in construction
    /// </summary>
    string Interface.IPhysicalControl.Name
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

    /// <summary>
    /// The name successfully assigned to the <see cref="baseControl"/>.
    /// May not be the same as the <see cref="Name"/> provided in construction
    /// </summary>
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

    /// <summary>
    /// Whether or not this <see cref="Control"/> should be shown when
    /// defined. Must be explicitly defined at some stage
    /// </summary>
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

    /// <summary>
    /// Whether or not this <see cref="Control"/> is being interacted with.
    /// </summary>
    public bool ContainsFocus
    {
      get
      {
        return baseControl.ContainsFocus;
      }
    }

    /// <summary>
    /// Whether or not this <see cref="Control"/> has focus
    /// </summary>
    public bool Focused
    {
      get
      {
        return baseControl.Focused;
      }
    } 
    #endregion

    internal ErrorProvider ErrorProvider
    {
      get
      {
        return m_error_provider;
      }
      set
      {
        m_error_provider = value;
      }
    }


    /// <summary>
    /// Starts empty rather than null so ShowError can test it with IsNullOrEmpty and show a
    /// fallback message.
    /// </summary>
    string m_error_text = string.Empty;
    /// <summary>
    /// The text to display on this control if in error
    /// </summary>
    public string ErrorText
    {
      get
      {
        return m_error_text;
      }
      set
      {
        m_error_text = value;
        // Changing the text while no error is shown only stores it; it is displayed when ShowError
        // next becomes true.
        if (this.ShowError)
          ErrorProvider?.SetError(this.baseControl, this.ErrorText);      
      }
    }

    /// <summary>
    /// Whether or not to show this control as erroneous
    /// </summary>
    public virtual bool ShowError
    {
      get
      {
        return m_show_error;
      }
      set
      {
        // Only a real transition does work, so repeating the same value neither resets the colour
        // nor re-sets the error.
        if (this.m_show_error != value)
        {
          this.m_show_error = value;
          if (this.m_show_error)
          {
            // Without an ErrorProvider the error is shown by turning the text red; with one, the
            // provider's icon is used and the colour is left alone.
            if (ErrorProvider == null)
              baseControl.ForeColor = Color.Red;
            else if (!String.IsNullOrEmpty(this.ErrorText))
              ErrorProvider.SetError(baseControl, this.ErrorText);
            else
              ErrorProvider.SetError(baseControl, Api.Application.Resources.GetStringSafe("GenericGUI_MissingErrorInfo"));
               
          }
          else
          {
            if (ErrorProvider == null)
              baseControl.ForeColor = m_default_forecolor;
            else
              ErrorProvider.SetError(baseControl, "");
          }
        }
      }
    }

    #region Observers
    /// <summary>
    /// In the event that this <see cref="Control"/>'s handle is destroyed,
    /// informs the instigator of this change.
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Ignored</param>
    private void OnHandleDestroyed(Object sender, EventArgs e)
    {
      HandleDestroyedArgs hda = new HandleDestroyedArgs();
      OnBaseControlEvent(this, hda);
    }

    /// <summary>
    /// In the event that <see cref="Autodesk.Pelvotor.Gui.Physical.PhysControl.baseControl"/> 
    /// gains or loses focus, informs the instigator that focus
    /// for this control has changed. 
    /// </summary>
    /// <remarks>Merely hovering over the control does not change the focus</remarks>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Ignored</param>
    private void OnFocusChanged(Object sender, EventArgs e)
    {
      // ContainsFocus is sent rather than Focused, so focus on a child control still counts as
      // focused.
      OnBaseControlEvent(sender, new NWFocusArgs(baseControl.ContainsFocus));
    }

    /// <summary>
    /// In the event that the mouse pointer enters this control, informs
    /// the instigator that the pointer has entered this control
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Ignored</param>
    protected virtual void OnMouseEnter(Object sender, EventArgs e)
    {
      NWMouseArgs nwma = new NWMouseArgs();
      nwma.Type = NWMouseArgs.EventType.Enter;

      // Enter, leave and hover carry no mouse details of their own, so modifiers and buttons are
      // read from the current input state.
      WinformsBridge.SetEventModifiers(nwma);
      WinformsBridge.SetEventButtons(nwma);

      OnBaseControlEvent(this, nwma);
    }

    /// <summary>
    /// In the event that the mouse pointer leaves this control, informs
    /// the instigator that the pointer has left this control
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Ignored</param>
    protected virtual void OnMouseLeave(Object sender, EventArgs e)
    {
      NWMouseArgs nwma = new NWMouseArgs();
      nwma.Type = NWMouseArgs.EventType.Leave;

      WinformsBridge.SetEventModifiers(nwma);
      WinformsBridge.SetEventButtons(nwma);

      OnBaseControlEvent(this, nwma);
    }

    /// <summary>
    /// In the event that the mouse pointer hover over this control,
    /// informs the instigator that the pointer is hovering
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Ignored</param>
    protected virtual void OnMouseHover(Object sender, EventArgs e)
    {
      NWMouseArgs nwma = new NWMouseArgs();
      nwma.Type = NWMouseArgs.EventType.Hover;

      WinformsBridge.SetEventModifiers(nwma);
      WinformsBridge.SetEventButtons(nwma);

      OnBaseControlEvent(this, nwma);
    }

    /// <summary>
    /// In the event that a mouse button is pressed on this control, informs the instigator.
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Contains the details about the event</param>
    protected virtual void OnMouseDown(Object sender, MouseEventArgs e)
    {
      NWMouseArgs nwma = WinformsBridge.DefineMouseEvent(baseControl, e);

      nwma.Type = NWMouseArgs.EventType.ButtonDown;

      OnBaseControlEvent(this, nwma);
    }

    /// <summary>
    /// In the event that the mouse button is released down on this control,
    /// informs the instigator
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Contains the details about the event</param>
    protected virtual void OnMouseUp(Object sender, MouseEventArgs e)
    {
      NWMouseArgs nwma = WinformsBridge.DefineMouseEvent(baseControl, e);

      nwma.Type = NWMouseArgs.EventType.ButtonUp;

      OnBaseControlEvent(this, nwma);
    }

    /// <summary>
    /// In the event that the mouse is moved in this control, informs the instigator
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Contains the details about the event</param>
    protected virtual void OnMouseMove(Object sender, MouseEventArgs e)
    {
      NWMouseArgs nwma = WinformsBridge.DefineMouseEvent(baseControl, e);

      nwma.Type = NWMouseArgs.EventType.Move;

      OnBaseControlEvent(this, nwma);
    }

    /// <summary>
    /// In the event that the mouse wheel is moved up or down, informs the instigator
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Contains the details about the event</param>
    protected virtual void OnMouseWheel(Object sender, MouseEventArgs e)
    {
      NWMouseArgs nwma = WinformsBridge.DefineMouseEvent(baseControl, e);

      nwma.Type = NWMouseArgs.EventType.Wheel;

      OnBaseControlEvent(this, nwma);
    }

    /// <summary>
    /// In the event that a mouse button is pressed and released on this control,
    /// informs the instigator
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Contains the details about the event</param>
    protected virtual void OnMouseClick(Object sender, MouseEventArgs e)
    {
      NWMouseArgs nwma = WinformsBridge.DefineMouseEvent(baseControl, e);

      nwma.Type = NWMouseArgs.EventType.Click;

      OnBaseControlEvent(this, nwma);
    }

    /// <summary>
    /// In the event that a mouse button is pressed and released twice on this
    /// control, informs the instigator
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Contains the details about the event</param>
    protected virtual void OnMouseDoubleClick(Object sender, MouseEventArgs e)
    {
      NWMouseArgs nwma = WinformsBridge.DefineMouseEvent(baseControl, e);

      nwma.Type = NWMouseArgs.EventType.DblClick;

      OnBaseControlEvent(this, nwma);
    }

    /// <summary>
    /// In the event that a key is pressed, informs the instigator
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Contains the details about the event</param>
    protected virtual void OnKeyDown(Object sender, KeyEventArgs e)
    {
      NWKeyArgs nwka = WinformsBridge.DefineKeyEvent(e);

      nwka.Type = NWKeyArgs.EventType.KeyDown;

      OnBaseControlEvent(this, nwka);

      // Listeners set Suppress on the shared args during the event; it is copied back so the
      // widget does not receive the key press.
      if (nwka.Suppress)
        e.SuppressKeyPress = true;
    }

    /// <summary>
    /// In the event that a key is released, informs the instigator
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Contains the details about the event</param>
    protected virtual void OnKeyUp(Object sender, KeyEventArgs e)
    {
      NWKeyArgs nwka = WinformsBridge.DefineKeyEvent(e);

      nwka.Type = NWKeyArgs.EventType.KeyUp;

      OnBaseControlEvent(this, nwka);

      if (nwka.Suppress)
        e.SuppressKeyPress = true;
    }

    /// <summary>
    /// In the event that a help request is made of this control, informs
    /// the instigator, unless a modifier key is pressed
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="args">Contains the details about the event</param>
    protected virtual void OnHelpRequested(Object sender, HelpEventArgs args)
    {
      // A global flag may switch help off entirely, for instance while help is already being
      // handled elsewhere.
      if (NWHelp.IgnoreHelpRequest)
        return;

      // Help with any modifier held is swallowed and not reported.
      if (Control.ModifierKeys == Keys.None)
      {
        OnBaseControlEvent(this, new HelpRequestArgs(args.MousePos));
      }
    }

    /// <summary>
    /// In the event that this control's size has changed, informs the instigator
    /// of the new size.
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Ignored</param>
    protected virtual void OnSizeChanged(Object sender, EventArgs e)
    {
      // Before the handle exists there can be no mouse capture, so the size is reported straight
      // away.
      if (!this.baseControl.Created)
      {
        this.UpdateSize();
        return;
      }

      // While the top-level window holds capture, as during an interactive resize or move, reports
      // are deferred until capture ends; UpdateRect then sends size and location once.
      if (this.baseControl.TopLevelControl != null &&
          this.baseControl.TopLevelControl.Capture)
      {
        // m_capture keeps the handler from being added again by each size change during one
        // capture.
        if (!m_capture)
        {
          m_capture = true;
          m_top_control = this.baseControl.TopLevelControl;
          this.baseControl.TopLevelControl.MouseCaptureChanged += m_update_rect;
        }
      }
      else
         UpdateSize();
    }

    /// <summary>
    /// In the event that this control's location has changed, informs the
    /// instigator of the new location.
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Ignored</param>
    protected virtual void OnLocationChanged(Object sender, EventArgs e)
    {
      if (!this.baseControl.Created)
      {
        UpdateLocation();
        return;
      }

      // Same deferral as OnSizeChanged; both share m_capture, so a single subscription covers size
      // and location changes together.
      if (this.baseControl.TopLevelControl != null &&
          this.baseControl.TopLevelControl.Capture)
      {
        if (!m_capture)
        {
          m_capture = true;
          m_top_control = this.baseControl.TopLevelControl;
          m_top_control.MouseCaptureChanged += m_update_rect;
        }
      }
      else
        UpdateLocation();
    }
    #endregion

    #region Implementation
    bool m_capture = false;

    EventHandler m_update_rect;

    Control m_top_control = null; 

    /// <summary>
    /// Event call back for control resize if mouse event.
    /// </summary>
    void UpdateRect(Object sender, EventArgs e)
    {
      // Unsubscribes so the next capture change does not fire again; m_top_control keeps the
      // window it was attached to even if the control is reparented.
      if (m_top_control != null)
      {
        m_top_control.MouseCaptureChanged -= m_update_rect;
      }
      UpdateSize();
      UpdateLocation();

      m_capture = false;
    }

    /// <summary>
    /// Sends a message about the size of this object, and any resulting child objects,
    /// to any interested parties
    /// </summary>
    void UpdateSize()
    {
      OnBaseControlEvent(this, new SizeChangedEventArgs(baseControl.Size));
    }

    /// <summary>
    /// Sends a message about the physical location of this object and any resulting
    /// child objects to any interested parties
    /// </summary>
    void UpdateLocation()
    {
      OnBaseControlEvent(this, new LocationChangedEventArgs(baseControl.Location));
    }
    #endregion

    #region ObjectRep Settings
    /// <summary>
    /// 23 is the minimum button height, so MinimumControlSize is 75 by 23.
    /// </summary>
    const int ButtonControlMinimumHeight = 23;

    /// <summary>
    /// The minimum size that a control can obtain
    /// </summary>
    public static Size MinimumControlSize
                     = new Size(75, ButtonControlMinimumHeight);

    /// <summary>
    /// The default padding between contained controls
    /// </summary>
    internal static Padding ContainerPadding
                          = new Padding(3);
    #endregion

        #region Physical
    /// <summary>
    /// Gets/Sets the size of this object
    /// </summary>
    public Size Size
    {
      get
      {
        return baseControl.Size;
      }

      set
      {
        // Returning early avoids needless resize events and MinimumSize changes when the size is
        // unchanged.
        if (baseControl.Size == value)
          return;

        Size newValue = Size.Empty;

        // A negative component keeps the current value, so (-1, 40) changes only the height.
        if (value.Height >= 0)
          newValue.Height = value.Height;
        else
          newValue.Height = baseControl.Height;

        if (value.Width >= 0)
          newValue.Width = value.Width;
        else
          newValue.Width = baseControl.Width;

        // MinimumSize is lowered to fit the new size, otherwise winforms would clamp the size back
        // up. For example, min 75x23 with new 50x20 becomes min 50x20. It is never raised.
        Size min = baseControl.MinimumSize;
        if (min.Width > newValue.Width)
          min.Width = newValue.Width;
        if (min.Height > newValue.Height)
          min.Height = newValue.Height;

        baseControl.MinimumSize = min;
        baseControl.Size = newValue;
      }
    }

    /// <summary>
    /// Sets the cursor as appropriate for this object.
    /// </summary>
    /// <param name="newStyle">The type of cursor you would like to be as a member of
    /// <see cref="Autodesk.Pelvotor.Gui.Interface.CursorStyle"/></param>
    void SetCursor(CursorStyle newStyle)
    {
      // Styles with no case keep the current cursor.
      Cursor newCursor = baseControl.Cursor;
      switch (newStyle)
      {
        case CursorStyle.Default:
          {
            newCursor = Cursors.Default;
            break;
          }

        case CursorStyle.Arrow:
          {
            newCursor = Cursors.Arrow;
            break;
          }

        case CursorStyle.Cross:
          {
            newCursor = Cursors.Cross;
            break;
          }

        case CursorStyle.Help:
          {
            newCursor = Cursors.Help;
            break;
          }

        case CursorStyle.Wait:
          {
            newCursor = Cursors.WaitCursor;
            break;
          }
        case CursorStyle.Hand:  
          {
            newCursor = Cursors.Hand; 
            break;
          }
        case CursorStyle.NotAllowed:  
          {
            newCursor = Cursors.No; 
            break;
          }
      }

      // Assigning only on change avoids needless cursor update notifications from the widget.
      if (baseControl.Cursor != newCursor)
        baseControl.Cursor = newCursor;
    }
    #endregion

  }
}
