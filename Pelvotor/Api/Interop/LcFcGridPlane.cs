/*
 * Gives managed code access to a native grid plane object through plain getter and setter methods,
 * each of which calls one NativeMethods entry point through a raw pointer. A wrapper is created by
 * InternalCreator, which turns a zero pointer into null, and by InternalFactory, which constructs
 * the object and then claims ownership of the native handle. Every instance method that reaches
 * native code runs NativeHandleImpl.RuntimeChecks first, then reads the pointer through
 * GetNativePtr, makes the native call, and ends with GC.KeepAlive. Methods that take Point3D or
 * viewer arguments check them in parameter order and throw before any native call if one is null
 * or disposed. Overloads differ only in which native variant they call: with or without a Units
 * value, and with or without a viewer pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOaViewer = PelvoTor.clr.LcOaViewer;  // no newer copy: the PelvoTor.clr wrapper is the one
  /// <summary>
  /// Managed wrapper over a native grid plane object. Every member forwards to a native function
  /// through the handle held by the NativeHandle base class.
  /// </summary>
  public class LcFcGridPlane : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// The constructor keeps no state of its own and passes init straight to the NativeHandle base.
    /// Ownership of the native object is not claimed here. InternalFactory claims it after
    /// construction, so a wrapper built by this constructor alone has not had GetOwnership applied.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcFcGridPlane(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// The new modifier hides any InternalFactory declared on NativeHandle, so the unqualified call
    /// in InternalCreator binds to this method. The return type is the base NativeHandle, so
    /// callers that need the concrete type must cast, as InternalCreator does.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static new global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      // The factory is the path the interop layer uses to wrap an existing native handle. The
      // wrapper then takes ownership of that handle, so the native object's lifetime follows this
      // wrapper.
      LcFcGridPlane o = new LcFcGridPlane(ref reserved);
      // Ownership is claimed only after the constructor has returned. If construction throws,
      // GetOwnership is never called and no wrapper is left holding the handle.
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(o);
      // The object returned is the LcFcGridPlane built just above, so the cast back to
      // LcFcGridPlane in InternalCreator cannot fail.
      return o;
    }

    /// <summary>
    /// Turns a raw IntPtr from the interop layer into a wrapper. The ownership and parent arguments
    /// are not inspected here; they are stored in NativeHandleInit and reach the base constructor
    /// unchanged.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcFcGridPlane InternalCreator(System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      // ToPointer only reinterprets the IntPtr as an address and copies no native data. The cast
      // gives the address the native grid plane type so that it can be tested for null.
      global::LcFcGridPlane* p = (global::LcFcGridPlane*)handleIn.ToPointer();
      // IntPtr.Zero becomes a null pointer here. For example, InternalCreator(IntPtr.Zero,
      // ownership, parent) returns null without constructing anything, so no ownership is claimed
      // and callers must test for null before use.
      if (p == null)
      {
        return null;
      }
      // The typed pointer is turned back into void* for NativeHandleInit. The ownership mode and
      // the parent are passed through exactly as the caller gave them.
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit((void*)p, ownership, parent);
      // Routing through InternalFactory means that a wrapper made here also has GetOwnership
      // applied, just like one made by the interop layer calling the factory directly.
      return (LcFcGridPlane)InternalFactory(ref init);
    }

    /// <summary>
    /// This override reaches no native code and runs no RuntimeChecks, so it returns false even on
    /// a wrapper whose handle is no longer valid.
    /// </summary>
    public override bool IsReadOnly
    {
      // The bool is marshalled as a single byte, as in every bool member below.
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        // This wrapper always reports itself as writable, so setters are never refused on
        // read-only grounds.
        return false;
      }
    }

    /// <summary>
    /// The handle is read afresh on every call rather than cached in a field, so each public method
    /// gets whatever handle the wrapper holds at that moment. Every public method calls this only
    /// after RuntimeChecks has run.
    /// </summary>
    internal unsafe global::LcFcGridPlane* GetNativePtr()
    {
      // The raw handle is reinterpreted as a native pointer.
      void* ret = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      // KeepAlive stops the collector from finalizing this wrapper, and so releasing the handle,
      // before the pointer has been read.
      System.GC.KeepAlive(this);
      // The cast only changes the pointer's type. GetNativePtr itself makes no native call and
      // does no validation; that work belongs to RuntimeChecks in the caller.
      return (global::LcFcGridPlane*)ret;
    }

    /// <summary>
    /// Returns the native transparency value unchanged. No range is applied on the managed side, so
    /// whatever scale the native object uses is what the caller receives.
    /// </summary>
    public unsafe System.Double GetPlaneTransparency()
    {
      // RuntimeChecks runs before any native access. Getters here pass true and setters pass
      // false.
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetPlaneTransparency(GetNativePtr());
      // The KeepAlive after the native call keeps this wrapper, and with it the pointer just used,
      // valid for the whole call. The same pattern ends every method.
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// transp is passed by value with no managed range check. For example, 1.5 or -0.2 reaches
    /// LcFcGridPlane_SetPlaneTransparency exactly as given, and any clamping is up to the native
    /// side.
    /// </summary>
    public unsafe void SetPlaneTransparency(System.Double transp)
    {
      // RuntimeChecks runs before the native pointer is read, so a call that it rejects never
      // reaches the native setter and the stored transparency is left as it was.
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetPlaneTransparency(GetNativePtr(), transp);
      // KeepAlive on a value-type argument only boxes a copy and has no effect on lifetime.
      System.GC.KeepAlive(transp);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Thickness is returned as a double with no unit argument and no conversion. Unlike
    /// GetSnapSpace, this getter has no overload that takes a Units value.
    /// </summary>
    public unsafe System.Double GetPlaneThickness()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetPlaneThickness(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// This setter has no Units overload, so thickness is handed to the native side as a bare
    /// number; for example, 0.0 is forwarded without a managed check.
    /// </summary>
    public unsafe void SetPlaneThickness(System.Double thickness)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetPlaneThickness(GetNativePtr(), thickness);
      System.GC.KeepAlive(thickness);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// The value is typed as a double, not an integer, and the managed side does no rounding, so
    /// the caller gets the native value exactly as returned.
    /// </summary>
    public unsafe System.Double GetStripCountOnEdge()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetStripCountOnEdge(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// count is a double, so a call such as SetStripCountOnEdge(4.0) passes 4.0 unchanged; no
    /// conversion to an integer takes place before the native call.
    /// </summary>
    public unsafe void SetStripCountOnEdge(System.Double count)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetStripCountOnEdge(GetNativePtr(), count);
      System.GC.KeepAlive(count);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the major line weight through its own native entry point, separate from
    /// GetMinorLineWeight, so the two weights are read independently.
    /// </summary>
    public unsafe System.Double GetMajorLineWeight()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetMajorLineWeight(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// lineWeight is forwarded with no managed validation; a zero or negative weight reaches
    /// LcFcGridPlane_SetMajorLineWeight as given.
    /// </summary>
    public unsafe void SetMajorLineWeight(System.Double lineWeight)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetMajorLineWeight(GetNativePtr(), lineWeight);
      System.GC.KeepAlive(lineWeight);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Minor counterpart of GetMajorLineWeight. It follows the same check, pointer and KeepAlive
    /// order but calls the minor entry point.
    /// </summary>
    public unsafe System.Double GetMinorLineWeight()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetMinorLineWeight(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Sets only the minor weight. A program that wants both weights changed must call
    /// SetMajorLineWeight as well, because neither setter touches the other value.
    /// </summary>
    public unsafe void SetMinorLineWeight(System.Double lineWeight)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetMinorLineWeight(GetNativePtr(), lineWeight);
      System.GC.KeepAlive(lineWeight);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// afterType names the unit the result is returned in. The parameterless overload lets the
    /// native side choose the unit.
    /// </summary>
    public unsafe System.Double GetSnapSpace(global::Autodesk.Pelvotor.Api.Units afterType)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // afterType is an enum passed by value, so the native getter receives it directly. No
      // conversion happens on the managed side before or after the call.
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetSnapSpace(GetNativePtr(), afterType);
      System.GC.KeepAlive(afterType);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Calls the native GetSnapSpace variant that takes no Units argument. It differs from the
    /// overload above only in that no unit is sent, and it keeps only the wrapper alive.
    /// </summary>
    public unsafe System.Double GetSnapSpace()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetSnapSpace(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// beforeType names the unit snapSpace is given in. The overload without it leaves the unit to
    /// the native side.
    /// </summary>
    public unsafe void SetSnapSpace(System.Double snapSpace, global::Autodesk.Pelvotor.Api.Units beforeType)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      // snapSpace and its unit travel in the same native call. For example, SetSnapSpace(10, u)
      // hands both 10 and u to LcFcGridPlane_SetSnapSpace at once, so the value is never stored
      // without its unit.
      global::NativeMethods.LcFcGridPlane_SetSnapSpace(GetNativePtr(), snapSpace, beforeType);
      System.GC.KeepAlive(snapSpace);
      System.GC.KeepAlive(beforeType);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Same check, pointer and KeepAlive order as the two-argument overload, but it calls the
    /// native setter without any unit.
    /// </summary>
    public unsafe void SetSnapSpace(System.Double snapSpace)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetSnapSpace(GetNativePtr(), snapSpace);
      System.GC.KeepAlive(snapSpace);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Y-axis counterpart of GetSnapSpace(afterType). It reads through LcFcGridPlane_GetYSnapSpace,
    /// a separate entry point, and applies afterType the same way.
    /// </summary>
    public unsafe System.Double GetYSnapSpace(global::Autodesk.Pelvotor.Api.Units afterType)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetYSnapSpace(GetNativePtr(), afterType);
      System.GC.KeepAlive(afterType);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Unit-less Y getter that mirrors GetSnapSpace(). No Units value is sent, so the result is in
    /// whatever form the native variant returns.
    /// </summary>
    public unsafe System.Double GetYSnapSpace()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetYSnapSpace(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Y-axis setter with an explicit unit. As with SetSnapSpace, the value and its unit reach the
    /// native side together in a single call.
    /// </summary>
    public unsafe void SetYSnapSpace(System.Double snapSpace, global::Autodesk.Pelvotor.Api.Units beforeType)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetYSnapSpace(GetNativePtr(), snapSpace, beforeType);
      System.GC.KeepAlive(snapSpace);
      System.GC.KeepAlive(beforeType);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Y-axis setter without a unit. A caller switching from the two-argument form should note that
    /// beforeType is no longer sent at all.
    /// </summary>
    public unsafe void SetYSnapSpace(System.Double snapSpace)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetYSnapSpace(GetNativePtr(), snapSpace);
      System.GC.KeepAlive(snapSpace);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// This value can only be read: this class has no matching setter, and the getter takes no
    /// Units argument, so the native result is returned as is.
    /// </summary>
    public unsafe System.Double GetXRenderingSnapSpace()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetXRenderingSnapSpace(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Read-only Y counterpart of GetXRenderingSnapSpace. It takes no unit and has no setter in
    /// this class.
    /// </summary>
    public unsafe System.Double GetYRenderingYSnapSpace()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetYRenderingYSnapSpace(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// The count is unsigned, so a negative value cannot be passed from managed code.
    /// </summary>
    public unsafe System.UInt32 GetSnapsPerMinor()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.UInt32 ret = global::NativeMethods.LcFcGridPlane_GetSnapsPerMinor(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// snapNum is unsigned, so a negative literal will not compile against this signature. A value
    /// cast from -1 arrives as 4294967295, and zero is forwarded without any managed check.
    /// </summary>
    public unsafe void SetSnapsPerMinor(System.UInt32 snapNum)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetSnapsPerMinor(GetNativePtr(), snapNum);
      System.GC.KeepAlive(snapNum);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Returns the native count as a UInt32, so the managed result is never negative. Zero is
    /// passed back like any other value.
    /// </summary>
    public unsafe System.UInt32 GetMinorsPerMajor()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.UInt32 ret = global::NativeMethods.LcFcGridPlane_GetMinorsPerMajor(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Like SetSnapsPerMinor, this forwards the unsigned value directly. The two counts are set
    /// through separate native calls and neither setter changes the other.
    /// </summary>
    public unsafe void SetMinorsPerMajor(System.UInt32 minorNum)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetMinorsPerMajor(GetNativePtr(), minorNum);
      System.GC.KeepAlive(minorNum);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the flag set by SetShowGridPlane. IsShowPlane and IsShowGridPlaneOnStartUp call
    /// different native entry points, so they are separate flags as far as this wrapper is
    /// concerned.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsShowGridPlane()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsShowGridPlane(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// bShow is marshalled as a single byte, matching the return of IsShowGridPlane, so true and
    /// false cross the boundary as 1 and 0.
    /// </summary>
    public unsafe void SetShowGridPlane([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean bShow)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetShowGridPlane(GetNativePtr(), bShow);
      System.GC.KeepAlive(bShow);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the all-lines flag through its own entry point. It is separate from IsShowMajorLine
    /// and IsShowMinorLine, which each have their own native calls.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsShowAllGridLines()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsShowAllGridLines(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Changes only the all-lines flag. The major and minor line flags are set by their own setters
    /// and this call does not touch them.
    /// </summary>
    public unsafe void SetShowAllGridLines([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean bShow)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetShowAllGridLines(GetNativePtr(), bShow);
      System.GC.KeepAlive(bShow);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Major-line visibility flag. Its setter below names its parameter show_major_line rather than
    /// bShow, but it marshals the value the same way.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsShowMajorLine()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsShowMajorLine(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Forwards show_major_line as a one-byte bool. The minor-line flag is a separate native value
    /// and is not changed here.
    /// </summary>
    public unsafe void SetShowMajorLine([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean show_major_line)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetShowMajorLine(GetNativePtr(), show_major_line);
      System.GC.KeepAlive(show_major_line);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Minor-line counterpart of IsShowMajorLine. It follows the same check, pointer and KeepAlive
    /// order with its own native entry point.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsShowMinorLine()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsShowMinorLine(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Sets only the minor-line flag. To hide all lines, a caller needs the major, minor or
    /// all-lines setters as the native side defines them; this call touches one flag only.
    /// </summary>
    public unsafe void SetShowMinorLine([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean bShow)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetShowMinorLine(GetNativePtr(), bShow);
      System.GC.KeepAlive(bShow);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the axes flag. It is independent of IsShowCoordSymbol, which goes through a different
    /// native entry point.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsShowAxes()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsShowAxes(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Forwards bShow to LcFcGridPlane_SetShowAxes and nothing else. The coordinate symbol flag has
    /// its own setter.
    /// </summary>
    public unsafe void SetShowAxes([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean bShow)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetShowAxes(GetNativePtr(), bShow);
      System.GC.KeepAlive(bShow);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the coordinate symbol flag through its own native call, with the same one-byte bool
    /// marshalling as the other flags.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsShowCoordSymbol()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsShowCoordSymbol(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Sets the coordinate symbol flag only. Because the value is a plain bool, there are no other
    /// cases to validate before the native call.
    /// </summary>
    public unsafe void SetShowCoordSymbol([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean bShow)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetShowCoordSymbol(GetNativePtr(), bShow);
      System.GC.KeepAlive(bShow);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the snap-to-grid flag. The spacing that snapping uses comes from GetSnapSpace and
    /// GetYSnapSpace; this method returns only the on or off state.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsSnapToGrid()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsSnapToGrid(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Toggles snapping without changing any spacing. SetSnapSpace and SetSnapsPerMinor are
    /// separate calls for that.
    /// </summary>
    public unsafe void SetSnapToGrid([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean bSnap)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetSnapToGrid(GetNativePtr(), bSnap);
      System.GC.KeepAlive(bSnap);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the limited-size flag. The sizes themselves are read through GetPlaneLimitedSize,
    /// which fills caller-supplied points.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsLimitedSize()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsLimitedSize(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Changes only the flag. Sizes are passed through the SetPlaneLimitedSize overloads, which
    /// call different native entry points and return a success flag.
    /// </summary>
    public unsafe void SetLimitedSize([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean bLimitedSize)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetLimitedSize(GetNativePtr(), bLimitedSize);
      System.GC.KeepAlive(bLimitedSize);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads a flag kept separate from IsShowGridPlane; the two are reached through different
    /// native entry points.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsShowGridPlaneOnStartUp()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsShowGridPlaneOnStartUp(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Sets the start-up flag alone. The current visibility set by SetShowGridPlane is not changed
    /// by this call.
    /// </summary>
    public unsafe void SetShowGridPlaneOnStartUp([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean bShowStartUp)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetShowGridPlaneOnStartUp(GetNativePtr(), bShowStartUp);
      System.GC.KeepAlive(bShowStartUp);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the plane visibility flag. It is a separate native call from IsShowGridPlane, so the
    /// two results can be read independently.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsShowPlane()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsShowPlane(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Sets only the flag read by IsShowPlane, marshalled as one byte like every other bool
    /// parameter in this class.
    /// </summary>
    public unsafe void SetShowPlane([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean bShowPlane)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetShowPlane(GetNativePtr(), bShowPlane);
      System.GC.KeepAlive(bShowPlane);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the edit flag through its own native entry point. No other state is read alongside it.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsEditPlane()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsEditPlane(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Forwards bEdit unchanged. The managed side does not tie this flag to any of the visibility
    /// flags.
    /// </summary>
    public unsafe void SetEditPlane([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean bEdit)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetEditPlane(GetNativePtr(), bEdit);
      System.GC.KeepAlive(bEdit);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the strip flag through LcFcGridPlane_IsShowStrip. The strip count from
    /// GetStripCountOnEdge is a separate value read by another call.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsShowStrip()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsShowStrip(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Sets only the strip flag. The strip count is changed separately through SetStripCountOnEdge.
    /// </summary>
    public unsafe void SetShowStrip([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean show_strip)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetShowStrip(GetNativePtr(), show_strip);
      System.GC.KeepAlive(show_strip);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Getter paired with SetAutoSize, despite the different name. Both go through the native
    /// auto-size entry points.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean IsAutoSizeEnabled()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_IsAutoSizeEnabled(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// auto_size is forwarded as a one-byte bool. Any sizes set earlier through SetPlaneLimitedSize
    /// are not touched by the managed side here.
    /// </summary>
    public unsafe void SetAutoSize([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean auto_size)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetAutoSize(GetNativePtr(), auto_size);
      System.GC.KeepAlive(auto_size);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Returns a Units enum value straight from native code. Because it has the same type, the
    /// result can be passed to any Units parameter in this class, such as GetSnapSpace(afterType).
    /// </summary>
    public unsafe global::Autodesk.Pelvotor.Api.Units GetLastUnit()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::Autodesk.Pelvotor.Api.Units ret = global::NativeMethods.LcFcGridPlane_GetLastUnit(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// unit is an enum passed by value, so no handle is involved. A value cast from an integer
    /// outside the enum is still forwarded, as nothing checks it first.
    /// </summary>
    public unsafe void SetLastUnit(global::Autodesk.Pelvotor.Api.Units unit)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::NativeMethods.LcFcGridPlane_SetLastUnit(GetNativePtr(), unit);
      System.GC.KeepAlive(unit);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// This class has no setter for this interval; the value can only be read. No Units argument is
    /// taken, so it comes back exactly as the native side returns it.
    /// </summary>
    public unsafe System.Double GetMinorLinesInterval()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetMinorLinesInterval(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Read-only major-line interval with no unit argument. It is read through a separate native
    /// call from the minor interval above.
    /// </summary>
    public unsafe System.Double GetMajorLinesInterval()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetMajorLinesInterval(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Y-axis version of GetMinorLinesInterval. It is read through its own native entry point and
    /// has no setter here.
    /// </summary>
    public unsafe System.Double GetYMinorLinesInterval()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetYMinorLinesInterval(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Y-axis version of GetMajorLinesInterval. It takes no unit and has no setter in this class.
    /// </summary>
    public unsafe System.Double GetYMajorLinesInterval()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetYMajorLinesInterval(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Rendering interval on X, read through a separate entry point from GetMinorLinesInterval, so
    /// the two values are fetched independently.
    /// </summary>
    public unsafe System.Double GetXRenderingMinorLinesInterval()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetXRenderingMinorLinesInterval(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// X rendering major interval. It takes no unit and has no setter, like the other interval
    /// getters.
    /// </summary>
    public unsafe System.Double GetXRenderingMajorLinesInterval()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetXRenderingMajorLinesInterval(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Y rendering minor interval. It completes the set of four rendering interval getters, each
    /// with its own native call.
    /// </summary>
    public unsafe System.Double GetYRenderingMinorLinesInterval()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetYRenderingMinorLinesInterval(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Last of the rendering interval getters. It follows the same check, pointer and KeepAlive
    /// order as the others.
    /// </summary>
    public unsafe System.Double GetYRenderingMajorLinesInterval()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Double ret = global::NativeMethods.LcFcGridPlane_GetYRenderingMajorLinesInterval(GetNativePtr());
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// The return value is the native call's success flag, passed through unchanged. Length and
    /// width each carry their own unit.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean SetPlaneLimitedSize(System.Double length, System.Double width, global::Autodesk.Pelvotor.Api.Units LengthbeforeType, global::Autodesk.Pelvotor.Api.Units WidthbeforeType)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      // Each size is paired with its own unit in the argument list. For example, length 2 with one
      // unit and width 300 with another reach native code in one call, with no managed conversion
      // between them.
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_SetPlaneLimitedSize(GetNativePtr(), length, width, LengthbeforeType, WidthbeforeType);
      System.GC.KeepAlive(length);
      System.GC.KeepAlive(width);
      System.GC.KeepAlive(LengthbeforeType);
      System.GC.KeepAlive(WidthbeforeType);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Same success flag as the four-argument overload, but the native variant called here receives
    /// the two sizes without any units.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean SetPlaneLimitedSize(System.Double length, System.Double width)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.Boolean ret = global::NativeMethods.LcFcGridPlane_SetPlaneLimitedSize(GetNativePtr(), length, width);
      System.GC.KeepAlive(length);
      System.GC.KeepAlive(width);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Variant that sets the size from two corner points and one unit shared by both. It returns
    /// the native success flag unchanged.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean SetPlaneLimitedSize(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D bottomRight, global::Autodesk.Pelvotor.Api.Units beforeType)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      // The native pointer is taken before the arguments are validated. An invalid argument
      // therefore throws after RuntimeChecks has already run.
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      // Both corner points are required. A null point throws ArgumentNullException and a disposed
      // point throws ArgumentException, before any native call is made.
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      // The null test here is always true at this point, because the line above throws on null.
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      // Example: with topLeft valid and bottomRight null, this throws ArgumentNullException with
      // ParamName bottomRight, and LcFcGridPlane_SetPlaneLimitedSize is never called.
      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      // ret is assigned only by the native call below. Every throw above leaves the method before
      // ret is read.
      System.Boolean ret;
      // The Point3D handles are passed as native position pointers, not as copied values.
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      ret =
      global::NativeMethods.LcFcGridPlane_SetPlaneLimitedSize(planePtr, topLeftPtr, bottomRightPtr, beforeType);
      // topLeft and bottomRight are kept alive until after the native call, because the native
      // side holds raw pointers into them.
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(beforeType);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Two-point overload without a unit. It has the same argument rules as the three-argument
    /// version but calls the native variant that takes no Units value.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean SetPlaneLimitedSize(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D bottomRight)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      // The four checks run in argument order: topLeft null, topLeft disposed, bottomRight null,
      // bottomRight disposed. If topLeft is disposed and bottomRight is null, the topLeft
      // ArgumentException is the one thrown.
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      System.Boolean ret;
      // Handles are read only after every check has passed, so GetHandle is never called on a
      // disposed point.
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      ret =
      global::NativeMethods.LcFcGridPlane_SetPlaneLimitedSize(planePtr, topLeftPtr, bottomRightPtr);
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// The caller supplies existing Point3D objects whose handles go to the native side. The method
    /// returns only a flag.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetPlaneLimitedSize(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D bottomRight, global::Autodesk.Pelvotor.Api.Units afterType)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      System.Boolean ret;
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      // Only a bool comes back, so the caller reads any corner values from the same topLeft and
      // bottomRight objects it passed in. This is why both must be live wrappers rather than null.
      ret =
      global::NativeMethods.LcFcGridPlane_GetPlaneLimitedSize(planePtr, topLeftPtr, bottomRightPtr, afterType);
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(afterType);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Unit-less form of GetPlaneLimitedSize, with identical argument checks. No afterType is sent
    /// to the native getter.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetPlaneLimitedSize(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D bottomRight)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      System.Boolean ret;
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      ret =
      global::NativeMethods.LcFcGridPlane_GetPlaneLimitedSize(planePtr, topLeftPtr, bottomRightPtr);
      // Both points are kept alive past the native call so that their handles stay valid for as
      // long as native code may be using them.
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// The four corners must all be non-null and undisposed. They are passed in the order top-left,
    /// top-right, bottom-right, bottom-left.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetPlaneRectInUCS(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D topRight, global::Autodesk.Pelvotor.Api.Point3D bottomRight, global::Autodesk.Pelvotor.Api.Point3D bottomLeft, global::Autodesk.Pelvotor.Api.Units afterType)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      // Checks run corner by corner in parameter order: topLeft, topRight, bottomRight,
      // bottomLeft. The first corner that fails decides which exception is thrown.
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      if (null == topRight)
      {
        throw new System.ArgumentNullException("topRight", "Argument 'topRight' is null");
      }
      if (null != topRight && topRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topRight' has been Disposed", "topRight");
      }

      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      if (null == bottomLeft)
      {
        throw new System.ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
      }
      if (null != bottomLeft && bottomLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
      }

      // ret is written only by the native call. An exception from any corner check ends the method
      // with no native call made.
      System.Boolean ret;
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* topRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topRight);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      global::LcLPos3f* bottomLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomLeft);
      // This overload passes a null viewer pointer.
      ret =
      global::NativeMethods.LcFcGridPlane_GetPlaneRectInUCS(planePtr, topLeftPtr, topRightPtr, bottomRightPtr, bottomLeftPtr, afterType, null);
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(topRight);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(bottomLeft);
      // afterType is an enum and carries no handle. The four point wrappers above are the ones
      // whose lifetime matters here.
      System.GC.KeepAlive(afterType);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// pOaViewer is optional. Null is allowed and reaches the native call as a null pointer. A
    /// disposed viewer is rejected.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetPlaneRectInUCS(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D topRight, global::Autodesk.Pelvotor.Api.Point3D bottomRight, global::Autodesk.Pelvotor.Api.Point3D bottomLeft, global::Autodesk.Pelvotor.Api.Units afterType, LcOaViewer pOaViewer)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      // Corner checks are the same as in the viewer-less overload. The extra viewer check runs
      // only after all four corners have passed.
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      if (null == topRight)
      {
        throw new System.ArgumentNullException("topRight", "Argument 'topRight' is null");
      }
      if (null != topRight && topRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topRight' has been Disposed", "topRight");
      }

      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      if (null == bottomLeft)
      {
        throw new System.ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
      }
      if (null != bottomLeft && bottomLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
      }
      // The viewer is checked for disposal only. Null is accepted.
      if (null != pOaViewer && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(pOaViewer))
      {
        throw new System.ArgumentException("Argument 'pOaViewer' has been Disposed", "pOaViewer");
      }

      // The viewer pointer starts as null and is replaced only when a viewer was given.
      global::LcOaViewer* viewerPtr = null;
      System.Boolean ret;
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* topRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topRight);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      global::LcLPos3f* bottomLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomLeft);
      // Example: with pOaViewer null, viewerPtr stays null and the native call matches the one
      // made by the overload without a viewer. A live viewer supplies its handle instead.
      if (null != pOaViewer)
      {
        viewerPtr =
          (global::LcOaViewer*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(pOaViewer);
      }
      ret =
      global::NativeMethods.LcFcGridPlane_GetPlaneRectInUCS(planePtr, topLeftPtr, topRightPtr, bottomRightPtr, bottomLeftPtr, afterType, viewerPtr);
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(topRight);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(bottomLeft);
      System.GC.KeepAlive(afterType);
      // The viewer is kept alive as well, since its raw pointer was handed to native code.
      System.GC.KeepAlive(pOaViewer);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Overload with no unit and no viewer. It calls the six-argument native variant, passing null
    /// as the final argument.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetPlaneRectInUCS(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D topRight, global::Autodesk.Pelvotor.Api.Point3D bottomRight, global::Autodesk.Pelvotor.Api.Point3D bottomLeft)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      if (null == topRight)
      {
        throw new System.ArgumentNullException("topRight", "Argument 'topRight' is null");
      }
      if (null != topRight && topRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topRight' has been Disposed", "topRight");
      }

      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      if (null == bottomLeft)
      {
        throw new System.ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
      }
      if (null != bottomLeft && bottomLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
      }

      System.Boolean ret;
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* topRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topRight);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      global::LcLPos3f* bottomLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomLeft);
      // With no unit argument, this overload calls the native variant without a unit and with a
      // null viewer.
      ret =
      global::NativeMethods.LcFcGridPlane_GetPlaneRectInUCS(planePtr, topLeftPtr, topRightPtr, bottomRightPtr, bottomLeftPtr, null);
      // Only the four corners and the wrapper need keeping alive here, since no viewer handle or
      // unit was passed.
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(topRight);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(bottomLeft);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// This native call differs from the unit-taking viewer overload only in leaving out afterType.
    /// With pOaViewer null, it matches the four-point overload exactly.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetPlaneRectInUCS(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D topRight, global::Autodesk.Pelvotor.Api.Point3D bottomRight, global::Autodesk.Pelvotor.Api.Point3D bottomLeft, LcOaViewer pOaViewer)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      if (null == topRight)
      {
        throw new System.ArgumentNullException("topRight", "Argument 'topRight' is null");
      }
      if (null != topRight && topRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topRight' has been Disposed", "topRight");
      }

      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      if (null == bottomLeft)
      {
        throw new System.ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
      }
      if (null != bottomLeft && bottomLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
      }
      // A null viewer skips this test because of the short-circuit &&, so IsDisposed is never
      // called with null.
      if (null != pOaViewer && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(pOaViewer))
      {
        throw new System.ArgumentException("Argument 'pOaViewer' has been Disposed", "pOaViewer");
      }

      global::LcOaViewer* viewerPtr = null;
      System.Boolean ret;
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* topRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topRight);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      global::LcLPos3f* bottomLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomLeft);
      if (null != pOaViewer)
      {
        // The viewer handle is read only after the viewer has passed the disposal check, so a
        // disposed viewer never has its handle taken.
        viewerPtr =
          (global::LcOaViewer*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(pOaViewer);
      }
      ret =
      global::NativeMethods.LcFcGridPlane_GetPlaneRectInUCS(planePtr, topLeftPtr, topRightPtr, bottomRightPtr, bottomLeftPtr, viewerPtr);
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(topRight);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(bottomLeft);
      System.GC.KeepAlive(pOaViewer);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// World-coordinate counterpart of GetPlaneRectInUCS. It has the same argument rules and corner
    /// order, but takes no unit parameter.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetPlaneRectInWCS(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D topRight, global::Autodesk.Pelvotor.Api.Point3D bottomRight, global::Autodesk.Pelvotor.Api.Point3D bottomLeft)
    {
      // Corner checks and their order are the same as in GetPlaneRectInUCS. The first failing
      // corner, in parameter order, decides the exception.
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      if (null == topRight)
      {
        throw new System.ArgumentNullException("topRight", "Argument 'topRight' is null");
      }
      if (null != topRight && topRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topRight' has been Disposed", "topRight");
      }

      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      if (null == bottomLeft)
      {
        throw new System.ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
      }
      if (null != bottomLeft && bottomLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
      }

      System.Boolean ret;
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* topRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topRight);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      global::LcLPos3f* bottomLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomLeft);
      // No WCS overload takes a Units argument, so the trailing null here sits in the viewer slot,
      // the same position that viewerPtr fills in the overload below.
      ret =
      global::NativeMethods.LcFcGridPlane_GetPlaneRectInWCS(planePtr, topLeftPtr, topRightPtr, bottomRightPtr, bottomLeftPtr, null);
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(topRight);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(bottomLeft);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Viewer-taking WCS overload. A null viewer is allowed and is forwarded as null; a disposed
    /// one throws before any handle is read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetPlaneRectInWCS(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D topRight, global::Autodesk.Pelvotor.Api.Point3D bottomRight, global::Autodesk.Pelvotor.Api.Point3D bottomLeft, LcOaViewer pOaViewer)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      if (null == topRight)
      {
        throw new System.ArgumentNullException("topRight", "Argument 'topRight' is null");
      }
      if (null != topRight && topRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topRight' has been Disposed", "topRight");
      }

      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      if (null == bottomLeft)
      {
        throw new System.ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
      }
      if (null != bottomLeft && bottomLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
      }
      if (null != pOaViewer && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(pOaViewer))
      {
        throw new System.ArgumentException("Argument 'pOaViewer' has been Disposed", "pOaViewer");
      }

      global::LcOaViewer* viewerPtr = null;
      System.Boolean ret;
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* topRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topRight);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      global::LcLPos3f* bottomLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomLeft);
      // As in the UCS overloads, viewerPtr is replaced only when a viewer was given. Otherwise
      // native code receives the null pointer set just above.
      if (null != pOaViewer)
      {
        viewerPtr =
          (global::LcOaViewer*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(pOaViewer);
      }
      ret =
      global::NativeMethods.LcFcGridPlane_GetPlaneRectInWCS(planePtr, topLeftPtr, topRightPtr, bottomRightPtr, bottomLeftPtr, viewerPtr);
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(topRight);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(bottomLeft);
      System.GC.KeepAlive(pOaViewer);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Calls a separate native entry point from GetPlaneRectInWCS, with the same argument rules and
    /// corner order.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetPlaneRectInWCSEx(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D topRight, global::Autodesk.Pelvotor.Api.Point3D bottomRight, global::Autodesk.Pelvotor.Api.Point3D bottomLeft)
    {
      // Four-point form of the Ex call. Its argument rules and corner order match
      // GetPlaneRectInWCS; only the native entry point is different.
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      if (null == topRight)
      {
        throw new System.ArgumentNullException("topRight", "Argument 'topRight' is null");
      }
      if (null != topRight && topRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topRight' has been Disposed", "topRight");
      }

      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      if (null == bottomLeft)
      {
        throw new System.ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
      }
      if (null != bottomLeft && bottomLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
      }

      System.Boolean ret;
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* topRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topRight);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      global::LcLPos3f* bottomLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomLeft);
      // Calls LcFcGridPlane_GetPlaneRectInWCSEx rather than LcFcGridPlane_GetPlaneRectInWCS. The
      // trailing null sits in the viewer slot, as in the non-Ex call.
      ret =
      global::NativeMethods.LcFcGridPlane_GetPlaneRectInWCSEx(planePtr, topLeftPtr, topRightPtr, bottomRightPtr, bottomLeftPtr, null);
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(topRight);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(bottomLeft);
      System.GC.KeepAlive(this);
      return ret;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe System.Boolean GetPlaneRectInWCSEx(global::Autodesk.Pelvotor.Api.Point3D topLeft, global::Autodesk.Pelvotor.Api.Point3D topRight, global::Autodesk.Pelvotor.Api.Point3D bottomRight, global::Autodesk.Pelvotor.Api.Point3D bottomLeft, LcOaViewer pOaViewer)
    {
      // Viewer-taking Ex overload. Null and disposed viewers are handled as in GetPlaneRectInWCS
      // with a viewer.
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcFcGridPlane* planePtr =
        GetNativePtr();
      if (null == topLeft)
      {
        throw new System.ArgumentNullException("topLeft", "Argument 'topLeft' is null");
      }
      if (null != topLeft && topLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
      }

      if (null == topRight)
      {
        throw new System.ArgumentNullException("topRight", "Argument 'topRight' is null");
      }
      if (null != topRight && topRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'topRight' has been Disposed", "topRight");
      }

      if (null == bottomRight)
      {
        throw new System.ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
      }
      if (null != bottomRight && bottomRight.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
      }

      if (null == bottomLeft)
      {
        throw new System.ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
      }
      if (null != bottomLeft && bottomLeft.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
      }
      // The viewer is checked last, after all four corners. A disposed viewer together with a null
      // topLeft therefore throws the topLeft ArgumentNullException.
      if (null != pOaViewer && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(pOaViewer))
      {
        throw new System.ArgumentException("Argument 'pOaViewer' has been Disposed", "pOaViewer");
      }

      global::LcOaViewer* viewerPtr = null;
      System.Boolean ret;
      global::LcLPos3f* topLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topLeft);
      global::LcLPos3f* topRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(topRight);
      global::LcLPos3f* bottomRightPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomRight);
      global::LcLPos3f* bottomLeftPtr =
        (global::LcLPos3f*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(bottomLeft);
      if (null != pOaViewer)
      {
        viewerPtr =
          (global::LcOaViewer*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(pOaViewer);
      }
      // With pOaViewer null, this native call matches the one made by the four-point Ex overload,
      // because viewerPtr is still null.
      ret =
      global::NativeMethods.LcFcGridPlane_GetPlaneRectInWCSEx(planePtr, topLeftPtr, topRightPtr, bottomRightPtr, bottomLeftPtr, viewerPtr);
      System.GC.KeepAlive(topLeft);
      System.GC.KeepAlive(topRight);
      System.GC.KeepAlive(bottomRight);
      System.GC.KeepAlive(bottomLeft);
      // The viewer is kept alive even when it is null. KeepAlive(null) has no effect, so both
      // cases are handled by the same line.
      System.GC.KeepAlive(pOaViewer);
      System.GC.KeepAlive(this);
      return ret;
    }
  }
}
