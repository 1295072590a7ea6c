/*
 * Hosts a modal dialog whose DataContext is an IModalAcceptCancelVM and exposes AcceptDialog and
 * CancelDialog commands that set DialogResult, notify the view model and close the window.
 * ModalDialogAcceptWEM subscribes weakly to the view model's IsAcceptingEnabledChanged, so the
 * view model holds no strong reference to the dialog. Each such event makes the accept command
 * query IsAcceptingEnabled again. A close that does not come from either command still reports a
 * cancellation, with a null argument.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.WEM;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  /// <summary>
  /// Generic weak event manager for accepting enabled change events
  /// </summary>
  internal sealed class ModalDialogAcceptWEM :
    GenericWeakEventManager<ModalDialogAcceptWEM, IModalAcceptCancelVM, EventArgs>
  {
    private static ModalDialogAcceptWEM m_instance;

    /// <summary>
    /// Created on first request and then reused, so connect and disconnect calls both go through
    /// the same manager.
    /// </summary>
    public static ModalDialogAcceptWEM GetInstance()
    {
      if (m_instance == null)
      {
        m_instance = new ModalDialogAcceptWEM();
      }

      return m_instance;
    }

    /// <summary>
    /// Hooks the event to the weak handler
    /// </summary>
    protected override void HookEventToWeakHandler(IModalAcceptCancelVM source)
    {
      source.IsAcceptingEnabledChanged += WeakEventHandler;
    }

    /// <summary>
    /// Unhooks the event from the weak handler to prevent a garbage collection memory leak
    /// </summary>
    protected override void UnhookEventFromWeakHandler(IModalAcceptCancelVM source)
    {
      source.IsAcceptingEnabledChanged -= WeakEventHandler;
    }
  }


  internal class ModalDialogAcceptCancel: ModalDialogBase, IWeakEventListener
  {
    private readonly WeakEventListenerImpl m_weak_listener;
    private DelegateCommand<object> m_accept_command;
    private DelegateCommand<object> m_cancel_command;
    /// <summary>
    /// Lets OnClosed tell a close made by a command from any other close.
    /// </summary>
    private bool m_command_closing;

    public ModalDialogAcceptCancel(bool size_to_content, bool can_resize) :
      base(size_to_content, can_resize)
    {
      m_weak_listener = new WeakEventListenerImpl(this);
      m_command_closing = false;
      Closed += OnClosed;
      DataContextChanged += OnDataContextChanged;
    }

    /// <summary>
    /// Hooks the new view model before unhooking the old one; a null on either side, as on first
    /// assignment or when clearing, skips that half.
    /// </summary>
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (e.NewValue!=null)
      {
        m_weak_listener.ImplConnectWeakEventSourceToHandler<IModalAcceptCancelVM, EventArgs, ModalDialogAcceptWEM>(
          (IModalAcceptCancelVM) e.NewValue,
          ModalDialogAcceptWEM.GetInstance(), OnIsAcceptedEnabledChanged);
      }

      if (e.OldValue!=null)
      {
        m_weak_listener.ImplDisconnectWeakEventSourceFromHandler<IModalAcceptCancelVM, ModalDialogAcceptWEM>
          ((IModalAcceptCancelVM) e.OldValue, ModalDialogAcceptWEM.GetInstance());
      }
    }

    /// <summary>
    /// Raising CanExecuteChanged makes bound controls ask IsAcceptingEnabled again, which enables
    /// or disables accepting.
    /// </summary>
    private void OnIsAcceptedEnabledChanged(object sender, EventArgs e)
    {
      ((DelegateCommand<object>)AcceptDialog).RaiseCanExecuteChanged();
    }

    void OnClosed(object sender, EventArgs e)
    {
      if (!m_command_closing)
      {
        MyVM.OnDialogCancelled(null);
      }
    }

    public bool ReceiveWeakEvent(Type manager_type, object sender, EventArgs e)
    {
      return m_weak_listener.ReceiveWeakEvent(manager_type, sender, e);
    }

    protected IModalAcceptCancelVM MyVM { get { return (IModalAcceptCancelVM)DataContext; } }

    public ICommand AcceptDialog
    {
      get
      {
        if (m_accept_command == null)
        {
          // Built once on first get; its CanExecute asks the view model whether the parameter may
          // be accepted.
          m_accept_command = new DelegateCommand<object>(o =>
          {
            // Set before DialogResult, because assigning DialogResult on a window shown with
            // ShowDialog closes it and raises Closed, which must not then report a cancel.
            m_command_closing = true;
            DialogResult = true;
            MyVM.OnDialogAccepted(o);
            Close();
          },
            o => MyVM.IsAcceptingEnabled(o));
        }
        return m_accept_command;
      }
    }

    public ICommand CancelDialog
    {
      get
      {
        if (m_cancel_command == null)
        {
          // Mirrors accept with DialogResult false, and passes the command parameter to
          // OnDialogCancelled, whereas OnClosed passes null.
          m_cancel_command = new DelegateCommand<object>(o =>
          {
            m_command_closing = true;
            DialogResult = false;
            MyVM.OnDialogCancelled(o);
            Close();
          });
        }
        return m_cancel_command;
      }
    }
  }
}
