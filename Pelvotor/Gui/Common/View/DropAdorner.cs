using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Abstract class definition for a drop adorner.
    /// Drop adorners allow the user to render something outside of the normal boundaries of the control that
    /// is being hovered over or closest to the cursor / mouse position.
    /// </summary>
    /// <remarks>Very useful in grid scenarios where you may wish to render the adorner over rows contained within the grid but beyond the actual boundaries of the grid panel</remarks>
    public abstract class DropAdorner : Adorner
    {
        /// <summary>Constructor</summary>
        /// <param name="adorned_element">UI element the adorner is attached to</param>
        protected DropAdorner(UIElement adorned_element) : base(adorned_element)
        {
            // The adorner sits above the element. If it were hit-testable, it would capture the
            // drag events meant for the element beneath.
            IsHitTestVisible = false;
        }

        /// <summary>Update drop validity</summary>
        /// <param name="is_valid">True if a drop is possible</param>
        internal void UpdateDropValidity(bool is_valid)
        {
            // No repaint is requested here. The new validity shows on the next render, such as the
            // one triggered by a mouse position update.
            IsDropValid = is_valid;
        }

        /// <summary>Update mouse position</summary>
        /// <param name="position">New position the mouse is currently located</param>
        internal void UpdateMousePosition(Point position)
        {
            Position = position;
            ((AdornerLayer)Parent).Update(AdornedElement);
        }

        /// <summary>Called to perform the actual render. Do not use the OnRender call directly on DropAdorners</summary>
        protected abstract void OnDropRender(DrawingContext drawingContext);

        /// <inheritdoc />
        protected sealed override void OnRender(DrawingContext drawingContext)
        {
            // Subclasses draw nothing while a drop is invalid, and the sealed override keeps them
            // from bypassing this check.
            if (IsDropValid)
                OnDropRender(drawingContext);
        }

        /// <summary>Mouse position with respect to rendering target. There may be multiple rendering targets, the 
        /// drop target object should restrict its rendering to within the client area of the adorned element - therefore
        /// the rendering position needs to be relative to that element</summary>
        protected Point Position { get; private set; }

        /// <summary>Determines whether a drop of the current item would be valid</summary>
        protected bool IsDropValid { get; private set; }
    }
}
