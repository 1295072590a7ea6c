/*
 * Lets a user store a selection of model items in an option and restore it later through two
 * buttons. The left button opens a shared context menu whose commands clear the stored selection
 * or fill it from the document's current selection; without a menu, the button fills it from the
 * selected items directly. The menu and its handlers are static, so the clicked control is kept in
 * a weak reference for the command to find, and that reference is cleared after use or on
 * disposal. The right button copies the stored selection back into the document, and Refresh
 * labels that button with the stored selection's item count.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PelvotorApi = Autodesk.Pelvotor.Api;
using PelvotorLogic = Autodesk.Pelvotor.Gui.Logic;
using PelvotorCommand = Autodesk.Pelvotor.Gui.Command;
using PelvotorInterface = Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using LcUOptionSet = PelvoTor.clr.LcUOptionSet;
    using LcUOptionLock = PelvoTor.clr.LcUOptionLock;
    using LcOpOptionSet = PelvoTor.clr.LcOpOptionSet;
    public class OpSetSelectionControl : OptionDataHandle<PelvotorLogic.LogControlPairT<PelvotorLogic.LogButton, PelvotorLogic.LogButton>>, IDisposable
    {
        public OpSetSelectionControl (Option opt, CreateSettings settings) : base (opt, settings)
        {
            MyControl.LeftControl.Clicked += new EventHandler(SetSelection_Clicked);
            MyControl.RightControl.Clicked += new EventHandler(UpdateSelectionFromOption_Clicked);
            this.MyControl.LeftControl.Text = PelvotorApi.Application.Resources.GetStringSafe("OptionsEditor_OpSetFromSelection");
        }

        /// <summary>
        /// Resolves the stored selection against the main document and shows the resolved item
        /// count on the right button, disabling the button at zero so an empty selection can't be
        /// pushed back.
        /// </summary>
        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            _ = PelvotorApi.Application.MainDocument.State;
            PelvotorApi.Document workDoc = PelvotorApi.Application.MainDocument;
            PelvotorApi.Selection opSelection = (Option.GetParentSet(settings.Lock) as LcOpOptionSet).GetFindSelection(this.Option.Index);
            int count = opSelection.GetSelectedItems(workDoc).Count;
            this.MyControl.RightControl.Enabled = count != 0;
            this.MyControl.RightControl.Text = string.Format(PelvotorApi.Application.Resources.GetStringSafe("OptionsEditor_OpSetSelection{0}"), count.ToString());
        }

        /// <summary>
        /// Snapshots the document's current selection: with asSearchSet true the whole selection
        /// object is copied, otherwise only its selected items are copied into a new selection.
        /// Returns null when the result is clear; the menu uses this to disable commands, and
        /// SetSelection turns it into an empty selection.
        /// </summary>
        public static PelvotorApi.Selection KernelSelection(bool asSearchSet)
        {
            PelvotorApi.Document currentDocument = PelvotorApi.Application.MainDocument;
            PelvotorApi.Selection sel;

            if(asSearchSet)
            {
                sel = currentDocument.CurrentSelection.CreateCopy();
            }
            else
            {
                PelvotorApi.ModelItemCollection selectedItems =currentDocument.CurrentSelection.SelectedItems;
                sel = new PelvotorApi.Selection();
                sel.CopyFrom(selectedItems);
            }

            if (sel.IsClear)
            {
                return (null);
            }

            return (sel);
        }
        void SetSelection_Clicked(object sender, EventArgs e)
        {
            // Recorded before the menu opens, because the static menu commands have no other way
            // to find the control that was clicked.
            s_menu_instance.Target = this;
            PelvotorInterface.IPopupMenu menu = GetMenu();
            if (menu != null)
            {
                menu.ShowPopupMenu(Cursor.Position, String.Empty);
            }
            else
            {
                SetSelection(eSelectionMode.FROM_SELECTION);
            }
        }

        enum eSelectionMode
        {
            CLEAR,
            FROM_SET,
            FROM_SELECTION,
        };

        /// <summary>
        /// Acts on the control recorded in the weak reference and does nothing if that control was
        /// disposed or collected. It then clears the record so a later command can't reach a stale
        /// control.
        /// </summary>
        private static void SetSelectionMenuCall(eSelectionMode from)
        {
            OpSetSelectionControl option = s_menu_instance.Target as OpSetSelectionControl;
            if (option == null)
                return;

            option.SetSelection(from);

            s_menu_instance.Target = null;
        }

        private void SetSelection(eSelectionMode from)
        {
            PelvotorApi.Selection toUse = null;
            switch (from)
            {
                case eSelectionMode.FROM_SELECTION:
                    toUse = KernelSelection(false);
                    break;
                case eSelectionMode.FROM_SET:
                    toUse = KernelSelection(true);
                    break;
                case eSelectionMode.CLEAR:
                    break;
            }
            // CLEAR and an empty document selection both end here, so the option always receives a
            // non-null selection object.
            if (toUse == null)
                toUse = new PelvotorApi.Selection();

            using(LcUOptionLock changeLock = new LcUOptionLock())
            {
                (Option.GetParentSet(changeLock) as LcOpOptionSet).SetFindSelection(Option.Index, toUse);
            }
            // The change manager is told only after the using block has disposed the lock.
            ChangeManager.OptionUpdated(Option);
            ChangeManager.Update();
        }

        void UpdateSelectionFromOption_Clicked(object sender, EventArgs e)
        {
            PelvotorApi.Selection value = null;
            using (LcUOptionLock changeLock = new LcUOptionLock())
            {
                value = (Option.GetParentSet(changeLock) as LcOpOptionSet).GetFindSelection(Option.Index);
            }
            PelvotorApi.Application.MainDocument.CurrentSelection.CopyFrom(value);
        }

        /// <summary>
        /// On the first call, builds the context menu and registers its three commands; afterwards
        /// it returns the cached menu while the static field holds it. The enable handlers
        /// recompute the current selection whenever they run, so the copy commands are disabled
        /// while nothing is selected.
        /// </summary>
        private static PelvotorInterface.IPopupMenu GetMenu()
        {
            if (s_menu == null)
            {
                s_menu = CommandUtils.GetMenu("RoamerGUI_OpSet_ContextMenu");

                CommandUtils.SetUpCommand("RoamerGUI_OpSetClear", new PelvotorCommand.CommandExecuteHandler((PelvotorCommand.ToggleCommand command) =>
                    {
                        SetSelectionMenuCall(eSelectionMode.CLEAR);
                    }), null);

                CommandUtils.SetUpCommand("RoamerGUI_OpSetFromSelection", new PelvotorCommand.CommandExecuteHandler((PelvotorCommand.ToggleCommand command) =>
                    {
                        SetSelectionMenuCall(eSelectionMode.FROM_SELECTION);
                    }), new PelvotorCommand.CommandCanExecuteHandler((PelvotorCommand.ToggleCommand cmd) =>
                        {
                            cmd.Enabled = KernelSelection(false) != null;
                        }));

                CommandUtils.SetUpCommand("RoamerGUI_OpSetFromSelSet", new PelvotorCommand.CommandExecuteHandler((PelvotorCommand.ToggleCommand cmd) =>
                {
                    SetSelectionMenuCall(eSelectionMode.FROM_SET);
                }), new PelvotorCommand.CommandCanExecuteHandler((PelvotorCommand.ToggleCommand cmd) =>
                {
                    cmd.Enabled = KernelSelection(true) != null;
                }));
            }
            return s_menu;
        }

        public void Dispose()
        {
            // Clears the record only when it points at this control, so disposing one control
            // can't cancel a menu opened by another.
            if (s_menu_instance.Target == this)
                s_menu_instance.Target = null;
        }

        static System.WeakReference s_menu_instance = new System.WeakReference(null);
        static PelvotorInterface.IPopupMenu s_menu = null;
    }
}
