/*
 * Registers custom controls with a ControlFactory under a name, so that each one is built only
 * when the factory asks at one given level. CtrlGen.AddControl wraps a MakerFunc in a factory
 * callback that returns null unless the requested top level equals the filter level. CtrlGenT
 * builds the MakerFunc by reflection from a public (Option, CreateSettings) constructor of
 * ControlType. PaneGenT also calls CreateCustomLayout on each panel it builds before returning it.
 */
using System;
using System.Reflection;
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor.CustomControlGenerator
{
	public class CtrlGen
	{
		public delegate ControlHandle MakerFunc(Option opt, CreateSettings settings);

		public static void AddControl(ControlFactory factory, string name, ControlFactory.eLevel levelFilter,
			CtrlGen.MakerFunc constructor)
		{
			ControlFactory.CustomControlFunction func =
				delegate(Option option, CreateSettings settings, ControlFactory.eLevel topLevel)
				{
					// The level is checked on each factory call. levelFilter is captured by the
					// closure and is also passed to the registration.
					if (topLevel == levelFilter)
					{
						return constructor(option, settings);
					}
					else
					{
						return null;
					}
				};
			factory.RegisterCustomControlByClass(name, func, levelFilter);
		}
	}

	public class CtrlGenT<ControlType> : CtrlGen
	where ControlType : ControlHandle
	{
		public static CtrlGen.MakerFunc GetTypeConstructor()
		{
			Type type = typeof(ControlType);
			// GetConstructor with a type array matches only public instance constructors with
			// exactly these parameter types. A type without one fails here, at registration, not
			// when a control is first built.
			ConstructorInfo ctor = type.GetConstructor(new Type[] { typeof(Option), typeof(CreateSettings) });
			if (ctor == null)
			{
				throw new Exception("No constructor for " + type + " in the form (Option, CreateSettings) - need to pass in an explicit MakerFunc in AddControl");
			}
			CtrlGen.MakerFunc retVal = delegate(Option opt, CreateSettings settings)
			{
				return (ControlType)ctor.Invoke(new object[] { opt, settings });
			};
			return retVal;
		}

		public static void AddControl(ControlFactory factory, string name, ControlFactory.eLevel levelFilter)
		{
			CtrlGen.MakerFunc constructor = GetTypeConstructor();
			CtrlGen.AddControl(factory, name, levelFilter, constructor);
		}
	}

	public class PaneGenT<ControlType> : CtrlGenT<ControlType>
		where ControlType : CustomLayoutPanel
	{
		public static void AddControl(ControlFactory factory, string name, ControlFactory.eLevel levelFilter)
		{
			CtrlGen.MakerFunc constructor = GetTypeConstructor();
			CtrlGen.MakerFunc augmentedConstructor = delegate (Option opt, CreateSettings settings)
			{
				ControlType control = (ControlType)constructor(opt, settings);
				if (control != null)
				{
					control.CreateCustomLayout(settings);
				}
				return control;
			};
			CtrlGen.AddControl(factory, name, levelFilter, augmentedConstructor);
		}
	}
}
