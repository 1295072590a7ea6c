/*
 * Wraps one native scripting GUI object in a managed class that derives from the PelvoTor.clr
 * state watcher. Instances come either from InternalFactory, which wraps a handle passed in and
 * then claims ownership, or from Instance, which asks the native side for its object and wraps it
 * as owned. Most instance methods follow the same path: call RuntimeChecks, get their own native
 * pointer through GetNativePtr, throw for any disposed wrapper argument, turn each wrapper into a
 * native pointer (zero for null), call a single native entry point, then call GC.KeepAlive on the
 * arguments and on this. The methods cover notifier registration, the scripting on/off state,
 * edits to saved items, integer-indexed action and event lists on an item, and the creation of
 * each kind of action and event. CODE_ANALYSIS is defined because SuppressMessageAttribute is
 * conditional on that symbol, so the suppressions below are kept in the compiled metadata.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOpStateWatcher = PelvoTor.clr.LcOpStateWatcher;  // no newer copy: the PelvoTor.clr wrapper is the one
    using LcOpBoolLineItem = PelvoTor.clr.LcOpBoolLineItem;  // no newer copy: the PelvoTor.clr wrapper is the one
    public partial class LcAnScriptGUI : LcOpStateWatcher
    {
        /// <summary>
        /// Hidden from editors because construction goes through InternalFactory or Instance, not
        /// through direct calls.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
        protected LcAnScriptGUI( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init )
            : base(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.OlderInit(ref init))
        {
        }

        /// <summary>
        /// This is the factory used to wrap a native handle. It returns the base NativeHandle type,
        /// so callers cast to LcAnScriptGUI.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
        public static PelvoTor.clr.NWBase InternalFactory( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
        {
            // The constructor only forwards init to the base class, and ownership is taken as a
            // separate step on the next line.
            LcAnScriptGUI result = new LcAnScriptGUI( ref reserved );
            // Ownership is claimed right after construction, so the wrapper is responsible for the
            // native object from the moment it is handed out.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( result );
            // The static return type is NWBase, but the runtime type is still LcAnScriptGUI, so
            // the cast callers make back to this class succeeds. The wrapper already owns its
            // handle when this line runs.
            return result;
        }

        /// <summary>
        /// The property is virtual, so a subclass can replace the constant. Code that reads it
        /// through this type gets whatever the runtime type returns, not necessarily false.
        /// </summary>
        public virtual System.Boolean IsReadOnly
        {
            // The getter's return carries the same one-byte bool marshalling attribute as the
            // bool-returning methods below, so the convention holds across the whole class.
            [return: MarshalAs( UnmanagedType.U1 )]
            get
            {
                // This always reports false, so callers may treat the object as modifiable.
                // Whether a given edit succeeds still depends on each method's result.
                return false;
            }
        }
        /// <summary>
        /// Every native call below gets its own native pointer through this method, either as self
        /// or passed inline. The cast does no type check, so the handle stored for this wrapper
        /// must really address the native class named in the pointer type.
        /// </summary>
        unsafe internal global::LcAnScriptGUI* GetNativePtr()
        {
            // GetHandle reads the handle this wrapper was built with, whether it came through
            // InternalFactory or InternalCreator. This step does not check whether that handle is
            // zero.
            System.IntPtr p = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this );
            // The handle is read first and the object is then kept reachable, so the collector
            // cannot finalize this wrapper while the handle is being fetched. Callers still need
            // their own KeepAlive after using the raw pointer, because nothing here pins the
            // wrapper beyond this method.
            System.GC.KeepAlive(this);
            // Casting the IntPtr only reinterprets the address. A zero handle becomes a null
            // native pointer here and is not rejected before it reaches a native call.
            return (global::LcAnScriptGUI*) p;
        }

        /// <summary>
        /// The bool return is marshalled as one byte to match the native signature. Every bool
        /// parameter and return in this class uses the same convention.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean RegisterNotify( Autodesk.Pelvotor.Api.Interop.LcAnScriptGUINotify notify )
        {
            // RuntimeChecks gets false here but true in every other method of this class. Keep
            // that difference when copying this pattern between methods.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, false );
            // self is obtained before the notify checks. A call that later throws for a disposed
            // notify has therefore already run RuntimeChecks and GetHandle on this wrapper.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            // A disposed wrapper is rejected before any native work. A null wrapper is allowed and
            // reaches the native side as a zero pointer.
            if ( notify != null && notify.IsDisposed )
            {
                // The second constructor argument fills ParamName, so a handler can tell from the
                // exception which argument was disposed. Every disposal check in this class
                // follows this form.
                throw new System.ArgumentException( "Argument 'notify' has been Disposed", "notify" );
            }
            // The pointer defaults to zero so a null argument is forwarded as a null native
            // pointer instead of throwing.
            global::LcAnScriptGUINotify* notifyPtr = (global::LcAnScriptGUINotify*) 0;
            if ( notify != null )
            {
                // The IntPtr from GetHandle is reinterpreted as a notifier pointer with no type
                // check. The notify wrapper's own handle must therefore address a native notifier.
                notifyPtr = (global::LcAnScriptGUINotify*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( notify );
            }
            // The native call gets raw pointers only. The KeepAlive calls after it keep both
            // wrappers reachable until it returns, so neither native object can be released
            // mid-call by finalization.
            System.Boolean result =  global::Module1.aec( self,notifyPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(this);
            // The bool comes straight from the native call. The wrapper adds no meaning of its own
            // to true or false and does not throw when the native side reports failure.
            return result;
        }

        /// <summary>
        /// This mirrors RegisterNotify step for step but returns nothing. A caller cannot learn
        /// from it whether a matching registration was found or removed.
        /// </summary>
        public unsafe void UnregisterNotify( Autodesk.Pelvotor.Api.Interop.LcAnScriptGUINotify notify )
        {
            // This uses the same false flag as RegisterNotify, so registering and unregistering
            // pass the same runtime checks.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, false );
            // As in RegisterNotify, this wrapper's pointer is read before notify is validated, so
            // the order of checks matches between the two calls.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            // Unregistering with a disposed notifier throws, so unregister before disposing the
            // notifier.
            if ( notify != null && notify.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'notify' has been Disposed", "notify" );
            }
            // A null notify reaches the native side as a zero pointer here too. Passing null does
            // not throw, and what it unregisters is left to the native call.
            global::LcAnScriptGUINotify* notifyPtr = (global::LcAnScriptGUINotify*) 0;
            if ( notify != null )
            {
                notifyPtr = (global::LcAnScriptGUINotify*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( notify );
            }
            // The notifier must be the same wrapper instance, or share its handle, that was passed
            // to RegisterNotify. Only the handle reaches the native side.
            global::Module1.aeb( self,notifyPtr );
            // Both KeepAlive calls come after the native call, so notify and this stay reachable
            // until it has returned, matching RegisterNotify.
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// The native entry point gets this object's pointer inline, and its return is cast to
        /// IntPtr and handed to FolderItem.InternalCreator marked Owned, with null as the third
        /// argument. The new FolderItem therefore becomes responsible for releasing that folder
        /// handle.
        /// </summary>
        public unsafe Autodesk.Pelvotor.Api.FolderItem GetRootFolder(  )
        {
            // From here on, every instance method passes true to RuntimeChecks. The static
            // Instance method calls no RuntimeChecks at all.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // The folder wrapper owns its native handle and gets this object as its third
            // argument. Each call builds a new wrapper, so the caller should dispose every result.
            Autodesk.Pelvotor.Api.FolderItem result =  Autodesk.Pelvotor.Api.FolderItem.InternalCreator( (System.IntPtr) global::Module1.aea( GetNativePtr() ), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned, null );
            // The pointer from the native call is not tested for zero before InternalCreator wraps
            // it. Whatever InternalCreator does with a zero handle is what the caller gets.
            return result;
        }

        /// <summary>
        /// Reads the scripting state without changing it. It is the only way this class offers to
        /// learn the state that ToggleScripting changes.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean IsScriptingOn(  )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // The native bool is returned unchanged, using the one-byte return convention declared
            // on the method.
            System.Boolean result =  global::Module1.adz( GetNativePtr() );
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Takes no argument and returns nothing, so the state after the call is known only by
        /// calling IsScriptingOn afterwards. If another caller toggles between the read and the
        /// toggle, the result differs from what was expected.
        /// </summary>
        public unsafe void ToggleScripting(  )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // This flips the current state rather than setting it. Calling it twice returns
            // scripting to where it started, so read IsScriptingOn first if a fixed state is
            // needed.
            global::Module1.ady( GetNativePtr() );
            // this is kept reachable until the native call has returned, because the pointer was
            // passed inline and nothing else holds the wrapper alive.
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// notify is passed through to the native call as given. The wrapper does not act on it.
        /// For example, DeleteItem(true, null) passes true and a zero item pointer without
        /// throwing.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean DeleteItem( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // The pointer is fetched before current_sel is checked, as in every method that takes
            // arguments.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            // Every method that takes current_sel checks it the same way. Null passes a zero
            // pointer, and a disposed item throws ArgumentException before the native call.
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            // Starting from zero is what lets a null current_sel reach the native side as a null
            // pointer instead of failing in GetHandle.
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                // The handle is cast to the saved-item pointer type with no check. It relies on
                // the SavedItem wrapper holding a handle of that native type.
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // The returned bool is only the native result. This wrapper neither validates
            // current_sel nor reports why the operation failed.
            System.Boolean result =  global::Module1.adu( self,notify,current_selPtr );
            // notify is a bool, so KeepAlive receives a boxed copy that holds no native object.
            // Only the calls for current_sel and this keep wrappers whose native objects the call
            // uses.
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            // false is the only failure signal. No exception is raised when the native side
            // declines the deletion.
            return result;
        }

        /// <summary>
        /// Takes an item, a destination group and an Int32 position. For example, MoveItem(false,
        /// item, group, 0) passes false, the item's handle, the group's handle and 0 to the native
        /// call. A null group is passed as a zero pointer.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean MoveItem( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel, Autodesk.Pelvotor.Api.GroupItem new_parent, System.Int32 new_index )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            // Both items are checked for disposal before either handle is read. A failure on
            // new_parent therefore leaves nothing half-prepared.
            if ( new_parent != null && new_parent.IsDisposed )
            {
                // new_parent is a GroupItem, not a SavedItem. Its pointer below is therefore cast
                // to the native group type, not the saved-item type.
                throw new System.ArgumentException( "Argument 'new_parent' has been Disposed", "new_parent" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // This gets its own zero default, so either item may be null on its own without
            // affecting the other pointer.
            global::LcOpGroupItem* new_parentPtr = (global::LcOpGroupItem*) 0;
            if ( new_parent != null )
            {
                // The GroupItem handle is reinterpreted as a native group pointer, so the wrapper
                // must hold a handle of that type.
                new_parentPtr = (global::LcOpGroupItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( new_parent );
            }
            // new_index is forwarded unchecked. Range rules, including negative values or values
            // past the end, are left to the native side.
            System.Boolean result =  global::Module1.adt( self,notify,current_selPtr,new_parentPtr,new_index );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(new_parent);
            // KeepAlive on an Int32 boxes the value and has no effect on any native object's
            // lifetime. The same holds for the other index and movement arguments below.
            System.GC.KeepAlive(new_index);
            System.GC.KeepAlive(this);
            // A false result leaves the item wherever the native side left it. The wrapper
            // performs no rollback.
            return result;
        }

        /// <summary>
        /// Unlike the other queries, this returns a status enum, so there is no one-byte bool
        /// marshalling on the return. A null item is allowed and passed as a zero pointer.
        /// </summary>
        public unsafe Autodesk.Pelvotor.Api.Interop.LcAnScriptGUIFolderStatus IsItemActive( Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // self is fetched first here as well, before current_sel is validated.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // The native enum is cast straight to the managed enum. The two must keep identical
            // underlying values, or the result will be mislabelled.
            global::LcAnScriptGUI.FolderStatus result =  global::Module1.ads( self,current_selPtr );
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            // A C# enum cast does not validate. If the native side returns an underlying value
            // that no managed member has, the caller receives an unnamed enum value and no
            // exception.
            return (Autodesk.Pelvotor.Api.Interop.LcAnScriptGUIFolderStatus)result;
        }

        /// <summary>
        /// This takes the wanted state as active, unlike ToggleScripting which flips. IsItemActive
        /// can read the status back afterwards, and the returned bool is only the native success
        /// flag.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean ChangeActiveStatus( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel, [MarshalAs( UnmanagedType.U1 )] System.Boolean active )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // As elsewhere, the wrapper's own pointer is fetched before the item is checked.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // active is marshalled as a one-byte boolean, like notify, to match the native
            // parameter width.
            System.Boolean result =  global::Module1.adr( self,notify,current_selPtr,active );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            // active is a bool, so this KeepAlive boxes a copy, like the ones for notify.
            System.GC.KeepAlive(active);
            System.GC.KeepAlive(this);
            // The wrapper does not confirm the change. Call IsItemActive to see the resulting
            // status.
            return result;
        }

        /// <summary>
        /// The wrapper does no arithmetic on action_index or movement. For example, action_index 3
        /// with movement -1 reaches the native call as exactly 3 and -1, and the meaning of the
        /// movement value is decided natively.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean MoveAction( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel, System.Int32 action_index, System.Int32 movement )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // The pointer is taken before the item check, the same as in the other per-item
            // methods.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // action_index and movement are passed as-is. No bounds or sign checks happen here, so
            // an out-of-range index gets whatever handling the native side gives it.
            System.Boolean result =  global::Module1.adp( self,notify,current_selPtr,action_index,movement );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(action_index);
            System.GC.KeepAlive(movement);
            System.GC.KeepAlive(this);
            // false is the only sign that the move was refused, for example for an index the
            // native side does not accept.
            return result;
        }

        /// <summary>
        /// Removes one entry from the item's action list by position. As with DeleteItem, the bool
        /// is the only outcome signal, and a null item is passed as a zero pointer.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean RemoveAction( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel, System.Int32 action_index )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // self is read first, then current_sel is validated, then both pointers go to the
            // native call.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // action_index is forwarded unchecked, as in MoveAction.
            System.Boolean result =  global::Module1.ado( self,notify,current_selPtr,action_index );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(action_index);
            System.GC.KeepAlive(this);
            // The wrapper keeps no cached action list, so no managed state needs updating after a
            // removal.
            return result;
        }

        /// <summary>
        /// Takes the same item and action_index pair as IsActionRunning and StopAction. A disposed
        /// item throws before anything is started.
        /// </summary>
        public unsafe void TestAction( Autodesk.Pelvotor.Api.SavedItem current_sel, System.Int32 action_index )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // The pointer is fetched before validation, matching the other per-item methods.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // Nothing is returned, so a caller cannot tell from this call whether the test
            // started. Use IsActionRunning to observe the state.
            global::Module1.adn( self,current_selPtr,action_index );
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(action_index);
            // this is kept alive past the native call, whose only handle to the GUI object is the
            // raw self pointer.
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// This is the only call in the TestAction, IsActionRunning and StopAction group that
        /// reports anything back. The bool comes from the native call unchanged.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean IsActionRunning( Autodesk.Pelvotor.Api.SavedItem current_sel, System.Int32 action_index )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // As in TestAction, the pointer is taken before current_sel is checked.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // This reports the state for one action index of the given item. It goes with
            // TestAction and StopAction, which take the same pair of arguments.
            System.Boolean result =  global::Module1.adm( self,current_selPtr,action_index );
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(action_index);
            System.GC.KeepAlive(this);
            // The answer reflects the native state at the moment of the call. A following
            // StopAction or a finishing action can change it at once.
            return result;
        }

        /// <summary>
        /// Takes the same arguments as TestAction. Calling it for an action that is not running
        /// passes the same values to the native call, and the wrapper neither checks the state
        /// first nor reports what happened.
        /// </summary>
        public unsafe void StopAction( Autodesk.Pelvotor.Api.SavedItem current_sel, System.Int32 action_index )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // self comes first here too, so a disposed item is rejected only after RuntimeChecks
            // has passed.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // This has no return value. Poll IsActionRunning afterwards if confirmation is needed.
            global::Module1.adl( self,current_selPtr,action_index );
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(action_index);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// The new action is described only by notify and the item. No index is supplied, so the
        /// position of the new entry in the item's action list is decided natively. A null item is
        /// passed as a zero pointer.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddActionPlayAnimation( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // The same sequence as every AddAction method: self pointer, disposal check, item
            // pointer, native call.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // Each AddAction method has the same shape: it passes notify and the selected item,
            // and returns the native success flag. Only the native entry point differs.
            System.Boolean result =  global::Module1.adk( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Identical in arguments and checks to AddActionPlayAnimation. It differs only in the
        /// native entry point called.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddActionStopAnimation( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // The argument order is the same as in the other AddAction methods: self, notify, then
            // the item pointer.
            System.Boolean result =  global::Module1.adj( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The same shape as the other AddAction methods. A false result means the native side did
        /// not add the entry, and nothing is thrown.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddActionShowViewpoint( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // Only the entry point differs from the neighbouring AddAction methods, so any change
            // to argument handling here belongs in all of them.
            System.Boolean result =  global::Module1.adi( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Adds an entry in the same way as the other AddAction methods, taking notify and a
        /// possibly null item.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddActionPause( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // The native result is returned unchanged, as in the other AddAction methods.
            System.Boolean result =  global::Module1.adh( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The same validation and marshalling as the other AddAction methods. No text or other
        /// payload for the action is passed through this call.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddActionSendMessage( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // Only self, notify and the item pointer are passed. Any contents of the new action
            // are left to the native side.
            System.Boolean result =  global::Module1.adg( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Uses the same pattern as the other AddAction methods. No variable name or value is
        /// passed here, only notify and the item.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddActionSetVariable( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // The native success flag is returned unchanged.
            System.Boolean result =  global::Module1.adf( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The same shape as the other AddAction methods, with no extra arguments describing the
        /// property.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddActionStoreProperty( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // Only the entry point differs from the neighbouring AddAction methods.
            System.Boolean result =  global::Module1.ade( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The last of the AddAction methods, with the same argument handling as the rest. No file
        /// or model reference is passed through this call.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddActionLoadModel( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // The result is the native flag only, as in every AddAction method.
            System.Boolean result =  global::Module1.adc( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Sets data on one event of the item, chosen by event_index, from a bool line item. It is
        /// the only method here that takes a PelvoTor.clr wrapper argument.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean SetItemData( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel, System.Int32 event_index, LcOpBoolLineItem line_item )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // self is fetched before any of the three argument checks.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            // line_item is the one required argument in this class. A null value throws
            // ArgumentNullException instead of being passed as a zero pointer.
            if ( line_item == null )
            {
                throw new System.ArgumentNullException( "line_item", "Argument 'line_item' is null" );
            }
            // The disposal test for line_item goes through NativeHandleImpl.IsDisposed, not
            // through an IsDisposed member as for the Api types. The PelvoTor.clr wrapper is
            // checked by the handle helper instead.
            if ( line_item != null && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(line_item) )
            {
                throw new System.ArgumentException( "Argument 'line_item' has been Disposed", "line_item" );
            }
            // current_sel keeps the usual zero default. Only line_item is required, so
            // SetItemData(false, null, 0, lineItem) still reaches the native call.
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // The handle is read without a null guard, which the check above makes possible.
            global::LcOpBoolLineItem* line_itemPtr = (global::LcOpBoolLineItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( line_item );
            // event_index is forwarded unchecked, as the action indexes are elsewhere.
            System.Boolean result =  global::Module1.adb( self,notify,current_selPtr,event_index,line_itemPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(event_index);
            System.GC.KeepAlive(line_item);
            System.GC.KeepAlive(this);
            // The bool is the native result. The wrapper does not read the line item back to
            // confirm it was applied.
            return result;
        }

        /// <summary>
        /// The event counterpart of MoveAction. The event list is addressed by the same kind of
        /// index, and no bounds are checked here.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean MoveEvent( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel, System.Int32 event_index, System.Int32 movement )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // The pointer is taken first, then the item is checked, as in MoveAction.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // Events are reordered the same way actions are in MoveAction: an index plus a
            // movement value, both passed unchecked.
            System.Boolean result =  global::Module1.acz( self,notify,current_selPtr,event_index,movement );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(event_index);
            System.GC.KeepAlive(movement);
            System.GC.KeepAlive(this);
            // false is the only sign that the event was not moved.
            return result;
        }

        /// <summary>
        /// The event counterpart of RemoveAction, with the same argument handling and the same
        /// bool-only result.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean RemoveEvent( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel, System.Int32 event_index )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // self comes before the item check, matching every per-item method.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // event_index is forwarded unchecked.
            System.Boolean result =  global::Module1.acy( self,notify,current_selPtr,event_index );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(event_index);
            System.GC.KeepAlive(this);
            // The result is returned without any managed state being updated, since the wrapper
            // caches no event list.
            return result;
        }

        /// <summary>
        /// The new event is described only by notify and the item. Its position in the event list
        /// is not chosen here.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddEventOnStart( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            // The same sequence as the AddAction methods: self pointer, item check, item pointer,
            // native call.
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // Each AddEvent method follows the AddAction pattern. The argument and return handling
            // is identical, and only the entry point changes.
            System.Boolean result =  global::Module1.acx( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Identical to AddEventOnStart apart from the native entry point. No timer value is
        /// passed.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddEventOnTimer( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // The native flag is returned unchanged.
            System.Boolean result =  global::Module1.acw( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The same argument handling as the other AddEvent methods. No key is supplied through
        /// this call.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddEventOnKeyPress( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // Only self, notify and the item pointer are passed.
            System.Boolean result =  global::Module1.acv( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Follows the AddEvent pattern. Nothing about which objects collide is passed here.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddEventOnCollision( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // The native success flag is returned unchanged.
            System.Boolean result =  global::Module1.acu( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The same shape as the other AddEvent methods, with only notify and the item.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddEventOnHotspot( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // Only the entry point differs from the neighbouring AddEvent methods.
            System.Boolean result =  global::Module1.act( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Follows the AddEvent pattern. No variable name or condition is passed.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddEventOnVariable( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // The native result is returned without interpretation.
            System.Boolean result =  global::Module1.acs( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The same argument handling as the other AddEvent methods.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddEventOnAnimation( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // Only the entry point differs.
            System.Boolean result =  global::Module1.acr( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The last AddEvent method, identical in argument handling to the rest.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1 )]
        public unsafe System.Boolean AddEventOnScript( [MarshalAs( UnmanagedType.U1 )] System.Boolean notify, Autodesk.Pelvotor.Api.SavedItem current_sel )
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
            global::LcAnScriptGUI* self = this.GetNativePtr();
            if ( current_sel != null && current_sel.IsDisposed )
            {
                throw new System.ArgumentException( "Argument 'current_sel' has been Disposed", "current_sel" );
            }
            global::LcOpSavedItem* current_selPtr = (global::LcOpSavedItem*) 0;
            if ( current_sel != null )
            {
                current_selPtr = (global::LcOpSavedItem*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( current_sel );
            }
            // The native flag is the only outcome signal.
            System.Boolean result =  global::Module1.acq( self,notify,current_selPtr );
            System.GC.KeepAlive(notify);
            System.GC.KeepAlive(current_sel);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// This static accessor calls no RuntimeChecks and uses no existing wrapper. The native
        /// entry point takes no arguments, and its return is cast to IntPtr and wrapped by
        /// InternalCreator.
        /// </summary>
        public static unsafe Autodesk.Pelvotor.Api.Interop.LcAnScriptGUI Instance()
        {
            // The wrapper owns the returned handle and has no parent wrapper, hence null. Each
            // call creates a new managed wrapper, so reference equality between results is not
            // guaranteed.
            Autodesk.Pelvotor.Api.Interop.LcAnScriptGUI result =  InternalCreator( (System.IntPtr) global::Module1.acp(), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned, null );
            // The zero-handle case is not tested here. The returned wrapper is whatever
            // InternalCreator produced from the native pointer.
            return result;
        }
    }
}
