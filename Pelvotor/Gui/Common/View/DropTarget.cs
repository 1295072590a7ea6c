using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Attached properties that turn any UIElement into a drop target driven by an ICommand. An
    /// optional hit test delegate refines the allowed effects, and an optional adorner shows where
    /// the drop would land.
    /// </summary>
    public static class DropTarget
    {
        #region Delegate Types

        /// <summary>Drag leave delegate</summary>
        public delegate void DragLeaveDelegate(IInputElement ui_sender);

        /// <summary>Hit test delegate</summary>
        /// <remarks>
        ///     If no additional instructions are required, and the sender is not affected by the
        ///     input element (e.g. background for a list box), then simply return null 
        /// </remarks>
        /// <param name="input_element">Drop sender control</param>
        /// <param name="hit">Hit location</param>
        /// <param name="key_states">Current key states</param>
        /// <param name="allowed_effects">Effects allowed by the data source</param>
        /// <param name="additional_instructions">Additional drop instructions</param>
        /// <param name="affected_element">Affected element for visual feedback. Will default to the ui sender</param>
        /// <param name="formats">Formats available in the drag and drop object</param>
        /// <returns>Relevant drag drop effects based on key states etc.</returns>
        public delegate DragDropEffects HitTestDelegate(IInputElement input_element, Point hit, DragDropKeyStates key_states, DragDropEffects allowed_effects, out object additional_instructions, ref UIElement affected_element, string[] formats);

        /// <summary>Drop adorner delegate</summary>
        public delegate DropAdorner DropAdornerDelegate();

        #endregion

        /// <summary>Drop parameters reused for each command query and execution</summary>
        private static DropParameters m_cached_params;

        /// <summary>Element last flagged as a possible drop target, stored on the drop target</summary>
        private static readonly DependencyProperty FlaggedElementProperty = DependencyProperty.RegisterAttached(
            "FlaggedElement", typeof(UIElement), typeof(DropTarget));

        /// <summary>Static constructor</summary>
        static DropTarget()
        {
            // One parameter object is shared by every drop target and overwritten on each drag
            // event. A command must read its values during the call and not keep the reference.
            m_cached_params = new DropParameters();

            CommandProperty = DependencyProperty.RegisterAttached(
                nameof(Command), typeof(ICommand), typeof(DropTarget), 
                new PropertyMetadata(CommandChanged));

            CommandParameterProperty = DependencyProperty.RegisterAttached(
                "CommandParameter", typeof(object), typeof(DropTarget));

            CommandTargetProperty = DependencyProperty.RegisterAttached(
                "CommandTarget", typeof(IInputElement), typeof(DropTarget));

            HitTestProperty = DependencyProperty.RegisterAttached(
                "HitTest", typeof(HitTestDelegate), typeof(DropTarget));

            AdornerProperty = DependencyProperty.RegisterAttached(
                "Adorner", typeof(DropAdornerDelegate), typeof(DropTarget));

            DragLeaveProperty = DependencyProperty.RegisterAttached(
                "DragLeave", typeof(DragLeaveDelegate), typeof(DropTarget));

            IsPossibleDropTargetProperty = DependencyProperty.RegisterAttached(
                "IsPossibleDropTarget", typeof(bool), typeof(DropTarget));
        }

        /// <summary>Command changed event</summary>
        /// <remarks>Hook up processing events as required</remarks>
        /// <param name="sender">The UI sender</param>
        /// <param name="e">Event parameter</param>
        private static void CommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var ui = (UIElement)sender;

            // Handlers are attached only on a null to non-null change. Swapping one command for
            // another keeps the existing subscriptions and never subscribes twice.
            if (e.OldValue == null && e.NewValue != null)
            {
                ui.AllowDrop = true;
                ui.Drop += DropHandler;
                ui.DragLeave += DragLeaveHandler;
                ui.DragOver += DragOverHandler;
                ui.PreviewDragEnter += PreviewDragEnterHandler;
                ui.PreviewDragLeave += PreviewDragLeaveHandler;
                ui.PreviewDragOver += PreviewDragOverHandler;
                ui.PreviewDrop += PreviewDropHandler;
            }

            // Removing the command detaches everything and turns AllowDrop off again.
            if (e.OldValue != null && e.NewValue == null)
            {
                ui.PreviewDrop -= PreviewDropHandler;
                ui.PreviewDragEnter -= PreviewDragEnterHandler;
                ui.PreviewDragLeave -= PreviewDragLeaveHandler;
                ui.PreviewDragOver -= PreviewDragOverHandler;
                ui.DragOver -= DragOverHandler;
                ui.DragLeave -= DragLeaveHandler;
                ui.Drop -= DropHandler;
                ui.AllowDrop = false;
            }
        }

        /// <summary>Drop handler</summary>
        /// <param name="sender">Drop sender</param>
        /// <param name="e">Arguments</param>
        private static void DropHandler(object sender, DragEventArgs e)
        {
            UIElement ui = (UIElement) sender;
            UIElement affected_ui;
            // Effects are recomputed at drop time from the drop position and current keys, so the
            // command sees the same effects and instructions a final DragOver would have produced.
            object additional_info = UpdateDropEffects(ui, e, out affected_ui);

            // Nothing runs when the hit test, the default key rules or CanExecute reduced the
            // effects to None.
            if (e.Effects != 0)
            {
                var command = GetCommand(ui);
                var param = GetCommandParameter(ui);
                m_cached_params.DataObject = e.Data;
                m_cached_params.DropEffect = e.Effects;
                m_cached_params.Instructions = additional_info;
                m_cached_params.Parameter = param;
                CommandHelper.Execute(ui, command, m_cached_params, GetCommandTarget(ui));
            }

            // The drop ends the drag for this element too, so the possible-target flag and drag
            // leave delegate are processed just as on a real leave.
            var drop_effects = e.Effects;
            DragLeaveHandler(sender, e);
            e.Effects = drop_effects;
            // Marking the event handled keeps ancestor drop targets from acting on the same drop.
            e.Handled = true;
        }
        /// <summary>Drag over event processing handler</summary>
        /// <param name="sender">Drag sender</param>
        /// <param name="e">Arguments</param>
        private static void DragOverHandler(object sender, DragEventArgs e)
        {
            var ui = (UIElement)sender;
            UIElement affected_ui;
            UpdateDropEffects(ui, e, out affected_ui);
            var flagged = (UIElement)ui.GetValue(FlaggedElementProperty);
            if (flagged != null && (flagged != affected_ui || e.Effects == 0))
                UnsetIsPossibleDropTarget(flagged);
            // The flag goes on the element chosen by the hit test, which may differ from the
            // sender.
            if (e.Effects != 0)
            {
                SetIsPossibleDropTarget(affected_ui, true);
                ui.SetValue(FlaggedElementProperty, affected_ui);
            }
            else
                ui.ClearValue(FlaggedElementProperty);

            e.Handled = true;
        }
        /// <summary>Drag leave event processing handler</summary>
        /// <param name="sender">Drag sender</param>
        /// <param name="e">Arguments</param>
        private static void DragLeaveHandler(object sender, DragEventArgs e)
        {
            var ui_sender = (UIElement) sender;
            UIElement affected_ui;
            // The flag is cleared on the element DragOver last flagged and on the recomputed
            // affected element rather than on the sender.
            UpdateDropEffects(ui_sender, e, out affected_ui);
            UnsetIsPossibleDropTarget(affected_ui);
            var flagged = (UIElement)ui_sender.GetValue(FlaggedElementProperty);
            if (flagged != null)
                UnsetIsPossibleDropTarget(flagged);
            ui_sender.ClearValue(FlaggedElementProperty);

            // The drag leave delegate runs later on the dispatcher, after the current drag or drop
            // event has finished.
            affected_ui.Dispatcher.BeginInvoke((Action) (() =>
            {
                var drag_leave = GetDragLeave(ui_sender);
                drag_leave?.Invoke(ui_sender);
            }));

            e.Handled = true;
        }

        /// <summary>Common helper to handle possibly an adorner</summary>
        /// <param name="obj">Object to find hit test values from</param>
        /// <param name="e">Drag event arguments</param>
        /// <param name="affected_ui">Affected UI element</param>
        /// <returns>Additional information instruction</returns>
        private static object UpdateDropEffects(UIElement obj, DragEventArgs e, out UIElement affected_ui)
        {
            var instruction = UpdateDropEffectsImpl(obj, e, out affected_ui);

            var adorner = GetAdorner(obj);
            if (adorner != null)
            {
                // The delegate is called on every event and must return the same adorner instance
                // each time. Adding, removing and position updates all assume it is the one
                // already in the layer.
                var da = adorner();
                // Validity mirrors the final effects, including a refusal by CanExecute.
                da.UpdateDropValidity(e.Effects != 0);
            }

            return instruction;
        }

        /// <summary>
        /// Common code for the event handlers to work out what the valid drop options are, given the vm
        /// and the event args
        /// </summary>
        /// <param name="obj">Object to find hit test values from</param>
        /// <param name="e">Drag event arguments</param>
        /// <param name="affected_ui">Affected UI element</param>
        /// <returns>Additional information instruction</returns>
        private static object UpdateDropEffectsImpl(UIElement obj, DragEventArgs e, out UIElement affected_ui)
        {
            // Effects start at None so an early return or a hit test rejection reports no drop.
            e.Effects = DragDropEffects.None;
            affected_ui = obj;
            object instruction = null;
            var hit_test = GetHitTest(obj);

            if (hit_test != null)
            {
                IInputElement target = obj;
                Point point = e.GetPosition(target);
                // The hit test result is masked with the source's allowed effects. For example, a
                // hit test returning Copy|Move while the source allows only Move yields Move.
                e.Effects = hit_test(target, point, e.KeyStates, e.AllowedEffects, out instruction,
                    ref affected_ui, e.Data.GetFormats()) & e.AllowedEffects;
            }
            else
            {
                e.Effects = ProcessDefaultEffects(e.KeyStates, e.AllowedEffects);
            }

            // A rejection by the hit test skips CanExecute. Without a hit test, the command is
            // always queried, even when the default rules produced None.
            if (hit_test != null && e.Effects == DragDropEffects.None) 
                return instruction;
            
            var command = GetCommand(obj);
            var parameter = GetCommandParameter(obj);
            m_cached_params.DataObject = e.Data;
            m_cached_params.DropEffect = e.Effects;
            m_cached_params.Instructions = instruction;
            m_cached_params.Parameter = parameter;

            // CanExecute receives the same parameter object shape that Execute gets on the drop.
            var can_execute = CommandHelper.CanExecute(obj, command, m_cached_params, GetCommandTarget(obj));
            if (!can_execute)
                e.Effects = DragDropEffects.None;

            return instruction;
        }

        /// <summary>Default mechanisms for what drag drop effects are appropriate for the given key states</summary>
        /// <param name="key_state">Current key state</param>
        /// <param name="allowed_effects">Effects that are appropriate by the source of the drag</param>
        /// <returns>Effects that the current operation could support</returns>
        public static DragDropEffects ProcessDefaultEffects(DragDropKeyStates key_state, DragDropEffects allowed_effects)
        {
            // Ctrl+Shift gives Link, Ctrl gives Copy and Shift gives Move, each only if the source
            // allows it. Otherwise the order is Move, Copy, Link. For example, Ctrl held with only
            // Move allowed yields Move. Ctrl+Shift with Link not allowed falls through to Copy.
            if (key_state.HasFlag(DragDropKeyStates.ControlKey) && key_state.HasFlag(DragDropKeyStates.ShiftKey)
                                                                && allowed_effects.HasFlag(DragDropEffects.Link))
            {
                return DragDropEffects.Link;
            }
            if (key_state.HasFlag(DragDropKeyStates.ControlKey) && allowed_effects.HasFlag(DragDropEffects.Copy))
            {
                return DragDropEffects.Copy;
            }
            if (key_state.HasFlag(DragDropKeyStates.ShiftKey) && allowed_effects.HasFlag(DragDropEffects.Move))
            {
                return DragDropEffects.Move;
            }
            if (allowed_effects.HasFlag(DragDropEffects.Move))
            {
                return DragDropEffects.Move;
            }
            if (allowed_effects.HasFlag(DragDropEffects.Copy))
            {
                return DragDropEffects.Copy;
            }
            if (allowed_effects.HasFlag(DragDropEffects.Link))
            {
                return DragDropEffects.Link;
            }
            return DragDropEffects.None;
        }

        /// <summary>Indicates whether the drop target is possible</summary>
        public static DependencyProperty IsPossibleDropTargetProperty { get; private set; }

        #region Setup Drag and Drop handlers

        #region Command

        /// <summary>Command to execute</summary>
        public static DependencyProperty CommandProperty { get; private set; }

        /// <summary>Get drop command</summary>
        /// <param name="obj">Associated data</param>
        /// <returns>Command to execute</returns>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static ICommand GetCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CommandProperty);
        }

        /// <summary>Set drop command</summary>
        /// <param name="obj">Associated data</param>
        /// <param name="value">Command to execute</param>
        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }

        #endregion

        #region CommandTarget

        /// <summary>Command target</summary>
        public static DependencyProperty CommandTargetProperty { get; private set; }

        /// <summary>Get drop command target</summary>
        /// <param name="obj">Associated data</param>
        /// <returns>Target to perform the command on. Otherwise the element having the property can be used</returns>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static IInputElement GetCommandTarget(DependencyObject obj)
        {
            return (IInputElement)obj.GetValue(CommandTargetProperty);
        }

        /// <summary>Set drop command target</summary>
        /// <param name="obj">Associated data</param>
        /// <param name="value">Target to perform the command on. Otherwise the element having the property can be used</param>
        public static void SetCommandTarget(DependencyObject obj, IInputElement value)
        {
            obj.SetValue(CommandTargetProperty, value);
        }

        #endregion

        #region CommandParameter

        /// <summary>Command parameter</summary>
        public static DependencyProperty CommandParameterProperty { get; private set; }

        /// <summary>Get drop command parameter</summary>
        /// <param name="obj">Associated data</param>
        /// <returns>Parameter to pass into command execution</returns>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        /// <summary>Set drop command parameter</summary>
        /// <param name="obj">Associated data</param>
        /// <param name="value">Parameter to pass into command execution</param>
        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        #endregion

        #region Hit Test

        /// <summary>Hit test delegate property</summary>
        public static DependencyProperty HitTestProperty { get; private set; }

        /// <summary>Get hit test delegate</summary>
        /// <param name="obj">Associated data</param>
        /// <returns>Hit test delegate</returns>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static HitTestDelegate GetHitTest(DependencyObject obj)
        {
            return (HitTestDelegate)obj.GetValue(HitTestProperty);
        }

        /// <summary>Set hit test delegate</summary>
        /// <param name="obj">Associated data</param>
        /// <param name="value">Hit test delegate</param>
        public static void SetHitTest(DependencyObject obj, HitTestDelegate value)
        {
            obj.SetValue(HitTestProperty, value);
        }

        #endregion

        #region DragLeave
        /// <summary>Property for the Drag leave delegate</summary>
        public static DependencyProperty DragLeaveProperty { get; private set; }
        /// <summary>Get drag leave delegate</summary>
        /// <param name="obj">Associated data</param>
        /// <returns>Drag leave delegate</returns>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static DragLeaveDelegate GetDragLeave(DependencyObject obj)
        {
            return (DragLeaveDelegate)obj.GetValue(DragLeaveProperty);
        }
        /// <summary>Set drag leave delegate</summary>
        /// <param name="obj">Associated data</param>
        /// <param name="value">Drag leave delegate</param>
        public static void SetDragLeave(DependencyObject obj, DragLeaveDelegate value)
        {
            obj.SetValue(DragLeaveProperty, value);
        }
        #endregion

        #region Drop Adorner

        /// <summary>Drop adorner delegate property</summary>
        public static DependencyProperty AdornerProperty { get; private set; }

        /// <summary>Get drop adorner</summary>
        /// <param name="obj">Associated data</param>
        /// <returns>Drop adorner for the UI element</returns>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static DropAdornerDelegate GetAdorner(DependencyObject obj)
        {
            return (DropAdornerDelegate)obj.GetValue(AdornerProperty);
        }

        /// <summary>Set drop adorner</summary>
        /// <param name="obj">Associated data</param>
        /// <param name="value">Delegate for a drop adorner creation</param>
        public static void SetAdorner(DependencyObject obj, DropAdornerDelegate value)
        {
            obj.SetValue(AdornerProperty, value);
        }

        #endregion

        #endregion

        #region Possible Drop Target

        /// <summary>Indicates whether the given UI element is a possible drop target</summary>
        /// <param name="obj">Drop target</param>
        /// <returns>True if possible</returns>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static bool GetIsPossibleDropTarget(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsPossibleDropTargetProperty);
        }

        /// <summary>Set is a possible drop target</summary>
        /// <param name="obj">Drop target</param>
        /// <param name="value">True if possible</param>
        private static void SetIsPossibleDropTarget(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPossibleDropTargetProperty, value);
        }

        /// <summary>Unset drop target</summary>
        /// <param name="obj">Drop target</param>
        private static void UnsetIsPossibleDropTarget(DependencyObject obj)
        {
            // Clearing the local value restores the default or styled value rather than writing
            // false, which would override style setters.
            obj.SetValue(IsPossibleDropTargetProperty, DependencyProperty.UnsetValue);
        }

        #endregion

        #region Preview Events

        /// <summary>Preview drag enter event processing handler</summary>
        /// <param name="sender">Drag sender</param>
        /// <param name="e">Arguments</param>
        private static void PreviewDragEnterHandler(object sender, DragEventArgs e)
        {
            var ui = (UIElement)sender;
            var val = GetAdorner(ui);
            if (val != null)
            {
                var adorner = val();

                var layer = AdornerLayer.GetAdornerLayer(ui);
                // There is no layer when the element has no adorner decorator above it, and then
                // no indicator is shown.
                if (layer != null)
                {
                    // Removing before adding keeps the adorner from being added twice when the
                    // drag re-enters.
                    layer.Remove(adorner);
                    layer.Add(adorner);
                }
            }
        }

        /// <summary>Preview drop event processing handler</summary>
        /// <param name="sender">Drop sender</param>
        /// <param name="e">Arguments</param>
        private static void PreviewDropHandler(object sender, DragEventArgs e)
        {
            // A drop takes the adorner down exactly as leaving does.
            PreviewDragLeaveHandler(sender, e);
        }

        /// <summary>Preview drag leave event processing handler</summary>
        /// <param name="sender">Drag sender</param>
        /// <param name="e">Arguments</param>
        private static void PreviewDragLeaveHandler(object sender, DragEventArgs e)
        {
            var ui = (UIElement)sender;
            var val = GetAdorner(ui);
            if (val != null)
            {
                var adorner = val();

                var layer = AdornerLayer.GetAdornerLayer(ui);
                if (layer != null)
                {
                    layer.Remove(adorner);
                }
            }
        }

        /// <summary>Preview drag over event processing handler</summary>
        /// <param name="sender">Drag sender</param>
        /// <param name="e">Arguments</param>
        private static void PreviewDragOverHandler(object sender, DragEventArgs e)
        {
            var ui = (UIElement)sender;
            var val = GetAdorner(ui);
            if (val != null)
            {
                // This assumes PreviewDragEnter already placed the adorner in a layer, because
                // UpdateMousePosition updates through its parent layer.
                var adorner = val();
                Point point = e.GetPosition(ui);
                adorner.UpdateMousePosition(point);
            }
        }
        #endregion
    }
}
