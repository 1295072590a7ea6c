/*
 * Hosts a LogDialog in an NWDialogBase form and links the two both ways. Init subscribes
 * EventReceiver to the dialog's LogicChanged event and the dialog's EventReceiver to this
 * control's BaseControlEvent. It then copies content, size, icon, default buttons and flags onto
 * the form. EventReceiver turns LogDialogArgs into show, modal show, close and property changes.
 * The form's closing and idle events return to the logic as LogDialogArgs. When PersistLayout is
 * set, the layout is read from the file named by LogDialog.DialogLayoutFile before showing and
 * written back after a modal show returns or a modeless dialog closes. Load and save errors are
 * logged rather than thrown.
 */
namespace Autodesk.Pelvotor.Gui.Physical
{
   public class PhysDialog : PhysControl
   {
      protected override void SetBaseControl()
      {
         // Each dialog member casts baseControl to NWDialogBase.
         baseControl = new Gui.WinformsWrappers.NWDialogBase();
      }

      protected override void ConnectBaseControl()
      {
         Autodesk.Pelvotor.Gui.WinformsWrappers.NWDialogBase dialogBase =
            (baseControl as Gui.WinformsWrappers.NWDialogBase);
         // The Idle hook is skipped if the cast fails, but the base wiring runs either way.
         if(dialogBase != null)
         {
            dialogBase.Idle += new System.EventHandler(this.OnDialogIdle);
         }
         base.ConnectBaseControl();
      }

      public override void Init(Interface.ILogicalControl logic)
      {
         base.Init(logic);

         if(logic != null)
         {
            Autodesk.Pelvotor.Gui.Logic.LogDialog dialog =
            (logic as Autodesk.Pelvotor.Gui.Logic.LogDialog);
            Autodesk.Pelvotor.Gui.WinformsWrappers.NWDialogBase dialogBase =
               (baseControl as Gui.WinformsWrappers.NWDialogBase);

            // Both casts must succeed; otherwise only the base Init has any effect.
            if(dialog != null && dialogBase != null)
            {
               // These four lines form the two-way link. Without the BaseControlEvent
               // subscription, the logic would never hear of Close or Idle.
               dialog.AsParent     = dialogBase;
               dialogBase.DialogParent = (dialog.ParentForm as System.Windows.Forms.Form);
               dialog.LogicChanged += new System.EventHandler(this.EventReceiver);
               this.BaseControlEvent += new Autodesk.Pelvotor.Gui.Interface.BaseControlEventHandler(dialog.EventReceiver);

               System.Drawing.Size newSize = dialog.Size;
               dialogBase.Content  = dialog.ControlManager;
               // When the dialog is not AutoSize, each dimension takes the larger of the logical
               // size and the current size, so the dialog only grows. For example, a current size
               // of 300x200 and a logical size of 250x400 give 300x400.
               if(!dialog.AutoSize)
               {
                  // Expand if Dialog's content wants us to.
                  System.Drawing.Size baseSize = this.Size;

                  baseSize.Width = System.Math.Max(newSize.Width, baseSize.Width);
                  baseSize.Height = System.Math.Max(newSize.Height, baseSize.Height);

                  this.Size = baseSize;
               }
               dialogBase.AutoScroll    = dialog.AutoScroll;
               dialogBase.SetIcon(dialog.Icon);
               dialogBase.ShowInTaskbar = dialog.ShowInTaskbar;
               dialogBase.Text = dialog.Text;
               // If the logical button's control is not a WinForms Button, the as cast yields null
               // and the form gets no accept button.
               if(dialog.AcceptButton != null)
               {
                  dialogBase.AcceptButton =
                     dialog.AcceptButton.Control as System.Windows.Forms.Button;
               }
               if(dialog.CancelButton != null)
               {
                  dialogBase.CancelButton =
                     dialog.CancelButton.Control as System.Windows.Forms.Button;
               }
               // Closing the form is reported to the logic through OnClosing.
               dialogBase.DialogClosing += new System.EventHandler(this.OnClosing);
               dialogBase.AllowResize = dialog.AllowResize;
               this.PersistLayout = dialog.PersistLayout;
            }
         }
      }

