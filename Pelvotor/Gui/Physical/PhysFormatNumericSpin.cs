/*
 * A numeric spin built on NWFormatNumericSpin. Its Mode comes from LogFormatNumericSpin in Init
 * and from NumericFormatArgs afterwards. Every other event goes to PhysNumericSpin.
 */
namespace Autodesk.Pelvotor.Gui.Physical
{   
   public class PhysFormatNumericSpin : PhysNumericSpin
   {
      protected override void SetBaseControl()
      {
         baseControl = new WinformsWrappers.NWFormatNumericSpin();
      }

      /// <summary>
      /// This replaces the inherited styling. AutoSize is turned off and the width is halved by
      /// integer division, for example 121 to 60. That size then becomes the minimum, so the
      /// control cannot shrink below it.
      /// </summary>
      protected override void SetControlStyle()
      {
         // Reset what the base set here
         this.BaseCtrl.AutoSize = false;
         this.BaseCtrl.Size = new System.Drawing.Size(this.BaseCtrl.Width / 2,
            this.BaseCtrl.Height);
         this.BaseCtrl.MinimumSize = this.BaseCtrl.Size;
      }

      public override void Init(Interface.ILogicalControl logic)
      {
         base.Init(logic);

         Autodesk.Pelvotor.Gui.Logic.LogFormatNumericSpin control =
            (logic as Logic.LogFormatNumericSpin);
         if(control != null)
         {
            Autodesk.Pelvotor.Gui.WinformsWrappers.NWFormatNumericSpin nwfns =
               (baseControl as WinformsWrappers.NWFormatNumericSpin);
            nwfns.Mode = control.Mode;
         }
      }

      public override void EventReceiver(object sender, System.EventArgs e)
      {
         if(e == null)
         {
            throw new System.ArgumentNullException("e");
         }

         Logic.NumericFormatArgs fmtArgs =
            (e as Logic.NumericFormatArgs);

         // Only Mode is applied here; a format change is not passed on to the base class.
         if(fmtArgs != null)
         {
            Autodesk.Pelvotor.Gui.WinformsWrappers.NWFormatNumericSpin nwfns =
               (baseControl as WinformsWrappers.NWFormatNumericSpin);
            nwfns.Mode = fmtArgs.Mode;
         }
         else
         {
            base.EventReceiver(sender, e);
         }
      }
   }
}
