// Engine stand-in: the native module functions that the 029 Roamer.Interop classes call through
// NativeModule: the database links of DataTools (kept in the native blocks' managed state, so
// what a caller sets on a link it reads back), and the DarkSky
// consent service (no consent service here: every query answers "not allowed").
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;

internal static unsafe partial class NativeModule
{
    // ---- DataTools: database links -------------------------------------------------------

    internal class LinkData
    {
        public string Name = string.Empty;
        public string Sql = string.Empty;
        public string Connection = string.Empty;
        public List<Tuple<string, string>> Fields = new List<Tuple<string, string>>();
        public bool HoldOpen;
        public bool UsePrepared;
        public bool ProviderInstalled;
        public IntPtr NameBuffer;
        public LcUWideString* SqlString;

        public LinkData Copy()
        {
            LinkData copy = (LinkData)MemberwiseClone();
            copy.Fields = new List<Tuple<string, string>>(Fields);
            copy.NameBuffer = IntPtr.Zero;
            copy.SqlString = null;
            return copy;
        }
    }

    internal class LinksState
    {
        public readonly List<IntPtr> Links = new List<IntPtr>();
        public IntPtr Slots;
        public int SlotCount;

        // The links as a native array of pointers, so LinkAt can hand out a slot.
        public LcOdpDBReadLinkData** Sync()
        {
            if (SlotCount < Links.Count || Slots == IntPtr.Zero)
            {
                if (Slots != IntPtr.Zero)
                    Marshal.FreeHGlobal(Slots);
                SlotCount = Math.Max(Links.Count, 4);
                Slots = Marshal.AllocHGlobal(SlotCount * IntPtr.Size);
            }
            for (int i = 0; i < Links.Count; i++)
                ((IntPtr*)Slots)[i] = Links[i];
            return (LcOdpDBReadLinkData**)Slots;
        }
    }

    internal class NamesState
    {
        public readonly List<string> Names = new List<string>();
    }

    internal class WideStringState
    {
        public IntPtr Buffer;
    }

    internal class GlobalLinksState
    {
        public LcOdpDBLinks* SessionLinks;
        public NativeNameList* LinkPath;
    }

    private static LcOdpDBDatabaseLinksGlobal* s_global_links;

    internal static LinkData Link(LcOdpDBReadLinkData* link)
    {
        return NativeObjects.State<LinkData>(link);
    }

    internal static LcOdpDBReadLinkData* NewLink(LinkData data)
    {
        return NativeObjects.New<LcOdpDBReadLinkData>(data);
    }

    internal static LcOdpDBDatabaseLinksGlobal* KernelGlobalSettings()
    {
        if (s_global_links == null)
        {
            s_global_links = NativeObjects.New<LcOdpDBDatabaseLinksGlobal>();
            GlobalLinksState state = NativeObjects.State<GlobalLinksState>(s_global_links);
            state.SessionLinks = ConstructLinks((LcOdpDBLinks*)AllocateLinks(48UL));
            state.LinkPath = ConstructNames((NativeNameList*)AllocateNames(24UL), null);
        }
        return s_global_links;
    }

    internal static void KernelGetDatabaseLinksSettings(LcOdpDBDatabaseLinksGlobal* global, LcOpState* state)
    {
    }

    internal static LcOdpDBLinks* KernelGetSessionDBLinks(LcOdpDBDatabaseLinksGlobal* global)
    {
        return NativeObjects.State<GlobalLinksState>(global).SessionLinks;
    }

    internal static NativeNameList* KernelGetGlobalLinkPath(LcOdpDBDatabaseLinksGlobal* global)
    {
        return NativeObjects.State<GlobalLinksState>(global).LinkPath;
    }

    internal class SessionState
    {
        public LcOdpDBDatabaseLinksElement* Element;
    }

    // A document has no DataTools element until links are saved in it.
    internal static LcOdpDBDatabaseLinksElement* KernelSessionSettings(LcOpState* state)
    {
        return SideState<SessionState>.Of(state).Element;
    }

    internal static LcOdpDBDatabaseLinksElement* KernelCreateSessionSettings(LcOpState* state)
    {
        SessionState session = SideState<SessionState>.Of(state);
        if (session.Element == null)
            session.Element = (LcOdpDBDatabaseLinksElement*)ConstructLinks((LcOdpDBLinks*)AllocateLinks(48UL));
        return session.Element;
    }

    internal static void KernelSetDatabaseLinksSettings(LcOdpDBDatabaseLinksGlobal* global, LcOpState* state)
    {
    }

    // The target's links become copies of the source's.
    internal static void AssignLinks(LcOdpDBLinks* target, LcOdpDBLinks* source)
    {
        ClearLinks(target);
        LinksState state = NativeObjects.State<LinksState>(target);
        if (source != null)
        {
            foreach (IntPtr link in NativeObjects.State<LinksState>(source).Links)
                state.Links.Add((IntPtr)NewLink(Link((LcOdpDBReadLinkData*)link).Copy()));
        }
    }

