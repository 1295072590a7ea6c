/*
 * Declares embedded COM interop views of an automation server plus the integer enums its methods
 * take. The application object exposes Projects and Quit. The collection returns projects by index
 * or by Open. Each project exposes its name, file, bars, baseline summaries, queries and baseline
 * state. Every interface is [ComImport] with a fixed Guid, so each call goes through a
 * runtime-callable wrapper to the native object, and a failing HRESULT surfaces as a COMException.
 * [TypeIdentifier] makes the runtime match these types by Guid or by scope and name, so copies
 * embedded in other assemblies count as the same type.
 */
namespace Teamplan
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Item carries DispId 0 and is the default member, so late-bound callers can index the
    /// collection directly. The IEnumerable base lets foreach walk the native collection.
    /// </summary>
    [ComImport]
    [Guid("A57A0000-0201-0002-B2C5-00C0DF438041")]
    [TypeIdentifier]
    [DefaultMember("Item")]
    public interface IProjects : IEnumerable
    {
        /// <summary>
        /// Checking the index is left to the native server, so an index it rejects arrives as a
        /// COMException rather than an ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Project Item([In] int index);

        /// <summary>
        /// Only path_or_name is required. C# sends each omitted optional argument as Type.Missing,
        /// which marshals as a VARIANT meaning "not supplied", so the server applies its own
        /// default. Values passed for the six optional parameters are boxed into VARIANTs of their
        /// own type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1073741825)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Project Open([In][MarshalAs(UnmanagedType.BStr)] string path_or_name,[In][Optional][MarshalAs(UnmanagedType.Struct)] object User,[In][Optional][MarshalAs(UnmanagedType.Struct)] object password,[In][Optional][MarshalAs(UnmanagedType.Struct)] object Server,[In][Optional][MarshalAs(UnmanagedType.Struct)] object data_source_id,[In][Optional][MarshalAs(UnmanagedType.Struct)] object workgroup,[In][Optional][MarshalAs(UnmanagedType.Struct)] object subproject);
    }

    /// <summary>
    /// For a ComImport interface the runtime maps members to vtable slots in declaration order, so
    /// inserting, removing or reordering members here or in any interface below changes which
    /// native function a call reaches.
    /// </summary>
    [ComImport]
    [Guid("A57A0000-0201-0001-B2C5-00C0DF438041")]
    [DefaultMember("Application")]
    [TypeIdentifier]
    public interface IApplication
    {
        [DispId(0)]
        IApplication Application
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1073741829)]
        Projects Projects
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1073741829)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Omitting saveChanges sends Type.Missing and leaves the choice of saving to the server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1073741837)]
        void Quit([In][Optional][MarshalAs(UnmanagedType.Struct)] object saveChanges);

        /// <summary>
        /// The BSTR returned by the server is copied into a managed string by the marshaller.
        /// </summary>
        [DispId(1073741842)]
        string Version
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1073741842)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    [ComImport]
    [Guid("A57A0000-0201-0003-B2C5-00C0DF438041")]
    [DefaultMember("Name")]
    [TypeIdentifier]
    public interface IProject
    {
        [DispId(0)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1073741827)]
        Bars Bars
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1073741827)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1073741829)]
        BaselineSummarys BaselineSummaries
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1073741829)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1073741833)]
        string Filename
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1073741833)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// The result is marshaled as a bare IDispatch, so the caller must cast it or use dynamic.
        /// A cast to an interface the object does not support throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1073741835)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object ObjectFromID([In] int objectID);

        /// <summary>
        /// Either optional VARIANT can be omitted independently, and each omitted one goes out as
        /// Type.Missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1073741843)]
        void Close([In][Optional][MarshalAs(UnmanagedType.Struct)] object saveChanges,[In][Optional][MarshalAs(UnmanagedType.Struct)] object path);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1073741858)]
        void CloseBaseline([In] int bid);

        /// <summary>
        /// The query crosses as a BSTR and both enums as their integer values. The result is a
        /// VARIANT converted to object, so its runtime type depends on what the server returns and
        /// must be checked before casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1073741863)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ExecuteTQL([In][MarshalAs(UnmanagedType.BStr)] string query,[In] ppTqlQueryOption option,[In] ppExecLocale exec_local);

        /// <summary>
        /// object_type crosses as its integer code from ppObjectType, and the VARIANT result needs
        /// the same runtime type check as ExecuteTQL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1073741882)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ListOfUDFs([In] ppObjectType object_type);

        /// <summary>
        /// The getter and setter share one DispId, so late-bound reads and writes of the current
        /// baseline reach the same native property.
        /// </summary>
        [DispId(1073741943)]
        int CurrentBaselineId
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1073741943)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1073741943)]
            [param: In]
            set;
        }
    }

    [ComImport]
    [Guid("A57A0000-0200-1009-B2C5-00C0DF438041")]
    [TypeIdentifier]
    [DefaultMember("Hours")]
    public interface IRelativeTime : IDODLDispatch
    {
        /// <summary>
        /// Hours is both the default member and read-write, so late-bound code that assigns the
        /// object itself a number writes Hours.
        /// </summary>
        [DispId(0)]
        double Hours
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [param: In]
            set;
        }
    }

    [ComImport]
    [Guid("A57A0000-0200-1011-B2C5-00C0DF438041")]
    [TypeIdentifier]
    [DefaultMember("Name")]
    public interface ICalendar : IDODLDispatch
    {
        [DispId(0)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    [ComImport]
    [Guid("A57A0000-0200-1027-B2C5-00C0DF438041")]
    [DefaultMember("Name")]
    [TypeIdentifier]
    public interface ITimeUnit : IDODLDispatch
    {
        [DispId(0)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    [ComImport]
    [Guid("A57A0000-0200-1076-B2C5-00C0DF438041")]
    [DefaultMember("Name")]
    [TypeIdentifier]
    public interface IWorkUnit : IDODLDispatch
    {
        [DispId(0)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    [ComImport]
    [Guid("A57A0000-0200-1020-B2C5-00C0DF438041")]
    [DefaultMember("Amount")]
    [TypeIdentifier]
    public interface IAmountAndCurrency : IDODLDispatch
    {
        /// <summary>
        /// No DispId sits on the property itself, only on its getter, and there is no setter, so
        /// the currency can be read but not assigned here.
        /// </summary>
        CurrencyUnit Currency
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(268445058)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Amount is the default member, so a late-bound read of the object yields only the number;
        /// the currency has to be read separately.
        /// </summary>
        [DispId(0)]
        double Amount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// The scope Guid and full name given to TypeIdentifier decide type equivalence, so both must
    /// stay identical to the other embedded copies. The values are implicitly 0 and 1.
    /// </summary>
    [TypeIdentifier("a57a0000-0200-711b-b2c5-00c0df438041", "Teamplan.ppExecLocale")]
    public enum ppExecLocale
    {
        ppExecuteOnServer,
        ppExecuteOnClient
    }

    /// <summary>
    /// The values are explicit and have gaps, and only the integer crosses to ListOfUDFs, so
    /// renumbering a member sends the server a different object type. For example, ppCalendar goes
    /// out as 11 and ppTimeUnit as 27.
    /// </summary>
    [TypeIdentifier("a57a0000-0200-711b-b2c5-00c0df438041", "Teamplan.ppObjectType")]
    public enum ppObjectType
    {
        ppExtensionData = 0,
        ppProjectSummary = 2,
        ppMacrosObject = 3,
        ppBaselineSummary = 4,
        ppCodeLibraryEntry = 6,
        ppBar = 7,
        ppCodeLibrary = 8,
        ppLinkCategory = 10,
        ppCalendar = 11,
        ppException = 12,
        ppWorkPattern = 17,
        ppTaskCompletedSection = 18,
        ppTask = 21,
        ppMilestone = 22,
        ppExpandedTask = 23,
        ppHammockTask = 24,
        ppLink = 25,
        ppTimeUnit = 27,
        ppPaneSet = 28,
        ppNestedPaneSetPaneDefn = 29,
        ppViewDefn = 30,
        ppProgressPeriod = 37,
        ppDateZonePaneDefn = 40,
        ppProjectTreePaneDefn = 42,
        ppBarchartPaneDefn = 45,
        ppHistoDataPaneDefn = 46,
        ppHistoGraphPaneDefn = 47,
        ppGenericPaneDefn = 48,
        ppRavExplorerPaneDefn = 49,
        ppTableDefinition = 58,
        ppSprDataPaneDefn = 59,
        ppSprColumnSelectorPaneDefn = 60,
        ppConsumableResource = 61,
        ppPermanentResource = 62,
        ppPermResourceSkill = 63,
        ppConsumableDemandAllocation = 64,
        ppConsumableScheduledAllocation = 65,
        ppPermanentDemandAllocation = 66,
        ppPermanentScheduledAllocation = 67,
        ppAllocationCompletedSection = 71,
        ppAllocationGroup = 72,
        ppConsumableResourceInGroup = 73,
        ppPermanentResourceInGroup = 74,
        ppCostInGroup = 75,
        ppWorkUnit = 76,
        ppCostCentre = 77,
        ppCostAllocation = 79,
        ppCurrencyUnit = 80,
        ppTextAnnotation = 81,
        ppOleAnnotation = 82,
        ppPictureAnnotation = 83,
        ppBookedOutSet = 84,
        ppBookedObjectStatus = 85,
        ppResourceGraphDefinition = 88,
        ppHistogramReport = 90,
        ppSort = 93,
        ppFieldAccessGroup = 97,
        ppUser = 101,
        ppCostAndIncomeRate = 102,
        ppPrintProfile = 103,
        ppStandardWork = 104,
        ppAnnotationCategory = 106,
        ppFilter = 111,
        ppFilterCriteria = 112,
        ppReport = 136,
        ppReportedObject = 137,
        ppReportedField = 138,
        ppTaskBase = 149,
        ppCostOrResAllocation = 154,
        ppTabularReport = 160,
        ppTabularReportFormatting = 161,
        ppPublishedData = 167,
        ppCustomTimeUnit = 176,
        ppArchiveInformationSummary = 178,
        ppEmbeddedBorder = 182,
        ppOrphanage = 183,
        ppArchivedChart = 185,
        ppWbsEntry = 190,
        ppHierarchyAppearance = 193,
        ppLobDataPaneDefn = 194,
        ppLobGraphPaneDefn = 195,
        ppViewCategory = 197,
        ppSortCategory = 198,
        ppFilterCategory = 199,
        ppTableDefinitionCategory = 200,
        ppFormula = 201,
        ppFormulaCategory = 203,
        ppSummaryTask = 15000,
    }

    /// <summary>
    /// The implicit values run from 0 to 3 in declaration order, so reordering the members changes
    /// the code each name stands for.
    /// </summary>
    [TypeIdentifier("a57a0000-0200-711b-b2c5-00c0df438041", "Teamplan.ppPriorityIndicatorLevel")]
    public enum ppPriorityIndicatorLevel
    {
        /// <summary>
        /// As value 0, this is also what default(ppPriorityIndicatorLevel) and an unset field of
        /// this type hold.
        /// </summary>
        ppPilNone,
        ppPilLow,
        ppPilMedium,
        ppPilHigh,
    }

    /// <summary>
    /// The implicit values run from 0 through 6 in declaration order. For example, ppExpandBoth is
    /// 3 and ppExpandAndDiscardSummariesKeepContentsSort is 6, so inserting a member shifts every
    /// later code passed to ExecuteTQL.
    /// </summary>
    [TypeIdentifier("a57a0000-0200-711b-b2c5-00c0df438041", "Teamplan.ppTqlQueryOption")]
    public enum ppTqlQueryOption
    {
        /// <summary>
        /// Value 0, which is also what an uninitialized ppTqlQueryOption variable passes to
        /// ExecuteTQL.
        /// </summary>
        ppNoExpansion,
        ppExpandSummaries,
        ppExpandCharts,
        ppExpandBoth,
        ppExpandSummariesKeepContents,
        ppExpandAndDiscardSummariesKeepContents,
        ppExpandAndDiscardSummariesKeepContentsSort,
    }
}
