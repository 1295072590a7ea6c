namespace Autodesk.Pelvotor.Gui.Logic
{
 using System;
 using System.Collections;
 using System.Drawing;
 using System.Windows.Forms;
 using Autodesk.Pelvotor.Gui.Interface;
 using Autodesk.Pelvotor.Gui.Events;
 
#if PELVOTOR_OLDER_COPY // older copy of Autodesk.Pelvotor.Gui.Logic.NWImageCollection (Logic/NWImageCollection.cs); the newer copy is built
 /// <summary>
 /// Image list that raises CollectionChanged after every insert, remove, replace and clear.
 /// Anything that is not an Image, including null, is rejected with ArgumentException before the
 /// list changes.
 /// </summary>
 public class NWImageCollection : System.Collections.CollectionBase {
      
		  public event EventHandler CollectionChanged;
  
		  public  NWImageCollection() {
		  }

		  new public System.Drawing.Image this[int index] {
                  get {
				return ((Image) (List[index]));
			  }
                  set {
				  List[index] = value;}
		  }

		  public int Add(System.Drawing.Image value) {
				  return (List.Add(value));
		  }
  
		  public int IndexOf(System.Drawing.Image value) {
				  return (List.IndexOf(value));
		  }
  
		  public void Insert(int index, System.Drawing.Image value) {
				  List.Insert(index, value);
		  }
  
		  public void Remove(System.Drawing.Image value) {
				  List.Remove(value);
		  }
  
		  public bool Contains(System.Drawing.Image value) {
				  return (List.Contains(value));
		  }

		  protected override void OnInsert(int index, object value) {
				  if (!(value is System.Drawing.Image)) {
						  throw new ArgumentException("value must be of type Image.", "value");
				  }
		  }
  
		  protected override void OnRemove(int index, object value) {
				  if (!(value is System.Drawing.Image)) {
						  throw new ArgumentException("value must be of type Image.", "value");
				  }
		  }
  
		  protected override void OnSet(int index, object oldValue, object newValue) {
				  if (!(newValue is System.Drawing.Image)) {
						  throw new ArgumentException("newValue must be of type Image.", "newValue");
				  }
		  }
  
		  /// <summary>
		  /// This check runs for every add, insert, set and remove. Null fails the type test, so
		  /// null entries can never be stored.
		  /// </summary>
		  protected override void OnValidate(object value) {
				  if (!(value is System.Drawing.Image)) {
						  throw new System.ArgumentException("value must be of type Image.");
				  }
		  }
		  
		  protected override void OnInsertComplete(int index, object value) {
				  OnCollectionChanged();
		  }
  
		  protected override void OnRemoveComplete(int index, object value) {
				  OnCollectionChanged();
		  }
  
		  protected override void OnSetComplete(int index, object oldValue, object newValue) {
				  OnCollectionChanged();
		  }

		  /// <summary>
		  /// Clear raises a single CollectionChanged for the whole list, not one per removed image.
		  /// </summary>
		  protected override void OnClearComplete() {
				  OnCollectionChanged();
		  }

		  /// <summary>
		  /// Public so callers can force a notification. Does nothing when there are no
		  /// subscribers.
		  /// </summary>
		  public void OnCollectionChanged() {
				  if( CollectionChanged != null) {
						  CollectionChanged(this, new EventArgs());
				  }
		  }	
  
 }
#endif
 /// <summary>
 /// Bar of three buttons whose labels and events depend on Buttons. Button1 is the positive action
 /// (OK, Yes, Apply or Accept), button2 the negative, and button3 the optional third.
 /// </summary>
 public class LogDialogButtons : LogComposite
 {
	  
	  public event EventHandler OKClicked;

	  public event EventHandler CancelClicked;
  
	  public event EventHandler YesClicked;
  
	  public event EventHandler NoClicked;

	  public event EventHandler AcceptClicked;
  
	  public event EventHandler RejectClicked;

	  public event EventHandler ApplyClicked;
  
	  public event EventHandler HelpClicked;

	  // The answer of a YesNoToAllNo or ThreeCustom button.
	  public event Action<NWDialogResult> AnswerClicked;
  
	  public enum ButtonID {Button1, Button2, Button3};

	  private LogButton button1;
	  
	  private LogButton button2;
	  
	  private LogButton button3;
	  
	  private DialogButtons m_buttons;
	  
	  private LogButton m_dialog_accept = null, m_dialog_cancel = null;

	  private LayoutDirection direction = LayoutDirection.TopDown;
	  
	  public LogDialogButtons() {
			  InitControls();
	  }	

	  /// <summary>
	  /// Buttons must be set before InitControls, because the labels, the visibility and the cancel
	  /// button are chosen from it there. The default button is applied last so it overrides the
	  /// Button1 default that InitControls sets.
	  /// </summary>
	  public LogDialogButtons( DialogButtons buttons, LogDialogButtons.ButtonID defaultButton) {
			  this.Buttons = buttons;
			  InitControls();
			  this.DefaultButton = defaultButton;
	  }

	  /// <summary>
	  /// Builds the buttons, labels and layout once. Later changes to Buttons or Direction do not
	  /// relabel or rearrange buttons that already exist.
	  /// </summary>
	  private void InitControls() {
			  button1 = new LogButton();
			  button1.Name="button1";
			  this.AddControl(button1);

			  button2 = new LogButton();
			  button2.Name="button2";
			  this.AddControl(button2);

			  button3 = new LogButton();
			  button3.Name="button3";
			  this.AddControl(button3);

			  button1.Clicked += new EventHandler(OnButton1Clicked);

			  button2.Clicked += new EventHandler(OnButton2Clicked);

			  button3.Clicked += new EventHandler(OnButton3Clicked);

			  // Button1 accepts and button2 cancels unless the switch below changes it. Only
			  // YesNoCancel does, moving cancel to button3.
			  this.DialogAccept = button1;
			  this.DialogCancel = button2;

			  // set the labels of the controls
			  switch (this.Buttons) {
					// Ok still labels button2 "Cancel" and leaves it visible. Clicking it raises
					// CancelClicked.
					case DialogButtons.OK :
							button1.Text = NWString.GetResString("GenericGUI_OK");
							button2.Text = NWString.GetResString("GenericGUI_Cancel");
							button3.Hidden = true;
							break;

					case DialogButtons.OKCancelHelp :
							button1.Text = NWString.GetResString("GenericGUI_OK");
							button2.Text = NWString.GetResString("GenericGUI_Cancel");
							button3.Text = NWString.GetResString("GenericGUI_Help");
							break;

					case DialogButtons.OKCancelApply :
							button1.Text = NWString.GetResString("GenericGUI_OK");
							button2.Text = NWString.GetResString("GenericGUI_Cancel");
							button3.Text = NWString.GetResString("GenericGUI_Apply");
							break;

					case DialogButtons.YesNo :
							button1.Text = NWString.GetResString("GenericGUI_Yes");
							button2.Text = NWString.GetResString("GenericGUI_No");
							button3.Hidden = true;
							break;

					case DialogButtons.YesNoCancel :
							button1.Text = NWString.GetResString("GenericGUI_Yes");
							button2.Text = NWString.GetResString("GenericGUI_No");
							button3.Text = NWString.GetResString("GenericGUI_Cancel");
							this.DialogCancel = button3;
							break;

					case DialogButtons.ApplyCancelHelp :
							button1.Text = NWString.GetResString("GenericGUI_Apply");
							button2.Text = NWString.GetResString("GenericGUI_Cancel");
							button3.Text = NWString.GetResString("GenericGUI_Help");
							break;

					case DialogButtons.AcceptRejectHelp:
							button1.Text = NWString.GetResString("GenericGUI_Accept");
							button2.Text = NWString.GetResString("GenericGUI_Reject");
							button3.Text = NWString.GetResString("GenericGUI_Help");
							break;

					case DialogButtons.YesNoToAllNo :
							button1.Text = NWString.GetResString("GenericGUI_Yes");
							button2.Text = NWString.GetResString("GenericGUI_YesToAll");
							button3.Text = NWString.GetResString("GenericGUI_No");
							this.DialogCancel = button3;
							break;

					case DialogButtons.ThreeCustom :
							this.DialogCancel = button3;
							break;

					// All three buttons are hidden, so any visible buttons must be supplied by the
					// caller.
					case DialogButtons.ExplicitLayout:
							button1.Hidden = true;
							button2.Hidden = true;
							button3.Hidden = true;
							break;
			  }

				// the default
				this.DefaultButton = LogDialogButtons.ButtonID.Button1;

				// Create the layout
				CreateLayout();
	  }

	  public DialogButtons Buttons {
                  get {
				return m_buttons;
			  }
                  set {
				  m_buttons = value;
			  }
	  }

	   public LogButton DialogAccept {
                     get {
				  return m_dialog_accept;
			 }
			protected set {
				  m_dialog_accept = value;
			 }
		}
	   public LogButton DialogCancel {
                     get {
				  return m_dialog_cancel;
			 }
			protected set {
				  m_dialog_cancel = value;
			  }
	  }

	  /// <summary>
	  /// Any focus other than button1 or button2, including no focus at all, reads back as Button3.
	  /// </summary>
	  public ButtonID DefaultButton {
                  get {
				 ILogicalControl res = (ILogicalControl)this.DefaultFocus;
				 if( res == this.button1) {
						 return LogDialogButtons.ButtonID.Button1;
				 }
				 if( res == this.button2) {
						 return LogDialogButtons.ButtonID.Button2;
				 }

				 return LogDialogButtons.ButtonID.Button3;
		  }
                  set {
				  switch (value) {
						case ButtonID.Button1:
							this.DefaultFocus = button1;
							break;

						case ButtonID.Button2:
							this.DefaultFocus = button2;
							break;

						case ButtonID.Button3:
							this.DefaultFocus = button3;
							break;
				  }
		  }
	  }

	  /// <summary>
	  /// Only the Vertical and Horizontal values are mapped. Any other value leaves the direction
	  /// unchanged. The default is vertical.
	  /// </summary>
	  public NWOrientation Direction {
		  get {
			  if( direction == LayoutDirection.TopDown) {
					  return NWOrientation.Vertical;
			  }

			  return NWOrientation.Horizontal;
		  }
		  set {
			  switch( value) {
						case NWOrientation.Vertical:
							direction = LayoutDirection.TopDown;
							break;

						case NWOrientation.Horizontal:
							direction = LayoutDirection.LeftToRight;
							break;
						}
		  }

	  }
	/// <summary>
	/// Maps a click to one event by button set. Sets with no mapping here, such as ExplicitLayout,
	/// raise nothing.
	/// </summary>
	private void OnButton1Clicked(object sender, EventArgs e) {
			switch(Buttons) {

				case DialogButtons.OK :
				case DialogButtons.OKCancelHelp :
				case DialogButtons.OKCancelApply:
					OnOK(e);
					break;

				case DialogButtons.YesNo :
				case DialogButtons.YesNoCancel:
					OnYes(e);
					break;

				case DialogButtons.ApplyCancelHelp:
					OnApply(e);
					break;

				case DialogButtons.AcceptRejectHelp:
					OnAccept(e);
					break;

				case DialogButtons.YesNoToAllNo: OnAnswer(NWDialogResult.Yes); break;
				case DialogButtons.ThreeCustom: OnAnswer(NWDialogResult.Custom3); break;
			}

	}

	private void OnButton2Clicked(object sender, EventArgs e) {
			switch(Buttons) {

				case DialogButtons.OK :
				case DialogButtons.OKCancelHelp :
				case DialogButtons.OKCancelApply:
				case DialogButtons.ApplyCancelHelp:
					OnCancel(e);
					break;

				case DialogButtons.YesNo:
				case DialogButtons.YesNoCancel:
					OnNo(e);
					break;

				case DialogButtons.AcceptRejectHelp:
					OnReject(e);
					break;

				case DialogButtons.YesNoToAllNo: OnAnswer(NWDialogResult.YesToAll); break;
				case DialogButtons.ThreeCustom: OnAnswer(NWDialogResult.Custom4); break;

			}
	}

	/// <summary>
	/// For Ok and YesNo, button3 is hidden and a click raises nothing.
	/// </summary>
	private void OnButton3Clicked(object sender, EventArgs e) {

			switch(Buttons) {

				case DialogButtons.OK :
					break;

				case DialogButtons.OKCancelApply:
					OnApply(e);
					break;

				case DialogButtons.YesNo :
					break;

				case DialogButtons.OKCancelHelp :
				case DialogButtons.AcceptRejectHelp:
				case DialogButtons.ApplyCancelHelp:
					OnHelp(e);
					break;

				case DialogButtons.YesNoCancel :

					// In YesNoCancel, cancel sits on button3, matching DialogCancel and the Cancel
					// property.
					OnCancel(e);
					break;

				case DialogButtons.YesNoToAllNo: OnAnswer(NWDialogResult.No); break;
				case DialogButtons.ThreeCustom: OnAnswer(NWDialogResult.Cancel); break;
			}
	}

	protected void OnOK(EventArgs e) {
			if (this.OKClicked != null)
					this.OKClicked(this, e);
	}

	protected void OnCancel(EventArgs e) {
			if (this.CancelClicked != null)
					this.CancelClicked(this, e);
	}

	protected void OnYes(EventArgs e) {
			if (this.YesClicked != null)
					this.YesClicked(this, e);
	}

	protected void OnNo(EventArgs e) {
			if (this.NoClicked != null)
					this.NoClicked(this, e);
	}

	protected void OnHelp(EventArgs e) {
			if (this.HelpClicked != null)
					this.HelpClicked(this, e);
	}

	protected void OnAccept(EventArgs e) {
			if (this.AcceptClicked != null)
					this.AcceptClicked(this, e);
	}

	protected void OnReject(EventArgs e) {
			if (this.RejectClicked != null)
					this.RejectClicked(this, e);
	}

	protected void OnAnswer(NWDialogResult answer) {
			if (this.AnswerClicked != null)
					this.AnswerClicked(answer);
	}

	protected void OnApply(EventArgs e) {
			if (this.ApplyClicked != null)
					this.ApplyClicked(this, e);
	}
	
	/// <summary>
	/// Sets the label directly, independent of the button set. An unknown ID is ignored.
	/// </summary>
	public void SetText(LogDialogButtons.ButtonID button, string text) {
			LogButton bu = GetButton(button);
			if (bu != null) {
					bu.Text = text;
			}
	}

	/// <summary>
	/// These accessors return null when the current button set has no such role. For example, OK is
	/// null for YesNo, so callers must check the result.
	/// </summary>
	public LogButton OK {
			get {
					switch(Buttons) {
							case DialogButtons.OK:
							case DialogButtons.OKCancelHelp:
							case DialogButtons.OKCancelApply:
									return this[ButtonID.Button1];

							default:
									return null;
					}
			}
	}
	public LogButton Cancel {
			get {
					switch (Buttons) {
							case DialogButtons.OK:
							case DialogButtons.OKCancelHelp:
							case DialogButtons.OKCancelApply:
							case DialogButtons.ApplyCancelHelp:
									return this[ButtonID.Button2];

							case DialogButtons.YesNoCancel:
									return this[ButtonID.Button3];

							default:
									return null;
					}
			}
	}
	public LogButton Yes {
			get {
					switch (Buttons) {
							case DialogButtons.YesNo:
							case DialogButtons.YesNoCancel:
									return this[ButtonID.Button1];

							default:
									return null;
					}
			}
	}
	public LogButton No {
			get {
					switch (Buttons) {
							case DialogButtons.YesNo:
							case DialogButtons.YesNoCancel:
									return this[ButtonID.Button2];

							default:
									return null;
					}
			}
	}
	public LogButton Help {
			get {
					switch (Buttons) {
							case DialogButtons.OKCancelHelp:
							case DialogButtons.AcceptRejectHelp:
							case DialogButtons.ApplyCancelHelp:
									return this[ButtonID.Button3];

							default:
									return null;
					}
			}
	}
	public LogButton Accept {
			get {
					switch (Buttons) {
							case DialogButtons.AcceptRejectHelp:
									return this[ButtonID.Button1];

							default:
									return null;
					}
			}
	}
	public LogButton Reject {
			get {
					switch (Buttons) {
							case DialogButtons.AcceptRejectHelp:
									return this[ButtonID.Button2];

							default:
									return null;
					}
			}
	}
	
	/// <summary>
	/// Apply sits on button3 next to OK and Cancel, but on button1 when it replaces OK.
	/// </summary>
	public LogButton Apply {
			get {
					switch (Buttons) {
							case DialogButtons.OKCancelApply:
									return this[ButtonID.Button3];
							case DialogButtons.ApplyCancelHelp:
									return this[ButtonID.Button1];

							default:
									return null;
					}
			}
	}

	private LogButton GetButton ( ButtonID button) {
			switch( button) {
					case ButtonID.Button1:
							return this.button1;

					case ButtonID.Button2:
							return this.button2;

					case ButtonID.Button3:
							return this.button3;

					default:
							return null;

			}

	}
	
	public LogButton this[ DialogButtonID id] {
		get { return this[(ButtonID)id]; }
	}

	public void SetText(DialogButtonID button, string text) {
		SetText((ButtonID)button, text);
	}

	public LogButton this[ ButtonID id] {
			get {
					return GetButton(id);
			}
	}
	/// <summary>
	/// A spacer cell stretches in both directions, so the free space goes to it and not to the
	/// buttons. The panel's cell depends on the direction read at construction time. The buttons
	/// are added in order 1, 2, 3.
	/// </summary>
	private void CreateLayout() {

		IControlLayout grid = this.Layout.AddGridPanel();

		grid.LayoutProperties.Dock = DockPosition.Fill;
		  
		  IControlLayoutItem item = grid.AddSpacer();
		  item.CellProperties = new CellProperties( 0, 0, NWDirection.Both);

		  IControlLayout buttons = grid.AddFlowPanel( this.direction, false);
		  if ( Direction == NWOrientation.Vertical) {
				  buttons.CellProperties = new CellProperties( 1, 0, NWDirection.None);
		  } else {
				  buttons.CellProperties = new CellProperties( 0, 1, NWDirection.None);
		  }
		  buttons.AddControl(this.button1);
		  buttons.AddControl(this.button2);
		  buttons.AddControl(this.button3);

	}
 }
 
#if PELVOTOR_OLDER_COPY // older copy of Autodesk.Pelvotor.Gui.Logic.LogLabel (Logic/LogLabel.cs); the newer copy is built
  /// <summary>
   /// A label used for text
   ///</summary>
  ///
  public class LogLabel : LogLabeledControl
  {
	  private Autodesk.Pelvotor.Gui.Interface.AlignH m_text_align;


	  /// <summary>
	  /// Gets or sets the label's contents aligned inside it's control space
	  ///</summary>
	  ///
			public Autodesk.Pelvotor.Gui.Interface.AlignH AlignText
			{
				 get
				 {
					   return m_text_align;
				 }
				 // Every assignment raises a logic-changed notification carrying the new
				 // alignment, even when the value is unchanged.
				 set
				 {
					 m_text_align = value;
					 Autodesk.Pelvotor.Gui.Events.TextAlignArgs args = new Autodesk.Pelvotor.Gui.Events.TextAlignArgs(m_text_align);
					 this.OnLogicChanged(this, args);

				 }
			}


	
   }
#endif
}
