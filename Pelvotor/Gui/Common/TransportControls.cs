/*
 * Builds a left-to-right row of eight transport command buttons, one for each eButton value before
 * the count marker. Each button shows an image loaded once into a static array shared by every
 * instance. Callers reach a button through the indexer by eButton, and its image through the
 * static accessors.
 */
using System.Drawing;

using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;

using AppRes = Autodesk.Pelvotor.Api.Application.Resources;

namespace Autodesk.Pelvotor.Gui.Common
{
	public class TransportControls : LogComposite
	{
        public enum eButton
		{
			eTO_START,
            eBACK,
            ePLAY_BACKWARDS,
            ePAUSE,
            eSTOP,
            ePLAY,
            eFORWARD,
			eTO_END,
			/// <summary>
			/// Count marker, not a button.
			/// </summary>
			eNUM_BUTTONS
		};

		public TransportControls ()
		{
			// Sized by the count marker, so the array holds eight buttons.
			m_buttons = new LogCommandButton[(int)eButton.eNUM_BUTTONS];
            InternalSpacing = false;
			IControlLayout layout = Layout.AddFlowPanel (LayoutDirection.LeftToRight, false);
			// Images load on the first construction only, with blue made transparent; the static
			// image accessors read this array, so an instance must have been built before they are
			// used.
			if (s_images == null)
			{
			    s_images = Utilities.ImageUtils.LoadImages (s_imagefiles);
				Utilities.ImageUtils.MakeTransparent (ref s_images, System.Drawing.Color.Blue);
			}

		    for (int selector = 0; selector != (int)eButton.eNUM_BUTTONS; ++selector)
			{
				LogCommandButton button = new LogCommandButton ();
				AddControl (button);
			    layout.AddControl (button);
				// The same index picks the image, so eButton order must match s_imagefiles; ePLAY
				// at 5, for example, shows TransportPlay.png.
				button.Image = s_images[selector];
				m_buttons[selector] = button;
			}
		}

		private Autodesk.Pelvotor.Gui.Logic.LogCommandButton[] m_buttons;

		public LogCommandButton this [eButton button]
		{
			get
			{
				return m_buttons[(int)button];
			}
		}

		public static Image Images (eButton button)
		{
			return s_images[(int)button];
		}

		public static Image PlayingImage
		{
			get
			{
				// The image of the play button.
				return s_images[ (int) eButton.ePLAY ];
			}
		}

	    private static Image[] s_images = null;
		private static string[] s_imagefiles = new string[] {
				                                                "TransportToStart.png",
				                                                "TransportBack.PNG",
				                                                "TransportPlayBack.png",
				                                                "TransportPause.PNG",
				                                                "TransportStop.PNG",
				                                                "TransportPlay.png",
				                                                "TransportForwards.PNG",
				                                                "TransportToEnd.png",
			                                                };
	}
}
