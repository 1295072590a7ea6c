/*
 * Wraps a native scripting editor object. Through it, managed code turns scripting on and off,
 * registers a notification object, and edits saved items: deleting or moving them, changing their
 * active state, and adding, moving, removing, testing, stopping or querying their actions and
 * events. Every method runs nwiRuntimeChecks, reads the native pointer through nwiXPtr, and turns
 * each item argument's Handle into a native pointer, with null staying null. It then forwards all
 * values, in order, to one Module1 function. The active-state query maps the native integer onto
 * the nested FolderStatus enum.
 */
namespace PelvoTor.clr
{
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

public class LcAnScriptGUI : LcOpStateWatcher
{
  public LcAnScriptGUI(ValueType init) : base(init)
  {
  }

  /// <summary>
  /// Declared new, so it hides the base class factory instead of overriding it. Calls through
  /// LcAnScriptGUI create an LcAnScriptGUI around init.
  /// </summary>
  public static new NWBase nwiFactory(ValueType init)
  {
    return new LcAnScriptGUI(init);
  }

  /// <summary>
  /// A null notify is not rejected here: it reaches api as a null pointer. The bool that api
  /// returns is passed back unchanged, with no nonzero test as in other wrappers.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool RegisterNotify(LcAnScriptGUINotify notify)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcAnScriptGUINotify* arg2 = null ;
    if ((notify != null)) {
      global::LcAnScriptGUINotify* temp1 = (global::LcAnScriptGUINotify*)(void*)notify.Handle;
      arg2 = temp1;
    }
    return global::Module1.api(arg1, arg2);
  }

