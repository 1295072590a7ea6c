using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System;
using Autodesk.Pelvotor.Utils;
using System.Reflection;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor.CustomControlGenerator
{
    /// <summary>
    /// Registers option controls with a ControlFactory under a class name, restricted to one level.
    /// </summary>
    public class CtrlGen
    {
        public delegate ControlHandle MakerFunc(Api.Interop.Option opt, CreateSettings settings);

        public static void AddControl(ControlFactory factory, string name, ControlFactory.eLevel levelFilter, CtrlGen.MakerFunc constructor) {
            // The wrapper returns null for any level other than levelFilter, so the given
            // constructor only ever runs for the registered level.
            ControlFactory.CustomControlFunction wrapConstructor = (option, settings, topLevel) => {
                // would be better to do the filter at the type mapping (higher) level but this will never get called if we do that
                if (topLevel == levelFilter)
                    return constructor(option, settings);
                return null;
            };

            factory.RegisterCustomControlByClass(name, wrapConstructor, levelFilter);
        }
    }

    public class CtrlGenT<ControlType> : CtrlGen where ControlType : ControlHandle
    {
        public static MakerFunc GetTypeConstructor() {
            Type type = typeof(ControlType);
            // GetConstructor with a type array only finds a public instance constructor taking
            // exactly (Option, CreateSettings). A missing one fails here at registration time, not
            // when a control is first built.
            ConstructorInfo constructor = type.GetConstructor(new Type[] { typeof(Option), typeof(CreateSettings) });
            if (constructor == null) { throw new Exception("No constructor for " + type + " in the form (Option, CreateSettings) - need to pass in an explicit MakerFunc in AddControl"); }

            // Any exception thrown by the control's constructor reaches the caller wrapped in a
            // TargetInvocationException.
            MakerFunc finalConstructor = (opt, settings) => (ControlHandle)constructor.Invoke(new object[] { opt, settings });
            return finalConstructor;
        }

        public static void AddControl(ControlFactory factory, string name, ControlFactory.eLevel levelFilter) {
            MakerFunc typeConstructor = GetTypeConstructor();
            CtrlGen.AddControl(factory, name, levelFilter, typeConstructor);
        }
    }

    /// <summary>
    /// When adding a CustomLayout pane to the editor, this class ensures that the CreateCustomLayout method is called as soon as the control is created
    /// CtrlGenT has a pattern of using a constructor that takes parameters (Option, CreateSettings) - because DoCustomLayout() has been handled by ControlHandle
    /// child method definitions, this simply ensures that it gets called after a pane of this type is constructed, without having to modify the constructors
    /// </summary>
    /// <typeparam name="ControlType"></typeparam>
    public class PaneGenT<ControlType> : CtrlGenT<ControlType> where ControlType : CustomLayoutPanel
    {
        /// <summary>
        /// This hides the inherited AddControl. Registering through
        /// CtrlGenT&lt;ControlType&gt;.AddControl instead would skip CreateCustomLayout.
        /// </summary>
        new public static void AddControl(ControlFactory factory, string name, ControlFactory.eLevel levelFilter)
        {
            MakerFunc typeConstructor = GetTypeConstructor();
            MakerFunc wrappedConstructor = (opt, settings) => {
                ControlType newObj = (ControlType)typeConstructor(opt, settings);
                // CreateCustomLayout runs right after construction, before the factory receives
                // the pane.
                if (newObj != null)
                    newObj.CreateCustomLayout(settings);
                return newObj;
            };
            CtrlGen.AddControl(factory, name, levelFilter, wrappedConstructor);
        }
    }
}
