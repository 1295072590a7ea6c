/*
 * Abstract base for controls whose visible text comes from a LogLabeledControl. Init and
 * TextChangeArgs both go through the Text setter, which lays the control out again and resets its
 * minimum size to its preferred size. Subclasses create the WinForms control in SetBaseControl.
 */
namespace Autodesk.Pelvotor.Gui.Physical
{   
   public abstract class PhysLabeledControl : PhysControl
   {
      protected override abstract void SetBaseControl();

      protected override void ConnectBaseControl()
      {
         base.ConnectBaseControl();
      }

      public override void Init(Interface.ILogicalControl logic)
      {
         base.Init(logic);

         Logic.LogLabeledControl control = (logic as Logic.LogLabeledControl);
         if(control != null)
         {
            // AutoSizeMode is looked up by reflection, so it is set to GrowAndShrink only on
            // control types that have that property.
            System.Reflection.PropertyInfo pi = baseControl.GetType().GetProperty("AutoSizeMode");
            if(pi != null)
            {
               pi.SetValue(baseControl, System.Windows.Forms.AutoSizeMode.GrowAndShrink, null);
            }
            this.SetText(control.Text);
         }
      }

      public override void EventReceiver(object sender, System.EventArgs e)
      {
         if(e == null)
         {
            throw new System.ArgumentNullException("e");
         }

         Events.TextChangeArgs de = (e as Events.TextChangeArgs);
         if(de != null)
         {
            this.SetText(de.Text);
         }
         else
         {
            base.EventReceiver(sender, e);
         }
      }

      /// <summary>
      /// After each assignment the minimum size follows the preferred size, so longer text raises
      /// the minimum and shorter text lowers it again.
      /// </summary>
      public string Text
      {
         get
         {
            return baseControl.Text;
         }
         set
         {
            baseControl.Text = value;
            baseControl.PerformLayout();
            baseControl.MinimumSize = baseControl.PreferredSize;
         }
      }

      /// <summary>
      /// Init and EventReceiver both set text through this method.
      /// </summary>
      public void SetText(string newText)
      {
         this.Text = newText;
      }
   }  
}
