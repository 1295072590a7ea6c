/*
 * Wraps a status bar image control that swaps between a normal and a disabled image as it is
 * enabled or disabled. It also shows a balloon notification built from its Balloon properties and
 * attaches a context menu looked up by name. The image on screen is set through the base Image
 * property, while m_image and m_disabled_image hold the two candidates.
 */
using System;
using System.Drawing;
using Janus.Windows.UI.StatusBar;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
	public class LogStatusBarNotification : LogImageControl
	{
		public LogStatusBarNotification(UIStatusBar statusBar)
		{
			m_status_bar = statusBar;
		}

		#region Public Properties

		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				if (base.Enabled != value)
				{
					base.Enabled = value;

					// With no disabled image set, the normal image stays visible while the control
					// is disabled.
					if (value || m_disabled_image == null)
					{
						Image = m_image;
					}
					else
					{
						Image = m_disabled_image;
					}
				}
			}
		}

		public Image BalloonIcon
		{
			get
			{
				return m_balloon_icon;
			}
			set
			{
				m_balloon_icon = value;
			}
		}

		public string BalloonCaption
		{
			get
			{
				return m_balloon_caption;
			}
			set
			{
				m_balloon_caption = value;
			}
		}

		public string BalloonMessage
		{
			get
			{
				return m_balloon_msg;
			}
			set
			{
				m_balloon_msg = value;
			}
		}

		public string BalloonLinkText
		{
			get
			{
				return m_balloon_link_text;
			}
			set
			{
				m_balloon_link_text = value;
			}
		}

		public int BalloonDuration
		{
			get
			{
				return m_balloon_duration;
			}
			set
			{
				m_balloon_duration = value;
			}
		}

		public Image StatusBarImage
		{
			get
			{
				return m_image;
			}
			set
			{
				// The new image is shown at once only while enabled; otherwise it is stored and
				// appears on the next enable.
				if (m_image != value)
				{
					m_image = value;
					if (Enabled)
					{
						Image = value;
					}
				}
			}
		}

		public Image StatusBarDisabledImage
		{
			get
			{
				return m_disabled_image;
			}
			set
			{
				if (m_disabled_image != value)
				{
					m_disabled_image = value;
					if (!Enabled)
					{
						// Likewise, a new disabled image is shown at once only while the control
						// is disabled.
						Image = value;
					}
				}
			}
		}

		public string ToolTip
		{
			get
			{
				return base.ToolTip;
			}
			set
			{
				base.ToolTip = value;
			}
		}

		protected IPopupMenu ContextMenu
		{
			get
			{
				return base.ContextMenu;
			}
			set
			{
				base.ContextMenu = value;
			}
		}

		#endregion
		
		#region Public Methods

		public void ShowNotification()
		{
			// Forwards the stored balloon settings. Unset strings go through as empty, and the
			// duration as 10000 unless it has been changed.
			ShowBalloon(BalloonMessage, BalloonLinkText, BalloonCaption, BalloonIcon, BalloonDuration);
		}

		/// <summary>
		/// Hooks up a context menu to the logger, using the name of the context 
		/// menu to get the actual Popup Menu object. If that object is not 
		/// available at the time, the logger hooks an event so it will get it 
		/// later.
		/// </summary>
		/// <param name="menuId">Gui System specified name of the context 
		/// menu</param>
		public void SetContextMenu(string menuId)
		{
			m_menu_id = menuId;
			ContextMenu = CommandManager.FindMenu(m_menu_id);
			// The menu may not be registered yet, so the lookup is retried each time commands are
			// loaded.
			if (ContextMenu == null)
			{
				CommandManager.CommandsLoaded += new EventHandler(OnCommandsLoaded);
			}
		}	
	
		protected void OnCommandsLoaded(object sender, EventArgs e)
		{
			ContextMenu = CommandManager.FindMenu(m_menu_id);

			if (ContextMenu != null)
			{
				// Removing a new delegate instance works because delegates compare equal by target
				// and method. Until a lookup succeeds, the handler stays subscribed and retries on
				// every load.
				CommandManager.CommandsLoaded -= new EventHandler(OnCommandsLoaded);
			}
		}
	
		#endregion
		
		#region Protected Members
		private Image	m_balloon_icon = null;
		private string	m_balloon_caption = string.Empty;
		private string	m_balloon_msg = string.Empty;
		private string	m_balloon_link_text = string.Empty;
		/// <summary>
		/// Default value handed to ShowBalloon as the duration when BalloonDuration is not set.
		/// </summary>
		private int		m_balloon_duration = 10000;
		private string	m_menu_id = string.Empty;
		private UIStatusBar m_status_bar = null;
		private Image	m_image = null;
		private	Image	m_disabled_image = null;
		#endregion
	}
}
