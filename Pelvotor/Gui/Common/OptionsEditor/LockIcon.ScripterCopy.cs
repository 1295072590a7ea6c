/*
 * Builds the clickable lock icon shown beside an option and toggles the option's LOCKED user flag
 * in its parent set. An icon is built only when locks are ignored or the caller forces it;
 * otherwise a locked control gets a greyed icon from the factory. Clicking the icon flips the
 * flag, updates the image and tells the ChangeManager that locks were modified.
 */
using System;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Interface;


namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class LockIcon
    {
        /// <summary>
        /// Filled on first use by LockedTooltip.
        /// </summary>
        static string s_locked_tooltip = null;

        public static LogImageControl TryCreateLockIconControl(ControlHandle control, CreateSettings settings)
        {
            if (control == null)
                return null;

            // First try to draw the lock if lock icons are enabled.
            LogImageControl result = TryCreateLockIcon(control.Option, settings, false);

            // If we didn't draw a lock, draw an empty lock (grayed out) if our control was locked.
            if (result == null && control.Locked)
                result = settings.Factory.MakeLockIcon(settings.Parent, true);

            return result;
        }

        public static LogImageControl TryCreateLockIcon(Option option, CreateSettings settings, bool force)
        {
            LogImageControl lock_icon = null;
            // Without force and without Option.IgnoreLocks, this returns null.
            if (force || Option.IgnoreLocks)
            {
                lock_icon = new LogImageControl();
                settings.Parent.AddControl(lock_icon);
                LcUOptionSetUserFlag parent_flags = option.GetParentOption().GetAsSet(settings.Lock).GetUserFlags(option.Index);
                bool locked = (parent_flags & LcUOptionSetUserFlag.LOCKED) != 0;
                // Forcing always shows the locked image, whatever the flag says.
                lock_icon.Image = settings.Factory.LockedIcon(locked || force);
                lock_icon.ToolTip = LockIcon.LockedTooltip;
                // The handler captures this option, icon and settings, so each icon toggles only
                // its own option.
                lock_icon.MouseClick += (object sender, NWMouseArgs e) => { ToggleLocked(option, lock_icon, settings.Factory, settings.ChangeManager); };
            }
            return lock_icon;
        }
        private static void ToggleLocked(Option opt, LogImageControl control, ControlFactory factory, ChangeManager manager)
        {
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcUOptionSet set = opt.GetParentSet(olock);
                LcUOptionSetUserFlag user_flags = set.GetUserFlags(opt.Index);
                // True when the flag is currently clear, so the new state is the opposite: flags
                // with LOCKED set come out without it and the icon switches to unlocked.
                bool locked = (user_flags & LcUOptionSetUserFlag.LOCKED) == 0;
                // Only the LOCKED bit changes; all other user flags are kept.
                LcUOptionSetUserFlag new_flags = (user_flags & ~LcUOptionSetUserFlag.LOCKED) | (locked ? LcUOptionSetUserFlag.LOCKED : 0);
                set.SetUserFlags(opt.Index, new_flags);
                control.Image = factory.LockedIcon(locked);
                manager.ModifiedLocks = true;
            }
        }

        private static string LockedTooltip
        {
            get
            {
                // The text is chosen from Option.IgnoreLocks at the first read and reused for
                // every later icon.
                if (s_locked_tooltip == null)
                {
                    string resname = Option.IgnoreLocks ? "OptionsEditor_ToggleLocks" : "OptionsEditor_Locked";
                    s_locked_tooltip = Api.Application.Resources.GetStringSafe(resname);
                }
                return s_locked_tooltip;
            }
        }
    }
}
