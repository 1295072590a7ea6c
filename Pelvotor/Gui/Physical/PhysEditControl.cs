/*
 * Base class for text-entry controls that validate their input. ConnectBaseControl hooks
 * Validating and TextChanged. Both handlers do nothing when no validator is set. Validating
 * cancels leaving the control and sets ShowError when ValidateData reports Invalid or
 * Intermediate. TextChanged clears the error as soon as the text becomes Valid. ValidateData here
 * always returns Valid, so subclasses supply the real check. Each change to ShowError is reported
 * to the logic.
 */
namespace Autodesk.Pelvotor.Gui.Physical
{
   public abstract class PhysEditControl : PhysControl
   {
      /// <summary>
      /// ConnectBaseControl dereferences baseControl, so a subclass must create it here.
      /// </summary>
      protected override void SetBaseControl() {}

      protected override void ConnectBaseControl()
      {
         baseControl.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidate);
         baseControl.TextChanged += new System.EventHandler(this.OnValidateNewText);
         base.ConnectBaseControl();
      }

      public override void Init(Autodesk.Pelvotor.Gui.Interface.ILogicalControl logic)
      {
         base.Init(logic);

         if(logic != null)
         {
            Logic.LogEditControl control = (logic as Logic.LogEditControl);
            if(control != null)
            {
               this.Validator = control.Validator;
               this.InputMask = control.InputMask;
            }            
         }
      }

      public override void EventReceiver(object sender, System.EventArgs e)
      {
         if(e == null)
         {
            throw new System.ArgumentNullException("e");
         }

         Events.EditControlArgs ce = (e as Autodesk.Pelvotor.Gui.Events.EditControlArgs);
         if(ce != null)
         {
            switch(ce.Type)
            {
               case Autodesk.Pelvotor.Gui.Events.EditControlArgs.EventType.ValidatorChanged :
                  // The as cast turns a value of another type into null, which switches validation
                  // off.
                  this.Validator = (ce.Value as Utilities.IInputValidator);
                  break;

               case Autodesk.Pelvotor.Gui.Events.EditControlArgs.EventType.InputMaskChanged :
                  this.InputMask = (string)ce.Value;
                  break;
            }
         }
         else
         {
            base.EventReceiver(sender, e);
         }
      }

      public string InputMask
      {
         get
         {
            return m_input_mask;
         }
         set
         {
            m_input_mask = value;
         }
      }

      public Utilities.IInputValidator Validator
      {
         get
         {
            return m_input_validator;
         }
         set
         {
            m_input_validator = value;
         }
      }

      protected virtual void OnValidate(object o, System.ComponentModel.CancelEventArgs e)
      {
         if(m_input_validator == null)
         {
            return;
         }

         Utilities.ValidationState state = this.ValidateData();
         if((state == Utilities.ValidationState.Invalid) ||
            (state == Utilities.ValidationState.Intermediate))
         {
            // Cancelling keeps focus in the control until the input is acceptable.
            e.Cancel = true;
            this.ShowError = true;
         }
         else
         {
            this.ShowError = false;
         }
      }

      protected virtual void OnValidateNewText(object o, System.EventArgs e)
      {
         if(m_input_validator == null)
         {
            return;
         }

         // Text is only re-checked while an error is shown. An error can then clear while typing,
         // but it is never raised while typing.
         if(this.ShowError)
         {
            Utilities.ValidationState state = this.ValidateData();
            if(state == Utilities.ValidationState.Valid)
            {
               this.ShowError = false;
            }
         }
      }

      public virtual Utilities.ValidationState ValidateData()
      {
         return Utilities.ValidationState.Valid;
      }

      public override bool ShowError
      {
         get
         {
            return base.ShowError;
         }
         set
         {
            // The event is raised only when the value actually changes, so repeated assignments
            // send nothing.
            if(base.ShowError != value)
            {
               base.ShowError = value;
               Events.LogicalControlArgs de =
                  new Autodesk.Pelvotor.Gui.Events.LogicalControlArgs(
                  Autodesk.Pelvotor.Gui.Events.LogicalControlArgs.EventType.ShowError,
                  base.ShowError);
               OnBaseControlEvent(this, de);
            }
         }
      }

      private string m_input_mask;
      private Utilities.IInputValidator m_input_validator;
   }
}
