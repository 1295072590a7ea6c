using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Helpers for moving through the visual and logical trees, and for listing the dependency
    /// properties and bindings on an object.
    /// </summary>
    public static class DependencyOperations
    {
        #region External
        
        /// <summary>
        /// This method is an alternative to WPF's
        /// <see cref="VisualTreeHelper.GetParent"/> method, which also
        /// supports content elements. Keep in mind that for content element,
        /// this method falls back to the logical tree of the element.
        /// </summary>
        /// <param name="child">The item to be processed.</param>
        /// <returns>The submitted item's parent, if available. Otherwise null.</returns>
        public static DependencyObject GetParentObject( DependencyObject child )
        {
            // Throws ArgumentException rather than ArgumentNullException for a null argument.
            if ( child == null )
                throw new System.ArgumentException( "Pretty hard to get the parent of a null object", "child" );

            //handle content elements separately
            var content = child as ContentElement;
            if ( content != null )
            {
                var parent = ContentOperations.GetParent( content );
                if ( parent != null )
                    return parent;

                var frameworkContent = content as FrameworkContentElement;
                if ( frameworkContent != null )
                    return frameworkContent.Parent;

                return null;
            }

            //also try searching for parent in framework elements
            //(such as DockPanel, etc)
            var frameworkElement = child as FrameworkElement;
            // FrameworkElement.Parent is the logical parent. It is checked before the visual
            // parent, so for a templated element the logical parent takes precedence.
            if ( frameworkElement != null )
            {
                var parent = frameworkElement.Parent;

                if ( parent != null )
                    return parent;
            }

            //if it's not a ContentElement, rely on VisualTreeHelper
            if ( child is Visual
                 || child is System.Windows.Media.Media3D.Visual3D )
            {
                return VisualTreeHelper.GetParent( child );
            }

            //fallback to the logical tree of the element
            return LogicalTreeHelper.GetParent( child );
        }

        /// <summary>
        /// Visuals report their visual children. Everything else reports its logical children, with
        /// items that are not DependencyObjects (such as plain strings) skipped. The method never
        /// mixes the two trees.
        /// </summary>
        public static IEnumerable<DependencyObject> GetImmediateChildren( DependencyObject parent )
        {
            if ( parent is Visual
                 || parent is System.Windows.Media.Media3D.Visual3D )
            {
                int visual_count = VisualTreeHelper.GetChildrenCount( parent );
                for ( int i = 0; i < visual_count ; ++i )
                    yield return VisualTreeHelper.GetChild( parent, i );
            }
            else
            {
                foreach ( var child in LogicalTreeHelper.GetChildren( parent ) )
                {
                    if ( child is DependencyObject )
                        yield return (DependencyObject)child;
                }
            }
        }

        /// <summary>
        /// Walks up through GetParentObject, so the path may switch between the logical and visual
        /// trees. Returns null at the root. A null start throws.
        /// </summary>
        public static ParentType FindParent<ParentType>( DependencyObject start ) where ParentType : class
        {
            var parent = GetParentObject( start );
            if ( parent is ParentType )
                return parent as ParentType;
            else if ( parent != null )
                return FindParent<ParentType>( parent );
            return default( ParentType );
        }

        /// <summary>
        /// Follows only the visual tree. A null child, or reaching the root without a match,
        /// returns null.
        /// </summary>
        public static ParentType FindVisualParent<ParentType>( DependencyObject child ) where ParentType : DependencyObject
        {
            if ( child == null )
                return default( ParentType );

            //get parent item
            var parent_object = VisualTreeHelper.GetParent( child );

            //we've reached the end of the tree
            if ( parent_object == null )
                return default( ParentType );

            //check if the parent matches the type we're looking for
            var parent = parent_object as ParentType;
            if ( parent == null )
                return FindVisualParent<ParentType>( parent_object );

            return parent;
        }

        /// <summary>
        /// Attempt to find the first instance of the specified object type.
        /// </summary>
        /// <typeparam name="ChildType">Type of object to look for.</typeparam>
        /// <param name="visual">Subtree to search.</param>
        /// <returns>The first child of the requested object type, or null.</returns>
        public static ChildType FindVisualChild<ChildType>( this DependencyObject visual )
          where ChildType : DependencyObject
        {
            // This is a pre-order depth-first search, so the first match in document order wins,
            // not the shallowest one. Visual3D children are searched as well.
            int child_count = VisualTreeHelper.GetChildrenCount( visual );
            for ( int i = 0 ; i < child_count ; ++i )
            {
                var child = VisualTreeHelper.GetChild( visual, i );
                if ( child != null )
                {
                    var obj = child as ChildType;
                    if ( obj != null )
                        return obj;
                    var child_of_child = FindVisualChild<ChildType>( child );
                    if ( child_of_child != null )
                        return child_of_child;
                }
            }

            return default( ChildType );
        }

        /// <summary>
        /// Enumerate all children, optionally matching
        /// a template for the target child type.
        /// </summary>
        /// <typeparam name="ChildType">
        /// Target child type.
        /// </typeparam>
        /// <param name="parent">
        /// Parent to search within.
        /// </param>
        /// <returns>
        /// Matching child elements.
        /// </returns>
        public static IEnumerable<ChildType> FindVisualChildren<ChildType>( this DependencyObject parent )
            where ChildType : DependencyObject
        {
            // Yields a match before descending into its children, so nested matches appear after
            // their ancestors. A matching element's own descendants are searched as well.
            ChildType child;

            int num_visuals = VisualTreeHelper.GetChildrenCount( parent );
            for ( int i = 0 ; i < num_visuals ; ++i )
            {
                var dObj = VisualTreeHelper.GetChild( parent, i );
                if ( ( child = dObj as ChildType ) != null )
                    yield return child;

                foreach ( var childOfChild in FindVisualChildren<ChildType>( dObj ) )
                    yield return childOfChild;
            }
        }

        /// <summary>
        /// Enumerate a collection of DependencyProperty objects, one
        /// for each DP of the submitted dependency object.
        /// </summary>
        /// <param name="obj">The dependency object to parse.</param>
        /// <returns>A collection of dependency properties</returns>
        public static IEnumerable<DependencyProperty> GetDependencyProperties( DependencyObject obj )
        {
            if ( obj == null )
                throw new System.ArgumentException( "Pretty hard to get the properties of a null object", "obj" );

            // PropertyFilterOptions.All includes properties that have no local value, so every
            // dependency property known for the type is listed.
            foreach ( System.ComponentModel.PropertyDescriptor pd in System.ComponentModel.TypeDescriptor.GetProperties(
                obj, new System.Attribute[] { new System.ComponentModel.PropertyFilterAttribute( System.ComponentModel.PropertyFilterOptions.All ) } ) )
            {
                var dependency_property_descriptor
                    = System.ComponentModel.DependencyPropertyDescriptor.FromProperty( pd );

                if ( dependency_property_descriptor != null )
                    yield return dependency_property_descriptor.DependencyProperty;
            }
        }

        /// <summary>
        /// Enumerate all bindings attached to a dependency object.
        /// </summary>
        /// <param name="obj">The dependency object to parse.</param>
        /// <returns>All binding expressions attached to a dependency object.</returns>
        public static IEnumerable<BindingExpressionBase> GetBindingExpressionBases( DependencyObject obj )
        {
            foreach ( var prop in GetDependencyProperties( obj ) )
            {
                // IsDataBound filters out unbound properties before the expression is fetched. A
                // null expression is still skipped as a guard.
                if ( BindingOperations.IsDataBound( obj, prop ) )
                {
                    var expression = BindingOperations.GetBindingExpressionBase( obj, prop );
                    if ( expression != null )
                        yield return expression;
                }
            }
        }
        #endregion // External
    }
}
