/*
 * Callback type with no arguments that returns whether validation passed.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    public delegate bool WizardValidationDelegate();
}
