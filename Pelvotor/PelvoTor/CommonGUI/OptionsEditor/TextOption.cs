/*
 * Shows and edits an option that holds a wide string, using a text box. Refresh reads the option's
 * data and copies the string into the box. CommitSelection builds a new data value from the box
 * text and compares it with the stored value. It calls SetData only when the two differ, and flags
 * the control as invalid through ChangeManager if that write fails. Both paths throw on any data
 * type other than a wide string.
 */
using System;
using System.Windows.Forms;
using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;

namespace PelvoTor.CommonGUI.OptionsEditor
{
  /// <summary>
  /// This control is to provide editing of a single option
  /// that stores a single string
  /// </summary>
  public class TextOption : OptionDataHandle<LogTextBox>, IFocusedControl
  {
    // -------------------------------------------------------- Constructor(s)

    public TextOption(Option data, CreateSettings settings)
      : base(data, settings)
    {
      MakeFocusable(this);
    }

    //------------------------------------------------------------------------------
    public override void Refresh(CreateSettings settings,
                                 RefreshState stateSettings)
    {
      clr.LcUData data = Option.GetAsData(settings.Lock, stateSettings);
      clr.LcUData.Type dtype = data.GetType();
      // reads one interpretation only
      String str;
      switch(dtype)
      {
      case clr.LcUData.Type.kWide:
        str = data.GetSafeWideString();
        break;
      // Any other data type throws, and the message carries the option's qualified name, the
      // parent set's type, the index and the class name.
      default:
        {
          clr.LcUOptionSet set = Option.GetParentSet(settings.Lock);
          String msg = Option.GetFullyQualifiedName(settings.Lock) +
                       ": unrecognised string type in " + ((Object)set).GetType().Name +
                       " option #" + Option.Index + " (class "+Option.GetClassName(settings.Lock)+")";
          throw new Exception(msg);
        }
      }

      MyControl.Text = str;
    }

    //------------------------------------------------------------------------------
    //
    // COMMIT WHEN EDITED OR USER CHANGE THE SELECTION
    //
    public Boolean CommitSelection()
    {
      String text = MyControl.Text;

      clr.LcUData set, val;

      // Reading the stored data, comparing it and writing the new value all happen inside this one
      // lock scope.
      using(clr.LcUOptionLock lk = new clr.LcUOptionLock())
      {
        set = Option.GetAsData(lk);
        val = new clr.LcUData();

        switch(set.GetType())
        {
          case clr.LcUData.Type.kWide:
            val.SetWideString(text);
            break;
          default:
            throw new Exception(Option.GetFullyQualifiedName(lk)
                                + ": unrecognised string type");
        }
        
        // An unchanged value counts as a successful commit and skips SetData, so the invalid flag
        // keeps its earlier state.
        if(val.Equals(set))
          return true;

        Boolean ret = SetData(val);
        // A failed write marks this control invalid; a successful one clears the flag.
        ChangeManager.SetIsInvalid(this, !ret);
        return ret;
      }
    }
  }
}
