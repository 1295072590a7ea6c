/*
 * Registers a custom panel type with a ControlFactory so that each panel it builds has its custom
 * layout created before the panel is returned.
 */
namespace PelvoTor.CommonGUI.OptionsEditor.CustomControlGenerator
{
    public class PaneGenT<ControlType> : CtrlGenT<ControlType> where ControlType : CustomLayoutPanel
    {
        public static void AddControl(ControlFactory factory, string name, ControlFactory.eLevel levelFilter)
        {
            // Fetched once here and captured by the delegate, so every later creation reuses the
            // same constructor.
            CtrlGen.MakerFunc typeFunc = GetTypeConstructor();
            // Wrapping the constructor guarantees that CreateCustomLayout runs on every new panel,
            // with the same settings it was built from; a null result is passed through unchanged.
            CtrlGen.MakerFunc maker = delegate(Option opt, CreateSettings settings)
            {
                ControlType control = (ControlType)typeFunc(opt, settings);
                if (control != null)
                    control.CreateCustomLayout(settings);
                return control;
            };
            AddControl(factory, name, levelFilter, maker);
        }
    }
}
