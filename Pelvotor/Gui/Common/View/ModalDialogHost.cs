using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using IWin32Window = System.Windows.Forms.IWin32Window;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  /// <summary>
  /// Provides a window that can be used for viewing notification grids and modal dialogs
  /// </summary>
  [ContentProperty("WindowContent")]
  public class ModalDialogHost: FrameworkElement
  {
    /// <summary>
    /// Registers the dependency properties of the host
    /// </summary>
    static ModalDialogHost()
    {
      // Registered with null metadata, so the default is null and ShowDialog stays executable
      // until a delegate is assigned.
      CanExecuteDelegateProperty = DependencyProperty.Register("CanExecuteDelegate",
        typeof (Func<object, bool>), typeof (ModalDialogHost), null);

      WindowContentProperty = DependencyProperty.Register("WindowContent",
        typeof (object), typeof (ModalDialogHost), null);

      WindowDataContextProperty = DependencyProperty.Register("WindowDataContext",
        typeof (object), typeof (ModalDialogHost), null);

      SizeToContentProperty = DependencyProperty.Register("SizeToContent",
        typeof (bool), typeof (ModalDialogHost), null);

      // The registered name matches the CLR wrapper name, so XAML can find the property
      // "CanResize" by this registered name.
      CanResizeProperty = DependencyProperty.Register("CanResize",
        typeof (bool), typeof (ModalDialogHost), null);

      // AddOwner reuses the Window title property so the value binds straight onto the dialog's
      // Window.TitleProperty with matching metadata and type.
      TitleProperty = Window.TitleProperty.AddOwner(typeof (ModalDialogHost));

      ContentTemplateProperty = ContentControl.ContentTemplateProperty.AddOwner(typeof(ModalDialogHost));

      // Reusing Control's font properties lets the host carry the same font settings it forwards
      // to the dialog, instead of declaring new properties with different defaults.
      FontFamilyProperty = Control.FontFamilyProperty.AddOwner(typeof(ModalDialogHost));

      FontSizeProperty = Control.FontSizeProperty.AddOwner(typeof(ModalDialogHost));
    }

    /// <summary>
    /// Command for showing the modal dialog
    /// </summary>
    public ICommand ShowDialog
    {
      get
      {
        // The command is created once on first access and reused, so binding several times yields
        // the same instance and CanExecute wiring.
        if (m_show_command == null)
        {
          // The show result is discarded; callers observe the outcome through the view model
          // callbacks raised by the dialog.
          m_show_command = new DelegateCommand<object>(o => ShowModalDialog(o),
            o => CanExecuteDelegate == null || CanExecuteDelegate(o));
        }
        return m_show_command;
      }
    }

    /// <summary>
    /// Utility function to create a modal dialog that shows up over the owner in the current application context
    /// </summary>
    /// <param name="vm">The view model representing the modal dialog</param>
    /// <param name="size_to_content">Should the modal dialog be sized to match the content size (includes rebinding sizes after content change events</param>
    /// <param name="can_resize">A resizable dialog only resizes to the size to content resolve (if enabled) and then starts to constrain the user resizing to within the minimum smallest size</param>
    /// <returns></returns>
    public static ModalDialogBase MakeModalDialogForWinForms(IModalDialogVM vm, bool size_to_content = false, bool can_resize = true)
    {
      return MakeModalDialogForWinForms(null, vm, size_to_content, can_resize);
    }

    /// <summary>
    /// Utility function to create a modal dialog that shows up over the owner
    /// </summary>
    /// <param name="winforms_control">A winforms control owner of the modal dialog</param>
    /// <param name="vm">The view model representing the modal dialog</param>
    /// <param name="size_to_content">Should the modal dialog be sized to match the content size (includes rebinding sizes after content change events</param>
    /// <param name="can_resize">A resizable dialog only resizes to the size to content resolve (if enabled) and then starts to constrain the user resizing to within the minimum smallest size</param>
    /// <returns></returns>
    public static ModalDialogBase MakeModalDialogForWinForms(System.Windows.Forms.Control winforms_control, IModalDialogVM vm, bool size_to_content = false, bool can_resize = true)
    {
      // With no control given, the application main window becomes the Win32 owner so the dialog
      // still centres over and blocks the main window.
      IntPtr owner = winforms_control != null ? winforms_control.Handle : NWForm.ApplicationMainWnd.Handle;

      return MakeModalDialogForWin32(owner, vm, size_to_content, can_resize);
    }

    /// <summary>
    /// Utility function to create a modal dialog that shows up over a pointer in the win32 context
    /// </summary>
    /// <param name="handle">A handle to a win32 window</param>
    /// <param name="vm">The view model representing the modal dialog</param>
    /// <param name="size_to_content">Should the modal dialog be sized to match the content size (includes rebinding sizes after content change events</param>
    /// <param name="can_resize">A resizable dialog only resizes to the size to content resolve (if enabled) and then starts to constrain the user resizing to within the minimum smallest size</param>
    /// <returns></returns>
    public static ModalDialogBase MakeModalDialogForWin32(IntPtr handle, IModalDialogVM vm, bool size_to_content = false, bool can_resize = true)
    {
      var dlg = MakeModalDialog(vm, size_to_content, can_resize);
      // Setting Helper is what later lets the base class centre the dialog over the Win32 owner's
      // screen once layout runs.
      dlg.Helper = new WindowInteropHelper(dlg) { Owner = handle};

      return dlg;
    }

    /// <summary>
    /// Get or set the delegate to allow the command to be executed or not
    /// </summary>
    public Func<object, bool> CanExecuteDelegate
    {
      get { return (Func<object, bool>) GetValue(CanExecuteDelegateProperty); }
      set {
        // Skipping an equal value avoids a redundant SetValue, which would otherwise replace a
        // local value set by binding or style with the same value.
        if (value != CanExecuteDelegate)
        {
          SetValue(CanExecuteDelegateProperty, value);
        }
      }
    }

    /// <summary>
    /// The dependency property that is be used to set the can execute delegate
    /// </summary>
    public static DependencyProperty CanExecuteDelegateProperty { get; private set; }

    /// <summary>
    /// The data context for the window that manages the modal dialog
    /// </summary>
    public object WindowDataContext
    {
      get { return GetValue(WindowDataContextProperty); }
      set {
        if (value != WindowDataContext) {
          SetValue(WindowDataContextProperty, value);
        }
      }
    }

    /// <summary>
    /// The dependency property that is be used to set the window data context
    /// </summary>
    public static DependencyProperty WindowDataContextProperty { get; private set; }

    /// <summary>
    /// The content for the window that manages the modal dialog
    /// </summary>
    public object WindowContent
    {
      get { return GetValue(WindowContentProperty); }
      set {
        if (value != WindowContent) {
          SetValue(WindowContentProperty, value);
        }
      }
    }

    /// <summary>
    /// The dependency property that is be used to set the window content
    /// </summary>
    public static DependencyProperty WindowContentProperty { get; private set; }

    /// <summary>
    /// Forwarded to the dialog constructor; when false the dialog switches to manual sizing after
    /// its first layout pass.
    /// </summary>
    public bool SizeToContent
    {
      get { return (bool) GetValue(SizeToContentProperty); }
      set { if(value != SizeToContent) { SetValue(SizeToContentProperty, value);}}
    }

    public static DependencyProperty SizeToContentProperty { get; private set; }

    /// <summary>
    /// Can the dialog that manages the modal dialog display be resized
    /// </summary>
    public bool CanResize
    {
      get { return (bool)GetValue(CanResizeProperty); }
      set { if(value != CanResize) { SetValue(CanResizeProperty, value);}}
    }

    /// <summary>
    /// The dependency property declaring whether the popup can be resized
    /// </summary>
    public static DependencyProperty CanResizeProperty { get; private set; }

    /// <summary>
    /// The title of the window that manages the modal dialog
    /// </summary>
    public string Title
    {
      get { return (string)GetValue(TitleProperty); }
      set { if (value != Title) { SetValue(TitleProperty, value); } }
    }

    /// <summary>
    /// The dependency property declaring the title for the popup
    /// </summary>
    public static DependencyProperty TitleProperty { get; private set; }

    /// <summary>
    /// A data template for the content template
    /// </summary>
    public DataTemplate ContentTemplate
    {
      get { return (DataTemplate)GetValue(ContentTemplateProperty); }
      set {
        if (value != ContentTemplate) {
          SetValue(ContentTemplateProperty, value);
        }
      }
    }

    /// <summary>
    /// The dependency property declaring the data template for the popup content
    /// </summary>
    public static DependencyProperty ContentTemplateProperty { get; private set; }

    /// <summary>
    /// The font family setting for the popup
    /// </summary>
    public FontFamily FontFamily
    {
      get { return (System.Windows.Media.FontFamily)GetValue(FontFamilyProperty); }
      set {
        if (value != FontFamily) {
          SetValue(FontFamilyProperty, value);
        }
      }
    }

    /// <summary>
    /// The dependency property declaring the font family setting for the popup
    /// </summary>
    public static DependencyProperty FontFamilyProperty { get; private set; }

    /// <summary>
    /// The font size setting for the popup
    /// </summary>
    public double FontSize
    {
      get { return (double)GetValue(FontSizeProperty); }
      set {
        if (value != FontSize) {
          SetValue(FontSizeProperty, value);
        }
      }
    }

    /// <summary>
    /// The dependency property declaring the font size setting for the popup
    /// </summary>
    public static DependencyProperty FontSizeProperty { get; private set; }

    private static ModalDialogBase MakeModalDialog(IModalDialogVM vm, bool size_to_content, bool can_resize)
    {
      ModalDialogBase dlg = null;
      // IModalCloseVM is checked first, so a view model implementing both interfaces gets the
      // single close-button dialog.
      if (vm is IModalCloseVM)
      {
        dlg = new ModalDialogClose(size_to_content, can_resize);
      }
      else if (vm is IModalAcceptCancelVM)
      {
        dlg = new ModalDialogAcceptCancel(size_to_content, can_resize);
      }
      else
      {
        // Any other view model, including null, is rejected because the dialog commands cast
        // DataContext to one of these two interfaces.
        throw new ArgumentException("vm should be set to a modal VM interface", "vm");
      }
      dlg.DataContext = vm;

      return dlg;
    }
    
    /// <summary>
    /// Show the modal dialog with the value of the windows content property
    /// </summary>
    private bool? ShowModalDialog(object param)
    {
      // WindowDataContext must hold an IModalDialogVM; a non-null value of another type throws
      // InvalidCastException here before any dialog is built.
      IModalDialogVM modal_vm = (IModalDialogVM)WindowDataContext;
      var dlg = MakeModalDialog(modal_vm, SizeToContent, CanResize);

      //General Approach: Determine if this control's architecture is win32 or win forms. 
      //This control could be being used in win forms.  It is also used in the 2-side panel workspace which is WPF but uses some interop to mix win forms and win32.
      //
      //If we have used this control in a context where control is hosted in a WPF window, we use that, otherwise see if we are hosted in a WinForm (Likely - in an ElementHost)
      //and use the element host as the win32 owner of the dialog.

      RecurseResources(this, dlg);

      // An owning WPF window is preferred; only when this element is not inside one is the hosting
      // WinForms ElementHost used as the Win32 owner.
      dlg.Owner = Window.GetWindow(this);
      if (dlg.Owner == null) {
        var hwnd_source = PresentationSource.FromDependencyObject(this) as System.Windows.Interop.HwndSource;
        if (hwnd_source != null) {
          // When the HwndSource handle is a child of an ElementHost, FromChildHandle
          // walks up to that control so its handle can own the dialog.
          var host = System.Windows.Forms.Control.FromChildHandle(hwnd_source.Handle) as ElementHost;
          if (host != null) {
            WindowInteropHelper helper = new WindowInteropHelper(dlg);
            dlg.Helper = helper;
            helper.Owner = host.Handle;
          }
        }
      }

      // Bindings, not copied values, keep the dialog in step if the host's properties change while
      // the dialog is open.
      dlg.SetBinding(FrameworkElement.DataContextProperty, new Binding("WindowDataContext") { Source = this });
      dlg.SetBinding(ContentControl.ContentProperty, new Binding("WindowContent") { Source = this });
      dlg.SetBinding(ContentControl.ContentTemplateProperty, new Binding("ContentTemplate") { Source = this });
      dlg.SetBinding(Control.FontFamilyProperty, new Binding("FontFamily") {Source= this});
      dlg.SetBinding(Control.FontSizeProperty, new Binding("FontSize") {Source= this});
      dlg.SetBinding(FrameworkElement.LanguageProperty, new Binding("Language") { Source = this});
      dlg.SetBinding(FrameworkElement.StyleProperty, new Binding("Style") {Source= this});
      dlg.SetBinding(Window.TitleProperty, new Binding("Title") {Source= this});

      // The view model is notified before ShowDialog because ShowDialog blocks until the dialog
      // closes.
      modal_vm.OnDialogShowing(param);
      return dlg.ShowDialog();
    }

    /// <summary>
    /// Merges every FrameworkElement's resources from this element up to the root into the dialog,
    /// so styles and templates visible to the host are also found inside the separate dialog
    /// window.
    /// </summary>
    private static void RecurseResources(DependencyObject parent, Window dialog)
    {
      var res = parent as FrameworkElement;
      if (res != null)
      {
        // Each ancestor is added after its child, and later merged dictionaries take precedence,
        // so outer resources win over nearer ones on a key clash.
        dialog.Resources.MergedDictionaries.Add(res.Resources);
      }

      var p = DependencyOperations.GetParentObject(parent);
      if (p != null)
      {
        RecurseResources(p, dialog);
      }
    }

    private DelegateCommand<object> m_show_command;
  }
}
