/*
 * Wraps a native selection key frame so managed code can read, set and clear its animated values
 * one property at a time. Each instance method follows one path: RuntimeChecks on this wrapper,
 * GetNativePtr to turn the stored handle into a typed native pointer, one native call, then
 * GC.KeepAlive so the wrapper stays reachable until that call returns. Getters pass true to
 * RuntimeChecks and hand back a fresh wrapper parented to this frame. Setters and clears pass
 * false, and setters also reject a null or disposed argument before passing that argument's own
 * native handle. The static Initialise, Terminate and IsInitialised calls touch no instance and
 * run no checks.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Key frame for a selection's animated state: movement, rotation, centre, scale, colour and
    /// opacity, each of which can be set or cleared independently.
    /// </summary>
    public partial class LcAnSelectionKeyFrame : LcAnKeyFrame
    {
        /// <summary>
        /// Only hands the init value on to LcAnKeyFrame. InternalFactory calls this and then takes
        /// ownership; a subclass constructor chaining here skips that step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcAnSelectionKeyFrame(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>
        /// Declared with new, so it hides LcAnKeyFrame.InternalFactory. A call made through the
        /// base type runs the base factory, not this one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            {
                // The cast is only an upcast, so the result matches the NativeHandle return type
                // that the other wrapper factories share.
                NativeHandle result = (NativeHandle) new LcAnSelectionKeyFrame(ref reserved);
                // Ownership is taken before the wrapper is returned, so no caller ever sees one
                // that does not yet own its handle.
                NativeHandleImpl.GetOwnership(result);
                return result;
            }
        }

        /// <summary>
        /// Returns false for every key frame, whatever native state it wraps.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return (false);
            }
        }

        /// <summary>
        /// Reads the handle but does not call GC.KeepAlive itself, so every caller keeps this
        /// wrapper alive after using the pointer, as each method below does.
        /// </summary>
        internal unsafe global::LcAnSelectionKeyFrame* GetNativePtr()
        {
            unsafe { return (global::LcAnSelectionKeyFrame*)(void*)NativeHandleImpl.GetHandle(this);}
        }

        /// <summary>
        /// Initialise, Terminate and IsInitialised are static and act on the type as a whole, not
        /// on one key frame.
        /// </summary>
        public static void Initialise()
        {
            // No RuntimeChecks run here because there is no instance handle to check.
            global::Module1.bkn();
        }

        public static void Terminate()
        {
            global::Module1.bkm();
        }

        public static bool IsInitialised()
        {
            // The native flag is returned as is, with no managed state kept alongside it.
            return global::Module1.bkl();
        }

        /// <summary>
        /// Returns a count from the native side; no managed meaning is attached to it here.
        /// </summary>
        public unsafe uint GetElementsUsed()
        {
            {
                // The check runs first, so a disposed frame throws before GetNativePtr reads its
                // handle.
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                // The count is unsigned, so it can never be negative, and it is returned without
                // change.
                uint result = global::Module1.bkj(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The translation comes back as a Vector3D, the same managed type that SetTranslation
        /// takes.
        /// </summary>
        public Vector3D GetTranslation()
        {
            {
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                // Each getter wraps a new native object as Owned with this frame as parent, so the
                // caller receives a separate wrapper on every call; a null native pointer becomes
                // a null result through InternalCreator.
                unsafe { Vector3D result = Vector3D.InternalCreator((IntPtr)global::Module1.bki(GetNativePtr()), NativeHandleOwnership.Owned, this); GC.KeepAlive(this); return result;}
            }
        }

        public Rotation3D GetRotation()
        {
            {
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                // Follows the GetTranslation pattern: an Owned Rotation3D with this frame as
                // parent, or null when the native pointer is null.
                unsafe { Rotation3D result = Rotation3D.InternalCreator((IntPtr)global::Module1.bkh(GetNativePtr()), NativeHandleOwnership.Owned, this); GC.KeepAlive(this); return result;}
            }
        }

        /// <summary>
        /// The rotation tool orientation is stored apart from the rotation itself and has its own
        /// setter and clear.
        /// </summary>
        public Rotation3D GetRotationToolOrientation()
        {
            {
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                // Reads through its own native export, so it never returns the value that
                // GetRotation reads.
                unsafe { Rotation3D result = Rotation3D.InternalCreator((IntPtr)global::Module1.bkg(GetNativePtr()), NativeHandleOwnership.Owned, this); GC.KeepAlive(this); return result;}
            }
        }

        public Vector3D GetCenter()
        {
            {
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                // The centre uses the same Vector3D wrapper type as the translation, but it is
                // read through a separate native export.
                unsafe { Vector3D result = Vector3D.InternalCreator((IntPtr)global::Module1.bkf(GetNativePtr()), NativeHandleOwnership.Owned, this); GC.KeepAlive(this); return result;}
            }
        }

        /// <summary>
        /// Returns the scale as an LcAnSelectionScale; GetScaleSize and GetScaleOrientation expose
        /// separate vector and rotation values.
        /// </summary>
        public LcAnSelectionScale GetScale()
        {
            {
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                // The result is an owned LcAnSelectionScale, the same type that SetScale accepts.
                unsafe { LcAnSelectionScale result = LcAnSelectionScale.InternalCreator((IntPtr)global::Module1.bke(GetNativePtr()), NativeHandleOwnership.Owned, this); GC.KeepAlive(this); return result;}
            }
        }

        /// <summary>
        /// Opacity is set or cleared, and read back with GetOpacity.
        /// </summary>
        public Color GetColor()
        {
            {
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                // The colour is wrapped as Owned with this frame as parent, like the vector and
                // rotation getters.
                unsafe { Color result = Color.InternalCreator((IntPtr)global::Module1.bkd(GetNativePtr()), NativeHandleOwnership.Owned, this); GC.KeepAlive(this); return result;}
            }
        }

        public Vector3D GetScaleSize()
        {
            {
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                // Returns only the size part of the scale, as a Vector3D, apart from the
                // LcAnSelectionScale given by GetScale.
                unsafe { Vector3D result = Vector3D.InternalCreator((IntPtr)global::Module1.bkb(GetNativePtr()), NativeHandleOwnership.Owned, this); GC.KeepAlive(this); return result;}
            }
        }

        public Rotation3D GetScaleOrientation()
        {
            {
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                // Returns only the orientation part of the scale, as a Rotation3D.
                unsafe { Rotation3D result = Rotation3D.InternalCreator((IntPtr)global::Module1.bka(GetNativePtr()), NativeHandleOwnership.Owned, this); GC.KeepAlive(this); return result;}
            }
        }

        public void SetTranslation(Vector3D value)
        {
            {
                unsafe
                {
                    // The state check runs before the argument checks, so a frame in the wrong
                    // state reports that error even when value is null.
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    // The self pointer is read before the argument checks. If value is null,
                    // ArgumentNullException with parameter name value is thrown after this line
                    // and bjz is never reached, so the frame keeps its old translation.
                    global::LcAnSelectionKeyFrame* selfPtr = GetNativePtr();
                    // Null and disposed arguments are rejected before any handle is read, since a
                    // disposed wrapper no longer refers to a usable native object.
                    if (null == value) {
                        throw new System.ArgumentNullException("value", "Argument 'value' is null");
                    }
                    // The null test here is redundant after the throw above but harmless.
                    if (value != null && value.IsDisposed) {
                        throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
                    }
                    // The Vector3D handle is reinterpreted as the native vector type without any
                    // check, so value has to wrap that native type.
                    global::LcLVec3f* valuePtr = (global::LcLVec3f*)(void*)NativeHandleImpl.GetHandle(value);
                    global::Module1.bjz(selfPtr, valuePtr);
                    // Keeps value alive until the native setter has used its pointer, because
                    // nothing else references it after GetHandle.
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        /// <summary>
        /// Takes the same steps in the same order as SetTranslation: state check, self pointer,
        /// null and disposed checks, then the native setter.
        /// </summary>
        public void SetRotation(Rotation3D value)
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    global::LcAnSelectionKeyFrame* selfPtr = GetNativePtr();
                    if (null == value) {
                        throw new System.ArgumentNullException("value", "Argument 'value' is null");
                    }
                    if (value != null && value.IsDisposed) {
                        throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
                    }
                    // A Rotation3D handle is passed as the native rotation type, the same one that
                    // SetRotationToolOrientation and SetScaleOrientation use.
                    global::LcLRotation3f* valuePtr = (global::LcLRotation3f*)(void*)NativeHandleImpl.GetHandle(value);
                    global::Module1.bjy(selfPtr, valuePtr);
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        /// <summary>
        /// Takes the whole LcAnSelectionScale at once. SetScaleSize and SetScaleOrientation below
        /// take its parts as separate values.
        /// </summary>
        public void SetScale(LcAnSelectionScale value)
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    global::LcAnSelectionKeyFrame* selfPtr = GetNativePtr();
                    if (null == value) {
                        throw new System.ArgumentNullException("value", "Argument 'value' is null");
                    }
                    if (value != null && value.IsDisposed) {
                        throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
                    }
                    // Unlike the other setters, the handle is cast to the native type that shares
                    // the wrapper's own name rather than to a vector, rotation or colour type.
                    global::LcAnSelectionScale* valuePtr = (global::LcAnSelectionScale*)(void*)NativeHandleImpl.GetHandle(value);
                    global::Module1.bjx(selfPtr, valuePtr);
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        /// <summary>
        /// Same checks as the other object setters. Color is a reference wrapper here, so null has
        /// to be rejected.
        /// </summary>
        public void SetColor(Color value)
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    global::LcAnSelectionKeyFrame* selfPtr = GetNativePtr();
                    if (null == value) {
                        throw new System.ArgumentNullException("value", "Argument 'value' is null");
                    }
                    if (value != null && value.IsDisposed) {
                        throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
                    }
                    // A Color handle goes through as the native three-component colour type.
                    global::LcLColor3f* valuePtr = (global::LcLColor3f*)(void*)NativeHandleImpl.GetHandle(value);
                    global::Module1.bjw(selfPtr, valuePtr);
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        /// <summary>
        /// Opacity is passed straight through as a double; no range is checked on the managed side.
        /// </summary>
        public void SetOpacity(double value)
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    // A double cannot be null or disposed, so the state check is the only guard
                    // before the native call.
                    global::Module1.bjv(GetNativePtr(), value);
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        /// <summary>
        /// Each Clear method removes one property from the frame without touching the others,
        /// unlike setting a default value.
        /// </summary>
        public void ClearTranslation()
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    // A clear takes no argument, so the method is just the state check, one native
                    // call and the keep-alive.
                    global::Module1.bju(GetNativePtr());
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        public void ClearRotation()
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    // Removes only the rotation; the rotation tool orientation has its own clear
                    // below.
                    global::Module1.bjt(GetNativePtr());
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        public void ClearRotationToolOrientation()
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    // Clears the orientation that SetRotationToolOrientation writes and leaves the
                    // rotation as it is.
                    global::Module1.bjs(GetNativePtr());
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        public void ClearCenter()
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    // Clears the centre alone; the translation stays as set.
                    global::Module1.bjr(GetNativePtr());
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        public void ClearScale()
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    // One native call clears the scale; there is no separate clear for size or
                    // orientation.
                    global::Module1.bjq(GetNativePtr());
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        public void ClearColor()
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    // Removes only the colour, through its own native export.
                    global::Module1.bjp(GetNativePtr());
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        public void ClearOpacity()
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    // Clears the opacity that SetOpacity writes and touches no other property.
                    global::Module1.bjo(GetNativePtr());
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        /// <summary>
        /// Writes the value that GetRotationToolOrientation reads, independently of SetRotation.
        /// </summary>
        public void SetRotationToolOrientation(Rotation3D value)
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    global::LcAnSelectionKeyFrame* selfPtr = GetNativePtr();
                    if (null == value) {
                        throw new System.ArgumentNullException("value", "Argument 'value' is null");
                    }
                    if (value != null && value.IsDisposed) {
                        throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
                    }
                    global::LcLRotation3f* valuePtr = (global::LcLRotation3f*)(void*)NativeHandleImpl.GetHandle(value);
                    // The same rotation handle type as SetRotation, but sent to a separate native
                    // export.
                    global::Module1.bjn(selfPtr, valuePtr);
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        /// <summary>
        /// Sets the centre separately from the translation, with the same null and disposed checks
        /// as the other object setters.
        /// </summary>
        public void SetCenter(Vector3D value)
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    global::LcAnSelectionKeyFrame* selfPtr = GetNativePtr();
                    if (null == value) {
                        throw new System.ArgumentNullException("value", "Argument 'value' is null");
                    }
                    if (value != null && value.IsDisposed) {
                        throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
                    }
                    global::LcLVec3f* valuePtr = (global::LcLVec3f*)(void*)NativeHandleImpl.GetHandle(value);
                    // The centre is passed as the native vector type, as in SetTranslation.
                    global::Module1.bjm(selfPtr, valuePtr);
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        /// <summary>
        /// Writes only the size part of the scale; SetScale replaces the whole LcAnSelectionScale.
        /// </summary>
        public void SetScaleSize(Vector3D value)
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    global::LcAnSelectionKeyFrame* selfPtr = GetNativePtr();
                    if (null == value) {
                        throw new System.ArgumentNullException("value", "Argument 'value' is null");
                    }
                    if (value != null && value.IsDisposed) {
                        throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
                    }
                    global::LcLVec3f* valuePtr = (global::LcLVec3f*)(void*)NativeHandleImpl.GetHandle(value);
                    // A Vector3D handle is reinterpreted as the native vector type, so value has
                    // to wrap that type.
                    global::Module1.bjl(selfPtr, valuePtr);
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        /// <summary>
        /// Writes only the orientation part of the scale, read back with GetScaleOrientation.
        /// </summary>
        public void SetScaleOrientation(Rotation3D value)
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    global::LcAnSelectionKeyFrame* selfPtr = GetNativePtr();
                    if (null == value) {
                        throw new System.ArgumentNullException("value", "Argument 'value' is null");
                    }
                    if (value != null && value.IsDisposed) {
                        throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
                    }
                    global::LcLRotation3f* valuePtr = (global::LcLRotation3f*)(void*)NativeHandleImpl.GetHandle(value);
                    // A Rotation3D handle is passed as the native rotation type, as in the other
                    // rotation setters.
                    global::Module1.bjk(selfPtr, valuePtr);
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }
    }
}