  /// <summary>
  /// Nothing is cached on the managed side, so every call asks native code again through apk.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool IsScriptingOn()
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    return global::Module1.apk(arg1);
  }

  /// <summary>
  /// Returns nothing. A caller that needs the state after the toggle must call IsScriptingOn
  /// afterwards.
  /// </summary>
  public unsafe void ToggleScripting()
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::Module1.apl(arg1);
    // Keeps this wrapper reachable until apl returns, so finalization cannot release the native
    // pointer during the call.
    GC.KeepAlive(this);
  }

  /// <summary>
  /// notify is passed to app as the second argument, ahead of the item pointer. The editing methods
  /// below that take notify all use this order: native object, notify, item, then any extra values.
  /// It is marshaled as a one-byte boolean.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool DeleteItem([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.app(arg1, notify, arg3);
  }

  /// <summary>
  /// current_sel and new_parent are converted independently, so either may be null while the other
  /// is set. new_index goes to apq as given, with no range or sign check here, so a value of -1 or
  /// past the end reaches native code unchanged.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool MoveItem([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel, LcOpGroupItem new_parent, int new_index)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    global::LcOpGroupItem* arg4 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    if ((new_parent != null)) {
      global::LcOpGroupItem* temp3 = (global::LcOpGroupItem*)(void*)new_parent.Handle;
      arg4 = temp3;
    }
    return global::Module1.apq(arg1, notify, arg3, arg4, new_index);
  }

  /// <summary>
  /// Takes no notify flag because it only queries state. A null current_sel is passed to apr as a
  /// null pointer.
  /// </summary>
  public unsafe LcAnScriptGUI.FolderStatus IsItemActive(LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg2 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp1 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg2 = temp1;
    }
    // The native result is narrowed to int and then cast to FolderStatus. For example, 2 becomes
    // ePARTIAL and 1 becomes eINACTIVE. A value outside 0 to 2 produces an unnamed enum value
    // rather than an exception.
    int ret = (int)global::Module1.apr(arg1, arg2);
    LcAnScriptGUI.FolderStatus gen_result = (LcAnScriptGUI.FolderStatus)ret;
    return gen_result;
  }

  /// <summary>
  /// Takes a second bool, active, which is placed after the item pointer. Both notify and active
  /// are marshaled as single bytes, in the order notify, item, active.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool ChangeActiveStatus([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool active)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aps(arg1, notify, arg3, active);
  }

  /// <summary>
  /// action_index picks an action on current_sel, and movement is a signed int. Neither is
  /// validated here, so negative or out-of-range values reach apu as they are.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool MoveAction([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel, int action_index, int movement)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.apu(arg1, notify, arg3, action_index, movement);
  }

  /// <summary>
  /// action_index is forwarded to apv unchecked. Any failure, such as an index past the last
  /// action, can only show up in the returned bool.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool RemoveAction([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel, int action_index)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.apv(arg1, notify, arg3, action_index);
  }

  /// <summary>
  /// Takes no notify flag and returns nothing. The item pointer and action_index go straight to
  /// apw, followed by GC.KeepAlive like the other void calls.
  /// </summary>
  public unsafe void TestAction(LcOpSavedItem current_sel, int action_index)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg2 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp1 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg2 = temp1;
    }
    global::Module1.apw(arg1, arg2, action_index);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// Takes the same item and index pair as TestAction and StopAction. The bool that apx returns is
  /// handed back unchanged.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool IsActionRunning(LcOpSavedItem current_sel, int action_index)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg2 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp1 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg2 = temp1;
    }
    return global::Module1.apx(arg1, arg2, action_index);
  }

  /// <summary>
  /// Like TestAction, this returns no result. A caller that needs to confirm the outcome has to
  /// query IsActionRunning with the same item and index.
  /// </summary>
  public unsafe void StopAction(LcOpSavedItem current_sel, int action_index)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg2 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp1 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg2 = temp1;
    }
    global::Module1.apy(arg1, arg2, action_index);
    // Keeps the wrapper alive past apy, so its native pointer stays valid for the whole call.
    GC.KeepAlive(this);
  }

  /// <summary>
  /// Each AddAction method takes only notify and the item, so nothing on the managed side describes
  /// the new action's contents. The methods differ only in which Module1 function they call.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddActionPlayAnimation([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.apz(arg1, notify, arg3);
  }

  /// <summary>
  /// Same shape as the other AddAction methods: a null current_sel is forwarded as a null pointer,
  /// and aqa's bool is returned directly.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddActionStopAnimation([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqa(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqb with the native object, notify and the item pointer, in that order.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddActionShowViewpoint([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqb(arg1, notify, arg3);
  }

  /// <summary>
  /// Only the Module1 target, aqc, distinguishes this from the neighbouring AddAction calls.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddActionPause([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqc(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqd. No message text or target is passed from managed code.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddActionSendMessage([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqd(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqe. No variable name or value is passed from managed code.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddActionSetVariable([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqe(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqf with the same three arguments as the other AddAction methods.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddActionStoreProperty([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqf(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqg. No model path or reference is passed from managed code.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddActionLoadModel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqg(arg1, notify, arg3);
  }

  /// <summary>
  /// Works like MoveAction but for events: event_index and movement are forwarded to aqj without
  /// any bounds or sign check.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool MoveEvent([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel, int event_index, int movement)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqj(arg1, notify, arg3, event_index, movement);
  }

  /// <summary>
  /// event_index goes to aqk unchecked. The returned bool is the only signal of whether a removal
  /// happened.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool RemoveEvent([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel, int event_index)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqk(arg1, notify, arg3, event_index);
  }

  /// <summary>
  /// The AddEvent methods mirror the AddAction ones: native object, notify, then the item pointer.
  /// Each returns its Module1 function's bool as is.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddEventOnStart([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aql(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqm. No timer interval is passed from managed code.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddEventOnTimer([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqm(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqn. No key is passed from managed code.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddEventOnKeyPress([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqn(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqo with notify and the item pointer only.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddEventOnCollision([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqo(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqp with notify and the item pointer only.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddEventOnHotspot([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqp(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqq. No variable name is passed from managed code.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddEventOnVariable([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqq(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqr with notify and the item pointer only.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddEventOnAnimation([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqr(arg1, notify, arg3);
  }

  /// <summary>
  /// Forwards to aqs with notify and the item pointer only.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public unsafe bool AddEventOnScript([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool notify, LcOpSavedItem current_sel)
  {
    nwiRuntimeChecks(false);
    global::LcAnScriptGUI* arg1 = ((global::LcAnScriptGUI *)this.nwiXPtr());
    global::LcOpSavedItem* arg3 = null ;
    if ((current_sel != null)) {
      global::LcOpSavedItem* temp2 = (global::LcOpSavedItem*)(void*)current_sel.Handle;
      arg3 = temp2;
    }
    return global::Module1.aqs(arg1, notify, arg3);
  }

  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  public override bool Equals(System.Object obj)
  {
    return false;
  }

  public override void nwAssign(Object obj)
  {
  }

  public override Object nwCopy()
  {
    return null;
  }

  public override string nwType()
  {
    return "LcAnScriptGUI";
  }

  /// <summary>
  /// Reinterprets the stored m_nwi_ptr as this class's native type, with no check. Declared new, so
  /// code typed as LcAnScriptGUI gets this more specific pointer, and code typed as the base gets
  /// the base version.
  /// </summary>
  protected unsafe new global::LcAnScriptGUI* nwiXPtr()
  {
    return (global::LcAnScriptGUI *)this.m_nwi_ptr;
  }

  protected unsafe new global::LcAnScriptGUI* NativePtr
  {
    get {
      return nwiXPtr();
    }
  }

  private void wrapper_destifnotown()
  {
    wrapper_cleanup(false);
  }

  private void wrapper_destifown()
  {
    // The finalizer path must only release pointers this wrapper owns. A pointer marked
    // eDOES_NOT_OWN throws here, before wrapper_cleanup(true) can run.
    if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcAnScriptGUI should be supressed for eDOES_NOT_OWN");
    }
    wrapper_cleanup(true);
  }

  /// <summary>
  /// Explicit disposal calls wrapper_cleanup(false) directly. Finalization goes through the
  /// ownership check first. In both cases, try/finally makes base.Dispose run with the same flag
  /// even if cleanup throws.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing) 
    {
      try 
      {
        wrapper_destifnotown();
      }
      finally
      {
        base.Dispose(true);
      }
    }
    else 
    {
      try 
      {
        wrapper_destifown();
      }
      finally 
      {
        base.Dispose(false);
      }
    }
  }
  
  /// <summary>
  /// The numbers are set explicitly and do not follow declaration order, so the cast in
  /// IsItemActive depends on these exact values. Reordering the members changes nothing, but
  /// changing a number changes which member a given native result maps to.
  /// </summary>
  public enum FolderStatus 
  {
    eACTIVE = 0,
    ePARTIAL = 2,
    eINACTIVE = 1
  }
}

#pragma warning restore 1591

}
