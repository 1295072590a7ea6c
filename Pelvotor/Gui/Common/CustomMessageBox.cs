/*
 * Shows a message dialog made of an icon and a line of text. Create builds a CustomMessageBoxCtrl
 * and passes it to the private constructor, which hands it to the LogDialog base with the chosen
 * buttons, an empty string and the parent. The dialog keeps the control, so its Text and Image
 * properties forward to the control's label and image control.
 */
using System.Drawing;
using System.Windows.Media;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Image = System.Drawing.Image;

namespace Autodesk.Pelvotor.Gui.Common
{
   public class CustomMessageBox : LogDialog
   {
      private CustomMessageBoxCtrl m_ctrl;

      /// <summary>
      /// Factory function for creating a dialog
      /// </summary>
      /// <param name="parent">The parent of the dialog</param>
      /// <param name="buttons">The buttons the dialog shows</param>
      /// <returns>The new dialog</returns>
      public static CustomMessageBox Create(IDialogParent parent, DialogButtons buttons)
      {
         CustomMessageBoxCtrl ctrl = new CustomMessageBoxCtrl();
         // The constructor is private, so Create is the way to get a dialog.
         CustomMessageBox dlg = new CustomMessageBox(ctrl, buttons, parent);
         return dlg;
      }

      public string Text
      {
         get { return m_ctrl.Text; }
         set { m_ctrl.Text = value; }
      }

      public Image Image
      {
         get { return m_ctrl.Image; }
         set
         {
            m_ctrl.Image = value;
         }
      }

      private CustomMessageBox(
         CustomMessageBoxCtrl ctrl, 
         DialogButtons buttons,
         IDialogParent parent) : base(ctrl, buttons, string.Empty, parent)
      {
         // Kept because Text and Image read and write through it.
         m_ctrl = ctrl;
      }
   }

   public class CustomMessageBoxCtrl : LogContainer
   {
      private LogImageControl m_icon = new LogImageControl();
      private LogLabel m_text = new LogLabel();

      public CustomMessageBoxCtrl()
      {
         // The icon is placed before the text in a left-to-right flow panel.
         IControlLayout layout = Layout.AddFlowPanel(LayoutDirection.LeftToRight, false);
         layout.AddControl(m_icon);
         // Each child is added to both the layout and the container.
         AddControl(m_icon);

         layout.AddControl(m_text);
         AddControl(m_text);
      }

      public string Text
      {
         get { return m_text.Text; }
         set { m_text.Text = value; }
      }

      public Image Image
      {
         get { return m_icon.Image; }
         set { m_icon.Image = value; }
      }
   }
}
