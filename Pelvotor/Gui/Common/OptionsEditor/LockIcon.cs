/*
 * Makes the small lock image shown beside an option and lets it toggle the option's user-locked
 * flag. Icons are built only when forced or when Option.IgnoreLocks is set. Otherwise a locked
 * control still gets a fixed lock icon from the control factory. Clicking a toggling icon flips
 * the flag in the parent set, swaps the image and tells the ChangeManager that locks were
 * modified.
 */
using System.Drawing;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    public class LockIcon
    {
        /// <summary>
        /// A null control gives no icon.
        /// </summary>
        public static LogImageControl TryCreateLockIconControl(
            ControlHandle control,
            CreateSettings settings)
        {
            if (control == null)
            {
                return null;
            }
            LogImageControl lock_icon =
                TryCreateLockIcon(control.Option, settings, false);
            // The fallback icon comes from the factory and has no click handler, so it only shows
            // the lock.
            if (lock_icon == null && control.Locked)
            {
                lock_icon = settings.Factory.MakeLockIcon(settings.Parent, true);
            }
            return lock_icon;
        }

        public static LogImageControl
        TryCreateLockIcon(Option option, CreateSettings settings, bool force)
        {
            LogImageControl lock_icon = null;
            // Without force or IgnoreLocks this returns null, so callers must allow for no icon.
            if (force || Option.IgnoreLocks)
            {
                lock_icon = new LogImageControl();
                settings.Parent.AddControl(lock_icon);
                Option option_for_lock = option.GetParentOption();
                LcUOptionSet optionset_with_lock = option_for_lock.GetAsSet(settings.Lock);
                LcUOptionSetUserFlag user_flags = optionset_with_lock.GetUserFlags(option.Index);
                bool locked = (user_flags & LcUOptionSetUserFlag.LcUOPTIONSET_USER_LOCKED) != 0;
                // A forced icon always shows as locked, whatever the stored flag says.
                lock_icon.Image = settings.Factory.LockedIcon(locked || force);

                lock_icon.ToolTip = LockedTooltip;
                lock_icon.MouseClick += delegate(object sender, Gui.Interface.NWMouseArgs e)
                {
                    ToggleLocked(option, lock_icon, settings.Factory, settings.ChangeManager);
                };
            }
            return lock_icon;
        }

        private static string LockedTooltip
        {
            get
            {
                // Cached on first use, so the IgnoreLocks value at that moment picks the text for
                // all later icons.
                if (s_locked_tooltip == null)
                {
                    string id = Option.IgnoreLocks ? "OptionsEditor_ToggleLocks" : "OptionsEditor_Locked";
                    s_locked_tooltip = Api.Application.Resources.GetStringSafe(id);
                }
                return s_locked_tooltip;
            }
        }

        private static void ToggleLocked(Option opt, LogImageControl control, ControlFactory factory, ChangeManager manager)
        {
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcUOptionSet options = opt.GetParentSet(olock);
                LcUOptionSetUserFlag flags = options.GetUserFlags(opt.Index);
                // locked holds the new state: true when the flag is currently clear. Example: a
                // set flag gives false, so the flag is cleared and the unlocked image shown.
                bool locked = 0 == (flags & LcUOptionSetUserFlag.LcUOPTIONSET_USER_LOCKED);
                // Only the locked bit changes; all other user flags are kept.
                LcUOptionSetUserFlag new_flags = (flags & ~LcUOptionSetUserFlag.LcUOPTIONSET_USER_LOCKED) |
                    (locked ? LcUOptionSetUserFlag.LcUOPTIONSET_USER_LOCKED : 0);
                options.SetUserFlags(opt.Index, new_flags);
                control.Image = factory.LockedIcon(locked);
                manager.ModifiedLocks = true;
            }
        }

        private static string s_locked_tooltip = null;
    }
}
