using PelvoTor.Gui;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Utilities;
using System.Drawing;

namespace PelvoTor.CommonGUI
{
	// a set of buttons used by components to manage their properties
	public class ComponentEditToolbar : LogComposite
	{
		/// <summary>
		/// The values are indices into m_buttons and s_imagefiles, so the order must match the
		/// image file list.
		/// </summary>
		public enum eButtons
		{
			BUTTON_TRANSLATE = 0,
			BUTTON_ROTATE,
			BUTTON_SCALE,
			BUTTON_COLOR,
			BUTTON_TRANSPARENCY,
			BUTTON_KEYFRAME,
			BUTTON_SNAP,
			NUM_BUTTONS
		};

		// public constructor
		public ComponentEditToolbar()
			: this( false ) { }
		public ComponentEditToolbar( bool keyframeButton )
		{
			// no internal spacing
			InternalSpacing = false;

			// create the layout for the toolbar
			IControlLayout barLayout = Layout.AddFlowPanel( LayoutDirection.LEFT_TO_RIGHT, false );
			m_bar_layout = barLayout;

			// load images
			if ( s_images == null )
			{
				s_images = ImageUtils.LoadImages( s_imagefiles );
				ImageUtils.MakeTransparent( ref s_images, Color.White );
			}

			// translate, rotate and scale buttons
			for ( int button = 0; button != 3; button++ )
			{
				CreateButton( button, barLayout );
			}

			// add a space
			barLayout.AddSpacer();

			// the remainning action buttons
			CreateButton( ( int )eButtons.BUTTON_COLOR, barLayout );
			CreateButton( ( int )eButtons.BUTTON_TRANSPARENCY, barLayout );

			// add a space
			barLayout.AddSpacer();

			// add keyframe button
			if ( keyframeButton )
			{
				CreateButton( ( int )eButtons.BUTTON_KEYFRAME, barLayout );
			}

			// the magnet button
			CreateButton( ( int )eButtons.BUTTON_SNAP, barLayout );
		}

		// access a button
		public LogCheckBox Button( eButtons index )
		{
			// Returns null for a button that was not created, which happens for the keyframe
			// button when it was not requested.
			return m_buttons[ ( int )index ];
		}

		// control layout
		protected IControlLayout BarLayout
		{
			get
			{
				return m_bar_layout;
			}
		}

		// ---------------------------------- implementation

		// create a new button at the given layout
		private void CreateButton( int pos, IControlLayout buttonLayout )
		{
			// create the check button
			LogCheckBox	button = new LogCheckBox();
			AddControl( button );
			button.Style = ButtonStyle.COMMAND;

			// set the icon
			IControlLayoutItem item = buttonLayout.AddControl( button );
			item.LayoutProperties.VerticalAlignment = AlignV.CENTRE;
			button.Image = s_images[ pos ];

			m_buttons[ pos ] = button;		// store in the array
		}

		// controls array
		private LogCheckBox[]					m_buttons = new LogCheckBox[ ( int )eButtons.NUM_BUTTONS ];
		private IControlLayout					m_bar_layout;

		// static images
		static private string[]					s_imagefiles = new string[]
													{
														"AnimatorMove.png",
														"AnimatorRotate.png",
														"AnimatorScale.png",
														"AnimatorColor.png",
														"AnimatorTransparency.png",
														"AnimatorCamera.png",
														"AnimatorMagnet.png",
													};
		/// <summary>
		/// Shared by all toolbars and loaded once, with white made transparent.
		/// </summary>
		static private System.Drawing.Image[]	s_images;
	}
}