    internal static int AddLink(LcOdpDBLinks* links, string name)
    {
        LinkData data = new LinkData();
        data.Name = name ?? string.Empty;
        LinksState state = NativeObjects.State<LinksState>(links);
        state.Links.Add((IntPtr)NewLink(data));
        return state.Links.Count - 1;
    }

    internal static void RemoveLink(LcOdpDBLinks* links, int index)
    {
        LinksState state = NativeObjects.State<LinksState>(links);
        if (index < 0 || index >= state.Links.Count)
            return;
        DeleteLink((LcOdpDBReadLinkData*)state.Links[index]);
        state.Links.RemoveAt(index);
    }

    internal static void SetLinkName(LcOdpDBReadLinkData* link, string name)
    {
        Link(link).Name = name ?? string.Empty;
    }

    internal static void SetSql(LcOdpDBReadLinkData* link, string sql)
    {
        Link(link).Sql = sql ?? string.Empty;
    }

    internal static string GetConnection(LcOdpDBReadLinkData* link)
    {
        return Link(link).Connection;
    }

    internal static void SetConnection(LcOdpDBReadLinkData* link, string connection)
    {
        Link(link).Connection = connection ?? string.Empty;
    }

    internal static List<Tuple<string, string>> GetFields(LcOdpDBReadLinkData* link)
    {
        return new List<Tuple<string, string>>(Link(link).Fields);
    }

    internal static void SetFields(LcOdpDBReadLinkData* link, List<Tuple<string, string>> fields)
    {
        Link(link).Fields = new List<Tuple<string, string>>(fields ?? new List<Tuple<string, string>>());
    }

    // No ODBC driver manager here: there are no data sources to offer.
    internal static List<string> GetOdbcDrivers()
    {
        return new List<string>();
    }

    internal static string GetOdbcDriver(LcOdpDBReadLinkData* link)
    {
        return null;
    }

    internal static string GetSourceConnectionString(int source_idx)
    {
        return string.Empty;
    }

    internal static LcOdpDBLinks* KernelGetSessionDBLinksFromSessionElement(LcOdpDBDatabaseLinksElement* element)
    {
        return (LcOdpDBLinks*)element;
    }

    internal static void* AllocateLinks(ulong size)
    {
        return NativeObjects.New<LcOdpDBLinks>();
    }

    internal static void FreeLinks(void* memory)
    {
        NativeObjects.Delete(memory);
    }

    internal static LcOdpDBLinks* ConstructLinks(LcOdpDBLinks* memory)
    {
        NativeObjects.State<LinksState>(memory);
        return memory;
    }

    // A copy holds copies of the links, so editing it leaves the source as it was.
    internal static LcOdpDBLinks* ConstructLinks(LcOdpDBLinks* memory, LcOdpDBLinks* source)
    {
        LinksState copy = NativeObjects.State<LinksState>(memory);
        if (source != null)
        {
            foreach (IntPtr link in NativeObjects.State<LinksState>(source).Links)
                copy.Links.Add((IntPtr)NewLink(Link((LcOdpDBReadLinkData*)link).Copy()));
        }
        return memory;
    }

    internal static void ClearLinks(LcOdpDBLinks* links)
    {
        LinksState state = NativeObjects.State<LinksState>(links);
        foreach (IntPtr link in state.Links)
            DeleteLink((LcOdpDBReadLinkData*)link);
        state.Links.Clear();
    }

    internal static void DestroyLinks(LcOdpDBLinks* links)
    {
        LinksState state = NativeObjects.State<LinksState>(links);
        if (state.Slots != IntPtr.Zero)
            Marshal.FreeHGlobal(state.Slots);
        state.Slots = IntPtr.Zero;
        state.SlotCount = 0;
    }

    internal static void DeleteLink(LcOdpDBReadLinkData* link)
    {
        LinkData data = Link(link);
        if (data.NameBuffer != IntPtr.Zero)
            Marshal.FreeHGlobal(data.NameBuffer);
        if (data.SqlString != null)
            FreeWideString(data.SqlString);
        NativeObjects.Delete(link);
    }

    internal static NativeLinkList* GetLinkVector(LcOdpDBLinks* links)
    {
        return (NativeLinkList*)links;
    }

    internal static int LinkCount(NativeLinkList* vector)
    {
        return vector == null ? 0 : NativeObjects.State<LinksState>(vector).Links.Count;
    }

    internal static LcOdpDBReadLinkData** LinkAt(NativeLinkList* vector, int index)
    {
        return NativeObjects.State<LinksState>(vector).Sync() + index;
    }

