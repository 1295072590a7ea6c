/*
 * Registers custom option-editor controls with a ControlFactory under a class name, so that each
 * control is built only at one chosen level. CtrlGen.AddControl wraps a MakerFunc in a
 * CustomControlFunction that checks the level before calling the maker. CtrlGenT finds a public
 * (Option, CreateSettings) constructor by reflection, turns it into a MakerFunc and passes it to
 * that same registration path.
 */
using System;
using PelvoTor.Gui;
using PelvoTor.Gui.Context;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Forms;
using PelvoTor.Gui.Events;

namespace PelvoTor.CommonGUI.OptionsEditor.CustomControlGenerator
{
  // ------------------------------------------------------- CtrlGen

  public class CtrlGen
  {
    // ------------------------------------------------------- Static Methods

    public delegate ControlHandle MakerFunc(Option opt, CreateSettings settings);

    public static void AddControl(ControlFactory factory,
      String name,
      ControlFactory.eLevel levelFilter,
      MakerFunc constructor)
    {
      ControlFactory.CustomControlFunction func = delegate(Option option, CreateSettings settings,
        ControlFactory.eLevel topLevel)
      {
        // The captured levelFilter is compared with the level passed in at creation time; at any
        // other level the function returns null instead of building a control.
        if(topLevel == levelFilter)
          return constructor(option, settings);

        return null;
      };
    
      factory.RegisterCustomControlByClass(name, func);
    }
  }

  // ------------------------------------------------------- CtrlGenT

  public class CtrlGenT<ControlType> : CtrlGen where ControlType : ControlHandle
  {
    // ------------------------------------------------------- Static Methodss

    public static void AddControl(ControlFactory factory, String name,
                                               ControlFactory.eLevel levelFilter)
    {
      Type type = typeof(ControlType);
      System.Reflection.ConstructorInfo ctor 
        = type.GetConstructor(new Type[] {typeof(Option), typeof(CreateSettings)});

      // The constructor is looked up once, when the control is registered, so a type without one
      // fails here rather than when a control is first built.
      if(ctor == null)
        throw new Exception("No constructor for " + type
          + " in the form (Option, CreateSettings) - need to pass in an explicit MakerFunc in AddControl");

      MakerFunc func = delegate(Option opt, CreateSettings settings)
      {
        return (ControlHandle)(ControlType)ctor.Invoke(new Object[] { opt, settings });
      };

      AddControl(factory, name, levelFilter, func);
    }
  }
}
