/*
 * Shows an image in a PictureBox that starts at zero size with a transparent background. Init sets
 * the image only when the logic has one. ImageControlArgs always replace the image, so a null
 * image clears it.
 */
namespace Autodesk.Pelvotor.Gui.Physical
{
   public class PhysImageControl : PhysControl
   {
      protected override void SetBaseControl()
      {
         baseControl = new System.Windows.Forms.PictureBox();
         baseControl.Size = new System.Drawing.Size(0, 0);
         baseControl.BackColor = System.Drawing.Color.Transparent;
      }

      protected override void SetControlStyle()
      {
      }

      protected override void ConnectBaseControl()
      {
         base.ConnectBaseControl();
      }

      /// <summary>
      /// With no logical image, the picture box is left empty.
      /// </summary>
      public override void Init(Interface.ILogicalControl logic)
      {
         base.Init(logic);

         Logic.LogImageControl control = (logic as Logic.LogImageControl);
         if(control != null && control.Image != null)
         {
            (baseControl as System.Windows.Forms.PictureBox).Image = control.Image;
         }
      }

      public override void EventReceiver(object sender, System.EventArgs e)
      {
         if(e == null)
         {
            throw new System.ArgumentNullException("e");
         }

         Events.ImageControlArgs de =
            (e as Events.ImageControlArgs);

         if(de != null)
         {
            (baseControl as System.Windows.Forms.PictureBox).Image = de.Image;
         }
         else
         {
            base.EventReceiver(sender, e);
         }
      }
   }
}
