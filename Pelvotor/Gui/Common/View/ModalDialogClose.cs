/*
 * Modal dialog for an IModalCloseVM with one CloseDialog command that sets DialogResult to true,
 * notifies the view model and closes. Any other close also calls OnDialogClosed with null, and
 * m_command_closing stops the command path from notifying twice.
 */
using System;
using System.Windows.Input;
using Autodesk.Pelvotor.Gui.Common.VM;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  internal class ModalDialogClose: ModalDialogBase
  {
    private DelegateCommand<object> m_accept_command;
    private bool m_command_closing;

    public ModalDialogClose(bool size_to_content, bool can_resize) :
      base(size_to_content, can_resize)
    {
      m_command_closing = false;
      Closed += ModalDialogClose_Closed;
    }

    void ModalDialogClose_Closed(object sender, EventArgs e)
    {
      if (!m_command_closing)
      {
        MyVM.OnDialogClosed(null);
      }
    }

    protected IModalCloseVM MyVM {get { return (IModalCloseVM)DataContext; } }

    public ICommand CloseDialog
    {
      get
      {
        if (m_accept_command == null)
        {
          m_accept_command = new DelegateCommand<object>(o =>
          {
            // Set first, because assigning DialogResult closes a modally shown window and raises
            // Closed.
            m_command_closing = true;
            DialogResult = true;
            MyVM.OnDialogClosed(o);
            Close();
          });
        }
        return m_accept_command;
      }
    }
  }
}
