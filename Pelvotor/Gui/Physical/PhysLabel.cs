/*
 * A text label whose horizontal alignment is mapped between AlignH and the middle row of
 * ContentAlignment. Alignment arrives through Init and TextAlignArgs; text changes are handled by
 * PhysLabeledControl.
 */
namespace Autodesk.Pelvotor.Gui.Physical
{   
   public class PhysLabel : PhysLabeledControl
   {
      protected override void SetBaseControl()
      {
         baseControl = new System.Windows.Forms.Label();
         // This minimum is the empty label's preferred size. The Text setter recalculates it
         // whenever text is set.
         baseControl.MinimumSize = baseControl.PreferredSize;
      }

      public override void Init(Interface.ILogicalControl logic)
      {
         base.Init(logic);
         
         if(logic != null)
         {
            Logic.LogLabel control = (logic as Logic.LogLabel);
            if(control != null)
            {
               this.TextAlign = control.AlignText;
            }
         }
      }

      public override void EventReceiver(object sender, System.EventArgs e)
      {
         if(e == null)
         {
            throw new System.ArgumentNullException("e");
         }

         Events.TextAlignArgs de = (e as Events.TextAlignArgs);
         if(de != null)
         {
            this.TextAlign = de.TextAlignment;
         }
         else
         {
            base.EventReceiver(sender, e);
         }
      }

      /// <summary>
      /// Only the middle row is used. The getter reports Left for any other alignment, such as
      /// TopRight. The setter leaves the label unchanged for AlignH values it does not list.
      /// </summary>
      public Autodesk.Pelvotor.Gui.Interface.AlignH TextAlign
      {
         get
         {
            System.Windows.Forms.Label label =
               (baseControl as System.Windows.Forms.Label);

            Autodesk.Pelvotor.Gui.Interface.AlignH align = Interface.AlignH.Left;
            switch(label.TextAlign)
            {
               case System.Drawing.ContentAlignment.MiddleLeft :
                  align = Interface.AlignH.Left;
                  break;
               case System.Drawing.ContentAlignment.MiddleCenter :
                  align = Interface.AlignH.Center;
                  break;
               case System.Drawing.ContentAlignment.MiddleRight :
                  align = Interface.AlignH.Right;
                  break;
            }
            return align;
         }
         set
         {
            System.Windows.Forms.Label label =
               (baseControl as System.Windows.Forms.Label);

            switch(value)
            {
               case Interface.AlignH.Left :
                  label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                  break;
               case Interface.AlignH.Center :
                  label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                  break;
               case Interface.AlignH.Right :
                  label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                  break;
            }
         }
      }
   }  
}
