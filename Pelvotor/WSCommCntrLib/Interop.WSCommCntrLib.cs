/*
 * Declares managed views of COM types: status and data-kind enums, a dual interface for querying a
 * product extension, and a dispatch-only event interface. Each of the three delegates has the same
 * signature as one event-interface method. The interface Guid values must match the COM side for
 * the ComImport bindings to resolve.
 */
using System;
using System.Runtime.InteropServices;

namespace WSCommCntrLib
{
    // Declaration of enums
    public enum WSContentType
    {
        WS_Content_None = 0,
        WS_Content_Patch = 1,
        WS_Content_Extension = 2,
        WS_Content_Message = 3,
    }
    /// <summary>
    /// From Patch on, the values are distinct powers of two, so several kinds can be OR-ed into one
    /// int.
    /// </summary>
    public enum WSNewDataType
    {
        WS_NewData_None = 0,
        WS_NewData_Patch = 1,
        WS_NewData_Extension = 2,
        WS_NewData_Channel = 4,
        WS_NewData_Message = 8,
        WS_NewData_Wizard = 16,
        WS_NewData_NetworkError = 32,
        WS_NewData_ServerError = 64,
        WS_NewData_UnknownError = 128,
        WS_NewData_UnknownProdLoc = 256,
        WS_NewData_UnknownCountry = 512
    }
    public enum WSChannelType
    {
        WS_Channel_None = 0,
        WS_Channel_Patch = 1,
        WS_Channel_Extension = 2,
        WS_Channel_Message = 3
    }

    [Guid("0039F9D8-5FA0-48fc-8375-61648C57A1B7")]
    public enum WSLUCheckStatus
    {
        wsLuFlagsNone = 0x0000,
        wsLuPatchAvailable = 0x0001,
        wsLuPatchNone = 0x0002,
        wsLuPatchlistCorrupt = 0x0004,
        wsLuPatchlistDownloadError = 0x0008,
        wsLuPatchDownloadError = 0x0010,
        wsLuPatchApplyError = 0x0020,
        wsLuUnknownError =  0x0080
    }

    [Guid("D295C4A2-DBE3-420C-9682-29B852ADDFC1")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    [ComImport()]
    public interface ICommCntrProductExtension
    {
        [DispId(1)]
        short HasExtension([In, MarshalAs(UnmanagedType.Struct)] object vArrInputData);
    }

    [Guid("BACBD55E-F453-4D9E-8217-7D51605B39FB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [ComImport()]
    public interface _ICommCntrManagerEvents
    {
        /// <summary>
        /// PreserveSig calls the method directly, with no HRESULT-to-exception translation.
        /// </summary>
        [PreserveSig]
        [DispId(1)]
        void NewDataState([In] int typeOfNewData);
        [PreserveSig]
        [DispId(2)]
        void OnState();
        [PreserveSig]
        [DispId(3)]
        void OnDemandState();
    }

    [ComVisible(false)]
    public delegate void _ICommCntrManagerEvents_NewDataStateEventHandler([In] int typeOfNewData);

    [ComVisible(false)]
    public delegate void _ICommCntrManagerEvents_OnStateEventHandler();

    [ComVisible(false)]
    public delegate void _ICommCntrManagerEvents_OnDemandStateEventHandler();

}
