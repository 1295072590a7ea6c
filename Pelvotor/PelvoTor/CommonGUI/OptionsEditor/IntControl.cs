/*
 * Edits an integer option in a fixed-width numeric text box. Refresh loads the option's current
 * value into the box and caches the option set's range for it in m_min and m_max. When the focused
 * control commits, the text is parsed, clamped to that cached range and written through the
 * ChangeManager, and the control is flagged invalid if the write fails. The static Submit
 * overloads hold the parse-clamp-write logic so other editors can share it.
 */
using PelvoTor.Gui;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Styles;
using System;
using System.Drawing;
using System.Windows.Forms;

using PelvoTor.clr;
namespace PelvoTor.CommonGUI.OptionsEditor
{
  /// <summary>
  /// Control for integer options. Values outside the
  /// option's range are clipped when committed.
  /// </summary>
  public class IntControl : OptionDataHandle<LogNumericTextBox>, IFocusedControl
  {
    #region Static submit code
    /// <summary>
    /// Same submit code used in the affiliated popup
    /// </summary>
    /// <returns>Whether the value is submittable</returns>
    public static bool Submit(Option opt, ChangeManager manager, string text, LcUOptionLock olock)
    {
      // With the full Int32 range as bounds, clamping never changes a parsed value, so only a
      // parse failure or a refusal from the manager returns false.
      return Submit(opt, manager, text, olock, Int32.MinValue, Int32.MaxValue);
    }

    /// <summary>
    /// Same submit code used in the affiliated popup
    /// with set bounds.
    /// </summary>
    /// <param name="lowBound">Lower Bound</param>
    /// <param name="highBound">Higher bound</param>
    public static bool Submit(Option opt, ChangeManager manager, string text, LcUOptionLock olock, Int32 lowBound, Int32 highBound)
    {
      // Stays false if Parse throws, so non-numeric text or a number outside Int32 returns false
      // and nothing is written to the option.
      bool write_back = false;
      try
      {
        LcUData data = opt.GetAsData(olock);
        int value = Int32.Parse(text);

        // Example with bounds 0..10: "42" is stored as 10, "-5" as 0 and "7" as 7, while "abc"
        // throws FormatException and returns false.
        if(value > highBound)
          value = highBound;
        else if (value < lowBound)
          value = lowBound;
        data.SetInt32(value);
        write_back = manager.SetDataAt(opt, data);
      }
      catch (FormatException) { }
      catch (OverflowException) { }
      return write_back;
    }
    #endregion
    #region Construction
    /// <summary>
    /// Max text width to make an integer control
    /// </summary>
    public static int MaxIntTextWidth {
      get {
        // Zero means not measured yet, so the text is measured only once and the width is then
        // shared by all instances.
        if (s_int_width == 0) {
          Font display_font = DisplaySettings.DialogFont;

          // Ten digits is enough for any Int32 magnitude, since 2147483647 has ten digits.
          s_int_width = TextRenderer.MeasureText("8888888888", display_font).Width;
        }
        return s_int_width;
      }
    }
    static int s_int_width = 0;
    #endregion

    /// <summary>
    /// Start as the full Int32 range and are narrowed only when Refresh finds a range for the
    /// option.
    /// </summary>
    int m_max = int.MaxValue;
    int m_min = int.MinValue;

    public IntControl(Option data, CreateSettings settings)
      : base(data, settings)
    {
      MakeFocusable(this);
      LogNumericTextBox box = MyControl;
      // Only the width changes; the box keeps the height it already has.
      box.Size = new System.Drawing.Size(MaxIntTextWidth, box.Size.Height);
    }

    public override bool ShouldStretch()
    {
      // Returning false keeps the box at its measured width instead of filling the row.
      return false;
    }

    public override void Refresh(CreateSettings settings, RefreshState stateSettings)
    {
      LcUOptionSet set = Option.GetParentSet(settings.Lock);

      int value = GetDisplayValue(settings, stateSettings);

      MyControl.Text = value.ToString();

      LcUData min = new LcUData();
      LcUData max = new LcUData();
      // If the set reports no range, the bounds from the previous refresh are kept (the full range
      // the first time).
      if (set.GetRange(Option.Index, min, max))
      {
        m_min = min.GetSafeInt32();
        m_max = max.GetSafeInt32();
      }
    }

    /// <summary>
    /// Focus-loss commits go through the same path as any other commit, using the text currently in
    /// the box.
    /// </summary>
    bool IFocusedControl.CommitSelection() { return Commit(MyControl.Text); }

    protected virtual int GetDisplayValue(CreateSettings settings, RefreshState stateSettings)
    {
      return Option.GetAsData(settings.Lock, stateSettings).GetSafeInt32();
    }

    protected virtual bool Commit(string text)
    {
      // The lock exists only for the duration of the submit and is disposed as soon as it
      // finishes.
      using (LcUOptionLock olock = new LcUOptionLock())
      {
        bool ok = Submit(Option, ChangeManager, text, olock, m_min, m_max);
        // Passing the inverse of the result means a good commit clears a mark left by an earlier
        // bad one.
        ChangeManager.SetIsInvalid(this, !ok);
        return ok;
      }
    }
  }
}
