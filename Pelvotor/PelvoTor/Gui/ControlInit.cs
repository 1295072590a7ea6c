/*
 * Fills the control factory with logical-to-physical type pairs, one for each Logic control class
 * listed, then returns that factory to the caller. Each Logic.Log* type is paired with the
 * Physical.Phys* type of the same role, 25 pairs in all. IControlFactory.CreateControl takes a
 * logical control and gives back a physical one, so these pairings are meant to be registered
 * before logical controls are turned into physical ones through this factory.
 */
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Layout;

namespace PelvoTor.Gui
{
    using Logic = PelvoTor.Gui.Logic;
    using Physical = PelvoTor.Gui.Physical;

    /// <summary>
    /// Static class to register all pairs of physical and logical controls.
    /// </summary>
    public static class ControlInit
    {
        #region Public Methods

        /// <summary>
        /// This method registers all the logical <--> physical control pairs
        /// so that the model can be properly built by the control factory.
        /// </summary>
        public static NWControlFactory Init()
        {
            // The factory comes from NWControlFactory's static accessor rather than being
            // constructed here, and the object that receives every registration below is the same
            // one Init returns.
            NWControlFactory controlFactory = NWControlFactory.GetControlFactory();

            // LogComposite pairs with PhysContainer, the one pair whose names differ beyond the
            // Log/Phys prefix.
            controlFactory.RegisterControl(typeof(Logic.LogComposite), typeof(Physical.PhysContainer));
            controlFactory.RegisterControl(typeof(Logic.LogGroupBox), typeof(Physical.PhysGroupBox));
            controlFactory.RegisterControl(typeof(Logic.LogLabel), typeof(Physical.PhysLabel));
            controlFactory.RegisterControl(typeof(Logic.LogButton), typeof(Physical.PhysButton));
            controlFactory.RegisterControl(typeof(Logic.LogRadioButton), typeof(Physical.PhysRadioButton));
            controlFactory.RegisterControl(typeof(Logic.LogCheckBox), typeof(Physical.PhysCheckBox));
            controlFactory.RegisterControl(typeof(Logic.LogTextBox), typeof(Physical.PhysTextBox));
            controlFactory.RegisterControl(typeof(Logic.LogNumericTextBox), typeof(Physical.PhysNumericTextBox));
            controlFactory.RegisterControl(typeof(Logic.LogListBox), typeof(Physical.PhysListBox));
            controlFactory.RegisterControl(typeof(Logic.LogCheckedListBox), typeof(Physical.PhysCheckedListBox));
            controlFactory.RegisterControl(typeof(Logic.LogCombo), typeof(Physical.PhysCombo));
            controlFactory.RegisterControl(typeof(Logic.LogNumericCombo), typeof(Physical.PhysNumericCombo));
            controlFactory.RegisterControl(typeof(Logic.LogEditCombo), typeof(Physical.PhysEditCombo));
            controlFactory.RegisterControl(typeof(Logic.LogListEdit), typeof(Physical.PhysListEdit));
            controlFactory.RegisterControl(typeof(Logic.LogTreeControl), typeof(Physical.PhysTreeControl));
            controlFactory.RegisterControl(typeof(Logic.LogSlider), typeof(Physical.PhysSlider));
            controlFactory.RegisterControl(typeof(Logic.LogToolbarSlider), typeof(Physical.PhysToolbarSlider));
            controlFactory.RegisterControl(typeof(Logic.LogNumericSpin), typeof(Physical.PhysNumericSpin));
            controlFactory.RegisterControl(typeof(Logic.LogTabControl), typeof(Physical.PhysTabControl));
            // Only Type objects are passed to RegisterControl, never control instances.
            controlFactory.RegisterControl(typeof(Logic.LogControlHolder), typeof(Physical.PhysControlHolder));
            controlFactory.RegisterControl(typeof(Logic.LogDialog), typeof(Physical.PhysDialog));
            controlFactory.RegisterControl(typeof(Logic.LogColorButton), typeof(Physical.PhysColorButton));
            controlFactory.RegisterControl(typeof(Logic.LogImageControl), typeof(Physical.PhysImageControl));
            controlFactory.RegisterControl(typeof(Logic.LogDateTimePicker), typeof(Physical.PhysDateTimePicker));
            controlFactory.RegisterControl(typeof(Logic.LogTreeCombo), typeof(Physical.PhysTreeCombo));

            // Returning the factory lets the caller go straight on to creating controls with it.
            return controlFactory;
        }

        #endregion
    }
}
