/*
 * Describes the Primavera P6 activity fields that can be imported, and supplies the provider
 * object that creates projects and resolves localised strings. A static constructor builds one
 * shared field list of schedule dates, identifiers, text attributes and cost figures. It also uses
 * reflection over the web-service Activity type to map each ActivityFieldType name to its value
 * property and an optional companion "Specified" property. Static field initialisers run before
 * that constructor, so the shared provider instance already exists when field names are localised
 * through it. Initialise must be called on an instance before its ParentWindow is non-null, and
 * AddRequiredFields puts the three key fields into any chosen field list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Autodesk.Pelvotor.Api.Interop;

using nwInterop = Autodesk.Pelvotor.Api.Interop.Timeliner;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    using Autodesk.Pelvotor.Api.Interop.Timeliner;
    using Autodesk.Pelvotor.Internal.Timeliner;
    using Primavera.Ws.P6.Activity;

    /// <summary>
    /// Most state is static and shared by every instance: the field list, the activity property
    /// map, the shared provider and the previous connection. Only the host container references and
    /// the parent window belong to a single instance.
    /// </summary>
    public class ProjectProviderPrimaveraP6 : BaseProjectProvider
    {
        #region Constructor
        /// <summary>
        /// Runs once, on first use of the type, after every static field initialiser, so
        /// s_projectFields, s_activityProperties and s_provderPrimaveraP6 already exist when this
        /// body reads them. The order of the Add calls below fixes the order of DefaultFields.
        /// </summary>
        static ProjectProviderPrimaveraP6()
        {
            // The whole setup is passed as one lambda to AbortOnException.CallAction, so field
            // building and the reflection pass share that single call.
            AbortOnException.CallAction(() =>
                {
                    // The name, object id and WBS object id fields are held in static fields as
                    // well as in the list, so AddRequiredFields can add these exact objects to
                    // other lists later. Name and WBSObjectId carry no flags (0), unlike the
                    // fields added after them.
                    m_fieldName = new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("Name"), 0, ActivityFieldType.Name);
                    // ObjectId is the only field given FieldUse.InternalRefTask and the IsInternal
                    // flag. It is typed int, while WBSObjectId is typed string.
                    m_fieldObjectId = new ProjectFieldPrimaveraP6(typeof(int), FieldUse.InternalRefTask, LocaliseFieldName("ObjectId"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IsInternal, ActivityFieldType.ObjectId);
                    m_fieldWBSObjectId = new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("WBSObjectId"), 0, ActivityFieldType.WBSObjectId);

                    // In the date fields that follow, start dates pair FieldUse.TaskStartTime with
                    // IgnoredByAutomaticDateRecalculation, and finish dates pair TaskFinishTime
                    // with IsEndDate. Status and ReviewStatus take IsPublishField in place of
                    // DisplayInTasks. A new date field that keeps this pairing stays consistent
                    // with the others.
                    s_projectFields.Add(m_fieldName);
                    s_projectFields.Add(m_fieldObjectId);
                    s_projectFields.Add(m_fieldWBSObjectId);

                    // StartDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskStartTime, LocaliseFieldName("StartDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IgnoredByAutomaticDateRecalculation, ActivityFieldType.StartDate));

                    // FinishDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskFinishTime, LocaliseFieldName("FinishDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IsEndDate, ActivityFieldType.FinishDate));

                    //EarlyStartDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskStartTime, LocaliseFieldName("EarlyStartDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IgnoredByAutomaticDateRecalculation, ActivityFieldType.EarlyStartDate));

                    //EarlyFinishtDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskFinishTime, LocaliseFieldName("EarlyFinishDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IsEndDate, ActivityFieldType.EarlyFinishDate));

                    //BaselineStartDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskStartTime, LocaliseFieldName("BaselineStartDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IgnoredByAutomaticDateRecalculation, ActivityFieldType.BaselineStartDate));
                    
                    // BaselineFinishDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskFinishTime, LocaliseFieldName("BaselineFinishDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IsEndDate, ActivityFieldType.BaselineFinishDate));

                    // PlannedStartDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskStartTime, LocaliseFieldName("PlannedStartDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IgnoredByAutomaticDateRecalculation, ActivityFieldType.PlannedStartDate));

                    // PlannedFinishDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskFinishTime, LocaliseFieldName("PlannedFinishDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IsEndDate, ActivityFieldType.PlannedFinishDate));

                    //ActualStartDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskStartTime, LocaliseFieldName("ActualStartDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IgnoredByAutomaticDateRecalculation, ActivityFieldType.ActualStartDate));

                    //ActualFinishtDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskFinishTime, LocaliseFieldName("ActualFinishDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IsEndDate, ActivityFieldType.ActualFinishDate));

                    //LateStartDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskStartTime, LocaliseFieldName("LateStartDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IgnoredByAutomaticDateRecalculation, ActivityFieldType.LateStartDate));

                    //LateFinishDate
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.TaskFinishTime, LocaliseFieldName("LateFinishDate"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks | Legacy_nwETLFieldFlags.nwETLFlags_IsEndDate, ActivityFieldType.LateFinishDate));

                    // ProjectId
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(int), FieldUse.Default, LocaliseFieldName("ProjectId"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ProjectId));

                    // ProjectObjectId
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(int), FieldUse.Default, LocaliseFieldName("ProjectObjectId"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ProjectObjectId));

                    // Status
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("Status"), Legacy_nwETLFieldFlags.nwETLFlags_IsPublishField, ActivityFieldType.Status));

                    // Type
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("Type"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.Type));

                    //WBSCode
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("WBSCode"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.WBSCode));

                    //WBSName
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("WBSName"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.WBSName));

                    //GUID
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("GUID"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.GUID));

                    //Id
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("Id"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.Id));

                    //NotesToResources
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("NotesToResources"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.NotesToResources));

                    //LevelingPriority
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("LevelingPriority"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.LevelingPriority));

                    //ReviewStatus
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("ReviewStatus"), Legacy_nwETLFieldFlags.nwETLFlags_IsPublishField, ActivityFieldType.ReviewStatus));

                    // PrimaryResourceName
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("PrimaryResourceName"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.PrimaryResourceName));

                    //PercentComplete
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("PercentComplete"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.PercentComplete));

                    //CalendarName
                    s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Default, LocaliseFieldName("CalendarName"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.CalendarName));

                    // Cost fields
                    AddCostFields();

                    // GetProperties with no arguments returns the public properties of Activity.
                    // They are split by name so that each value property can later be joined with
                    // its companion property.
                    PropertyInfo[] activityProperties = typeof(Activity).GetProperties();
                    Dictionary<string, PropertyInfo> specifiedProperties = new Dictionary<string, PropertyInfo>();
                    Dictionary<string, PropertyInfo> valueProperties = new Dictionary<string, PropertyInfo>();
                    // Property names are unique keys here, so each PropertyInfo lands in exactly
                    // one of the two dictionaries.
                    foreach (PropertyInfo pi in activityProperties)
                    {
                        // A name ending in "Specified" marks a companion property. For example, a
                        // property named StartDateSpecified would go to specifiedProperties, while
                        // StartDate would go to valueProperties.
                        if (pi.Name.EndsWith("Specified"))
                        {
                            specifiedProperties.Add(pi.Name, pi);
                        }
                        else
                        {
                            valueProperties.Add(pi.Name, pi);
                        }
                    }
                    // Keyed by value property name; each entry holds that property together with
                    // its companion, if Activity has one.
                    Dictionary<string, ActivityProperties> ap = new Dictionary<string, ActivityProperties>();

                    // Only value properties get an entry, so a "Specified" property whose base
                    // name has no matching value property is dropped.
                    foreach (string propertyName in valueProperties.Keys)
                    {
                        ActivityProperties activityProperty = new ActivityProperties();
                        PropertyInfo specProp;
                        // TryGetValue leaves specProp null when no "<name>Specified" property
                        // exists, so the stored specifiedProperty can be null.
                        specifiedProperties.TryGetValue(propertyName + "Specified", out specProp);

                        activityProperty.specifiedProperty = specProp;
                        activityProperty.valueProperty = valueProperties[propertyName];
                        ap.Add(activityProperty.valueProperty.Name, activityProperty);
                    }

                    // Only ActivityFieldType members whose name exactly matches an Activity
                    // property name get an entry. The match is case-sensitive because the
                    // dictionary uses the default string comparer. Enum members without a matching
                    // property, and properties without a matching member, are left out of
                    // ActivityPropertyPairs.
                    foreach (ActivityFieldType eType in Enum.GetValues(typeof(ActivityFieldType)))
                    {
                        ActivityProperties activityProperty;
                        // eType.ToString() gives the member name, for example
                        // ActivityFieldType.Name gives "Name", which is then looked up among the
                        // value property names.
                        if (ap.TryGetValue(eType.ToString(), out activityProperty))
                        {
                            s_activityProperties.Add(eType, activityProperty);
                        }
                    }
                });
        }

        /// <summary>
        /// Each call returns a new project that is handed this provider instance.
        /// </summary>
        public override BaseProject CreateProject()
        {
            return new ProjectPrimaveraP6(this);
        }

        /// <summary>
        /// Always reports the provider as available; no check is made here.
        /// </summary>
        public override bool ProviderAvailable { get { return true; } }
        #endregion
        #region Public Methods
        /// <summary>
        /// Resolves the ID through the application's resources with GetStringSafe.
        /// LocaliseFieldName builds the IDs for field names and sends them here.
        /// </summary>
        public override string LocaliseString(string stringID)
        {
            return Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(stringID);
        }

        /// <summary>
        /// Null until Initialise has run on this instance. The shared Provider instance gets a
        /// window only if Initialise is called on it.
        /// </summary>
        public override PluginParentWindow ParentWindow { get { return m_parentWindow; } }
        #endregion
        #region Public Fields/Properties
        /// <summary>
        /// Shared by all instances and filled only by the static constructor and AddCostFields, in
        /// the order of their Add calls. Its initialiser runs before the static constructor body,
        /// so the list exists when that body adds to it.
        /// </summary>
        private static List<BaseProjectField> s_projectFields = new List<BaseProjectField>();
        /// <summary>
        /// Returns the shared list itself, not a copy, so a caller that adds or removes items
        /// changes the defaults seen by every later caller.
        /// </summary>
        public override List<BaseProjectField> DefaultFields { get { return s_projectFields; } }
        #endregion
        /// <summary>
        /// Stores the host container and reads the main window handle from it to build
        /// ParentWindow. Until this runs, the container fields and the parent window stay null.
        /// </summary>
        public void Initialise(InwTimeLinerContainer container)
        {
            AbortOnException.CallAction(() =>
                {
                    m_tlContainer = container;
                    // The as casts give null when the container does not implement the newer
                    // interfaces, so m_tlContainer2 and m_tlContainer3 may be null after this
                    // call.
                    m_tlContainer2 = container as InwTimeLinerContainer2;
                    m_tlContainer3 = container as InwTimeLinerContainer3;

                    // The handle starts at 0 and is only overwritten when InwTimeLinerContainer3
                    // is available.
                    int nativeHandle = 0;
                    if (m_tlContainer3 != null)
                    {
                        m_tlContainer3.GetMainWindow(out nativeHandle);
                    }
                    // Without InwTimeLinerContainer3 the window is built from IntPtr.Zero. A
                    // PluginParentWindow is still created in that case, so ParentWindow is
                    // non-null after Initialise.
                    m_parentWindow = new PluginParentWindow((IntPtr)nativeHandle);
                });
        }


        /// <summary>
        /// Prepends the resource prefix to the short ID and resolves the result through the shared
        /// provider instance. For example, "Name" becomes the key
        /// "tlplug_PrimaveraWS_FieldName_Name".
        /// </summary>
        private static string LocaliseFieldName(string shortID)
        {
            // Called from the static constructor, this relies on s_provderPrimaveraP6 having
            // already been set by its field initialiser.
            return s_provderPrimaveraP6.LocaliseString(PVP6_Localise_FieldName_Stub + shortID);
        }

        #region Private Fields
        /// <summary>
        /// Per-instance host references, assigned only by Initialise.
        /// </summary>
        private PluginParentWindow m_parentWindow = null;
        private InwTimeLinerContainer m_tlContainer = null;
        private InwTimeLinerContainer2 m_tlContainer2 = null;
        private InwTimeLinerContainer3 m_tlContainer3 = null;
        #endregion

        #region Private Methods
        /// <summary>
        /// Appends the cost figures to s_projectFields after the attribute fields. Every entry is a
        /// double with FieldUse.Default and only the DisplayInTasks flag. The entries come in
        /// groups: actual, actual this period, at completion, baseline 1 planned, baseline planned,
        /// planned, remaining, cost 1 variance and cost variance. Each group is split into expense,
        /// labor, material, non-labor and total where that figure exists.
        /// </summary>
        static void AddCostFields()
        {
            // ActualExpenseCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("ActualExpenseCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ActualExpenseCost));

            // ActualLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("ActualLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ActualLaborCost));

            // ActualMaterialCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("ActualMaterialCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ActualMaterialCost));

            // ActualNonLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("ActualNonLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ActualNonLaborCost));

            // ActualTotalCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("ActualTotalCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ActualTotalCost));

            // ActualThisPeriodLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("ActualThisPeriodLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ActualThisPeriodLaborCost));

            // ActualThisPeriodMaterialCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("ActualThisPeriodMaterialCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ActualThisPeriodMaterialCost));

            // ActualThisPeriodNonLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("ActualThisPeriodNonLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ActualThisPeriodNonLaborCost));

            // AtCompletionExpenseCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("AtCompletionExpenseCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.AtCompletionExpenseCost));

            // AtCompletionLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("AtCompletionLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.AtCompletionLaborCost));

            // AtCompletionMaterialCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("AtCompletionMaterialCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.AtCompletionMaterialCost));

            // AtCompletionNonLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("AtCompletionNonLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.AtCompletionNonLaborCost));

            // AtCompletionTotalCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("AtCompletionTotalCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.AtCompletionTotalCost));

            // Baseline1PlannedExpenseCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("Baseline1PlannedExpenseCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.Baseline1PlannedExpenseCost));

            // Baseline1PlannedLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("Baseline1PlannedLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.Baseline1PlannedLaborCost));

            // Baseline1PlannedMaterialCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("Baseline1PlannedMaterialCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.Baseline1PlannedMaterialCost));

            // Baseline1PlannedNonLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("Baseline1PlannedNonLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.Baseline1PlannedNonLaborCost));

            // Baseline1PlannedTotalCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("Baseline1PlannedTotalCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.Baseline1PlannedTotalCost));

            // BaselinePlannedExpenseCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("BaselinePlannedExpenseCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.BaselinePlannedExpenseCost));

            // BaselinePlannedLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("BaselinePlannedLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.BaselinePlannedLaborCost));

            // BaselinePlannedMaterialCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("BaselinePlannedMaterialCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.BaselinePlannedMaterialCost));

            // BaselinePlannedNonLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("BaselinePlannedNonLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.BaselinePlannedNonLaborCost));

            // BaselinePlannedTotalCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("BaselinePlannedTotalCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.BaselinePlannedTotalCost));

            // PlannedExpenseCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("PlannedExpenseCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.PlannedExpenseCost));

            // PlannedLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("PlannedLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.PlannedLaborCost));

            // PlannedMaterialCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("PlannedMaterialCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.PlannedMaterialCost));

            // PlannedNonLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("PlannedNonLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.PlannedNonLaborCost));

            // PlannedTotalCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("PlannedTotalCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.PlannedTotalCost));

            // RemainingExpenseCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("RemainingExpenseCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.RemainingExpenseCost));

            // RemainingLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("RemainingLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.RemainingLaborCost));

            // RemainingMaterialCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("RemainingMaterialCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.RemainingMaterialCost));

            // RemainingNonLaborCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("RemainingNonLaborCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.RemainingNonLaborCost));

            // RemainingTotalCost
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("RemainingTotalCost"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.RemainingTotalCost));

            // Cost1Variance
            //ExpenseCost1Variance
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("ExpenseCost1Variance"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ExpenseCost1Variance));

            //LaborCost1Variance
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("LaborCost1Variance"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.LaborCost1Variance));

            //MaterialCost1Variance
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("MaterialCost1Variance"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.MaterialCost1Variance));

            //NonLaborCost1Variance
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("NonLaborCost1Variance"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.NonLaborCost1Variance));

            //TotalCost1Variance
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("TotalCost1Variance"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.TotalCost1Variance));

            // Cost Variance
            //ExpenseCostVariance
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("ExpenseCostVariance"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.ExpenseCostVariance));

            //LaborCostVariance
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("LaborCostVariance"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.LaborCostVariance));

            //MaterialCostVariance
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("MaterialCostVariance"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.MaterialCostVariance));

            //NonLaborCostVariance
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("NonLaborCostVariance"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.NonLaborCostVariance));

            //TotalCostVariance
            s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(double), FieldUse.Default, LocaliseFieldName("TotalCostVariance"), Legacy_nwETLFieldFlags.nwETLFlags_DisplayInTasks, ActivityFieldType.TotalCostVariance));

        }

        #endregion

        /// <summary>
        /// Set once by the static constructor; AddRequiredFields checks for and adds these same
        /// instances.
        /// </summary>
        private static BaseProjectField m_fieldName = null;
        private static BaseProjectField m_fieldObjectId = null;
        private static BaseProjectField m_fieldWBSObjectId = null;

        /// <summary>
        /// Public resource keys for a please-wait title and cancel label. Unlike the field-name
        /// prefix below, they are complete keys.
        /// </summary>
        public const string PleaseWait_Title_ID = "tlplug_PrimaveraWS_PleaseWait_Title";
   
        public const string PleaseWait_Cancel_ID = "tlplug_PrimaveraWS_PleaseWait_Cancel";

        /// <summary>
        /// Joined to each short field name by LocaliseFieldName to form its resource key.
        /// </summary>
        private const string PVP6_Localise_FieldName_Stub = "tlplug_PrimaveraWS_FieldName_";

        /// <summary>
        /// Pairs an Activity value property with its companion "Specified" property; instances are
        /// created only by the static constructor's reflection pass.
        /// </summary>
        public class ActivityProperties
        {
            /// <summary>
            /// Null when Activity has no property named after the value property plus "Specified".
            /// </summary>
            public PropertyInfo specifiedProperty;
            public PropertyInfo valueProperty;
        }

        /// <summary>
        /// Filled once by the static constructor, keyed by the ActivityFieldType member whose name
        /// matches an Activity property. The same dictionary is returned unwrapped through
        /// ActivityPropertyPairs.
        /// </summary>
        private static Dictionary<ActivityFieldType, ActivityProperties> s_activityProperties = new Dictionary<ActivityFieldType, ActivityProperties>();

        public static Dictionary<ActivityFieldType, ActivityProperties> ActivityPropertyPairs { get { return s_activityProperties; } }
        /// <summary>
        /// Static field initialisers run in textual order before the static constructor body, so
        /// this instance exists before the static constructor calls LocaliseFieldName. Creating it
        /// runs the implicit instance constructor, which leaves the window and container fields
        /// null.
        /// </summary>
        private static ProjectProviderPrimaveraP6 s_provderPrimaveraP6 = new ProjectProviderPrimaveraP6();
        public static ProjectProviderPrimaveraP6 Provider { get { return s_provderPrimaveraP6; } }

        /// <summary>
        /// Adds the name, object id and WBS object id fields, in that order, to the given list,
        /// skipping any field already present. Repeated calls therefore add nothing new. For
        /// example, a list holding only the name field gains ObjectId and then WBSObjectId at its
        /// end. A null list throws at the first Contains call.
        /// </summary>
        public static void AddRequiredFields(List<BaseProjectField> fields)
        {
            // Reading the static fields here triggers the static constructor if it has not yet
            // run, so they hold the objects built there rather than their initial nulls.
            if(!fields.Contains(m_fieldName))
            {
                fields.Add(m_fieldName);
            }
            if (!fields.Contains(m_fieldObjectId))
            {
                fields.Add(m_fieldObjectId);
            }
            if (!fields.Contains(m_fieldWBSObjectId))
            {
                fields.Add(m_fieldWBSObjectId);
            }
        }

        /// <summary>
        /// Static, so the connection stored through PreviousConnection is shared by every provider
        /// instance and every project that reads it.
        /// </summary>
        private static P6Connection m_previousConnection = null;
        /// <summary>
        /// Plain get and set with no checks; a null value can be stored.
        /// </summary>
        public static P6Connection PreviousConnection { get { return m_previousConnection; } set { m_previousConnection = value; } }
    }
}