      /// <summary>
      /// Sends a Close LogDialogArgs outward to the logic through BaseControlEvent.
      /// </summary>
      private void OnClosing(object sender, System.EventArgs e)
      {
         OnBaseControlEvent(this,
            new Events.LogDialogArgs(Events.LogDialogArgs.EventType.Close, null));
      }

      public override void EventReceiver(object sender, System.EventArgs e)
      {
         if(e == null)
         {
            throw new System.ArgumentNullException("e");
         }

         Events.LogDialogArgs de =
            (e as Autodesk.Pelvotor.Gui.Events.LogDialogArgs);
         Autodesk.Pelvotor.Gui.WinformsWrappers.NWDialogBase dialogBase =
            (baseControl as Gui.WinformsWrappers.NWDialogBase);

         if(de != null)
         {
            switch(de.Type)
            {
               // A modeless show returns at once. Its layout is saved later, when a Close event
               // arrives.
               case Autodesk.Pelvotor.Gui.Events.LogDialogArgs.EventType.Show :
               {
                  if(this.PersistLayout)
                  {
                     this.RestoreLayout();
                  }

                  dialogBase.Show();
                  return;
               }
               // ShowDialog blocks until the dialog is dismissed, so the layout is saved with the
               // state the user left it in.
               case Autodesk.Pelvotor.Gui.Events.LogDialogArgs.EventType.ShowModal :
               {
                  if(this.PersistLayout)
                  {
                     this.RestoreLayout();
                  }

                  dialogBase.ShowDialog();                  
                  if(this.PersistLayout)
                  {
                     this.SaveLayout();
                  }

                  return;
               }
               case Events.LogDialogArgs.EventType.Close :
               {
                  // A modal dialog is hidden rather than closed; the ShowModal branch saves its
                  // layout once ShowDialog returns.
                  if(dialogBase.Modal)
                  {
                     dialogBase.Hide();
                     return;                     
                  }
                  else
                  {
                     // The layout is saved before Close, while the form still holds its size and
                     // position.
                     if(this.PersistLayout)
                     {
                        this.SaveLayout();
                     }

                     dialogBase.Close();
                     break;
                  }                  
               }
               // The property cases unbox de.Value, so a value of the wrong type throws.
               case Events.LogDialogArgs.EventType.AutoScroll :
                  dialogBase.AutoScroll = (bool)de.Value;

                  break;
               case Events.LogDialogArgs.EventType.Icon :
                  dialogBase.SetIcon((System.Drawing.Icon)de.Value);

                  break;
               case Events.LogDialogArgs.EventType.ShowInTaskbar :
                  dialogBase.ShowInTaskbar = (bool)de.Value;

                  break;
               case Events.LogDialogArgs.EventType.AllowResize :
                  dialogBase.AllowResize = (bool)de.Value;

                  break;
            }
            // Every LogDialogArgs ends here, including types with no case, such as Idle, so none
            // reach the base class.
            return;
         }

         // A text change becomes the form's title.
         Autodesk.Pelvotor.Gui.Events.TextChangeArgs te =
            (e as Autodesk.Pelvotor.Gui.Events.TextChangeArgs);
         if(te != null)
         {
            dialogBase.Text = te.Text;

            return;
         }

         base.EventReceiver(sender, e);
      }

      /// <summary>
      /// A plain flag copied from the logic in Init. EventReceiver and RestoreLayout check it;
      /// SaveLayout does not.
      /// </summary>
      public bool PersistLayout
      {
         get
         {
            return m_persist_layout;
         }
         set
         {
            m_persist_layout = value;
         }
      }

