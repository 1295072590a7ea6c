/*
 * Checks the data bindings of a visual subtree once it has loaded, driven by two attached boolean
 * properties. Setting VerifyBindings to true on a FrameworkElement hooks its Loaded event, and
 * setting it to false unhooks it; calls to the hooking method exist only in DEBUG builds. On
 * Loaded the tree is walked depth-first through DependencyOperations and every bound property is
 * checked. Any element with VerifyBindingsStop set to true is skipped together with everything
 * beneath it. A binding counts as broken when it is not active and has no fallback value, with
 * multi and priority bindings judged from their parts.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Diagnostics;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public static class DebugXAML
    {
        #region Construction

        /// <summary>
        /// Both properties are registered on first use of the class, before any accessor reads the
        /// static fields; only VerifyBindings has a change callback, so VerifyBindingsStop is a
        /// passive marker read during the walk.
        /// </summary>
        static DebugXAML()
        {
            VerifyBindingsProperty
                = DependencyProperty.RegisterAttached( "VerifyBindings",
                                                       typeof( bool ),
                                                       typeof( DebugXAML ),
                                                       new PropertyMetadata( VerifyBindingsChanged ) );

            VerifyBindingsStopProperty
                = DependencyProperty.RegisterAttached( "VerifyBindingsStop",
                                                       typeof( bool ),
                                                       typeof( DebugXAML ) );
        }

        #endregion // Construction

        #region Properties

        public static DependencyProperty VerifyBindingsProperty { get; private set; }
        public static DependencyProperty VerifyBindingsStopProperty { get; private set; }

        [AttachedPropertyBrowsableForType( typeof( FrameworkElement ) )]
        public static bool GetVerifyBindings( DependencyObject obj )
        {
            return (bool)obj.GetValue( VerifyBindingsProperty );
        }

        public static void SetVerifyBindings( DependencyObject obj, bool value )
        {
            obj.SetValue( VerifyBindingsProperty, value );
        }

        [AttachedPropertyBrowsableForType( typeof( FrameworkElement ) )]
        public static bool GetVerifyBindingsStop( DependencyObject obj )
        {
            return (bool)obj.GetValue( VerifyBindingsStopProperty );
        }

        public static void SetVerifyBindingsStop( DependencyObject obj, bool value )
        {
            obj.SetValue( VerifyBindingsStopProperty, value );
        }

        #endregion // Properties

        #region Property Changed Callbacks

        static void VerifyBindingsChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
        {
            AttachVerification( sender, e );
        }

        #endregion // Property Changed Callbacks
        #region Implementation

        /// <summary>
        /// Precondition: the property must be set on a FrameworkElement or the cast throws; inside
        /// a designer nothing is hooked, so design surfaces never walk their trees.
        /// </summary>
        [Conditional( "DEBUG" )]
        private static void AttachVerification( DependencyObject sender, DependencyPropertyChangedEventArgs e )
        {
            var control = (FrameworkElement)sender;

            if ( System.ComponentModel.DesignerProperties.GetIsInDesignMode( sender ) )
                return;

            // The callback fires only on a real value change, so false to true adds one handler
            // and true to false removes it; repeating the same value adds nothing.
            if ( true.Equals( e.NewValue ) )
                control.Loaded += ElementLoaded;

            if ( true.Equals( e.OldValue ) )
                control.Loaded -= ElementLoaded;
        }

        static void ElementLoaded(
            object sender,
            RoutedEventArgs e )
        {
            // Only the element that owns the handler starts a walk, so each enabled element checks
            // its own subtree when it loads.
            if ( e.OriginalSource != sender )
                return;

            RecurseDownObjectTree( (DependencyObject)sender );
        }

        static void RecurseDownObjectTree( DependencyObject obj )
        {
            // A marked element is skipped before its own bindings are checked and its children are
            // never visited, so a whole subtree can be excluded.
            var stop_marker = obj.GetValue( VerifyBindingsStopProperty );
            if ( stop_marker != null && true.Equals( stop_marker ) )
                return;

            CheckBindings( obj );

            foreach ( var child in DependencyOperations.GetImmediateChildren( obj ) )
                RecurseDownObjectTree( child );
        }

        static void CheckBindings( DependencyObject obj )
        {
            foreach ( var e in DependencyOperations.GetBindingExpressionBases( obj ) )
            {
                string output;
                CheckSpecificBindingExpression( e, out output );
            }
        }

        /// <summary>
        /// Returns false for a broken binding and fills format_output with a description; an Active
        /// binding, or one with a FallbackValue, returns true with an empty message.
        /// </summary>
        static bool CheckSpecificBindingExpression( System.Windows.Data.BindingExpressionBase exp, out string format_output )
        {
            format_output = string.Empty;

            // Example: a Path naming a missing property leaves Status at PathError, so with no
            // FallbackValue it is inspected, while any FallbackValue makes it pass. Inactive
            // expressions of other types fall through and pass.
            if ( ( exp.Status != BindingStatus.Active )
                 && ( exp.ParentBindingBase.FallbackValue == DependencyProperty.UnsetValue ) )
            {
                // The flags include NonPublic so the property is found even when it is not public;
                // its value is the element the binding targets.
                var prop
                    = typeof( System.Windows.Data.BindingExpressionBase ).GetProperty
                      (
                          "TargetElement",
                          System.Reflection.BindingFlags.Instance
                          | System.Reflection.BindingFlags.Public
                          | System.Reflection.BindingFlags.NonPublic
                          | System.Reflection.BindingFlags.GetProperty
                      );

                var target_element = (DependencyObject)prop.GetValue( exp, null );
                var target_prop = exp.TargetProperty;

                var binding = exp as BindingExpression;
                if ( binding != null )
                {
                    // Target element and property fill slots 3 and 4, data item, element name and
                    // source path slots 0 to 2; any missing part prints as null.
                    format_output = string.Format( "Binding error on:\nTarget Element: {3}\nTarget Property: {4}\nData Item: {0}\nElement Name: {1}\nSource Path: {2}",
                                                   binding.DataItem != null ? binding.DataItem : "null",
                                                   binding.ParentBinding.ElementName != null ? binding.ParentBinding.ElementName : "null",
                                                   binding.ParentBinding.Path != null ? binding.ParentBinding.Path.Path : "null",
                                                   target_element != null ? target_element.ToString() : "null",
                                                   target_prop != null ? target_prop.ToString() : "null" );

                    return false;
                }

                var multi_binding = exp as MultiBindingExpression;
                if ( multi_binding != null )
                {
                    bool broken = false;
                    // A multi-binding fails as soon as one part fails; with no parts, or none
                    // failing, it passes.
                    foreach ( var e in multi_binding.BindingExpressions )
                    {
                        if ( !CheckSpecificBindingExpression( e, out format_output ) )
                        {
                            broken = true;
                            break;
                        }
                    }

                    if ( broken )
                        return false;
                }

                var priority_binding = exp as PriorityBindingExpression;
                if ( priority_binding != null )
                {
                    bool working = false;
                    // A priority binding passes if any part passes, so three parts where only the
                    // second works still pass; with no parts, or none working, it fails.
                    foreach ( var e in priority_binding.BindingExpressions )
                    {
                        if ( CheckSpecificBindingExpression( e, out format_output ) )
                        {
                            working = true;
                            break;
                        }
                    }

                    if ( !working )
                        return false;
                }
            }
            return true;
        }
        #endregion // Implementation
    }
}
