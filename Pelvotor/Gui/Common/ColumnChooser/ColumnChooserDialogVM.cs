namespace Autodesk.Pelvotor.Gui.Common.ColumnChooser
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Pelvotor.Gui.Common;
    using Autodesk.Pelvotor.Gui.Common.View;
    using Autodesk.Pelvotor.Gui.Common.VM;
    using Autodesk.Pelvotor.Gui.Utilities;

    /// <summary>
    /// Adds modal accept and cancel to the chooser; edits reach the Column objects only when the
    /// dialog is accepted.
    /// </summary>
    public class ColumnChooserDialogVM : ColumnChooserControlVM, IModalAcceptCancelVM
    {
        public ColumnChooserDialogVM(IList<Column> columns, IList<string> default_cip_ids, IList<CustomAction> actions, bool allowColSelection = true, bool allowColSorting = true)
                                        : base(columns, default_cip_ids, actions, allowColSelection, allowColSorting)
        {
            // Six IDs are needed: 0 to 3 for the base buttons, 4 for OK, 5 for Cancel. The base
            // constructor runs first, so fewer than four fails with its four-ID message.
            if (null == default_cip_ids || default_cip_ids.Count < 6)
                throw new ArgumentException("Should supply six CIP IDs for the six default buttons", "default_cip_ids");
        }

        protected override void DisposeManagedChecks()
        {
            base.DisposeManagedChecks();
        }

        /// <summary>
        /// Shows the content in a modal dialog bound to myVM and returns its result.
        /// </summary>
        public static bool? ShowDialog(object content, ColumnChooserDialogVM myVM, string title, string helpID, bool size_to_content)
        {
            var modalDialog = ModalDialogHost.MakeModalDialogForWinForms(myVM, size_to_content, true);
            modalDialog.Content = content;
            modalDialog.Title = title;
            
            Help.SetID(modalDialog, helpID);

            return modalDialog.ShowDialog();
        }

        public string OKCIPID
        {
            get
            {
                return CIP_IDs[4];
            }
        }

        public string CancelCIPID
        {
            get
            {
                return CIP_IDs[5];
            }
        }

        public event EventHandler<EventArgs> DialogShowing;
        protected virtual void OnDialogShowing()
        {
            if (null != DialogShowing)
                DialogShowing(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event raised when changes have been accepted via the dialog
        /// </summary>
        public event EventHandler<EventArgs> ChangesAccepted;
        protected virtual void OnChangesAccepted()
        {
            if (null != ChangesAccepted)
                ChangesAccepted(this, EventArgs.Empty);
        }
        /// <summary>
        /// Event raised when changes have been cancelled via the dialog
        /// </summary>
        public event EventHandler<EventArgs> ChangesCancelled;
        protected virtual void OnChangesCancelled()
        {
            if (null != ChangesCancelled)
                ChangesCancelled(this, EventArgs.Empty);
        }

        public void OnDialogShowing(object param)
        {
            this.OnDialogShowing();
        }

        /// <summary>
        /// Called by the modal dialog when accept is pressed
        /// </summary>
        /// <param name="param"></param>
        public void OnDialogAccepted(object param)
        {
            // Commit runs before the event so handlers see the committed columns.
            Commit();
            OnChangesAccepted();
        }

        /// <summary>
        /// Called by the modal dialog to see if it is OK to accept changes
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool IsAcceptingEnabled(object param)
        {
            // OK stays disabled until something has changed.
            return Dirty;
        }

        /// <summary>
        /// Event raised whenever IsAcceptingEnabled may change
        /// </summary>
        public event EventHandler<EventArgs> IsAcceptingEnabledChanged
        {
            // Forwarded to DirtyChanged, because acceptance depends only on Dirty.
            add
            {
                this.DirtyChanged += value;
            }
            remove
            {
                this.DirtyChanged -= value;
            }
        }

        /// <summary>
        /// Called by the modal dialog when cancel is pressed
        /// </summary>
        /// <param name="param"></param>
        public void OnDialogCancelled(object param)
        {
            OnChangesCancelled();
        }
    }
}