      /// <summary>
      /// An existing layout file is loaded first, so the dialog's layout is written into that
      /// document rather than into a new empty one.
      /// </summary>
      public void SaveLayout()
      {
         string layoutFilename = Logic.LogDialog.DialogLayoutFile;
         // If no layout file is configured, nothing is saved.
         if(string.IsNullOrEmpty(layoutFilename))
         {
            // No file to persist
            return;
         }

         try
         {
            // Open the Layout file if it exists. Don't hold on to any resources
            // when we're editing it. First load, parse it, then close it until
            // we're ready to save.
            Gui.Layout.NWLayoutDocument layoutDoc;
            if(System.IO.File.Exists(layoutFilename))
            {
               layoutDoc = new Gui.Layout.NWLayoutDocument(layoutFilename);
            }
            else
            {
               layoutDoc = new Gui.Layout.NWLayoutDocument();
            }

            Gui.WinformsWrappers.NWDialogBase dialogBase =
               (baseControl as Gui.WinformsWrappers.NWDialogBase);

            // Get the layout info from the base control, and write them out into the layout document.
            Gui.Layout.NWDialogLayout layout = dialogBase.CreateLayout();
            layoutDoc.SaveDialogLayout(layout);

            // Save the new, updated XML document - can happen at the end, when the file is closed.
            layoutDoc.Save(layoutFilename);
         }
         catch(System.IO.IOException ioe)
         {
            // IO errors, external errors and any other exception each get their own log message.
            // The last one reports the file as corrupt.
            string format = "Failed to save dialog layout for {0} - Cannot open file {1}: \n{2}\n";
            PelvoTor.clr.LcUError.LogWideString(
               string.Format(format, this.Name, layoutFilename, ioe.ToString()));
         }
         catch(System.Runtime.InteropServices.ExternalException ee)
         {
            string format = "Failed to save dialog layout for {0} - Cannot run csc.exe:\n{1}\n";
            PelvoTor.clr.LcUError.LogWideString(
               string.Format(format, this.Name, ee.ToString()));
         }
         catch(System.Exception e)
         {
            string format = "Failed to save dialog layout for {0} - {1} is corrupt: {2}\n";
            PelvoTor.clr.LcUError.LogWideString(
               string.Format(format, this.baseControl.Text, layoutFilename, e.ToString()));
         }
      }

      /// <summary>
      /// This is a no-op when PersistLayout is off or the file is not configured or does not exist.
      /// The saved layout is looked up by this control's Name.
      /// </summary>
      public void RestoreLayout()
      {
         if(!this.PersistLayout)
         {
            // Layouts are disabled for this control.
            return;
         }

         string layoutFilename = Logic.LogDialog.DialogLayoutFile;
         if(string.IsNullOrEmpty(layoutFilename) || !System.IO.File.Exists(layoutFilename))
         {
            return;
         }

         try
         {
            // Open the Layout file after it's known to exist.
            Gui.Layout.NWLayoutDocument layoutDoc =
               new Gui.Layout.NWLayoutDocument(layoutFilename);

            Gui.Layout.NWDialogLayout layout =
               layoutDoc.GetDialogLayout(this.Name);

            // If the file has no entry under this Name, the dialog keeps its current layout.
            if(layout != null)
            {
               Gui.WinformsWrappers.NWDialogBase dialogBase =
                  (baseControl as Gui.WinformsWrappers.NWDialogBase);

               dialogBase.RestoreLayout(layout);
            }
         }
         catch(System.IO.IOException ioe)
         {
            string format = "{0} dialog layout not loaded - Cannot open file {1}: \n{2}\n";
            PelvoTor.clr.LcUError.LogWideString(
               string.Format(format, this.Name, layoutFilename, ioe.ToString()));
         }
         catch(System.Runtime.InteropServices.ExternalException ee)
         {
            string format = "{0} dialog layout not loaded - Cannot run csc.exe:\n{1}\n";
            PelvoTor.clr.LcUError.LogWideString(
               string.Format(format, this.Name, ee.ToString()));
         }
         catch(System.Exception e)
         {
            string format = "{0} dialog layout not loaded - {1} is corrupt: \n{2}\n";
            PelvoTor.clr.LcUError.LogWideString(
               string.Format(format, this.Name, layoutFilename, e.ToString()));
         }
      }

      /// <summary>
      /// Idle is only forwarded to the logic; this class's EventReceiver ignores Idle events.
      /// </summary>
      private void OnDialogIdle(object sender, System.EventArgs e)
      {
         this.OnBaseControlEvent(this,
            new Autodesk.Pelvotor.Gui.Events.LogDialogArgs(
            Autodesk.Pelvotor.Gui.Events.LogDialogArgs.EventType.Idle,
            null));
      }

      /// <summary>
      /// False by default until Init copies the logic's setting.
      /// </summary>
      private bool m_persist_layout;
   }
}
