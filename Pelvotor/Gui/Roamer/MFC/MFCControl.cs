using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Roamer.MFC
{
   using System.Windows.Forms;

   using Autodesk.Pelvotor.Gui.Roamer;
   using Autodesk.Pelvotor.Gui.Interface;
   using Autodesk.Pelvotor.OdViewDll;

   /// <summary>
   /// Hosts a native dialog, looked up by toolbar id, inside a Windows Forms panel for a dock
   /// window.
   /// </summary>
   public class MFCControl : IControlCreator
   {
      private Panel m_mfc_dialog = null;
      private bool m_initialized = false;
      private DialogHandle m_handle = null;

      /// <summary>
      /// When no dialog handle exists for the id, no panel is created and Control stays null.
      /// </summary>
      public MFCControl(ToolbarEnum id)
      {
         m_handle = DialogHandle.GetById(id);
         if (m_handle != null)
         {
            InitControl();
         }
      }

      public bool Loaded
      {
         get
         {
            return m_handle != null;
         }
      }

      private void InitControl()
      {
         // Create the panel to host the MFC dialog
         m_mfc_dialog = new Panel();
      }

      /// <summary>
      /// Assumes a handle was found; with Loaded false, m_handle is null here.
      /// </summary>
      public void AutohideActiveChanged(object sender, DockWindowAutohideArgs e)
      {
         if (!Bridge.Closing)
         {
            m_handle.ShowWindow(e.Active);
         }
      }

      public void ClosedChanged(DockWindowClosedArgs e)
      {
         // DiamondUI can ask us to change the window state after the main Pelvotor
         // window has been destroyed. The DiamondUI holds references to CWnds (included in DialogHandle
         // in our case) to use to modify the window state. This results in the MFC code trying to use
         // the main Nav window handle which no longer exists and the register functions fail etc.
         // NWD-9355
         if (!Bridge.Closing)
         {
            m_handle.ShowWindow(!e.Closed);
         }
      }

      public Control Control
      {
         get
         {
            return m_mfc_dialog;
         }
      }

      /// <summary>
      /// Returns the panel only on the first call and null on every later call, so callers must
      /// keep the first result.
      /// </summary>
      public Control InitializeControl()
      {
         // No need to create the MFC control if it's already done.
         if (Initialized)
         {
            return null;
         }

         // Set before creation, so a failing Create is never retried.
         Initialized = true;

         if (m_handle != null && m_mfc_dialog != null)
         {
            m_handle.Create(m_mfc_dialog);

            // Apply the minimum size specified by the MFC dialog
            Size min_size = m_handle.MinSize;
            m_mfc_dialog.MinimumSize = min_size;
            // Starting at the minimum size keeps the docked panel from opening smaller than the
            // dialog allows.
            m_mfc_dialog.Size = min_size;
         }

         return m_mfc_dialog;
      }

      /// <summary>
      /// Skipped when focus is already inside the panel, so focus is not pulled away from a child
      /// control.
      /// </summary>
      public void Activate(bool isActive)
      {
         if (isActive && !m_mfc_dialog.ContainsFocus)
         {
            // SetFocus will be called on the CWnd to set the focus to the window
            m_handle.Activate();
         }
      }

      public bool Initialized
      {
         get
         {
            return m_initialized;
         }
         protected set
         {
            m_initialized = value;
         }
      }
   }
}
