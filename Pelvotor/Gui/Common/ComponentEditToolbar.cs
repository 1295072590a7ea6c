/*
 * Builds a left-to-right row of image command buttons for move, rotate, scale, color,
 * transparency, an optional keyframe button and snap. The images are loaded once into a static
 * array that every later toolbar reuses. A button's eButtons value is its index into both
 * s_imagefiles and m_buttons, so the enum order must match the file list. When the keyframe button
 * is not created, Button returns null for its slot.
 */
using System.Drawing;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.Common
{
   /// <summary>
   /// The toolbar usually shows above the viewport when the animator is active
   /// and the user has selected an item that is animatable.
   /// </summary>
   public class ComponentEditToolbar : LogComposite
   {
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
      }

      private static Image[] s_images;
      private IControlLayout m_bar_layout;

      LogCommandButton[] m_buttons = new LogCommandButton[(int)eButtons.NUM_BUTTONS];
      public ComponentEditToolbar() : this(false)
      {
      }
      public ComponentEditToolbar(bool keyframeButton) 
      {
         InternalSpacing = false;

         IControlLayout barLayout = this.Layout.AddFlowPanel(LayoutDirection.LeftToRight, true);
         m_bar_layout = barLayout;

         // The first toolbar built loads the images and turns their white pixels transparent;
         // later toolbars skip this step.
         if(s_images == null)
         {
            s_images = ImageUtils.LoadImages(s_imagefiles);
            ImageUtils.MakeTransparent(ref s_images, System.Drawing.Color.White);
         }
        
         // Translation
         for (int i = 0; i != 3; ++i)
         {
            CreateButton(i, barLayout);
         }
         // Spacers split the row into the transform group, the color group, and the keyframe and
         // snap buttons.
         barLayout.AddSpacer();
         // Color & Transparency
         CreateButton(3, barLayout);
         CreateButton(4, barLayout);
         barLayout.AddSpacer();
         // Keyframe
         if(keyframeButton)
            CreateButton(5, barLayout);
         // Snap
         CreateButton(6, barLayout);
      }

      public LogCommandButton Button(eButtons index)
      {
         return m_buttons[(int) index];
      }

      protected IControlLayout BarLayout
      {
         get
         {
            return m_bar_layout;
         }
      }

      private void CreateButton(int pos, IControlLayout buttonLayout)
      {
         LogCommandButton btn = new LogCommandButton();
         btn.Name = s_imagefiles[pos]; // to support snap codepath, we don't localize this string
         AddControl(btn);
         btn.Style = ButtonStyle.Button;
         IControlLayoutItem itm = buttonLayout.AddControl(btn);
         itm.LayoutProperties.VerticalAlignment = AlignV.Center;

         // pos selects the image and the button slot alike; for example, pos 6 gets
         // AnimatorMagnet.png and is stored where Button(BUTTON_SNAP) reads it.
         btn.Image = s_images[pos];
         m_buttons[pos] = btn;
      }

      static string[] s_imagefiles = new string[] {
         "AnimatorMove.png",
         "AnimatorRotate.png",
         "AnimatorScale.png",
         "AnimatorColor.png",
         "AnimatorTransparency.png",
         "AnimatorCamera.png",
         "AnimatorMagnet.png" };
   }
}