    internal static char* GetLinkName(LcOdpDBReadLinkData* link)
    {
        LinkData data = Link(link);
        if (data.NameBuffer != IntPtr.Zero)
            Marshal.FreeHGlobal(data.NameBuffer);
        data.NameBuffer = Marshal.StringToHGlobalUni(data.Name);
        return (char*)data.NameBuffer;
    }

    internal static LcUWideString* GetSql(LcOdpDBReadLinkData* link)
    {
        LinkData data = Link(link);
        if (data.SqlString != null)
            FreeWideString(data.SqlString);
        data.SqlString = NativeObjects.New<LcUWideString>();
        NativeObjects.State<WideStringState>(data.SqlString).Buffer = Marshal.StringToHGlobalUni(data.Sql);
        return data.SqlString;
    }

    internal static char* CStr(LcUWideString* text)
    {
        return (char*)NativeObjects.State<WideStringState>(text).Buffer;
    }

    private static void FreeWideString(LcUWideString* text)
    {
        IntPtr buffer = NativeObjects.State<WideStringState>(text).Buffer;
        if (buffer != IntPtr.Zero)
            Marshal.FreeHGlobal(buffer);
        NativeObjects.Delete(text);
    }

    internal static bool GetHoldOpen(LcOdpDBReadLinkData* link)
    {
        return Link(link).HoldOpen;
    }

    internal static void SetHoldOpen(LcOdpDBReadLinkData* link, bool hold_open)
    {
        Link(link).HoldOpen = hold_open;
    }

    internal static bool GetUsePrepared(LcOdpDBReadLinkData* link)
    {
        return Link(link).UsePrepared;
    }

    internal static void SetUsePrepared(LcOdpDBReadLinkData* link, bool use_prepared)
    {
        Link(link).UsePrepared = use_prepared;
    }

    internal static bool IsProviderInstalled(LcOdpDBPropertySetInterface* link)
    {
        return Link((LcOdpDBReadLinkData*)link).ProviderInstalled;
    }

    internal static bool InstallProvider(LcOdpDBReadLinkData* link)
    {
        Link(link).ProviderInstalled = true;
        return true;
    }

    internal static void UninstallProvider(LcOdpDBReadLinkData* link)
    {
        Link(link).ProviderInstalled = false;
    }

    // Bit 0: no SQL, bit 1: no fields, bit 2: no connection. The parse and validity bits (3 to 6)
    // need a database driver, which this engine does not have, so they stay clear.
    internal static uint GetStatus(LcOdpDBReadLinkData* link)
    {
        LinkData data = Link(link);
        uint status = 0U;
        if (string.IsNullOrWhiteSpace(data.Sql))
            status |= 1U;
        if (data.Fields.Count == 0)
            status |= 2U;
        if (string.IsNullOrWhiteSpace(data.Connection))
            status |= 4U;
        return status;
    }

    // The status is worked out on each GetStatus, so there is nothing to reset.
    internal static void ResetStatus(LcOdpDBReadLinkData* link)
    {
    }

    internal static void* AllocateNames(ulong size)
    {
        return NativeObjects.New<NativeNameList>();
    }

    internal static void FreeNames(void* memory)
    {
        NativeObjects.Delete(memory);
    }

    internal static NativeNameList* ConstructNames(NativeNameList* memory, NativeNameList* source)
    {
        NamesState names = NativeObjects.State<NamesState>(memory);
        if (source != null)
            names.Names.AddRange(NativeObjects.State<NamesState>(source).Names);
        return memory;
    }

    internal static void ClearNames(NativeNameList* names)
    {
        NativeObjects.State<NamesState>(names).Names.Clear();
    }

    internal static void DestroyNames(NativeNameList* names)
    {
    }

    // ---- RuleInfo: rule plug-ins: NativeModule.rules.cs --------------------------------

    // ---- DarkSky: consent to use the internet --------------------------------------------

    internal static bool DownloadsAllowed;
    internal static bool DownloadsChecked;
    internal static bool DownloadsChecking;
    internal static bool UploadsAllowed;
    internal static bool UploadsChecked;
    internal static bool UploadsChecking;
    internal static bool DarkSkyShuttingDown;

    internal static bool DarkSkyInitialize()
    {
        DarkSkyShuttingDown = false;
        return true;
    }

    internal static void DarkSkyUninitialize()
    {
        DarkSkyShuttingDown = true;
    }

    // No consent service: the user has not agreed to anything.
    internal static bool QueryAllowDownloads()
    {
        return false;
    }

    internal static bool QueryAllowUploads()
    {
        return false;
    }

    internal static bool QueryAllowProductUsageCollection()
    {
        return false;
    }

    // No installation policy turns the internet off.
    internal static bool QueryDisableInternetConnectivity()
    {
        return false;
    }

    internal static bool QueryDisableInternetWrites()
    {
        return false;
    }
}
