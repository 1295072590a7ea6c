/*
 * Fills the shared control factory with pairs of logical and physical control types and returns
 * it, so that controls created later through the factory get matching physical counterparts. Init
 * may run more than once: the factory is one shared instance and keeps the first pair registered
 * for each logical type, so a repeat call adds nothing.
 */
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Physical;

namespace Autodesk.Pelvotor.Gui
{
    /// <summary>
    /// Registers control types with the managed control factory.
    /// </summary>
    public static class ControlInit
    {
        /// <summary>
        /// Registers the managed control types.
        /// </summary>
        public static NWControlFactory Init()
        {
            // get the factory
            NWControlFactory factory = NWControlFactory.GetControlFactory();

            // register the managed controls

            // compositing       
            factory.RegisterControl(typeof(LogComposite), typeof(PhysContainer));
            // A pair is ignored without error if the logical type does not implement
            // ILogicalControl or the physical type does not implement IPhysicalControl, so a
            // mismatch shows up only later, when creation finds no pair.
            factory.RegisterControl(typeof(LogGroupBox), typeof(PhysGroupBox));

            // display
            factory.RegisterControl(typeof(LogLabel), typeof(PhysLabel));

            // data entry
            factory.RegisterControl(typeof(LogButton), typeof(PhysButton));
            // Each logical type needs its own entry; without one, the factory falls back to the
            // physical type of the nearest registered base type, or creates nothing.
            factory.RegisterControl(typeof(LogRadioButton), typeof(PhysRadioButton));
            factory.RegisterControl(typeof(LogCheckBox), typeof(PhysCheckBox));
            factory.RegisterControl(typeof(LogTextBox), typeof(PhysTextBox));
            factory.RegisterControl(typeof(LogNumericTextBox), typeof(PhysNumericTextBox));

            // build lists
            factory.RegisterControl(typeof(LogListBox), typeof(PhysListBox));
            factory.RegisterControl(typeof(LogCheckedListBox), typeof(PhysCheckedListBox));

            // combos boxes
            factory.RegisterControl(typeof(LogCombo), typeof(PhysCombo));
            factory.RegisterControl(typeof(LogNumericCombo), typeof(PhysNumericCombo));
            factory.RegisterControl(typeof(LogEditCombo), typeof(PhysEditCombo));
            factory.RegisterControl(typeof(LogListEdit), typeof(PhysListEdit));

            // tree control
            factory.RegisterControl(typeof(LogTreeControl), typeof(PhysTreeControl));

            // sliders
            factory.RegisterControl(typeof(LogSlider), typeof(PhysSlider));
            factory.RegisterControl(typeof(LogToolbarSlider), typeof(PhysToolbarSlider));

            // spins
            factory.RegisterControl(typeof(LogSpinControl), typeof(PhysSpinControl));
            factory.RegisterControl(typeof(LogNumericSpin), typeof(PhysNumericSpin));

            // Each physical type listed here needs a public parameterless constructor, because the
            // factory creates it by reflection with no arguments.
            factory.RegisterControl(typeof(LogTabControl), typeof(PhysTabControl));
            factory.RegisterControl(typeof(LogControlHolder), typeof(PhysControlHolder));

            // floating forms
            factory.RegisterControl(typeof(LogDialog), typeof(PhysDialog));
            factory.RegisterControl(typeof(LogColorButton), typeof(PhysColorButton));

            // image control
            factory.RegisterControl(typeof(LogImageControl), typeof(PhysImageControl));

            // date and time picker
            factory.RegisterControl(typeof(LogDateTimePicker), typeof(PhysDateTimePicker));

            // tree combo box
            factory.RegisterControl(typeof(LogTreeCombo), typeof(PhysTreeCombo));

            // format numeric spin
            factory.RegisterControl(typeof(LogFormatNumericSpin), typeof(PhysFormatNumericSpin));

            // The returned instance is the same shared factory that GetControlFactory gives to any
            // other caller.
            return factory;
        }
    }
}
