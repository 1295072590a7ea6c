#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <exclude />
    public partial class LcRmAutoCAM
            : NativeHandle
    {
        #region Constructors and Destructor
        /// <summary>
        /// Constructs an object from scratch
        /// </summary>
        /// <param name="init">initialisation information about the underlying implementation
        /// object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmAutoCAM(ref NativeHandleInit init)
                : base(ref init)
        {
        }
        #endregion

        /// <exclude />
        /// <summary>
        /// Creates an instance of the appropriate object - used internally by the framework to pass back an instance
        /// created by the underlying implementation.
        /// </summary>
        /// <param name="reserved">
        /// Initialisation information about the generic object, to be passed through to the base-class initialisation
        /// constructor.
        /// </param>
        /// <returns>
        /// An instance object appropriate to the object in the underlying implementation.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // The factory claims ownership on behalf of the wrapper it builds; callers pass the
            // desired ownership in the init rather than claiming it again.
            LcRmAutoCAM ret = new LcRmAutoCAM(ref reserved);
            NativeHandleImpl.GetOwnership(ret);
            return ret;
        }

        /// <summary>
        ///   Indicate whether we are readonly.
        /// </summary>
        public override bool IsReadOnly { get { return false; } }

        /// <exclude />
        /// <summary>
        /// Creates an instance of the appropriate object - used internally by the framework to pass back an instance
        /// created by the underlying implementation.
        /// </summary>
        /// <param name="handleIn">
        /// The pointer to the underlying implemenation object.
        /// </param>
        /// <param name="ownership">
        /// The initial ownership that the creator wants this object to have.
        /// </param>
        /// <param name="parent">
        /// The object that owns this one, <c>null</c> if none.
        /// </param>
        /// <returns>
        /// An instance object appropriate to the object in the underlying implementation.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static LcRmAutoCAM InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // The raw handle is reinterpreted with no type check, so the caller must pass a
            // pointer that really is to this native type.
            LcRmAutoCAMNative* realHandle = (LcRmAutoCAMNative*)handleIn.ToPointer();
            // A null native pointer maps to a null wrapper instead of an empty one, so callers
            // must test the result.
            if (realHandle == null)
                return null;
            NativeHandleInit init = new NativeHandleInit(realHandle, ownership, parent);
            // The cast always succeeds because the factory always builds this exact type.
            return (LcRmAutoCAM)InternalFactory(ref init);
        }

        #region Exported Methods
        internal unsafe LcRmAutoCAMNative* GetNativePtr()
        {
            return (LcRmAutoCAMNative*)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        /// <summary>
        /// Call the initialisation method, should only be done once.
        /// </summary>
        public static void Initialise()
        {
            // Initialise and Terminate are static and hold no state on the managed side; calling
            // either twice is left to the core to handle.
            Module1.yl();
        }

        /// <summary>
        /// Call the termination method, should only be done once.
        /// </summary>
        public static void Terminate()
        {
            Module1.yk();
        }

        /// <summary>
        /// Determine whether the core has been initialised.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            // The native result is an integer flag; any nonzero value counts as initialised.
            return Module1.yj() != 0;
        }

        /// <summary>
        /// Take the view to the home position.
        /// </summary>
        public static void OnHome()
        {
            NativeMethods.LcRmAutoCAM_OnHome();
        }

        /// <summary>
        /// Toggles the locked state to the object currently selected.
        /// </summary>
        public static void OnLockToSelection()
        {
            NativeMethods.LcRmAutoCAM_OnLockToSelection();
        }

        /// <summary>
        /// Save the current view as the home view.
        /// </summary>
        public static void OnSetHomeView()
        {
            NativeMethods.LcRmAutoCAM_OnSetHomeView();
        }

        /// <summary>
        /// Save the current view as the front view.
        /// </summary>
        public static void OnSetFrontView()
        {
            NativeMethods.LcRmAutoCAM_OnSetFrontView();
        }

        /// <summary>
        /// Reset the front view.
        /// </summary>
        public static void OnResetFront()
        {
            Module1.yb();
        }

        /// <summary>
        /// Open the wheel of the given type.
        /// </summary>
        public static void OnWheel(Tool type)
        {
            // Tool and the native tool enum are cast through Enum by underlying value, so both
            // enums must keep matching numeric values; a value with no native counterpart passes
            // through unchecked.
            LcRmToolImpl nativeType = (LcRmToolImpl)((Enum)type);
            Module1.xz(nativeType);
        }
        public static Tool GetDefaultWheelType()
        {
            // The native value is cast straight to Tool by number, so a native tool value that
            // Tool lacks becomes an unnamed Tool value instead of raising an error.
            return (Tool)(int)Module1.xx();
        }

        /// <summary>
        /// Close the wheel.
        /// </summary>
        public static void OnWheelClose()
        {
            Module1.xw();
        }

        /// <summary>
        /// Restore the centre of the current view.
        /// </summary>
        public static void OnRestoreCenter()
        {
            Module1.xu();
        }

        /// <summary>
        /// Level the current camera.
        /// </summary>
        public static void OnLevelCamera()
        {
            Module1.xt();
        }

        /// <summary>
        /// To call when the Increase Speed button has been pressed.
        /// </summary>
        public static void OnIncreaseWalkSpeed()
        {
            Module1.xs();
        }

        /// <summary>
        /// To call when the Decrease Speed button has been pressed.
        /// </summary>
        public static void OnDecreaseWalkSpeed()
        {
            NativeMethods.LcRmAutoCAM_OnDecreaseWalkSpeed();
        }

        /// <summary>
        /// Set the current tool.
        /// </summary>
        public static void OnTool(Tool type)
        {
            // Same value mapping as OnWheel; the two enums must stay in step.
            LcRmToolImpl nativeType = (LcRmToolImpl)((Enum)type);
            NativeMethods.LcRmAutoCAM_OnTool(nativeType);
        }

        /// <summary>
        /// UI state for the given tool.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool OnToolUI(Tool type)
        {
            LcRmToolImpl nativeType = (LcRmToolImpl)((Enum)type);
            // Reports the UI state for the tool and does not change the current tool.
            return NativeMethods.LcRmAutoCAM_OnToolUI(nativeType);
        }

        /// <summary>
        /// Set the SpaceMouse mode.
        /// </summary>
        public static void OnSpaceMouseMode(LcRmAutoCAMCam3DControllerMode mode)
        {
            // Controller modes map to native modes by numeric value, so the two enums must keep
            // matching values.
            LcRmAutoCAMCam3DControllerModeImpl nativeMode = (LcRmAutoCAMCam3DControllerModeImpl)((Enum)mode);
            NativeMethods.LcRmAutoCAM_OnSpaceMouseMode(nativeMode);
        }

        /// <summary>
        /// UI state for the given SpaceMouse mode.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool OnSpaceMouseModeUI(LcRmAutoCAMCam3DControllerMode mode)
        {
            LcRmAutoCAMCam3DControllerModeImpl nativeMode = (LcRmAutoCAMCam3DControllerModeImpl)((Enum)mode);
            return NativeMethods.LcRmAutoCAM_OnSpaceMouseModeUI(nativeMode);
        }

        /// <summary>
        /// Navigation mode for the given SpaceMouse mode.
        /// </summary>
        public static int NavModeFor3DControllerMode(LcRmAutoCAMCam3DControllerMode mode)
        {
            LcRmAutoCAMCam3DControllerModeImpl nativeMode = (LcRmAutoCAMCam3DControllerModeImpl)((Enum)mode);
            // The result is a plain int from the core, not an enum, so its range is whatever the
            // core defines.
            return NativeMethods.LcRmAutoCAM_NavModeFor3DControllerMode(nativeMode);
        }

        /// <summary>
        /// Navigation bar tag for the given SpaceMouse mode.
        /// </summary>
        public static int NavBarTagFor3DControllerMode(LcRmAutoCAMCam3DControllerMode mode)
        {
            LcRmAutoCAMCam3DControllerModeImpl nativeMode = (LcRmAutoCAMCam3DControllerModeImpl)((Enum)mode);
            // Returns a tag that ToolGroupForNavBarTag can map back to a group.
            return NativeMethods.LcRmAutoCAM_NavBarTagFor3DControllerMode(nativeMode);
        }

        /// <summary>
        /// To call when the Zoom All button has been pressed.
        /// </summary>
        public static void OnZoomAll()
        {
            NativeMethods.LcRmAutoCAM_OnZoomAll();
        }

        /// <summary>
        /// To call when the zoomSelected button has been pressed.
        /// </summary>
        public static void OnZoomSelected()
        {
            Module1.xj();
        }

        /// <summary>
        /// To call when the Focus button has been pressed.
        /// </summary>
        public static void OnFocus()
        {
            NativeMethods.LcRmAutoCAM_OnFocus();
        }

        /// <summary>
        /// Exclude the given tool group from the navigation bar if required.
        /// </summary>
        public static void OnItemExcludedIf(LcRmAutoCAMNavBarToolGroup type)
        {
            // Tool groups map by numeric value to the native enum; the three navigation bar
            // methods taking a group depend on this.
            LcRmAutoCAMNavBarToolGroupImpl nativeType = (LcRmAutoCAMNavBarToolGroupImpl)((Enum)type);
            NativeMethods.LcRmAutoCAM_OnItemExcludedIf(nativeType);
        }

        /// <summary>
        /// Link the viewcube with the Navigation Bar
        /// </summary>
        public static void OnLinkToViewCube()
        {
            NativeMethods.LcRmAutoCAM_OnLinkToViewCube();
        }

        /// <summary>
        /// Set the position of the Navigation Bar
        /// </summary>
        public static void OnNavBarPosition(LcRmAutoCAMNavBarPosition type)
        {
            LcRmAutoCAMNavBarPositionImpl nativeType = (LcRmAutoCAMNavBarPositionImpl)((Enum)type);
            // Positions map by numeric value to the native enum, so both enums must keep matching
            // values.
            NativeMethods.LcRmAutoCAM_OnNavBarPosition(nativeType);
        }

        /// <summary>
        /// Navigation bar id for toolgroup element
        /// </summary>
        public static int NavBarForToolGroup(LcRmAutoCAMNavBarToolGroup group)
        {
            LcRmAutoCAMNavBarToolGroupImpl nativeGroup = (LcRmAutoCAMNavBarToolGroupImpl)((Enum)group);
            // Returns a plain int id rather than a typed value.
            return Module1.xb(nativeGroup);
        }

        /// <summary>
        /// Tool group for the given navigation bar tag.
        /// </summary>
        public static int ToolGroupForNavBarTag(int tag)
        {
            // The tag is passed through unchecked, so an unknown tag gets whatever the core
            // returns for it.
            return Module1.xa(tag);
        }

        /// <summary>
        /// Set the option for the given tool group.
        /// </summary>
        public static void SetToolGroupToOption(LcRmAutoCAMNavBarToolGroup group, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool enable)
        {
            LcRmAutoCAMNavBarToolGroupImpl nativeGroup = (LcRmAutoCAMNavBarToolGroupImpl)((Enum)group);
            // The bool is marshalled as one byte, matching the native bool.
            Module1.wz(nativeGroup, enable);
        }

        /// <summary>
        /// Is the given ToolGroup in a state that says it ought not to be displayed?
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool IsToolGroupHidden(LcRmAutoCAMNavBarToolGroup group)
        {
            LcRmAutoCAMNavBarToolGroupImpl nativeGroup = (LcRmAutoCAMNavBarToolGroupImpl)((Enum)group);
            // Reports state only and does not hide the group itself.
            return Module1.wy(nativeGroup);
        }

        /// <summary>
        /// Click the view cube.
        /// </summary>
        public static void ClickViewCube()
        {
            Module1.wx();
        }

        /// <summary>
        /// Is the view cube visible
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool IsViewCubeVisible()
        {
            return Module1.ww();
        }

        /// <summary>
        /// Is the NavigationBar visible
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool IsNavBarVisible()
        {
            return Module1.wv();
        }

        /// <summary>
        /// Switch the visibility of the NavigationBar.
        /// </summary>
        public static void SwitchNavBarVisibility()
        {
            Module1.wu();
        }

        /// <summary>
        /// Choose the given navigation bar flyout item
        /// </summary>
        public static void ChooseFlyoutItem(Tool type)
        {
            LcRmToolImpl nativeType = (LcRmToolImpl)((Enum)type);
            // Same Tool-to-native value mapping as OnWheel.
            Module1.wt(nativeType);
        }

        /// <summary>
        /// Is a space mouse attached
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool HaveSpaceMouse()
        {
            return Module1.ws();
        }
        #endregion
    }
}
