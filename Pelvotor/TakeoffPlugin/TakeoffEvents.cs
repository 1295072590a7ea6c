/*
 * Acts as a single shared event hub through which takeoff views, view models and 2D markup tools
 * talk to each other without holding references to one another. A publisher calls a Raise method
 * on Instance, and every subscriber of the matching event runs synchronously on the caller's
 * thread, in subscription order. Most events only notify. The request events instead expect a
 * handler to write an answer into the args, and the raiser reads that answer after the Raise call
 * returns. Each Raise method does nothing when no handler is attached.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
   // SingletonPattern
    public class TakeoffEvents
    {
        /// <summary>
        /// Publishers and subscribers must both use this instance, because events on any other
        /// instance would not reach them.
        /// </summary>
        public static readonly TakeoffEvents Instance = new TakeoffEvents();

        public event EventHandler<SingleSelectedItemOrGroupInWorkbookItemViewEventArgs>
            SingleSelectedItemOrGroupInWorkbookItemViewEvent;

        public void RaiseSingleSelectedItemOrGroupEvent(object sender,
            SingleSelectedItemOrGroupInWorkbookItemViewEventArgs args)
        {
            // The null-conditional Invoke reads the delegate once, so a handler unsubscribing
            // between the check and the call cannot cause a null reference; every Raise method
            // below relies on this.
            SingleSelectedItemOrGroupInWorkbookItemViewEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// Only the sender carries information here, since the args are plain EventArgs.
        /// </summary>
        public event EventHandler<EventArgs> Takeoff2DBeginMarkupCreationEvent;

        public void RaiseTakeoff2DBeginMarkupCreationEvent(object sender, EventArgs args)
        {
            Takeoff2DBeginMarkupCreationEvent?.Invoke(sender, args);
        }

        public event EventHandler<Takeoff2DMarkupCreatedEventArgs> Takeoff2DMarkupCreatedEvent;

        /// <summary>
        /// Handlers receive the live markup list, so a handler that calls AddMarkup changes what
        /// later handlers see.
        /// </summary>
        public void RaiseTake2DMarkupCreatedEvent(object sender,
            Takeoff2DMarkupCreatedEventArgs args)
        {
            Takeoff2DMarkupCreatedEvent?.Invoke(sender, args);
        }

        public event EventHandler<Takeoff2DMarkupPasteMissingEventArgs> Takeoff2DMarkupPasteMissingEvent;

        public void RaiseTakeoff2DMarkupPasteMissingEvent(object sender,
            Takeoff2DMarkupPasteMissingEventArgs args)
        {
            Takeoff2DMarkupPasteMissingEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// Start and end are separate events, and nothing here counts or pairs them, so keeping
        /// them balanced is up to the raisers.
        /// </summary>
        public event EventHandler<EventArgs> RequestStartDisableUndoEvent;

        public void RaiseRequestStartDisableUndoEvent(object sender, EventArgs args)
        {
            RequestStartDisableUndoEvent?.Invoke(sender, args);
        }

        public event EventHandler<EventArgs> RequestEndDisableUndoEvent;

        public void RaiseRequestEndDisableUndoEvent(object sender, EventArgs args)
        {
            RequestEndDisableUndoEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// Handlers receive the database action type and whether a markup was affected.
        /// </summary>
        public event EventHandler<Takeoff2DMarkupRecieveDatabaseChangeEventArgs> Takeoff2DMarkupRecieveDatabaseChangeEvent;

        public void RaiseTakeoff2DMarkupRecieveDatabaseChangeEvent(object sender,
            Takeoff2DMarkupRecieveDatabaseChangeEventArgs args)
        {
            Takeoff2DMarkupRecieveDatabaseChangeEvent?.Invoke(sender, args);
        }

        public event EventHandler<EventArgs> Takeoff2DSelectedMarkupChangedEvent;

        public void RaiseTakeoff2DSelectedMarkupChangedEvent(object sender, EventArgs args)
        {
            Takeoff2DSelectedMarkupChangedEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// Handlers receive the target tool mode and the reason for the switch; the args are
        /// read-only.
        /// </summary>
        public event EventHandler<Takeoff2DMarkupSwtichToToolEventArgs> Takeoff2DMarkupSwtichToToolEvent;

        public void RaiseTakeoff2DMarkupSwtichToToolEvent(object sender,
            Takeoff2DMarkupSwtichToToolEventArgs args)
        {
            Takeoff2DMarkupSwtichToToolEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// The raiser reads IsEnable after the call returns. With several handlers, the last one to
        /// write wins: if two handlers set true and then false, the raiser sees false.
        /// </summary>
        public event EventHandler<Takeoff2DMarkupToolIsEnabledEventArgs> Takeoff2DMarkupToolIsEnabledEvent;

        public void RaiseTakeoff2DMarkupToolIsEnabledEvent(object sender,
            Takeoff2DMarkupToolIsEnabledEventArgs args)
        {
            Takeoff2DMarkupToolIsEnabledEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// The list in the args is the one the raiser passed in, shared by all handlers.
        /// </summary>
        public event EventHandler<Takeoff2DMarkupCreatedOrUpdatedByUndoRedoEventArgs>
            Takeoff2DMarkupCreatedOrUpdatedByUndoRedoEvent;

        public void RaiseTakeoff2DMarkupCreatedOrUpdatedByUndoRedoEvent(object sender,
            Takeoff2DMarkupCreatedOrUpdatedByUndoRedoEventArgs args)
        {
            Takeoff2DMarkupCreatedOrUpdatedByUndoRedoEvent?.Invoke(sender, args);
        }

        public event EventHandler<Takeoff2DMarkupAddTextToStatusBarEventArgs> Takeoff2DMarkupAddTextToStatusBarEvent;

        public void RaiseTakeoff2DMarkupAddTextToStatusBarEvent(object sender,
            Takeoff2DMarkupAddTextToStatusBarEventArgs args)
        {
            Takeoff2DMarkupAddTextToStatusBarEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// The args type comes from the takeoff API rather than from the args types declared
        /// alongside this class.
        /// </summary>
        public event EventHandler<TakeoffSelectionChangeEventArgs> NavigationTreeVMSelectedRowsChangedEvent;

        public void RaiseNavigationTreeVMSelectedRowsChangedEvent(object sender,
            TakeoffSelectionChangeEventArgs args)
        {
            NavigationTreeVMSelectedRowsChangedEvent?.Invoke(sender, args);
        }
        
        /// <summary>
        /// Lock and unlock are keyed by catalog id, matching the ids used by
        /// RequestItemVisibilityEvent.
        /// </summary>
        public event EventHandler<LockItemVisibilityEventArgs> LockItemVisibilityEvent;

        public void RaiseLockItemVisibilityEvent(object sender,LockItemVisibilityEventArgs args)
        {
            LockItemVisibilityEvent?.Invoke(sender, args);
        }

        public event EventHandler<UnlockItemVisibilityEventArgs> UnlockItemVisibilityEvent;

        public void RaiseUnlockItemVisibilityEvent(object sender, UnlockItemVisibilityEventArgs args)
        {
            UnlockItemVisibilityEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// Plain EventArgs, so handlers get no catalog id and receive no list of items.
        /// </summary>
        public event EventHandler<EventArgs> UnlockAllItemVisibilityEvent;

        public void RaiseUnlockAllItemVisibilityEvent(object sender, EventArgs args)
        {
            UnlockAllItemVisibilityEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// The raiser checks Handled after the call; with no handler, both Handled and
        /// LockVisibility stay false.
        /// </summary>
        public event EventHandler<RequestItemVisibilityEventArgs> RequestItemVisibilityEvent;

        public void RaiseRequestItemVisibilityEvent(object sender, RequestItemVisibilityEventArgs args)
        {
            RequestItemVisibilityEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// With no handler, Handled stays false and PointsWithoutScaleTransform stays null, and
        /// only OriginalPoints is available to the raiser.
        /// </summary>
        public event EventHandler<RequestDividetScaleTransformEventArgs> RequestDividetScaleTransformEvent;

        public void RaiseRequestDividetScaleTransformEvent(object sender, RequestDividetScaleTransformEventArgs args)
        {
            RequestDividetScaleTransformEvent?.Invoke(sender, args);
        }

        public event EventHandler<MeasurementCreatedEventArgs> MeasurementCreatedEvent;

        public void RaiseMeasurementCreatedEvent(object sender, MeasurementCreatedEventArgs args)
        {
            MeasurementCreatedEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// SheetInfo stays null unless a handler sets it, and with several handlers the last
        /// assignment wins.
        /// </summary>
        public event EventHandler<RequestCurrentSheetInfoEventArgs> RequestCurrentSheetInfoEvent;

        public void RaiseRequestCurrentSheetInfoEvent(object sender, RequestCurrentSheetInfoEventArgs args)
        {
            RequestCurrentSheetInfoEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// SelectedMarkups stays null unless a handler sets it, and with several handlers the last
        /// assignment wins.
        /// </summary>
        public event EventHandler<RequestSelectedMeasureListEventArgs> RequestSelectedMeasureListEvent;

        public void RaiseRequestSelectedMeasureListEvent(object sender, RequestSelectedMeasureListEventArgs args)
        {
            RequestSelectedMeasureListEvent?.Invoke(sender, args);
        }

        public event EventHandler<TextValidationResultChangedEventArgs> TextValidationResultChangedEvent;

        public void RaiseTextValidationResultChangedEvent(object sender, TextValidationResultChangedEventArgs args)
        {
            TextValidationResultChangedEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// A handler claims the key by setting Handle, and the raiser reads that value after the
        /// call.
        /// </summary>
        public event EventHandler<Takeoff2DMarkupKeyDownSwtichToToolEventArgs> Takeoff2DMarkupKeyDownSwtichToToolEvent;

        public void RaiseTakeoff2DMarkupKeyDownSwtichToToolEvent(object sender,
            Takeoff2DMarkupKeyDownSwtichToToolEventArgs args)
        {
            Takeoff2DMarkupKeyDownSwtichToToolEvent?.Invoke(sender, args);
        }

        public event EventHandler<EventArgs> TakeoffWorkbookChangeToCustomizeToolEvent;

        public void RaiseTakeoffWorkbookChangeToCustomizeToolEvent(object sender,
            EventArgs args)
        {
            TakeoffWorkbookChangeToCustomizeToolEvent?.Invoke(sender, args);
        }

        public event EventHandler<ModalDialogEventArgs> ItemCatalogShowModalDialogEvent;
        /// <summary>
        /// Unlike the other Raise methods, this one takes no sender and always passes this hub as
        /// the sender, so handlers cannot tell which component raised it.
        /// </summary>
        public void RaiseItemCatalogShowModalDialogEvent(ModalDialogEventArgs args)
        {
            ItemCatalogShowModalDialogEvent?.Invoke(this, args);
        }
    }
}
