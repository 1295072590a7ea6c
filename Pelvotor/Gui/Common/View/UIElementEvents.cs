/*
 * Maps an element's GotKeyboardFocus event to an ICommand through three attached properties: the
 * command, its parameter and its target. Setting the command property subscribes a shared static
 * handler. Each time focus arrives, the handler reads all three properties from the element and
 * executes the command through CommandHelper, but only if CommandHelper reports that it can
 * execute. The parameter and target can therefore change at any time without resubscribing.
 */
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// Attaches events from UIElements to Commands
	/// </summary>
	public static class UIElementEvents
	{
		/// <summary>
		/// The properties are registered in a static constructor. Only the command property has a
		/// change callback, because only the command decides whether the element is subscribed.
		/// </summary>
		static UIElementEvents()
		{
			GotKeyboardFocusCommandProperty = DependencyProperty.RegisterAttached("GotKeyboardFocusCommand", typeof(ICommand), typeof(UIElementEvents),
				new PropertyMetadata(GotKeyboardFocusCommandChanged));
			GotKeyboardFocusCommandParameterProperty = DependencyProperty.RegisterAttached("GotKeyboardFocusCommandParameter", typeof(object), typeof(UIElementEvents));
			GotKeyboardFocusCommandTargetProperty = DependencyProperty.RegisterAttached("GotKeyboardFocusCommandTarget", typeof(IInputElement), typeof(UIElementEvents));
		}

		#region GotKeyboardFocus

		public static DependencyProperty GotKeyboardFocusCommandProperty
		{
			get;
			private set;
		}

		/// <summary>Extrapolates the command for the got keyboard focus event</summary>
		[AttachedPropertyBrowsableForType(typeof(UIElement))]
		public static ICommand GetGotKeyboardFocusCommand(DependencyObject obj)
		{
			return (ICommand)obj.GetValue(GotKeyboardFocusCommandProperty);
		}

		public static void SetGotKeyboardFocusCommand(DependencyObject obj, ICommand value)
		{
			obj.SetValue(GotKeyboardFocusCommandProperty, value);
		}

		private static void GotKeyboardFocusCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// The cast throws if the owner is not a UIElement, so the command property only works
			// on UIElements.
			UIElement element = (UIElement)sender;
			// The subscription changes only on null-to-set and set-to-null transitions. Replacing
			// one command with another keeps the single existing subscription, and the handler
			// reads the new command when the event fires.
			if (e.OldValue == null && e.NewValue != null)
				element.GotKeyboardFocus += GotKeyboardFocus;
			if (e.OldValue != null && e.NewValue == null)
				element.GotKeyboardFocus -= GotKeyboardFocus;
		}

		/// <summary>Got keyboard focus to an element</summary>
		private static void GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// The sender is the subscribed element. It owns the attached properties and is also
			// passed as the command source.
			var depencency_object = (DependencyObject)sender;
			var element = (IInputElement)sender;
			// All three values are read at event time, so the latest settings are used. The event
			// bubbles and no source check is made, so focus arriving at a descendant also triggers
			// this element's command.
			ICommand command = GetGotKeyboardFocusCommand(depencency_object);
			object parameter = GetGotKeyboardFocusCommandParameter(depencency_object);
			IInputElement target = GetGotKeyboardFocusCommandTarget(depencency_object);
			if (CommandHelper.CanExecute(element, command, parameter, target))
				CommandHelper.Execute(element, command, parameter, target);
		}

		/// <summary>
		/// An optional value handed to both CanExecute and Execute; it defaults to null when unset.
		/// </summary>
		public static DependencyProperty GotKeyboardFocusCommandParameterProperty
		{
			get;
			private set;
		}

		[AttachedPropertyBrowsableForType(typeof(UIElement))]
		public static object GetGotKeyboardFocusCommandParameter(DependencyObject obj)
		{
			return obj.GetValue(GotKeyboardFocusCommandParameterProperty);
		}

		public static void SetGotKeyboardFocusCommandParameter(DependencyObject obj, object value)
		{
			obj.SetValue(GotKeyboardFocusCommandParameterProperty, value);
		}

		/// <summary>
		/// An optional element passed to CommandHelper as the command target; it defaults to null
		/// when unset.
		/// </summary>
		public static DependencyProperty GotKeyboardFocusCommandTargetProperty
		{
			get;
			private set;
		}

		[AttachedPropertyBrowsableForType(typeof(UIElement))]
		public static IInputElement GetGotKeyboardFocusCommandTarget(DependencyObject obj)
		{
			return (IInputElement)obj.GetValue(GotKeyboardFocusCommandTargetProperty);
		}

		public static void SetGotKeyboardFocusCommandTarget(DependencyObject obj, IInputElement value)
		{
			obj.SetValue(GotKeyboardFocusCommandTargetProperty, value);
		}

		#endregion
	}
}
