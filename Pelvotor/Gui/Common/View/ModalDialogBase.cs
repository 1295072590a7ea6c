using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using IWin32Window = System.Windows.Forms.IWin32Window;
using Api = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  /// <summary>
  /// Base class for notification grids and modal dialogs
  /// </summary>
  public abstract class ModalDialogBase: Window
  {
    /// <summary>
    /// Constructor taking a boolean parameter determining whether to size the popup to the content
    /// </summary>
    /// <param name="size_to_content">Sets size to content in width and height</param>
    /// <param name="can_resize">A resizable dialog only resizes to the size to content resolve (if enabled) and then starts to constrain the user resizing to within the minimum smallest size</param>
    public ModalDialogBase(bool size_to_content, bool can_resize)
    {
      m_size_to_content = size_to_content;
      // Always starts sized to content so the first layout reflects the content's natural size;
      // the field decides whether that sizing is kept.
      SizeToContent = SizeToContent.WidthAndHeight;
      WindowStartupLocation = WindowStartupLocation.CenterScreen;
      // The grip mode gives a visible resize grip in the corner when resizing is allowed.
      ResizeMode = can_resize ? ResizeMode.CanResizeWithGrip : ResizeMode.NoResize;
      ShowInTaskbar = false;

      // Computations on the minimum allowed size are deferred until after the dialog has been
      // rendered
      LayoutUpdated += OnLayoutUpdated;
      // Clearing Content on unload releases the content tree so the closed dialog does not keep it
      // alive.
      Unloaded += OnUnloaded;
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // The presenter is needed later to measure how much space the window chrome and margins add
      // around the content.
      m_content_presenter = this.FindVisualChild<ContentPresenter>();
    }

    /// <summary>
    /// An interop helper for anchoring to a win32 owner
    /// </summary>
    internal WindowInteropHelper Helper { get; set; }

    private void OnLayoutUpdated(object sender, EventArgs e)
    {
      // Runs once, after the presenter has its content child, because only then are the actual
      // sizes known.
      if (!m_min_size_set && m_content_presenter != null && VisualTreeHelper.GetChildrenCount(m_content_presenter) > 0)
      {
        try
        {
          var content_child = VisualTreeHelper.GetChild(m_content_presenter, 0) as FrameworkElement;
          // A minimum is only derived when the content declares both MinWidth and MinHeight.
          if (content_child != null && content_child.MinWidth != 0 && content_child.MinHeight != 0)
          {
            // Set suggested minimum size for dialog to the size required to
            // show minimum size of content plus the additional margins etc
            // required to show content inside a window.
            var height_buffer = ActualHeight - m_content_presenter.ActualHeight;
            // Example: window 420 wide with presenter 400 gives a 20 buffer, so content MinWidth
            // 300 yields window MinWidth 320.
            var width_buffer = ActualWidth - m_content_presenter.ActualWidth;

            MinHeight = content_child.MinHeight + height_buffer;
            MinWidth = content_child.MinWidth + width_buffer;
          }
          
          if (!m_size_to_content)
          {
            // Work out an arbitrary fudge factor to test to see
            // if the window is larger than intended - i.e.
            // the window has been maximised due to the content size
            var unresizable_height = MinHeight * 1.2;
            // Example: MinHeight 200 gives 240; a window taller than 240 after the first layout is
            // shrunk to 240 by 1.2 times MinWidth.
            var unresizable_width = MinWidth * 1.2;
            // Switching to manual sizing here lets the user resize freely after the first layout.
            SizeToContent = SizeToContent.Manual;

            // Test the window against a factor and reset to the minimum length
            // if the window is larger than anticipated
            if (unresizable_height > 0 && unresizable_width > 0 &&
                (ActualHeight > unresizable_height || ActualWidth > unresizable_width))
            {
              Height = unresizable_height;
              Width = unresizable_width;
            }
          }

          // Centre the popup over the win32 owner window
          if (Helper != null)
          {
            // Only the owner's screen bounds are used, so the dialog is centred on that monitor
            // rather than over the owner window itself.
            var parent_screen = System.Windows.Forms.Screen.FromHandle(Helper.Owner);
            var hwnd = System.Windows.Interop.HwndSource.FromHwnd(Helper.Handle);
            // Screen bounds are in device pixels; this transform converts them to WPF
            // device-independent units so Left and Top match under DPI scaling.
            var tfd = hwnd.CompositionTarget.TransformFromDevice;

            var topLeft = tfd.Transform(new Point(parent_screen.Bounds.Left, parent_screen.Bounds.Top));
            var bottomRight =
              tfd.Transform(new Point(parent_screen.Bounds.Width, parent_screen.Bounds.Height));

            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = topLeft.X + (bottomRight.X - ActualWidth) / 2;
            Top = topLeft.Y + (bottomRight.Y - ActualHeight) / 2;}
          }
        finally
        {
          // Ensure we only do this once
          m_min_size_set = true;
        }
      }
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
      // Dropping the content breaks references from the view model's view back to this window
      // after it unloads.
      Content = null;
    }

    private readonly bool m_size_to_content;
    private ContentPresenter m_content_presenter;

    // Was the minimum window size set for this dialog?
    private bool m_min_size_set;
  }
}
