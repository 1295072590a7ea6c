/*
 * Starts WPF drag-and-drop from a UIElement that has a data object provider attached, and can show
 * a preview adorner that follows the pointer. Attaching a provider hooks three preview mouse
 * handlers: pressing the configured button, if the optional hit test allows it, stores the press
 * point; releasing that button clears it; moving beyond the system minimum drag distance runs
 * DoDragDrop. DoDragDrop picks the window, or the child of a hosting ElementHost, as the adorned
 * element, hooks its drag events so the adorner is added, moved and removed, runs the blocking
 * DragDrop.DoDragDrop and then undoes every change. Drag state lives in private attached
 * properties on the source and on the adorned element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Documents;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Wrapper class for handling initialization of a drag/drop operation.
    /// </summary>
    public static class DragSource
    {
        #region Api

        /// <summary>
        /// Must return the same DragAdorner instance on every call during a drag: it is called when
        /// the drag starts and again in each tracking handler, and the instance added to the layer
        /// is the one later moved and removed.
        /// </summary>
        public delegate DragAdorner DragAdornerDelegate( );

        /// <summary>
        /// Delegate, which checks if a drag operation should be executed
        /// for the sender. This may be useful for composite UI elements,
        /// like for example ListBoxItem's, which have child elements,
        /// which are specified as not being taken into account for a
        /// drag operation initialization.
        /// </summary>
        public delegate bool HitTestDelegate( IInputElement input_element, Point hit );

        /// <summary>
        /// Every attached property, public and private, is registered here so the static property
        /// fields are set before any accessor or handler reads them.
        /// </summary>
        static DragSource()
        {
            DataObjectProviderProperty
                = DependencyProperty.RegisterAttached( "DataObjectProvider",
                                                       typeof( IDataObjectProvider ),
                                                       typeof( DragSource ),
                                                       new PropertyMetadata( DataObjectProviderChanged ) );

            // Defaults: any drop effect is allowed, and the left button starts a drag unless the
            // element sets another.
            AllowedEffectsProperty
                = DependencyProperty.RegisterAttached( "AllowedEffects",
                                                       typeof( DragDropEffects ),
                                                       typeof( DragSource ),
                                                       new PropertyMetadata( DragDropEffects.All ) );

            DragButtonProperty
                = DependencyProperty.RegisterAttached( "DragButton",
                                                       typeof( MouseButton ),
                                                       typeof( DragSource ),
                                                       new PropertyMetadata( MouseButton.Left ) );

            HitTestProperty
                = DependencyProperty.RegisterAttached( "HitTest",
                                                       typeof( HitTestDelegate ),
                                                       typeof( DragSource ) );

            AdornerProperty
                = DependencyProperty.RegisterAttached( "Adorner",
                                                       typeof( DragAdornerDelegate ),
                                                       typeof( DragSource ) );

            // The three private properties hold drag state: the press point on the source, and
            // during a drag the source element and the adorner layer on the adorned element.
            CachedPointProperty
                = DependencyProperty.RegisterAttached( "CachedPoint",
                                                       typeof( Point? ),
                                                       typeof( DragSource ) );

            DragUIElementProperty
                = DependencyProperty.RegisterAttached("DragUIElement",
                                                       typeof( System.Windows.UIElement ),
                                                       typeof( DragSource ) );

            CachedAdornerLayerProperty
                = DependencyProperty.RegisterAttached("CachedAdornerLayer",
                                                       typeof( AdornerLayer ),
                                                       typeof( DragSource ) );
        }

        #endregion // Api

        #region DataObjectProvider

        static void DataObjectProviderChanged( DependencyObject sender,
                                               DependencyPropertyChangedEventArgs e )
        {
            // Precondition: the provider may only be attached to a UIElement, otherwise this cast
            // throws.
            var ui_sender = (System.Windows.UIElement)sender;

            // Handlers are hooked only on a null to non-null change and unhooked only on the
            // reverse, so replacing one provider with another keeps a single set of handlers.
            if ( e.OldValue == null && e.NewValue != null )
            {
                ui_sender.PreviewMouseUp += PreviewMouseUpHandler;
                ui_sender.PreviewMouseDown += PreviewMouseDownHandler;
                ui_sender.PreviewMouseMove += PreviewMouseMoveHandler;
            }

            if ( e.OldValue != null && e.NewValue == null )
            {
                ui_sender.PreviewMouseUp -= PreviewMouseUpHandler;
                ui_sender.PreviewMouseMove -= PreviewMouseMoveHandler;
                ui_sender.PreviewMouseDown -= PreviewMouseDownHandler;
            }
        }

        public static DependencyProperty DataObjectProviderProperty { get; private set; }

        [AttachedPropertyBrowsableForType( typeof( System.Windows.UIElement ) )]
        public static IDataObjectProvider GetDataObjectProvider( DependencyObject obj )
        {
            return (IDataObjectProvider)obj.GetValue( DataObjectProviderProperty );
        }

        public static void SetDataObjectProvider( DependencyObject obj, IDataObjectProvider value )
        {
            obj.SetValue( DataObjectProviderProperty, value );
        }

        #endregion // DataObjectProvider

        #region CachedPoint

        static DependencyProperty CachedPointProperty { get; set; }

        static Nullable<Point> GetCachedPoint( DependencyObject obj )
        {
            return (Nullable<Point>)obj.GetValue( CachedPointProperty );
        }

        static void SetCachedPoint( DependencyObject obj, Nullable<Point> value )
        {
            obj.SetValue( CachedPointProperty, value );
        }

        /// <summary>
        /// Setting UnsetValue clears the local value, so GetCachedPoint returns null again and
        /// mouse moves are no longer watched.
        /// </summary>
        static void UnsetCachedPoint( DependencyObject obj )
        {
            obj.SetValue( CachedPointProperty, DependencyProperty.UnsetValue );
        }

        #endregion // CachedPoint

        #region CachedAdornerLayer

        static DependencyProperty CachedAdornerLayerProperty { get; set; }

        private static AdornerLayer GetCachedAdornerLayer( DependencyObject obj )
        {
            return (AdornerLayer)obj.GetValue( CachedAdornerLayerProperty );
        }

        private static void SetCachedAdornerLayer( DependencyObject obj, AdornerLayer value )
        {
            obj.SetValue( CachedAdornerLayerProperty, value );
        }

        private static void UnsetCachedAdornerLayer( DependencyObject obj )
        {
            obj.SetValue( CachedAdornerLayerProperty, DependencyProperty.UnsetValue );
        }

        #endregion // CachedAdornerLayer

        #region DragUIElement

        static DependencyProperty DragUIElementProperty { get; set; }

        static System.Windows.UIElement GetDragUIElement(DependencyObject obj)
        {
            return (System.Windows.UIElement)obj.GetValue( DragUIElementProperty );
        }

        static void SetDragUIElement(DependencyObject obj, System.Windows.UIElement value)
        {
            obj.SetValue( DragUIElementProperty, value );
        }

        static void UnsetDragUIElement(DependencyObject obj)
        {
            obj.SetValue( DragUIElementProperty, DependencyProperty.UnsetValue );
        }

        #endregion // DragUIElement

        #region AllowedEffects

        public static DependencyProperty AllowedEffectsProperty { get; private set; }

        [AttachedPropertyBrowsableForType( typeof( System.Windows.UIElement ) )]
        public static DragDropEffects GetAllowedEffects( DependencyObject obj )
        {
            return (DragDropEffects)obj.GetValue( AllowedEffectsProperty );
        }

        public static void SetAllowedEffects( DependencyObject obj, DragDropEffects value )
        {
            obj.SetValue( AllowedEffectsProperty, value );
        }

        #endregion // AllowedEffects

        #region DragButton

        public static DependencyProperty DragButtonProperty { get; private set; }

        [AttachedPropertyBrowsableForType( typeof( System.Windows.UIElement ) )]
        public static MouseButton GetDragButton( DependencyObject obj )
        {
            return (MouseButton)obj.GetValue( DragButtonProperty );
        }

        public static void SetDragButton( DependencyObject obj, MouseButton value )
        {
            obj.SetValue( DragButtonProperty, value );
        }

        #endregion // DragButton

        #region Adorner

        public static DependencyProperty AdornerProperty { get; private set; }

        [AttachedPropertyBrowsableForType( typeof( System.Windows.UIElement ) )]
        public static DragAdornerDelegate GetAdorner( DependencyObject obj )
        {
            return (DragAdornerDelegate)obj.GetValue( AdornerProperty );
        }

        public static void SetAdorner( DependencyObject obj, DragAdornerDelegate value )
        {
            obj.SetValue( AdornerProperty, value );
        }

        #endregion // Adorner

        #region HitTest

        public static DependencyProperty HitTestProperty { get; private set; }

        [AttachedPropertyBrowsableForType( typeof( System.Windows.UIElement ) )]
        public static HitTestDelegate GetHitTest( DependencyObject obj )
        {
            return (HitTestDelegate)obj.GetValue( HitTestProperty );
        }

        public static void SetHitTest( DependencyObject obj, HitTestDelegate value )
        {
            obj.SetValue( HitTestProperty, value );
        }

        #endregion // HitTest

        #region DragDrop

        static void PreviewMouseDownHandler( object sender, MouseButtonEventArgs e )
        {
            var ui_sender = (System.Windows.UIElement)sender;

            // The hit test gets a position relative to the sender, while the stored point is
            // relative to the root so it matches the position read in the move handler.
            var hit_test = GetHitTest( ui_sender );
            bool continue_drag = true;
            if ( hit_test != null )
            {
                var point = e.GetPosition( ui_sender );
                continue_drag = hit_test( ui_sender, point );
            }

            // A press of another button, or one the hit test rejects, leaves any earlier stored
            // point as it is.
            if ( continue_drag && e.ChangedButton == GetDragButton( ui_sender ) )
                SetCachedPoint( ui_sender, e.GetPosition( null ) );
        }

        static void PreviewMouseUpHandler( object sender, MouseButtonEventArgs e )
        {
            var ui_sender = (System.Windows.UIElement)sender;

            // Only releasing the drag button ends the pending drag; releasing another button keeps
            // the stored point.
            if ( e.ChangedButton == GetDragButton( ui_sender ) )
            {
                if ( GetCachedPoint( ui_sender ).HasValue )
                    UnsetCachedPoint( ui_sender );
            }
        }

        static void PreviewMouseMoveHandler( object sender, MouseEventArgs e )
        {
            var ui_sender = (System.Windows.UIElement)sender;
            var cached_point = GetCachedPoint( ui_sender );
            // No stored point means no press of the drag button is pending, so the move is
            // ignored.
            if ( cached_point.HasValue )
            {
                var p = e.GetPosition( null );

                // Either axis suffices: with both minimums at 4, moving from (10, 10) to (13, 15)
                // starts a drag because 5 exceeds 4 vertically although 3 does not horizontally.
                if ( Math.Abs( p.X - cached_point.Value.X ) > SystemParameters.MinimumHorizontalDragDistance
                     || Math.Abs( p.Y - cached_point.Value.Y ) > SystemParameters.MinimumVerticalDragDistance )
                    ui_sender.Dispatcher.Invoke( new Action<System.Windows.UIElement>( DoDragDrop ), ui_sender );
            }
        }

        /// <summary>
        /// Attempt to find a DragAdorner that should be used
        /// for the drag operation. The system only looks for
        /// a top level window, otherwise, it won't give a
        /// adorner element back.
        /// </summary>
        /// <param name="ui_sender">The UI_element that initiated the drag.</param>
        static void DoDragDrop( System.Windows.UIElement ui_sender )
        {
            // adorned_element stays null when no delegate is set, the delegate returns null, or
            // neither a window nor a hosting ElementHost child is found; the drag then runs
            // without a preview.
            System.Windows.UIElement adorned_element = null;
            DragAdorner adorner = null;

            var adorner_delegate = GetAdorner( ui_sender );
            if ( adorner_delegate != null )
            {
                adorner = adorner_delegate();
                if ( adorner != null )
                {
                    // Window.GetWindow returns null when the source is not inside a WPF Window, as
                    // when it is hosted in Windows Forms.
                    var window = Window.GetWindow( ui_sender );
                    if ( window != null )
                    {
                        // Preferred method --- just in case the drag operation
                        // started inside a regular window.
                        adorned_element = window;
                    }
                    else
                    {
                        // The source is not inside a WPF Window, so the code assumes it is hosted
                        // in a Windows Forms ElementHost and adorns that host's root child. If the
                        // handle belongs to some other control, no preview is shown.
                        var hwnd_source = PresentationSource.FromDependencyObject( ui_sender ) as HwndSource;
                        if ( hwnd_source != null )
                        {
                            // FromChildHandle finds the Windows Forms control owning the source's
                            // window handle; only an ElementHost that has a child is used.
                            var element_host = System.Windows.Forms.Control.FromChildHandle( hwnd_source.Handle ) as System.Windows.Forms.Integration.ElementHost;
                            var child = element_host != null ? element_host.Child : null;
                            if ( child != null )
                            {
                                adorned_element = child;
                            }
                        }
                    }
                }
            }

            bool previous_allow_drop = false;
            if ( adorner != null && adorned_element != null )
            {
                // AllowDrop is switched on so the adorned element receives the drag events that
                // drive the preview; the previous value is restored after the drag.
                previous_allow_drop = adorned_element.AllowDrop;
                adorned_element.AllowDrop = true;
                // The source is stored on the adorned element because the tracking handlers only
                // see the adorned element as sender and need the source's Adorner delegate.
                SetDragUIElement( adorned_element, ui_sender );
                // The layer is looked up once and cached so every tracking handler and the cleanup
                // work on the same layer.
                SetCachedAdornerLayer( adorned_element, GetTopmostAdornerLayer( adorned_element ) );
                // Giving the adorner the source's DataContext lets its bindings show the dragged
                // item; the cast requires the source to be a FrameworkElement.
                adorner.DataContext = ( (FrameworkElement)ui_sender ).DataContext;
                // Preview handlers add, move and remove the adorner as the pointer enters, crosses
                // and leaves; the bubbling handlers run only where no inner drop target handled
                // the event.
                adorned_element.PreviewDragEnter += AdornerTrackingPreviewDragEnter;
                adorned_element.PreviewDragLeave += AdornerTrackingPreviewDragLeave;
                adorned_element.PreviewDragOver += AdornerTrackingPreviewDragOver;
                adorned_element.DragEnter += AdornerTrackingDragEnter;
                adorned_element.DragLeave += AdornerTrackingDragLeave;
                adorned_element.DragOver += AdornerTrackingDragOver;
            }

            // DragDrop.DoDragDrop returns only after the drop completes or is cancelled, so the
            // cleanup below follows the whole drag.
            DragDrop.DoDragDrop(
                ui_sender,
                GetDataObjectProvider( ui_sender ).ProvideDataObject(),
                GetAllowedEffects( ui_sender ) );

            if ( adorner != null && adorned_element != null )
            {
                adorned_element.DragOver -= AdornerTrackingDragOver;
                adorned_element.DragLeave -= AdornerTrackingDragLeave;
                adorned_element.DragEnter -= AdornerTrackingDragEnter;
                adorned_element.PreviewDragOver -= AdornerTrackingPreviewDragOver;
                adorned_element.PreviewDragLeave -= AdornerTrackingPreviewDragLeave;
                adorned_element.PreviewDragEnter -= AdornerTrackingPreviewDragEnter;
                var cached_layer = GetCachedAdornerLayer( adorned_element );
                // Removing here clears a preview still left in the layer, as when the drop happens
                // over the adorned element instead of the pointer leaving it.
                if ( cached_layer != null )
                    cached_layer.Remove( adorner );
                UnsetCachedAdornerLayer( adorned_element );
                UnsetDragUIElement( adorned_element );
                adorned_element.AllowDrop = previous_allow_drop;
            }

            // Clearing the press point keeps later mouse moves from starting another drag from a
            // stale point, whether or not the button release reached PreviewMouseUp.
            UnsetCachedPoint( ui_sender );
        }

        #endregion // DragDrop
        #region AdornerTracking

        /// <summary>
        /// Checks every immediate child for an adorner layer before descending into any of them,
        /// then descends child by child; the first layer found wins and null means none exists
        /// below topmost_dobj.
        /// </summary>
        private static AdornerLayer GetTopmostAdornerLayer(DependencyObject topmost_dobj)
        {
            foreach (var child in DependencyOperations.GetImmediateChildren(topmost_dobj))
            {
                if ( child is Visual )
                {
                    var layer = AdornerLayer.GetAdornerLayer( (Visual)child );
                    if ( layer != null )
                        return layer;
                }
            }

            foreach ( var child in DependencyOperations.GetImmediateChildren(topmost_dobj) )
            {
                var layer = GetTopmostAdornerLayer( child );
                if ( layer != null )
                    return layer;
            }

            return null;
        }
        /// <summary>
        /// Reached only when no element inside the adorned element handled the event, so places
        /// without a drop target show the no-drop effect; marking it handled stops it rising
        /// further.
        /// </summary>
        private static void AdornerTrackingDragEnter(object sender, System.Windows.DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private static void AdornerTrackingDragLeave(object sender, System.Windows.DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private static void AdornerTrackingDragOver(object sender, System.Windows.DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// The adorner joins the cached layer each time the pointer enters the adorned element and
        /// leaves it on drag leave, so the preview shows only while the pointer is over it.
        /// </summary>
        private static void AdornerTrackingPreviewDragEnter(object sender, System.Windows.DragEventArgs e)
        {
            var adorned_element = (DependencyObject)sender;
            var drag_element = GetDragUIElement(adorned_element);
            var layer = GetCachedAdornerLayer(adorned_element);
            if (drag_element != null && layer != null)
            {
                var adorner_delegate = GetAdorner(drag_element);
                if (adorner_delegate != null)
                {
                    var adorner = adorner_delegate();
                    if (adorner != null)
                        layer.Add(adorner);
                }
            }
        }

        private static void AdornerTrackingPreviewDragLeave(object sender, System.Windows.DragEventArgs e)
        {
            var adorned_element = (DependencyObject)sender;
            var drag_element = GetDragUIElement(adorned_element);
            var layer = GetCachedAdornerLayer(adorned_element);
            if (drag_element != null && layer != null)
            {
                var adorner_delegate = GetAdorner(drag_element);
                if (adorner_delegate != null)
                {
                    var adorner = adorner_delegate();
                    if (adorner != null)
                        layer.Remove(adorner);
                }
            }
        }

        /// <summary>
        /// Runs on every drag-over to move the preview; UpdateMousePosition needs the adorner
        /// already added by PreviewDragEnter.
        /// </summary>
        private static void AdornerTrackingPreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            var adorned_element = (DependencyObject)sender;
            var drag_element = GetDragUIElement(adorned_element);
            var layer = GetCachedAdornerLayer(adorned_element);
            if (drag_element != null && layer != null)
            {
                // The position is taken relative to the layer, the space in which the adorner's
                // translation is applied.
                var mouse_pos = e.GetPosition(layer);
                var adorner_delegate = GetAdorner(drag_element);
                if (adorner_delegate != null)
                {
                    var adorner = adorner_delegate();
                    if (adorner != null)
                        adorner.UpdateMousePosition(mouse_pos);
                }
            }
        }
        #endregion // AdornerTracking
    }

    /// <summary>
    /// Abstract class to store position-relevant information about a drag
    /// operation indicator.
    /// </summary>
    public abstract class DragAdorner : Adorner
    {
        protected DragAdorner( System.Windows.UIElement adorned_element ) : base( adorned_element )
        {
            // Not hit-testable, so the preview under the pointer does not become the target of
            // drag events meant for elements beneath it.
            this.IsHitTestVisible = false;
        }
        /// <summary>
        /// Valid only while the adorner sits in an AdornerLayer, since Parent is cast to one;
        /// Update makes the layer recompute the transform so the new position shows.
        /// </summary>
        internal void UpdateMousePosition( Point position )
        {
            m_position = position;
            ((AdornerLayer)this.Parent).Update( AdornedElement );
        }

        /// <summary>
        /// The incoming transform applies first, then a shift by the stored position: with
        /// m_position (120, 40) and the adorned element at the layer's origin, the adorner's
        /// top-left corner lands at (120, 40).
        /// </summary>
        public override GeneralTransform GetDesiredTransform( GeneralTransform transform )
        {
            var result = new GeneralTransformGroup();
            result.Children.Add( transform );
            result.Children.Add( new TranslateTransform( m_position.X, m_position.Y ) );
            return result;
        }

        #region Internal

        /// <summary>
        /// Pointer position in adorner layer coordinates; it stays (0, 0) until the first
        /// drag-over.
        /// </summary>
        Point m_position;
        #endregion // Internal
    }
}
