/*
 * A GroupBox that hosts the physical container of the LogGroupBox's Contents composite, docked to
 * fill the box. The caption text comes from PhysLabeledControl.
 */
namespace Autodesk.Pelvotor.Gui.Physical
{   
   public class PhysGroupBox : PhysLabeledControl
   {
      public override void Init(Autodesk.Pelvotor.Gui.Interface.ILogicalControl logic)
      {
         base.Init(logic);

         Autodesk.Pelvotor.Gui.Logic.LogGroupBox control =
            (logic as Autodesk.Pelvotor.Gui.Logic.LogGroupBox);
         if(control != null)
         {
            Interface.ILogicalComposite content =
               control.Contents;
            // The content is added only if InitializeComposite succeeds; otherwise the group box
            // stays empty.
            if(content.InitializeComposite())
            {
               Interface.IPhysicalContainer physicalParent =
                  content.PhysicalControl as Interface.IPhysicalContainer;
               System.Windows.Forms.Control c =
                  (physicalParent.BaseControlObject as System.Windows.Forms.Control);
               baseControl.Controls.Add(c);
               c.Dock = System.Windows.Forms.DockStyle.Fill;
            }
         }
      }

      /// <summary>
      /// The minimum size starts at the empty box's preferred size. The Text setter in
      /// PhysLabeledControl replaces it once a caption is set.
      /// </summary>
      protected override void SetBaseControl()
      {
         baseControl = new System.Windows.Forms.GroupBox();

         // Compensate for a pathological Label there - with no text. It makes
         // the group box leave room for a label which is never drawn.
         baseControl.MinimumSize = baseControl.PreferredSize;
         baseControl.Size = baseControl.PreferredSize;
      }

      protected override void SetControlStyle()
      {
         // Container padding is applied both inside and around the box.
         this.SetPadding(ContainerPadding.All);
         this.SetMargins(ContainerPadding.All);
      }
   }
}
