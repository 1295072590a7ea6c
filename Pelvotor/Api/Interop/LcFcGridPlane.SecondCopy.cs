/*
 * Exposes a native grid-plane object to managed callers through a wrapper whose methods all share
 * one shape. Each method runs NativeHandleImpl.RuntimeChecks on the wrapper, gets a typed native
 * pointer from GetNativePtr, and forwards its arguments to a Module1 function, returning that
 * function's result unchanged. Point3D and LcOaViewer arguments are first checked for null or
 * disposal and are then passed as raw native pointers taken from their own handles. Many calls
 * that take a Units value have a twin overload that leaves it out and calls the native function
 * without it. GC.KeepAlive calls after the native call keep the managed wrappers reachable until
 * that call returns.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    /// <summary>
    /// Has no fields of its own and holds only the handle kept by the NativeHandle base, so every
    /// value read or written here lives on the native object. Two wrappers over the same handle
    /// therefore see each other's changes.
    /// </summary>
    public class LcFcGridPlane
        : NativeHandle
    {
        /// <summary>
        /// Protected and hidden from editor listings, so outside code gets instances through
        /// InternalFactory and not through this constructor. The init record is passed by reference
        /// straight to the base, which stores the handle that GetNativePtr later reads.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcFcGridPlane(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Returns the new wrapper typed as the base NativeHandle, so a caller can create it
        /// without naming LcFcGridPlane. The reserved record is forwarded unchanged to the
        /// protected constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var result = new LcFcGridPlane(ref reserved);
            // The new wrapper goes through NativeHandleImpl.GetOwnership before it is returned, so
            // whatever that call records is already in place before any caller can use the
            // wrapper.
            NativeHandleImpl.GetOwnership(result);
            return result;
        }

        /// <summary>
        /// Hard-coded to false for this type, whatever the state of the native object behind it.
        /// </summary>
        public override bool IsReadOnly => false;
        /// <summary>
        /// Reinterprets the base's stored handle as a pointer to the native grid plane. It performs
        /// no null or disposal test itself, so each public method below calls RuntimeChecks first
        /// and only then fetches the pointer.
        /// </summary>
        internal unsafe global::LcFcGridPlane* GetNativePtr() => ((global::LcFcGridPlane*)(IntPtr)NativeHandleImpl.GetHandle(this)); 
        public unsafe double GetPlaneTransparency()
        {
            // The check runs before the pointer is fetched, so a failing check stops the call
            // before any native memory is touched. Most read-only queries in this class pass true
            // here, and calls that change state pass false.
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // The transparency comes back exactly as the native call reports it; no range is
            // clamped or validated on the managed side.
            return Module1.anx(pNativeSelf);
        }
        public unsafe void SetPlaneTransparency(double transp)
        {
            // State-changing calls pass false to RuntimeChecks. The order matches the getters:
            // check first, then fetch the pointer, then make the native call.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // GC.KeepAlive(this) comes after the native call, so the wrapper, and the handle it
            // owns, cannot be collected while native code still works on the pointer. Any double,
            // including a negative value or NaN, is forwarded as is.
            Module1.anw(pNativeSelf, transp); GC.KeepAlive(transp); GC.KeepAlive(this);
        }
        public unsafe double GetPlaneThickness()
        {
            // Follows the same check, pointer and call sequence as the transparency getter; the
            // thickness is returned unchanged from native code.
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.anv(pNativeSelf);
        }
        public unsafe void SetPlaneThickness(double thickness)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // The thickness is not validated here: zero or a negative value reaches the native
            // call untouched, and any rejection or clamping happens there.
            Module1.anu(pNativeSelf, thickness); GC.KeepAlive(thickness); GC.KeepAlive(this);
        }
        /// <summary>
        /// The strip count is typed as a double on both the getter and the setter, so a fractional
        /// value such as 2.5 survives a round trip through managed code without being rounded.
        /// </summary>
        public unsafe double GetStripCountOnEdge()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.anp(pNativeSelf);
        }
        public unsafe void SetStripCountOnEdge(double count)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // The count is forwarded without rounding or a range check; KeepAlive(this) holds the
            // wrapper until the native call returns.
            Module1.ano(pNativeSelf, count); GC.KeepAlive(count); GC.KeepAlive(this);
        }
        /// <summary>
        /// Major and minor line weights are stored separately on the native object; this pair reads
        /// and writes only the major one.
        /// </summary>
        public unsafe double GetMajorLineWeight()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.anc(pNativeSelf);
        }
        public unsafe void SetMajorLineWeight(double lineWeight)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // The weight goes to native code unchanged; no unit is involved in this pair, unlike
            // the snap-space calls below.
            Module1.anb(pNativeSelf, lineWeight); GC.KeepAlive(lineWeight); GC.KeepAlive(this);
        }
        /// <summary>
        /// Reads the minor line weight, which is independent of the major weight set above.
        /// </summary>
        public unsafe double GetMinorLineWeight()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.ana(pNativeSelf);
        }
        public unsafe void SetMinorLineWeight(double lineWeight)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Like SetMajorLineWeight, this applies no managed-side validation to the value.
            Module1.amz(pNativeSelf, lineWeight); GC.KeepAlive(lineWeight); GC.KeepAlive(this);
        }
        /// <summary>
        /// afterType is passed to the native call along with the pointer; how the unit shapes the
        /// returned spacing is decided by that call. The result is kept in a local so the KeepAlive
        /// can run before it is returned.
        /// </summary>
        public unsafe double GetSnapSpace(Autodesk.Pelvotor.Api.Units afterType)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            double __retval = Module1.amy(pNativeSelf, afterType);
            GC.KeepAlive(afterType);
            return __retval;
        }
        /// <summary>
        /// Calls the shorter native signature, without a unit, so the result depends on whatever
        /// the native side uses when none is given.
        /// </summary>
        public unsafe double GetSnapSpace()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.amy(pNativeSelf);
        }
        /// <summary>
        /// The spacing and beforeType are passed together in one native call. The same number with
        /// a different unit is a different request, so callers must pair the value with the unit it
        /// was measured in.
        /// </summary>
        public unsafe void SetSnapSpace(double snapSpace, Autodesk.Pelvotor.Api.Units beforeType)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            Module1.amx(pNativeSelf, snapSpace, beforeType); GC.KeepAlive(snapSpace); GC.KeepAlive(beforeType); GC.KeepAlive(this);
        }
        /// <summary>
        /// The unit-less form forwards only the number; the native call alone decides how it is
        /// interpreted.
        /// </summary>
        public unsafe void SetSnapSpace(double snapSpace)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            Module1.amx(pNativeSelf, snapSpace); GC.KeepAlive(snapSpace); GC.KeepAlive(this);
        }
        /// <summary>
        /// The Y counterpart of GetSnapSpace with a unit; the X and Y spacings are read through
        /// separate native calls, so they can differ.
        /// </summary>
        public unsafe double GetYSnapSpace(Autodesk.Pelvotor.Api.Units afterType)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            double __retval = Module1.amw(pNativeSelf, afterType);
            GC.KeepAlive(afterType);
            return __retval;
        }
        /// <summary>
        /// Reads the Y spacing through the unit-less native signature, in the same way as
        /// GetSnapSpace().
        /// </summary>
        public unsafe double GetYSnapSpace()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.amw(pNativeSelf);
        }
        /// <summary>
        /// Sets only the Y spacing; the X spacing set through SetSnapSpace is left as it was.
        /// </summary>
        public unsafe void SetYSnapSpace(double snapSpace, Autodesk.Pelvotor.Api.Units beforeType)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            Module1.amv(pNativeSelf, snapSpace, beforeType); GC.KeepAlive(snapSpace); GC.KeepAlive(beforeType); GC.KeepAlive(this);
        }
        /// <summary>
        /// Unit-less Y setter: the value is forwarded with no conversion on the managed side.
        /// </summary>
        public unsafe void SetYSnapSpace(double snapSpace)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            Module1.amv(pNativeSelf, snapSpace); GC.KeepAlive(snapSpace); GC.KeepAlive(this);
        }
        /// <summary>
        /// A read-only value with no matching setter in this class; it is fetched from native code
        /// on every call and not cached.
        /// </summary>
        public unsafe double GetXRenderingSnapSpace()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.amu(pNativeSelf);
        }
        /// <summary>
        /// The Y counterpart of GetXRenderingSnapSpace, also read-only and fetched on each call.
        /// </summary>
        public unsafe double GetYRenderingYSnapSpace()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.amt(pNativeSelf);
        }
        /// <summary>
        /// Unsigned, so a negative count cannot be expressed; zero is still representable and is
        /// returned as stored.
        /// </summary>
        public unsafe uint GetSnapsPerMinor()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.ams(pNativeSelf);
        }
        public unsafe void SetSnapsPerMinor(uint snapNum)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Zero or a very large count is passed to native code without a managed check.
            Module1.amr(pNativeSelf, snapNum); GC.KeepAlive(snapNum); GC.KeepAlive(this);
        }
        /// <summary>
        /// Another unsigned count, kept separately from the snaps-per-minor count.
        /// </summary>
        public unsafe uint GetMinorsPerMajor()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.amq(pNativeSelf);
        }
        public unsafe void SetMinorsPerMajor(uint minorNum)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Forwards the count unchanged; any derived spacing is computed by native code.
            Module1.amp(pNativeSelf, minorNum); GC.KeepAlive(minorNum); GC.KeepAlive(this);
        }
        /// <summary>
        /// Each boolean display flag from here on pairs an Is getter with a Set method. Each getter
        /// reads the flag live from the native object.
        /// </summary>
        public unsafe bool IsShowGridPlane()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.amo(pNativeSelf);
        }
        public unsafe void SetShowGridPlane(bool bShow)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // The flag is written directly; nothing here refreshes a display, and any visible
            // effect follows from the native call.
            Module1.amn(pNativeSelf, bShow); GC.KeepAlive(bShow); GC.KeepAlive(this);
        }
        /// <summary>
        /// A flag separate from the overall plane visibility read by IsShowGridPlane.
        /// </summary>
        public unsafe bool IsShowAllGridLines()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.amm(pNativeSelf);
        }
        public unsafe void SetShowAllGridLines(bool bShow)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Changes only this flag; the major-line and minor-line flags below are written
            // through their own calls.
            Module1.aml(pNativeSelf, bShow); GC.KeepAlive(bShow); GC.KeepAlive(this);
        }
        public unsafe bool IsShowMajorLine()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.amk(pNativeSelf);
        }
        public unsafe void SetShowMajorLine(bool show_major_line)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // The parameter name differs from its neighbours, but the call sequence is identical:
            // check, pointer, native call, then KeepAlive.
            Module1.amj(pNativeSelf, show_major_line); GC.KeepAlive(show_major_line); GC.KeepAlive(this);
        }
        /// <summary>
        /// The minor-line flag, read independently of the major-line flag.
        /// </summary>
        public unsafe bool IsShowMinorLine()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.ami(pNativeSelf);
        }
        public unsafe void SetShowMinorLine(bool bShow)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            Module1.amh(pNativeSelf, bShow); GC.KeepAlive(bShow); GC.KeepAlive(this);
        }
        /// <summary>
        /// Reads the axes flag from the native object.
        /// </summary>
        public unsafe bool IsShowAxes()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.amg(pNativeSelf);
        }
        public unsafe void SetShowAxes(bool bShow)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Writes the axes flag; the other display flags keep their values.
            Module1.amf(pNativeSelf, bShow); GC.KeepAlive(bShow); GC.KeepAlive(this);
        }
        /// <summary>
        /// Reads whether the coordinate symbol is shown.
        /// </summary>
        public unsafe bool IsShowCoordSymbol()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.ame(pNativeSelf);
        }
        public unsafe void SetShowCoordSymbol(bool bShow)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            Module1.amd(pNativeSelf, bShow); GC.KeepAlive(bShow); GC.KeepAlive(this);
        }
        /// <summary>
        /// The snap-to-grid flag is separate from the snap spacings above; reading it does not
        /// touch those values.
        /// </summary>
        public unsafe bool IsSnapToGrid()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.amc(pNativeSelf);
        }
        public unsafe void SetSnapToGrid(bool bSnap)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Turning snapping on or off leaves SetSnapSpace and SetYSnapSpace values unchanged.
            Module1.amb(pNativeSelf, bSnap); GC.KeepAlive(bSnap); GC.KeepAlive(this);
        }
        /// <summary>
        /// Reads the limited-size flag. The bounds themselves are set and read through the
        /// SetPlaneLimitedSize and GetPlaneLimitedSize overloads further down.
        /// </summary>
        public unsafe bool IsLimitedSize()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.ama(pNativeSelf);
        }
        public unsafe void SetLimitedSize(bool bLimitedSize)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Flips only the flag; the stored bounds are not touched by this call.
            Module1.alz(pNativeSelf, bLimitedSize); GC.KeepAlive(bLimitedSize); GC.KeepAlive(this);
        }
        /// <summary>
        /// Reads the start-up visibility flag, which is stored apart from the current visibility.
        /// </summary>
        public unsafe bool IsShowGridPlaneOnStartUp()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.aly(pNativeSelf);
        }
        public unsafe void SetShowGridPlaneOnStartUp(bool bShowStartUp)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Writes the start-up flag only; whether the plane is shown now is controlled by
            // SetShowGridPlane.
            Module1.alx(pNativeSelf, bShowStartUp); GC.KeepAlive(bShowStartUp); GC.KeepAlive(this);
        }
        /// <summary>
        /// Reads the plane-display flag.
        /// </summary>
        public unsafe bool IsShowPlane()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.alw(pNativeSelf);
        }
        public unsafe void SetShowPlane(bool bShowPlane)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Writes the plane-display flag.
            Module1.alv(pNativeSelf, bShowPlane); GC.KeepAlive(bShowPlane); GC.KeepAlive(this);
        }
        /// <summary>
        /// Reads the edit flag from the native object.
        /// </summary>
        public unsafe bool IsEditPlane()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.alu(pNativeSelf);
        }
        public unsafe void SetEditPlane(bool bEdit)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Writes the edit flag.
            Module1.alt(pNativeSelf, bEdit); GC.KeepAlive(bEdit); GC.KeepAlive(this);
        }
        /// <summary>
        /// Reads the strip flag; the strip count is kept separately through GetStripCountOnEdge.
        /// </summary>
        public unsafe bool IsShowStrip()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.ajl(pNativeSelf);
        }
        public unsafe void SetShowStrip(bool show_strip)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            Module1.ajm(pNativeSelf, show_strip); GC.KeepAlive(show_strip); GC.KeepAlive(this);
        }
        /// <summary>
        /// The getter and setter names do not mirror each other (IsAutoSizeEnabled and
        /// SetAutoSize), but they form one flag pair.
        /// </summary>
        public unsafe bool IsAutoSizeEnabled()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.ajn(pNativeSelf);
        }
        public unsafe void SetAutoSize(bool auto_size)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Writes the auto-size flag without changing the limited-size flag or its bounds.
            Module1.ajo(pNativeSelf, auto_size); GC.KeepAlive(auto_size); GC.KeepAlive(this);
        }
        /// <summary>
        /// Returns the Units value exactly as native code supplies it, with no mapping on the
        /// managed side.
        /// </summary>
        public unsafe Autodesk.Pelvotor.Api.Units GetLastUnit()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.ajp(pNativeSelf);
        }
        public unsafe void SetLastUnit(Autodesk.Pelvotor.Api.Units unit)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // Stores the unit through the native call; the unit-less overloads above do not read
            // it on the managed side.
            Module1.ajq(pNativeSelf, unit); GC.KeepAlive(unit); GC.KeepAlive(this);
        }
        /// <summary>
        /// The interval getters from here to the next section are read-only, and none has a setter
        /// in this class. The unprefixed pair serves the X direction, matched by the Y-prefixed
        /// pair below.
        /// </summary>
        public unsafe double GetMinorLinesInterval()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.als(pNativeSelf);
        }
        /// <summary>
        /// Read in the same way as the minor interval, through a separate native call.
        /// </summary>
        public unsafe double GetMajorLinesInterval()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.alr(pNativeSelf);
        }
        /// <summary>
        /// The Y counterpart of GetMinorLinesInterval.
        /// </summary>
        public unsafe double GetYMinorLinesInterval()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.alq(pNativeSelf);
        }
        /// <summary>
        /// The Y counterpart of GetMajorLinesInterval.
        /// </summary>
        public unsafe double GetYMajorLinesInterval()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.alp(pNativeSelf);
        }
        /// <summary>
        /// The rendering intervals are fetched through their own native calls, apart from the plain
        /// intervals above, so the two sets can report different numbers.
        /// </summary>
        public unsafe double GetXRenderingMinorLinesInterval()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.alo(pNativeSelf);
        }
        /// <summary>
        /// The X rendering major interval.
        /// </summary>
        public unsafe double GetXRenderingMajorLinesInterval()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.aln(pNativeSelf);
        }
        /// <summary>
        /// The Y rendering minor interval.
        /// </summary>
        public unsafe double GetYRenderingMinorLinesInterval()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.alm(pNativeSelf);
        }
        /// <summary>
        /// The Y rendering major interval.
        /// </summary>
        public unsafe double GetYRenderingMajorLinesInterval()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            return Module1.all(pNativeSelf);
        }
        /// <summary>
        /// Each dimension carries its own unit, so length 2 in one unit and width 500 in another go
        /// to native code in one call, with any conversion done there. The bool result is returned
        /// as native code reports it.
        /// </summary>
        public unsafe bool SetPlaneLimitedSize(double length, double width, Autodesk.Pelvotor.Api.Units LengthbeforeType, Autodesk.Pelvotor.Api.Units WidthbeforeType)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // The result is kept in a local so that all four arguments can be kept alive before it
            // is returned.
            bool __retval = Module1.alk(pNativeSelf, length, width, LengthbeforeType, WidthbeforeType);
            GC.KeepAlive(length);
            GC.KeepAlive(width);
            GC.KeepAlive(LengthbeforeType);
            GC.KeepAlive(WidthbeforeType);
            return __retval;
        }
        /// <summary>
        /// Sends only the two numbers, through the shorter native signature; no unit travels with
        /// them.
        /// </summary>
        public unsafe bool SetPlaneLimitedSize(double length, double width)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            bool __retval = Module1.alk(pNativeSelf, length, width);
            GC.KeepAlive(length);
            GC.KeepAlive(width);
            return __retval;
        }
        /// <summary>
        /// Bounds are given as two corner points instead of a length and a width. Arguments are
        /// checked in order, topLeft before bottomRight, and null before disposed. So if both
        /// points are null, the exception names topLeft.
        /// </summary>
        public unsafe bool SetPlaneLimitedSize(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D bottomRight, Autodesk.Pelvotor.Api.Units beforeType)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            // A null point throws ArgumentNullException before any native pointer is taken, so
            // nothing is sent to native code.
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            // A disposed point is rejected as well, since its handle could no longer be turned
            // into a usable pointer.
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            // Each Point3D handle is reinterpreted as a native position pointer. These pointers
            // refer to the caller's own point objects, not to copies made here.
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            // The bool from the native call is passed straight back to the caller.
            bool __retval = Module1.alk(pNativeSelf, value_0, value_1, beforeType);
            // Only raw pointers were passed, so these KeepAlive calls stop the Point3D wrappers
            // from being collected before the native call returns.
            GC.KeepAlive(topLeft);
            GC.KeepAlive(bottomRight);
            GC.KeepAlive(beforeType);
            return __retval;
        }
        /// <summary>
        /// Same checks and pointer handling as the overload above, without a unit argument.
        /// </summary>
        public unsafe bool SetPlaneLimitedSize(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D bottomRight)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            // Uses the three-argument native signature, so no unit travels with the points.
            bool __retval = Module1.alk(pNativeSelf, value_0, value_1);
            GC.KeepAlive(topLeft);
            GC.KeepAlive(bottomRight);
            return __retval;
        }
        /// <summary>
        /// The caller must supply two live Point3D objects; their native pointers go to the native
        /// call together with afterType. Null and disposed checks follow the same order as in the
        /// setters.
        /// </summary>
        public unsafe bool GetPlaneLimitedSize(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D bottomRight, Autodesk.Pelvotor.Api.Units afterType)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            // The pointers refer to the caller's objects, so any values native code writes through
            // them land in those objects.
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            // The bool result is kept in a local until every argument has been kept alive.
            bool __retval = Module1.alj(pNativeSelf, value_0, value_1, afterType);
            GC.KeepAlive(topLeft);
            GC.KeepAlive(bottomRight);
            GC.KeepAlive(afterType);
            return __retval;
        }
        /// <summary>
        /// The unit-less form of the bounds query; it needs the same two live points.
        /// </summary>
        public unsafe bool GetPlaneLimitedSize(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D bottomRight)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            bool __retval = Module1.alj(pNativeSelf, value_0, value_1);
            GC.KeepAlive(topLeft);
            GC.KeepAlive(bottomRight);
            return __retval;
        }
        /// <summary>
        /// Takes four corner points, checked in the order topLeft, topRight, bottomRight,
        /// bottomLeft, so the first bad argument in that order decides which exception is thrown.
        /// </summary>
        public unsafe bool GetPlaneRectInUCS(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D topRight, Autodesk.Pelvotor.Api.Point3D bottomRight, Autodesk.Pelvotor.Api.Point3D bottomLeft, Autodesk.Pelvotor.Api.Units afterType)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == topRight)
                throw new ArgumentNullException("topRight", "Argument 'topRight' is null");
            if (topRight != null && topRight.IsDisposed)
                throw new ArgumentException("Argument 'topRight' has been Disposed", "topRight");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            if (null == bottomLeft)
                throw new ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
            if (bottomLeft != null && bottomLeft.IsDisposed)
                throw new ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
            // The four handles are turned into position pointers in the same order as the native
            // call's parameters. Swapping two of these lines would swap corners on the native
            // side.
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topRight);
            global::LcLPos3f* value_2 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            global::LcLPos3f* value_3 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomLeft);
            // This overload has no viewer parameter, so a zero viewer pointer is passed
            // explicitly.
            bool __retval = Module1.ali(pNativeSelf, value_0, value_1, value_2, value_3, afterType, (global::LcOaViewer*)(IntPtr)0L);
            GC.KeepAlive(topLeft);
            GC.KeepAlive(topRight);
            GC.KeepAlive(bottomRight);
            GC.KeepAlive(bottomLeft);
            GC.KeepAlive(afterType);
            return __retval;
        }
        /// <summary>
        /// Adds an optional viewer. Unlike the points, the viewer may be null; only a disposed
        /// viewer is rejected.
        /// </summary>
        public unsafe bool GetPlaneRectInUCS(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D topRight, Autodesk.Pelvotor.Api.Point3D bottomRight, Autodesk.Pelvotor.Api.Point3D bottomLeft, Autodesk.Pelvotor.Api.Units afterType, Autodesk.Pelvotor.Api.Interop.LcOaViewer pOaViewer)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == topRight)
                throw new ArgumentNullException("topRight", "Argument 'topRight' is null");
            if (topRight != null && topRight.IsDisposed)
                throw new ArgumentException("Argument 'topRight' has been Disposed", "topRight");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            if (null == bottomLeft)
                throw new ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
            if (bottomLeft != null && bottomLeft.IsDisposed)
                throw new ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
            // A null viewer is let through; only a non-null, disposed viewer raises
            // ArgumentException.
            if (pOaViewer != null && pOaViewer.IsDisposed)
                throw new ArgumentException("Argument 'pOaViewer' has been Disposed", "pOaViewer");
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topRight);
            global::LcLPos3f* value_2 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            global::LcLPos3f* value_3 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomLeft);
            // The viewer pointer starts at zero and is replaced by the viewer's handle only when a
            // viewer was given. A null viewer and the viewer-less overloads therefore reach native
            // code the same way.
            global::LcOaViewer* value_4 = (global::LcOaViewer*)(IntPtr)0L;
            if (null != pOaViewer)
            {
                value_4 = (global::LcOaViewer*)(IntPtr)NativeHandleImpl.GetHandle(pOaViewer);
            }
            // The unit comes before the viewer in the native call, matching this overload's
            // parameter order.
            bool __retval = Module1.ali(pNativeSelf, value_0, value_1, value_2, value_3, afterType, value_4);
            GC.KeepAlive(topLeft);
            GC.KeepAlive(topRight);
            GC.KeepAlive(bottomRight);
            GC.KeepAlive(bottomLeft);
            GC.KeepAlive(afterType);
            // The viewer is kept alive as well, because native code receives only its raw pointer.
            GC.KeepAlive(pOaViewer);
            return __retval;
        }
        /// <summary>
        /// No unit and no viewer: the native call gets the four points and a zero viewer pointer.
        /// </summary>
        public unsafe bool GetPlaneRectInUCS(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D topRight, Autodesk.Pelvotor.Api.Point3D bottomRight, Autodesk.Pelvotor.Api.Point3D bottomLeft)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == topRight)
                throw new ArgumentNullException("topRight", "Argument 'topRight' is null");
            if (topRight != null && topRight.IsDisposed)
                throw new ArgumentException("Argument 'topRight' has been Disposed", "topRight");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            if (null == bottomLeft)
                throw new ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
            if (bottomLeft != null && bottomLeft.IsDisposed)
                throw new ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topRight);
            global::LcLPos3f* value_2 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            global::LcLPos3f* value_3 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomLeft);
            // This native call has no unit argument, unlike the overload with afterType above.
            bool __retval = Module1.ali(pNativeSelf, value_0, value_1, value_2, value_3, (global::LcOaViewer*)(IntPtr)0L);
            GC.KeepAlive(topLeft);
            GC.KeepAlive(topRight);
            GC.KeepAlive(bottomRight);
            GC.KeepAlive(bottomLeft);
            return __retval;
        }
        /// <summary>
        /// A viewer without a unit; the same null-allowed, disposed-rejected rule applies to
        /// pOaViewer.
        /// </summary>
        public unsafe bool GetPlaneRectInUCS(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D topRight, Autodesk.Pelvotor.Api.Point3D bottomRight, Autodesk.Pelvotor.Api.Point3D bottomLeft, Autodesk.Pelvotor.Api.Interop.LcOaViewer pOaViewer)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == topRight)
                throw new ArgumentNullException("topRight", "Argument 'topRight' is null");
            if (topRight != null && topRight.IsDisposed)
                throw new ArgumentException("Argument 'topRight' has been Disposed", "topRight");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            if (null == bottomLeft)
                throw new ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
            if (bottomLeft != null && bottomLeft.IsDisposed)
                throw new ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
            if (pOaViewer != null && pOaViewer.IsDisposed)
                throw new ArgumentException("Argument 'pOaViewer' has been Disposed", "pOaViewer");
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topRight);
            global::LcLPos3f* value_2 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            global::LcLPos3f* value_3 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomLeft);
            global::LcOaViewer* value_4 = (global::LcOaViewer*)(IntPtr)0L;
            if (null != pOaViewer)
            {
                value_4 = (global::LcOaViewer*)(IntPtr)NativeHandleImpl.GetHandle(pOaViewer);
            }
            // value_4 is zero here when no viewer was supplied.
            bool __retval = Module1.ali(pNativeSelf, value_0, value_1, value_2, value_3, value_4);
            GC.KeepAlive(topLeft);
            GC.KeepAlive(topRight);
            GC.KeepAlive(bottomRight);
            GC.KeepAlive(bottomLeft);
            GC.KeepAlive(pOaViewer);
            return __retval;
        }
        /// <summary>
        /// The world-space form of the rectangle query; it takes no unit, and its argument checks
        /// follow the UCS overloads.
        /// </summary>
        public unsafe bool GetPlaneRectInWCS(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D topRight, Autodesk.Pelvotor.Api.Point3D bottomRight, Autodesk.Pelvotor.Api.Point3D bottomLeft)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == topRight)
                throw new ArgumentNullException("topRight", "Argument 'topRight' is null");
            if (topRight != null && topRight.IsDisposed)
                throw new ArgumentException("Argument 'topRight' has been Disposed", "topRight");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            if (null == bottomLeft)
                throw new ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
            if (bottomLeft != null && bottomLeft.IsDisposed)
                throw new ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topRight);
            global::LcLPos3f* value_2 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            global::LcLPos3f* value_3 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomLeft);
            // A zero viewer pointer is passed because this overload takes no viewer.
            bool __retval = Module1.alh(pNativeSelf, value_0, value_1, value_2, value_3, (global::LcOaViewer*)(IntPtr)0L);
            GC.KeepAlive(topLeft);
            GC.KeepAlive(topRight);
            GC.KeepAlive(bottomRight);
            GC.KeepAlive(bottomLeft);
            return __retval;
        }
        /// <summary>
        /// The viewer may be null; a disposed viewer is rejected before any pointer is taken.
        /// </summary>
        public unsafe bool GetPlaneRectInWCS(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D topRight, Autodesk.Pelvotor.Api.Point3D bottomRight, Autodesk.Pelvotor.Api.Point3D bottomLeft, Autodesk.Pelvotor.Api.Interop.LcOaViewer pOaViewer)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == topRight)
                throw new ArgumentNullException("topRight", "Argument 'topRight' is null");
            if (topRight != null && topRight.IsDisposed)
                throw new ArgumentException("Argument 'topRight' has been Disposed", "topRight");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            if (null == bottomLeft)
                throw new ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
            if (bottomLeft != null && bottomLeft.IsDisposed)
                throw new ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
            if (pOaViewer != null && pOaViewer.IsDisposed)
                throw new ArgumentException("Argument 'pOaViewer' has been Disposed", "pOaViewer");
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topRight);
            global::LcLPos3f* value_2 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            global::LcLPos3f* value_3 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomLeft);
            global::LcOaViewer* value_4 = (global::LcOaViewer*)(IntPtr)0L;
            if (null != pOaViewer)
            {
                value_4 = (global::LcOaViewer*)(IntPtr)NativeHandleImpl.GetHandle(pOaViewer);
            }
            // Either the viewer's handle or zero is passed, depending on the null test above.
            bool __retval = Module1.alh(pNativeSelf, value_0, value_1, value_2, value_3, value_4);
            GC.KeepAlive(topLeft);
            GC.KeepAlive(topRight);
            GC.KeepAlive(bottomRight);
            GC.KeepAlive(bottomLeft);
            GC.KeepAlive(pOaViewer);
            return __retval;
        }
        /// <summary>
        /// Calls a separate native function from GetPlaneRectInWCS, with the same four-point and
        /// zero-viewer layout.
        /// </summary>
        public unsafe bool GetPlaneRectInWCSEx(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D topRight, Autodesk.Pelvotor.Api.Point3D bottomRight, Autodesk.Pelvotor.Api.Point3D bottomLeft)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == topRight)
                throw new ArgumentNullException("topRight", "Argument 'topRight' is null");
            if (topRight != null && topRight.IsDisposed)
                throw new ArgumentException("Argument 'topRight' has been Disposed", "topRight");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            if (null == bottomLeft)
                throw new ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
            if (bottomLeft != null && bottomLeft.IsDisposed)
                throw new ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topRight);
            global::LcLPos3f* value_2 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            global::LcLPos3f* value_3 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomLeft);
            // No viewer is supplied, so zero is passed in the viewer position.
            bool __retval = Module1.alg(pNativeSelf, value_0, value_1, value_2, value_3, (global::LcOaViewer*)(IntPtr)0L);
            GC.KeepAlive(topLeft);
            GC.KeepAlive(topRight);
            GC.KeepAlive(bottomRight);
            GC.KeepAlive(bottomLeft);
            return __retval;
        }
        /// <summary>
        /// Same as the overload above but with an optional viewer, handled by the same null-to-zero
        /// rule.
        /// </summary>
        public unsafe bool GetPlaneRectInWCSEx(Autodesk.Pelvotor.Api.Point3D topLeft, Autodesk.Pelvotor.Api.Point3D topRight, Autodesk.Pelvotor.Api.Point3D bottomRight, Autodesk.Pelvotor.Api.Point3D bottomLeft, Autodesk.Pelvotor.Api.Interop.LcOaViewer pOaViewer)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcFcGridPlane* pNativeSelf = this.GetNativePtr();
            if (null == topLeft)
                throw new ArgumentNullException("topLeft", "Argument 'topLeft' is null");
            if (topLeft != null && topLeft.IsDisposed)
                throw new ArgumentException("Argument 'topLeft' has been Disposed", "topLeft");
            if (null == topRight)
                throw new ArgumentNullException("topRight", "Argument 'topRight' is null");
            if (topRight != null && topRight.IsDisposed)
                throw new ArgumentException("Argument 'topRight' has been Disposed", "topRight");
            if (null == bottomRight)
                throw new ArgumentNullException("bottomRight", "Argument 'bottomRight' is null");
            if (bottomRight != null && bottomRight.IsDisposed)
                throw new ArgumentException("Argument 'bottomRight' has been Disposed", "bottomRight");
            if (null == bottomLeft)
                throw new ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
            if (bottomLeft != null && bottomLeft.IsDisposed)
                throw new ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
            if (pOaViewer != null && pOaViewer.IsDisposed)
                throw new ArgumentException("Argument 'pOaViewer' has been Disposed", "pOaViewer");
            global::LcLPos3f* value_0 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topLeft);
            global::LcLPos3f* value_1 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(topRight);
            global::LcLPos3f* value_2 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomRight);
            global::LcLPos3f* value_3 = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(bottomLeft);
            global::LcOaViewer* value_4 = (global::LcOaViewer*)(IntPtr)0L;
            if (null != pOaViewer)
            {
                value_4 = (global::LcOaViewer*)(IntPtr)NativeHandleImpl.GetHandle(pOaViewer);
            }
            // The viewer pointer passed here is zero when pOaViewer was null, so both Ex overloads
            // agree in that case.
            bool __retval = Module1.alg(pNativeSelf, value_0, value_1, value_2, value_3, value_4);
            GC.KeepAlive(topLeft);
            GC.KeepAlive(topRight);
            GC.KeepAlive(bottomRight);
            GC.KeepAlive(bottomLeft);
            GC.KeepAlive(pOaViewer);
            return __retval;
        }
    }
}
