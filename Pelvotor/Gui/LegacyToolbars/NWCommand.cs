using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
	/// <summary>
	/// A Pelvotor command (inherits from UICommand)
	/// </summary>
	public class ToolbarCommand : UICommand, IToolbarCommand, IHelp
	{
		/// <summary>
		/// Any string to be used if a control has not been set - so that 
		/// DropDown/Close commands will still be overlaid
		/// </summary>
		public static string PlaceholderId = "GenericGUI_Placeholder";

		/// <summary>
		/// Constructor for a virtual command
		/// </summary>
		/// <param name="uniqueName">Unique ID</param>
		public ToolbarCommand(string uniqueName) : base(uniqueName)
		{
			Init();

			// A command created by key may already be linked to a base command by the Janus
			// constructor; its handlers, icon and help settings are copied so the new instance
			// behaves like its base.
			if (BaseCommand != null)
			{
				ToolbarCommand baseCmd = BaseCommand as ToolbarCommand;
				if (baseCmd != null)
				{
					CopyProperties(baseCmd);
				}
			}

			// Commands created while the form is in context help mode must show the help cursor
			// too, or they would run their action instead of showing help.
			if (NWForm.InContextHelpMode == true)
			{
				HelpMode = true;
			}
		}

		/// <summary>
		/// Primary constructor which can be used by all NwCommand facades
		/// </summary>
		/// <param name="baseCommand">IUiCommand from which we are deriving</param>
		public ToolbarCommand(ToolbarCommand baseCommand)
			: base(baseCommand)
		{
			Init();
			CopyProperties(baseCommand);
		}

		/// <summary>
		/// Copies values through the property setters, and each setter also writes the same value
		/// back to the base command.
		/// </summary>
		private void CopyProperties(ToolbarCommand baseCommand)
		{
			this.Icon = baseCommand.Icon;
			this.Extended = baseCommand.Extended;
			this.IsDynamic = baseCommand.IsDynamic;
			this.ClickHandler = baseCommand.ClickHandler;
			this.InitHandler = baseCommand.InitHandler;
			this.UpdateHandler = baseCommand.UpdateHandler;
			this.PopupHandler = baseCommand.PopupHandler;
			this.PopupClosedHandler = baseCommand.PopupClosedHandler;
			this.ControlClass = baseCommand.ControlClass;
			this.ControlType = baseCommand.ControlType;
			this.InputControl = baseCommand.InputControl;
			this.HelpFile = baseCommand.HelpFile;
			this.HelpID = baseCommand.HelpID;
		}

		public ToolbarCommand(string text, string uniqueName) : base(uniqueName)
		{
			Init();

			this.Text = text;
		}

		public ToolbarCommand(string text, string image, Shortcut keyCombo, bool toggleItem, string uniqueName) : 
			base(uniqueName)
		{
			Init();

			this.Text = text;
			this.Icon = image;
			this.Shortcut = keyCombo;
			this.Toggle = toggleItem;
		}

		/// <summary>
		/// General purpose constructor for a command renders a menu item or button
		/// </summary>
		public ToolbarCommand(string text, char accel, string image, string description, Shortcut keyCombo, 
			bool toggleItem, string group, NWCommandEventHandler action, string uniqueName)
			: base(uniqueName)
		{
			Init();

			this.Text = text;
			this.Accelerator = accel;
			this.Icon = image;
			this.Shortcut = keyCombo;
			this.StatusBarInfo = description;
			this.Toggle = toggleItem;
			this.Category = group;

			// Throws NullReferenceException when action is null.
			Activated += action.Invoke;
		}

		// Common post construction handling
		private void Init()
		{
			// We don't want separate names from keys in PelvoTor, The key should
			// be suitable for use as a unique name (like an Id)
			this.Name = this.Key;

			// These subscriptions are what turn Janus events into the NW events below; a command
			// built by any constructor relies on Init having run.
			this.Click += OnActivated;
			this.Popup += OnBeforePopup;
			this.CloseUp += OnPopupClosed;
			// Application.Idle is static and holds a reference to this command until Dispose
			// removes the handler, so undisposed commands stay alive and keep raising Update.
			Application.Idle += OnUpdate;
		}

		/// <summary>
		/// Dispose of this instance
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				Application.Idle -= OnUpdate;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Occurs when the command becomes active.
		/// </summary>
		public event NWCommandEventHandler Activated;

		/// <summary>
		/// Occurs when the command needs updating.
		/// </summary>
		public event NWCommandEventHandler Update;

		/// <summary>
		/// Occurs before the command's popup is shown.
		/// </summary>
		public event NWCommandEventHandler BeforePopup;

		/// <summary>
		/// Occurs when the command's popup has closed.
		/// </summary>
		public event NWCommandEventHandler PopupClosed;

		/// <summary>
		/// Occurs when the command becomes active.
		/// </summary>
		public void OnActivated(object sender, System.EventArgs e)
		{
			if (Activated != null)
			{
				// In help mode a click shows help and leaves help mode instead of running the
				// action; when the container is not an NWForm the action is skipped as well.
				if (NWForm.InContextHelpMode == true)
				{
					ShowHelp();
					NWForm form = CommandManager.ContainerControl as NWForm;
					if (form != null)
					{
						form.ActivateContextHelp(false);
						return;
					}
				}
				else
				{
					// Begin and End bracket the handlers; an exception thrown by a handler skips
					// EndCommand.
					PelvoTor.clr.LcUCIP.BeginCommand(Id);
					Activated(this);
					PelvoTor.clr.LcUCIP.EndCommand(Id);
				}
			}
		}

		/// <summary>
		/// Occurs when the command needs updating.
		/// </summary>
		public void OnUpdate(object sender, System.EventArgs e)
		{
			if (Update != null)
			{
                Update(this);
			}
		}

		/// <summary>
		/// Occurs before the command's popup is shown.
		/// </summary>
		public void OnBeforePopup(object sender, System.EventArgs e)
		{
			if (BeforePopup != null)
			{
				BeforePopup(this);
			}
		}

		/// <summary>
		/// Occurs when the command's popup has closed.
		/// </summary>
		public void OnPopupClosed(object sender, System.EventArgs e)
		{
			if (PopupClosed != null)
			{
				PopupClosed(this);
			}
		}

		/// <summary>
		/// Gets or sets whether this command is in context help mode.
		/// </summary>
		public bool HelpMode
		{
			get
			{
				return helpMode;
			}
			set
			{
				helpMode = value;
				Cursor cursor = Cursors.Default;
				if (value == true)
				{
					cursor = Cursors.Help;
				}
				Cursor = cursor;
				// A root command pushes the mode down to its children, while a derived command
				// pushes it up to its base, which then reaches its siblings.
				if (this.BaseCommand == null)
				{
					foreach (UICommand cmd in this.Commands)
					{
						ToolbarCommand nwCmd = cmd as ToolbarCommand;
						if (nwCmd != null)
						{
							nwCmd.HelpMode = value;
						}
						else
						{
							cmd.Cursor = cursor;
						}
					}
				}
				else
				{
					ToolbarCommand baseCommand = this.BaseCommand as ToolbarCommand;
					if (baseCommand != null)
					{
						baseCommand.HelpMode = value;
					}
					else
					{
						this.BaseCommand.Cursor = cursor;
					}
				}
			}
		}
		

		/// <summary>
		/// Gets the key to identify the command when scripting 
		/// (not to be confused with Id!).
		/// </summary>
		public string Id
		{
			get
			{
				return base.Key;
			}
		}

		/// <summary>
		/// Gets or sets the text of the command. If the text contains an ampersand (&amp;),
		/// then the character after the ampersand is used as the accelerator key.
		/// </summary>
		public string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// An ampersand that is not the last character already marks the accelerator, so
				// the text is kept as given.
				int location = value.IndexOf('&');
				if (location >= 0 && location < value.Length - 1)
				{
					base.Text = value;
				}
				else
				{
					// With no ampersand in the new text the current accelerator is read first and
					// then reinserted, so setting Text keeps an existing accelerator.
					if (Accelerator.Equals('\0') == false)
					{
						char acc = Accelerator;
						base.Text = value;
						UpdateAccelerator(acc);
					}
					else
					{
						base.Text = value;
					}
				}

				// The tooltip is the text without its first ampersand and without trailing dots,
				// e.g. "&Open..." becomes the tooltip "Open".
				if (string.IsNullOrEmpty(base.Text) == false)
				{
					if (value.Contains("&") == true)
					{
						value = value.Remove(value.IndexOf('&'), 1);
					}
					while (value.EndsWith(".", StringComparison.OrdinalIgnoreCase))
					{
						value = value.TrimEnd('.');
					}
				}

				base.ToolTipText = value;
			}
		}

		/// <summary>
		/// Gets or sets the accelerator of the command. If the 
		/// text contains an ampersand (&amp;), then the character after the ampersand is used 
		/// as the accelerator key.
		/// </summary>
		public char Accelerator
		{
			get
			{
				int location = base.Text.IndexOf('&');
				if (location >= 0 && location < (base.Text.Length - 1))
				{
					return base.Text.ToCharArray()[location + 1];
				}
				return '\0';
			}
			set
			{
				// Setting the accelerator already shown is a no-op, so the text is not rebuilt.
				if (base.Text.Contains("&") && 
					value == base.Text.ToCharArray()[base.Text.IndexOf('&') + 1] )
				{
					// do nothing
					return;
				}

				UpdateAccelerator(value);
			}
		}

		/// <summary>
		/// Gets or sets the icon of the command.  If the icon is an icon file (.ICO) 
		/// it will be used as an icon. For all the other file types, the file will be used
		/// as an image.
		/// </summary>
		public string Icon
		{
			get
			{
				return iconfile;
			}
			set
			{
				iconfile = value;
				if (string.IsNullOrEmpty(iconfile) == false)
				{
					Icon icon = null;
					Image image = null;
					FileInfo f = new FileInfo(iconfile);
					// Only the .ico extension, in any case, is loaded as an icon; every other file
					// is loaded as an image. A missing or unreadable file throws from the
					// constructor or from Image.FromFile.
					if (f.Extension.Equals(".ico", StringComparison.OrdinalIgnoreCase))
					{
						icon = new Icon(f.FullName);
						if (icon != null)
						{
							base.Icon = icon;
							return;
						}
					}
					else
					{
						image = Image.FromFile(f.FullName);
						if (image != null)
						{
							base.Image = image;
						}
					}
				}
			}
		}


		/// <summary>
		/// Gets or sets the command shortcut value.
		/// </summary>
		public Shortcut Shortcut
		{
			get
			{
				return base.Shortcut;
			}
			set
			{
				base.Shortcut = value;
			}
		}

		/// <summary>
		/// Gets or sets if the command is a toggle-able command (button or checkbox)
		/// </summary>
		public bool Toggle
		{
			get { return base.CommandType == CommandType.ToggleButton; }
			set
			{
				if (value == true)
				{
					base.CommandType = CommandType.ToggleButton;
				}
				else
				{
					base.CommandType = CommandType.Command;
				}
			}
		}

		/// <summary>
		/// Gets or sets if the command uses an extended family
		/// </summary>
		public bool Extended
		{
			get
			{
				return extended;
			}
			set
			{
				extended = value;
				// Derived commands keep their base in step; this and the matching setters below
				// assume the base is an ToolbarCommand and throw NullReferenceException otherwise.
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.Extended = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the control class for the command
		/// </summary>
		public string ControlClass
		{
			get
			{
				return controlClass;
			}
			set
			{
				controlClass = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.ControlClass = value;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the control type for the command
		/// </summary>
		public ControlCommandType ControlType
		{
			get
			{
				return controlType;
			}
			set
			{
				controlType = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.ControlType = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the input control for the command
		/// </summary>
		public object InputControl
		{
			get
			{
				return inputControl;
			}
			set
			{
				inputControl = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.InputControl = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the status bar text of the command.
		/// </summary>
		public string StatusBarInfo
		{
			get
			{
				return base.Description;
			}
			set
			{
				base.Description = value;
			}
		}

		/// <summary>
		/// Gets or sets the category (grouping) of the command
		/// </summary>
		public string Category
		{
			get
			{
				return base.CategoryName;
			}
			set
			{
				base.CategoryName = value;
			}
		}

		/// <summary>
		/// Gets or sets whether this command (possibly a toggle) is on or off.
		/// </summary>
		public bool On
		{
			get
			{
				return base.IsChecked;
			}
			set
			{
				if (base.CommandType == CommandType.ToggleButton)
				{
					base.IsChecked = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets Boolean that indicates if this command is enabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return base.Enabled != Janus.Windows.UI.InheritableBoolean.False;
			}
			set
			{
				if (value == true)
				{
					base.Enabled = Janus.Windows.UI.InheritableBoolean.True;
				}
				else
				{
					base.Enabled = Janus.Windows.UI.InheritableBoolean.False;
				}
			}
		}

		/// <summary>
		/// Gets or sets Boolean that indicates if this command is visible
		/// </summary>
		public bool Visible
		{
			get
			{
				return base.Visible != Janus.Windows.UI.InheritableBoolean.False;
			}
			set
			{
				if (value == true)
				{
					base.Visible = Janus.Windows.UI.InheritableBoolean.True;
				}
				else
				{
					base.Visible = Janus.Windows.UI.InheritableBoolean.False;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether a command is dynamic.
		/// </summary>
		public bool IsDynamic
		{
			get
			{
				return dynamic;
			}
			set
			{
				dynamic = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.IsDynamic = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the delegate assigned to be called when this command is clicked
		/// </summary>
		public NWCommandEventHandler ClickHandler
		{
			get
			{
				return clickhandler;
			}
			set
			{
				clickhandler = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.ClickHandler = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the delegate assigned to be called when this command is updated
		/// </summary>
		public NWCommandEventHandler UpdateHandler
		{
			get
			{
				return updatehandler;
			}
			set
			{
				updatehandler = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.UpdateHandler = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the delegate assigned to be called before this command's popup is shown
		/// <seealso cref="PopupClosedHandler"/>
		/// </summary>
		public NWCommandEventHandler PopupHandler
		{
			get
			{
				return popuphandler;
			}
			set
			{
				popuphandler = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.PopupHandler = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the delegate assigned to be called when this command's popup closes
		/// <seealso cref="PopupHandler"/>
		/// </summary>
		public NWCommandEventHandler PopupClosedHandler
		{
			get
			{
				return popupclosedhandler;
			}
			set
			{
				popupclosedhandler = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.PopupClosedHandler = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the delegate assigned to be called when this command is 
		/// requested to initialize itself 
		/// </summary>
		public NWCommandEventHandler InitHandler
		{
			get
			{
				return inithandler;
			}
			set
			{
				inithandler = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.InitHandler = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the user data object that can be set/read anywhere one has a command reference
		/// </summary>
		public object Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.Data = value;
				}
			}
		}


		/// <summary>
		/// Gets or sets whether child items of this command may float
		/// </summary>
		public bool CustomizeContent
		{
			get
			{
				return base.AllowFloatingChildren == Janus.Windows.UI.InheritableBoolean.True;
			}
			set
			{
				// Only false is applied; setting true leaves AllowFloatingChildren unchanged.
				if (value == false)
				{
					base.AllowFloatingChildren = Janus.Windows.UI.InheritableBoolean.False;
				}
			}
		}

		/// <summary>
		/// Places the accelerator designation into the command text
		/// </summary>
		private void UpdateAccelerator(char accelerator)
		{
			// A trailing "(&X)" suffix added by an earlier call is removed first, so accelerators
			// do not pile up.
			int location = base.Text.LastIndexOf('(');
			if (location >= 0 && (base.Text.Length > (location + 1)))
			{
				char acc = base.Text.ToCharArray()[location + 1];
				if (acc.Equals('&'))
				{
					// strip off the existing acclerator designation
					base.Text = base.Text.Remove(location);
					base.Text = base.Text.Trim();
				}
			}
			location = base.Text.IndexOf('&');
			if (location >= 0)
			{
				base.Text = base.Text.Remove(location, 1);
			}

			if (base.Text != null &&
				accelerator.Equals('\0') == false)
			{
				// The case of the character is tried as given, then in the other case; with text
				// "Save" and accelerator 's' the result is "&Save".
				location = base.Text.IndexOf(accelerator);
				if (location < 0)
				{
					if (accelerator.ToString() == accelerator.ToString().ToUpper())
					{
						location = base.Text.IndexOf(accelerator.ToString().ToLower());
					}
					else
					{
						location = base.Text.IndexOf(accelerator.ToString().ToUpper());
					}
				}

				if (location >= 0)
				{
					// add the accelerator designation inline
					base.Text = base.Text.Insert(location, "&");
				}
				if (base.Text.Contains("&") == true)
				{
					return;
				}
				// When the character is not in the text, it is appended, e.g. "Save" with 'q'
				// becomes "Save (&q)".
				base.Text = base.Text + " (&" + accelerator + ")";
			}
		}

		/// <summary>
		/// Gets or sets help file for this object, walks up the tree to find containers' helpfiles if necessary.
		/// </summary>
		public string HelpFile
		{
			get
			{
				string retHelpFile = helpFile;
				ToolbarCommand baseCommand = this.BaseCommand as ToolbarCommand;

				if (string.IsNullOrEmpty(retHelpFile) && baseCommand != null)
				{
					retHelpFile = baseCommand.HelpFile;
				}

				// The container walk also runs when there is no ToolbarCommand base, so a root command
				// falls back to the help file of the nearest IHelp control.
				if (string.IsNullOrEmpty(retHelpFile) || baseCommand == null)
				{
					for (Control parent = CommandManager.ContainerControl; parent != null && string.IsNullOrEmpty(retHelpFile); parent = parent.Parent)
					{
						IHelp helpParent = parent as IHelp;
						if (helpParent != null)
						{
							retHelpFile = helpParent.HelpFile;
						}
					}
				}

				return retHelpFile;
			}
			set
			{
				helpFile = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.HelpFile = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets help context ID
		/// </summary>
		public string HelpID
		{
			get
			{
				string retHelpId = helpID;
				ToolbarCommand baseCommand = this.BaseCommand as ToolbarCommand;

				// Empty means no help ID, and only then is the base command's ID used; the
				// container is not searched.
				if (string.IsNullOrEmpty(retHelpId) && baseCommand != null)
				{
					retHelpId = baseCommand.HelpID;
				}

				return retHelpId;
			}
			set
			{
				helpID = value;
				if (base.BaseCommand != null)
				{
					ToolbarCommand nwCmd = base.BaseCommand as ToolbarCommand;
					nwCmd.HelpID = value;
				}
			}
		}

		/// <summary>
		/// Shows help generically
		/// </summary>
		public virtual void ShowHelp()
		{
			ToolbarCommand baseCommand = null;
			ToolbarCommand currentCommand = this.BaseCommand as ToolbarCommand;
			// Help is always shown by the root of the base chain, so overrides registered on
			// derived instances are not raised.
			while (currentCommand != null)
			{
				baseCommand = currentCommand;
				currentCommand = currentCommand.BaseCommand as ToolbarCommand;
			}

			if (baseCommand != null)
			{
				baseCommand.ShowHelp();
				return;
			}

			OverrideHelpArgs e = new OverrideHelpArgs();
			if (OverrideHelpEvent != null)
			{
				OverrideHelpEvent(this, e);
			}
			if (e.Handled == false)
			{
				NWHelp.ShowHelp(this);
			}
		}

		/// <summary>
		/// Event notifed when we're going to show help. This allows the application to override
		/// the default help handling and instead notify the user in some application specific way.
		/// </summary>
		public event OverrideHelpHandler OverrideHelpEvent;

		public bool TryShowHelpForHighlight()
		{
			return false;
		}

		public bool TryShowHelpAtScreenPoint(Point screenPos)
		{
			return false;
		}

		/// <summary>
		/// The text shown as the command's tooltip.
		/// </summary>
		public string ToolTip
		{
			get { return base.ToolTipText; }
		}

		/// <summary>
		/// Drives the command's input control from its logical command.
		/// </summary>
		public IToolbarControlAdapter ControlAdapter { get; set; }

		public bool AllowCustomize
		{
			get { return base.ShowInCustomizeDialog; }
			set { base.ShowInCustomizeDialog = value; }
		}

		public NWCommandEventHandler ButtonMenuUpdateHandler { get; set; }

		/// <summary>
		/// The manager that made this command, through which dynamic items are set up.
		/// </summary>
		internal ToolbarManager ToolbarManager { get; set; }

		/// <summary>
		/// A command shown with an input control has the key id + AppendedControl + control class.
		/// </summary>
		public static readonly string AppendedControl = "_Control_";

		/// <summary>
		/// The command id of a key, without any control suffix.
		/// </summary>
		public static string StripControlId(string key)
		{
			if (string.IsNullOrEmpty(key))
			{
				return key;
			}
			int location = key.IndexOf(AppendedControl, StringComparison.Ordinal);
			return location < 0 ? key : key.Substring(0, location);
		}

		private string iconfile;
		private NWCommandEventHandler popupclosedhandler;
		private bool helpMode;
		private bool extended;
		private string controlClass;
		private ControlCommandType controlType = ControlCommandType.Undefined;
		private object inputControl;
		private bool dynamic;
		private NWCommandEventHandler clickhandler;
		private NWCommandEventHandler updatehandler;
		private NWCommandEventHandler popuphandler;
		private NWCommandEventHandler inithandler;
		private object data;
		private string helpFile;
		private string helpID;

		void IToolbarCommand.Expand()
		{
			base.Expand();
		}

		void IToolbarCommand.Collapse()
		{
			base.Collapse();
		}
	}
}
