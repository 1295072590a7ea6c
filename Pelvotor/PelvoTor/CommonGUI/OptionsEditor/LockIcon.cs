/*
 * Creates clickable padlock images next to option editors and flips an option's locked user flag
 * when one is clicked. A toggle icon is built only when forced or when Option.IgnoreLocks is set.
 * Otherwise a locked control gets the factory's own lock icon. Each click opens its own option
 * lock, reads the current flags from the option's parent set, writes back the flipped state, swaps
 * the image and marks the ChangeManager as having modified locks.
 */
using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;
using System.Drawing;

using PelvoTor.clr;


namespace PelvoTor.CommonGUI.OptionsEditor
{
  /// <summary>
  /// Lock icon and associated functions
  /// </summary>
  public class LockIcon
  {
    /// <summary>
    /// Tries to create a clickable lock icon if the option is locked
    /// </summary>
    public static LogImageControl TryCreateLockIconControl(ControlHandle control, CreateSettings settings)
    {
      if (control == null)
        return null;

      // Force is false here, so this returns a toggle icon only when Option.IgnoreLocks is set.
      LogImageControl toggle = TryCreateLockIcon(control.Option, settings, false);
      if (toggle == null && control.Locked)
        toggle = settings.Factory.MakeLockIcon(settings.Parent, true);

      return toggle;
    }

    public static LogImageControl TryCreateLockIcon(Option option, CreateSettings settings, bool force)
    {
      LogImageControl lock_icon = null;
      if (force || Option.IgnoreLocks)
      {
        lock_icon = new LogImageControl();
        settings.Parent.AddControl(lock_icon);
        // The flags are held by the parent option's set, indexed by this option's index.
        Option opt = option.GetParentOption();
        LcUOptionSet set = opt.GetAsSet(settings.Lock);
        LcUOptionSet.UserFlag user_flags = set.GetUserFlags(option.Index);

        bool locked = (user_flags & LcUOptionSet.UserFlag.eLocalOptionIsLocked) != 0;
        // Forcing the icon always shows the locked image, whatever the stored flag says.
        lock_icon.Image = settings.Factory.LockedIcon(locked || force);
        lock_icon.ToolTip = LockedTooltip;
        // The handler captures the option, the icon and the settings, and each click reads the
        // flags again instead of reusing the ones read here.
        lock_icon.MouseClick += delegate(object sender, NWMouseArgs e) { ToggleLocked(option, lock_icon, settings.Factory, settings.ChangeManager); };
      }
      return lock_icon;
    }

    /// <summary>
    /// Toggle the locks icon and store the new value
    /// </summary>
    /// <param name="opt">Option to lock</param>
    /// <param name="control">The control to operate on</param>
    static void ToggleLocked(Option opt, LogImageControl control, ControlFactory factory, ChangeManager manager)
    {
      using (LcUOptionLock olock = new LcUOptionLock())
      {
        LcUOptionSet set = opt.GetParentSet(olock);
        LcUOptionSet.UserFlag user_flags = set.GetUserFlags(opt.Index);
        // This is true when the locked bit is clear, so a click locks an unlocked option and
        // unlocks a locked one.
        bool lock_now = (user_flags & LcUOptionSet.UserFlag.eLocalOptionIsLocked) == 0;
        // All other bits are kept; the locked bit is cleared and then either the locked or the
        // unlocked flag is ORed back in.
        LcUOptionSet.UserFlag new_flags =
          (user_flags & ~LcUOptionSet.UserFlag.eLocalOptionIsLocked) | 
          (lock_now ? LcUOptionSet.UserFlag.eLocalOptionIsLocked : LcUOptionSet.UserFlag.eLocalOptionUnlocked);
        set.SetUserFlags(opt.Index, new_flags);
        control.Image = factory.LockedIcon(lock_now);

        // Records that lock state changed so the manager can tell lock edits apart from value
        // edits.
        manager.ModifiedLocks = true;
      }
    }

    /// <summary>
    /// Tooltip string for a locked and unlocked lock
    /// </summary>
    static string LockedTooltip
    {
      get
      {
        if (s_locked_tooltip == null)
        {
          // Cached on first use, so the IgnoreLocks value at that moment decides the tooltip text
          // for every later icon.
          string id = Option.IgnoreLocks ? "OptionsEditor_ToggleLocks" : "OptionsEditor_Locked";
          s_locked_tooltip = NWString.GetResString(id);
        }
        return s_locked_tooltip;
      }
    }
    static string s_locked_tooltip;
  }
}
