using System;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    /// <summary>
    /// Custom ribbon control that provides resizing support.
    /// <para>
    /// NWRibbonResizeControl is a ContentControl that provides resizing support.
    /// Manages a State methodology based on StartResize, UpdateSize, and EndResize commands.
    /// </para>
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214")]
    public class NWRibbonResizeControl : ContentControl
    {
        static NWRibbonResizeControl()
        {
            // The commands are bound at class level. A command executed on an element inside the
            // control therefore bubbles up and reaches the enclosing NWRibbonResizeControl.
            StartResizeCommand =
                new RoutedCommand("StartResize", typeof(NWRibbonResizeControl));
            CommandManager.RegisterClassCommandBinding(typeof(NWRibbonResizeControl),
                new CommandBinding(StartResizeCommand, OnStartResize));

            UpdateSizeCommand =
                new RoutedCommand("UpdateSize", typeof(NWRibbonResizeControl));
            CommandManager.RegisterClassCommandBinding(typeof(NWRibbonResizeControl),
                new CommandBinding(UpdateSizeCommand, OnUpdateSize));

            EndResizeCommand =
                new RoutedCommand("EndResize", typeof(NWRibbonResizeControl));
            CommandManager.RegisterClassCommandBinding(typeof(NWRibbonResizeControl),
                new CommandBinding(EndResizeCommand, OnEndResize));
        }

        /// <summary>
        /// Gets the start resize command.
        /// </summary>
        /// <value>The start resize command.</value>
        public static RoutedCommand StartResize
        {
            get
            {
                return StartResizeCommand;
            }
        }

        /// <summary>
        /// Gets the update size command.
        /// </summary>
        /// <value>The update size command.</value>
        public static RoutedCommand UpdateSize
        {
            get
            {
                return UpdateSizeCommand;
            }
        }

        /// <summary>
        /// Gets the end resize command.
        /// </summary>
        /// <value>The end resize command.</value>
        public static RoutedCommand EndResize
        {
            get
            {
                return EndResizeCommand;
            }
        }

        /// <summary>
        /// Start resizing commandl
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1062")]
        static private void OnStartResize(object sender, ExecutedRoutedEventArgs args)
        {
            var resizableControl = sender as NWRibbonResizeControl;
            if (resizableControl != null)
            {
                resizableControl.OnStartResize(args);
            }
        }

        /// <summary>
        /// Executes the resize command
        /// </summary>
        /// <param name="args">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void OnStartResize(ExecutedRoutedEventArgs args)
        {
            var element = args.Parameter as FrameworkElement;
            if (element == null)
            {
                // StartResize needs the element the mouse positions are measured against. Without
                // that element, the drag origin cannot be set.
                throw new ArgumentException("Parameter must be a Framework Element");
            }

            // An auto size (NaN) is turned into the actual size. Later deltas then apply to a real
            // number, and the layout holds still during the drag.
            Width = ActualWidth;
            Height = ActualHeight;

            // Removes the caps left by the previous EndResize. Without this, the control could not
            // grow past its last size.
            MaxWidth = double.PositiveInfinity;
            MaxHeight = double.PositiveInfinity;

            // The origin is stored in screen coordinates. Mouse positions stay comparable even
            // though the element moves as the control resizes.
            mResizeOrigin = element.PointToScreen(Mouse.GetPosition(element));
            mResizeStartSize.Width = ActualWidth;
            mResizeStartSize.Height = ActualHeight;

            args.Handled = true;
        }

        /// <summary>
        /// Updates the size.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1062")]
        static private void OnUpdateSize(object sender, ExecutedRoutedEventArgs args)
        {
            var resizableControl = sender as NWRibbonResizeControl;
            if (resizableControl != null)
            {
                resizableControl.OnUpdateSize(args);
            }
        }

        /// <summary>
        /// Executes the update size command.
        /// </summary>
        /// <param name="args">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void OnUpdateSize(ExecutedRoutedEventArgs args)
        {
            var element = args.Parameter as FrameworkElement;
            if (element != null)
            {
                Point currentPos = element.PointToScreen(Mouse.GetPosition(element));
                double xDelta = 0;
                double yDelta = 0;

                xDelta = currentPos.X - mResizeOrigin.X;
                yDelta = currentPos.Y - mResizeOrigin.Y;

                // The size is the start size plus the mouse offset, clamped at zero. For example,
                // a start width of 200 with a drag of -250 gives 0, and a drag of +30 gives 230.
                Width = Math.Max(0, mResizeStartSize.Width + xDelta);
                Height = Math.Max(0, mResizeStartSize.Height + yDelta);
            }
            args.Handled = true;
        }

        /// <summary>
        /// Called when [end resize].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1062")]
        static private void OnEndResize(object sender, ExecutedRoutedEventArgs args)
        {
            var resizableControl = sender as NWRibbonResizeControl;
            if (resizableControl != null)
            {
                resizableControl.OnEndResize(args);
            }
        }

        /// <summary>
        /// Called when [end resize].
        /// </summary>
        /// <param name="args">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void OnEndResize(ExecutedRoutedEventArgs args)
        {
            // If no resize started, Width is still auto (NaN), and the current caps are kept.
            if(Double.IsNaN(Width) || Double.IsNaN(Height))
            {
                args.Handled = true;
                return;
            }
            // The dragged size becomes the maximum, and the size returns to auto. Content can then
            // shrink below that size but not grow past it.
            MaxWidth = Width;
            MaxHeight = Height;
            Width = Double.NaN;
            Height = Double.NaN;

            args.Handled = true;
        }

        private static RoutedCommand StartResizeCommand;
        private static RoutedCommand UpdateSizeCommand;
        private static RoutedCommand EndResizeCommand;
        private Point mResizeOrigin;
        private Size mResizeStartSize;
    }

    /// <summary>
    /// Custom grid control that provides resizing support.
    /// </summary>
    public class NWRibbonResizeControlGrid : Grid
    {
        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.MouseLeftButtonDown"/> routed event.
        /// </summary>
        /// <param name="e">The event data for the event.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Only single clicks start a resize. A double click does not start a second drag.
            if (e.ClickCount == 1)
            {
                var element = e.Source as FrameworkElement;
                if (element != null)
                {
                    // Capturing the mouse keeps move and release events coming while the pointer
                    // is outside the grip. The button-up handler relies on this capture to know a
                    // drag is in progress.
                    element.CaptureMouse();
                    NWRibbonResizeControl.StartResize.Execute(element, element);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.MouseLeftButtonUp"/> routed event.
        /// </summary>
        /// <param name="e">The event data for the event.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            FrameworkElement element = e.Source as FrameworkElement;
            if (element != null)
            {
                // The drag ends only if this element holds the capture, so a release without a
                // drag is ignored.
                if (element.IsMouseCaptured)
                {
                    // The size is fixed before the capture is released.
                    NWRibbonResizeControl.EndResize.Execute(element, element);
                    element.ReleaseMouseCapture();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.UIElement.MouseMove"/> event.
        /// </summary>
        /// <param name="e">The event data for the event.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            FrameworkElement element = e.Source as FrameworkElement;
            // Any move with the left button held updates the size relative to the stored origin.
            // The update runs even if no StartResize reached the control, and in that case the
            // default origin and size are used.
            if (e.LeftButton == MouseButtonState.Pressed && element != null)
            {
                NWRibbonResizeControl.UpdateSize.Execute(element, element);
                e.Handled = true;
            }
        }
    }
}
