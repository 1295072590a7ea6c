/*
 * Rejects a bound value unless it is a string with at least one non-whitespace character. When the
 * rule runs after commit, it reads the current property value through the binding expression
 * instead of using the raw input.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public class NonEmptyStringValidation : ValidationRule
    {
        /// <summary>
        /// Using the CommittedValue step means Validate receives the BindingExpression, not the
        /// typed text. The true argument also runs the rule when the target is updated from the
        /// source.
        /// </summary>
        public NonEmptyStringValidation()
            : base(ValidationStep.CommittedValue, true)
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Null, non-string values, empty text and whitespace-only text all fail; for example "
            // " fails and " a" passes.
            if (!(GetBoundValue(value) is string text) || string.IsNullOrWhiteSpace(text))
            {
                return new ValidationResult(false, "");
            }
            return ValidationResult.ValidResult;
        }

        private object GetBoundValue(object value)
        {
            if (value is BindingExpression)
            {
                BindingExpression bindingExpression = (BindingExpression)value;
                object dataItem = bindingExpression.DataItem;
                string path = bindingExpression.ParentBinding.Path.Path;
                // Looks up a property whose name is the whole binding path text on the data item;
                // for example, path "Text" reads DataItem.Text.
                return dataItem.GetType().GetProperty(path).GetValue(dataItem, null);
            }
            return value;
        }
    }
}
