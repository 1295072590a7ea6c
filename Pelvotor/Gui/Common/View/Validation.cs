/*
 * Attaches view-model validators to bindings from XAML. The Validators attached property holds a
 * map from binding path to IPropertyValidation. When it is set, the element and its logical
 * descendants are walked, and a wrapper ValidationRule is added to every Binding whose Path text
 * equals a key, including Bindings nested in MultiBinding and PriorityBinding. Clearing the
 * property walks the tree again to remove those wrappers. ValidateOnLoad separately pushes each
 * binding's target value to its source on Loaded, and the wrapper turns any non-blank validator
 * message into a failed result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// The validation helper.
	/// </summary>
	public static class Validation
	{
		#region constructors

		/// <summary>
		/// Both attached properties are registered with change callbacks; ValidateOnLoad has the
		/// bool default of false.
		/// </summary>
		static Validation()
		{
			ValidatorsProperty = DependencyProperty.RegisterAttached("Validators", typeof(IDictionary<string, IPropertyValidation>), typeof(Validation),
				new System.Windows.PropertyMetadata(ValidatorsChanged));
			ValidateOnLoadProperty = DependencyProperty.RegisterAttached("ValidateOnLoad", typeof(bool), typeof(Validation),
				new System.Windows.PropertyMetadata(ValidateOnLoadChanged));
		}

		#endregion

		#region properties

		public static DependencyProperty ValidatorsProperty
		{
			get;
			private set;
		}

		[AttachedPropertyBrowsableForType(typeof(DependencyObject))]
		public static IDictionary<string, IPropertyValidation> GetValidators(
			DependencyObject obj)
		{
			return (IDictionary<string, IPropertyValidation>)obj.GetValue(ValidatorsProperty);
		}

		public static void SetValidators(DependencyObject obj, IDictionary<string, IPropertyValidation> value)
		{
			obj.SetValue(ValidatorsProperty, value);
		}

		private static void ValidatorsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// Rules are attached only on a null-to-set change. Swapping one dictionary directly
			// for another neither attaches nor detaches, so the old dictionary must be cleared
			// first. Only bindings and logical children that exist at this moment are visited;
			// those created later get no rules.
			if (e.OldValue == null && e.NewValue != null)
			{
				IDictionary<string, IPropertyValidation> validation = (IDictionary<string, IPropertyValidation>)e.NewValue;
				RecurseOverValidationRules(sender, validation, new Action<Collection<ValidationRule>, IPropertyValidation>(AttachValidationRule));
			}

			// Detaching walks the old dictionary, so it visits the same paths the attach step
			// used.
			if (e.OldValue != null && e.NewValue == null)
			{
				IDictionary<string, IPropertyValidation> validation = (IDictionary<string, IPropertyValidation>)e.OldValue;
				RecurseOverValidationRules(sender, validation, new Action<Collection<ValidationRule>, IPropertyValidation>(DetachValidationRule));
			}
		}

		public static DependencyProperty ValidateOnLoadProperty
		{
			get;
			private set;
		}

		[AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
		public static bool GetValidateOnLoad(DependencyObject obj)
		{
			return (bool)obj.GetValue(ValidateOnLoadProperty);
		}

		public static void SetValidateOnLoad(DependencyObject obj, bool value)
		{
			obj.SetValue(ValidateOnLoadProperty, value);
		}

		private static void ValidateOnLoadChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement element = (FrameworkElement)sender;
			// Both checks run. A false-to-true change only subscribes and a true-to-false change
			// only unsubscribes. The handler then refreshes on every Loaded, including reloads
			// after the element is re-added to the tree.
			if ((bool)e.NewValue)
				element.Loaded += new RoutedEventHandler(ElementLoaded);
			if ((bool)e.OldValue)
				element.Loaded -= new RoutedEventHandler(ElementLoaded);
		}

		private static void ElementLoaded(object sender, RoutedEventArgs e)
		{
			// For bindings that write to their source, this runs the validation rules on the
			// current values before the user edits anything.
			RefreshDependencyObject((DependencyObject)sender);
		}
		#endregion

		#region methods
		/// <summary>
		/// Depth-first: the element itself is handled first, then each logical child in turn. Only
		/// the logical tree is followed, so elements that exist only inside templates are not
		/// reached.
		/// </summary>
		private static void RecurseOverValidationRules(DependencyObject obj, IDictionary<string, IPropertyValidation> collection, Action<Collection<ValidationRule>, IPropertyValidation> action)
		{
			ActOnValidationRules(obj, collection, action);

			foreach (DependencyObject child_element in GetLogicalChildren(obj))
				RecurseOverValidationRules(child_element, collection, action);
		}

		/// <summary>
		/// Inserts the specified IPropertyValidation into the Validation.Rules collection of ValidationRule on a dependency object
		/// </summary>
		/// <param name="obj">Dependency object that contains the Validations within the Data.Binding</param>
		/// <param name="collection">Dictionary of validations to attach to the Validation.Rules collection</param>
		/// <param name="action">Delegate method used to attach or remove an IPropertyValidation to the Validation.Rules collection</param>
		private static void ActOnValidationRules(DependencyObject obj, IDictionary<string, IPropertyValidation> collection, Action<Collection<ValidationRule>, IPropertyValidation> action)
		{
			// For every path/validator pair, every binding expression on the object is searched.
			// One key can therefore place rules on several properties that are bound to the same
			// path.
			foreach (var item in collection)
			{
				foreach (BindingExpressionBase binding in DependencyOperations.GetBindingExpressionBases(obj))
				{
					// A fresh list is made per binding expression. GetValidationRules appends one
					// rule collection for each leaf Binding whose path matches.
					List<Collection<ValidationRule>> rules = new List<Collection<ValidationRule>>();
					GetValidationRules(binding.ParentBindingBase, item.Key, ref rules);

					foreach (Collection<ValidationRule> vms in rules)
					{
						action(vms, item.Value);
					}
				}
			}
		}

		[Conditional("DEBUG")]
		private static void CheckValidationRules(DependencyObject obj)
		{
			foreach (BindingExpressionBase binding in DependencyOperations.GetBindingExpressionBases(obj))
			{
				List<Collection<ValidationRule>> rules = new List<Collection<ValidationRule>>();
				GetAllValidationRules(binding.ParentBindingBase, ref rules);

				foreach (Collection<ValidationRule> vms in rules)
				{
					int rule_counter = 0;
					foreach (var rule in vms)
					{
						if (rule is VMValidationRule)
							rule_counter++;
					}
				}
			}
		}

		/// <summary>
		/// Inserts an IPropertyValidation into the Validation.Rules collection of ValidationRule
		/// </summary>
		/// <param name="rules">Collection to insert validations into</param>
		/// <param name="validator">Implementation of IPropertyValidation for checking the values of properties</param>
		private static void AttachValidationRule(Collection<ValidationRule> rules, IPropertyValidation validator)
		{
			// Each attach adds a new wrapper, so attaching twice to the same collection leaves two
			// rules.
			rules.Add(new VMValidationRule(validator));
		}

		/// <summary>
		/// Removes an IPropertyValidation into the Validation.Rules collection of ValidationRule
		/// </summary>
		/// <param name="rules">Collection to remove validations from</param>
		/// <param name="validator">Not used. Used to conform to a delegate</param>
		private static void DetachValidationRule(Collection<ValidationRule> rules, IPropertyValidation validator)
		{
			// Removes the first VMValidationRule found, whichever validator it wraps. Returning
			// right after Remove stops the foreach from continuing over the changed collection.
			// One removal per entry and matching binding mirrors the number of attaches.
			foreach (var rule in rules)
			{
				if (rule is VMValidationRule)
				{
					rules.Remove(rule);
					return;
				}
			}
		}

		/// <summary>
		/// A plain Binding contributes its rule collection only when its path matches. MultiBinding
		/// and PriorityBinding are searched recursively through their children. Any other
		/// BindingBase adds nothing.
		/// </summary>
		private static void GetValidationRules(BindingBase binding_base, string prop_name, ref List<Collection<ValidationRule>> rules)
		{
			if (binding_base is Binding)
			{
				// if this is a Property we are looking for then return
				Collection<ValidationRule> real_rules = GetBindingRules((Binding)binding_base, prop_name);
				if (real_rules != null)
				{
					rules.Add(real_rules);
					return;
				}
			}
			else if (binding_base is MultiBinding)
			{
				MultiBinding binding = (MultiBinding)binding_base;
				if (binding.Bindings.Count > 0)
				{
					foreach (BindingBase b in binding.Bindings)
						GetValidationRules(b, prop_name, ref rules);
				}
			}
			else if (binding_base is PriorityBinding)
			{
				PriorityBinding binding = (PriorityBinding)binding_base;
				if (binding.Bindings.Count > 0)
				{
					foreach (BindingBase b in binding.Bindings)
						GetValidationRules(b, prop_name, ref rules);
				}
			}
		}

		private static void GetAllValidationRules(BindingBase binding_base, ref List<Collection<ValidationRule>> rules)
		{
		}

		private static Collection<ValidationRule> GetBindingRules(Binding real_binding, string prop_name)
		{
			// The comparison is an exact, case-sensitive match on the raw path text. For example,
			// key "Name" matches Path "Name" but not "Item.Name".
			if (real_binding.Path != null)
			{
				if (real_binding.Path.Path == prop_name)
				{
					return real_binding.ValidationRules;
				}
			}
			return null;
		}

		private static void RefreshDependencyObject(DependencyObject sender)
		{
			foreach (BindingExpressionBase b in DependencyOperations.GetBindingExpressionBases(sender))
			{
				// UpdateSource sends the target value back through the binding, which runs its
				// validation rules.
				b.UpdateSource();
			}
		}
		#endregion

		#region GetLogicalChildren

		private static System.Collections.Generic.IEnumerable<DependencyObject> GetLogicalChildren(
			DependencyObject obj)
		{
			foreach (object child in LogicalTreeHelper.GetChildren(obj))
			{
				// The logical tree can contain plain objects such as strings. Only
				// DependencyObjects can hold bindings, so other objects are skipped.
				if (child != null && child is System.Windows.DependencyObject)
					yield return (System.Windows.DependencyObject)child;
			}
		}

		#endregion

		#region ValidationRule

		/// <summary>
		/// Adapts an IPropertyValidation to WPF's ValidationRule. The detach step recognizes these
		/// rules by this type alone.
		/// </summary>
		private class VMValidationRule : ValidationRule
		{
			#region Fields
			private readonly IPropertyValidation m_validation_interface;
			#endregion

			#region Constructor
			internal VMValidationRule(IPropertyValidation validation)
			{
				m_validation_interface = validation;
				// ConvertedProposedValue runs the rule after the converter, so the validator sees
				// the value in the source property's type rather than the raw input text.
				this.ValidationStep = ValidationStep.ConvertedProposedValue;
			}
			#endregion

			#region ValidationRule Members
			public override ValidationResult Validate(object value, CultureInfo cultureInfo)
			{
				string validation_result = m_validation_interface.Validate(value, cultureInfo);

				// Null, empty or whitespace-only text means valid. Any other text becomes the
				// error content, for example "Required" yields ValidationResult(false,
				// "Required").
				if (!string.IsNullOrWhiteSpace(validation_result))
				{
					return new ValidationResult(false, validation_result);
				}

				return ValidationResult.ValidResult;
			}
			#endregion
		}

		#endregion

	}
}
