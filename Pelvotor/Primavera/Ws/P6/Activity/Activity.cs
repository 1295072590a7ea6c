// Client proxy of the P6 web services' Activity service (SOAP 1.1, document/literal), written on
// System.Web.Services in the form 009's callers use: the service class (the *PortBinding classes derive
// from it), its request and response types, and its completed events. The server is the P6 web services,
// or its local stand-in (stubs/P6Server) in the tests; the URL is set by the caller.
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Primavera.Ws.P6.Activity
{
    [WebServiceBinding(Name = "ActivityPortBinding", Namespace = Ns)]
    public class ActivityService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Namespace of every element and type in this service. Messages match the server only
        /// while it stays the same.
        /// </summary>
        public const string Ns = "urn:p6ws:Activity";

        /// <summary>
        /// An empty SOAPAction and bare style make the request object itself the body element
        /// ReadActivities in namespace Ns.
        /// </summary>
        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ReadActivitiesResponse", Namespace = Ns)]
        public ReadActivitiesResponse ReadActivities([XmlElement("ReadActivities", Namespace = Ns)] ReadActivities request)
        {
            // Invoke returns the out values in order, and the response is the only one, at index
            // 0.
            return (ReadActivitiesResponse)Invoke("ReadActivities", new object[] { request })[0];
        }

        public void ReadActivitiesAsync(ReadActivities request)
        {
            // The callback raises ReadActivitiesCompleted when the call ends, and with no handler
            // attached the result is dropped. The state passed is null, so every completion
            // carries a null UserState.
            InvokeAsync("ReadActivities", new object[] { request }, arg =>
            {
                var a = (InvokeCompletedEventArgs)arg;
                ReadActivitiesCompleted?.Invoke(this, new ReadActivitiesCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }, null);
        }

        public event ReadActivitiesCompletedEventHandler ReadActivitiesCompleted;
    }

    /// <summary>The request: a filter (e.g. "ProjectObjectId=12") and the fields wanted.</summary>
    [XmlType(Namespace = ActivityService.Ns)]
    public class ReadActivities
    {
        /// <summary>
        /// Sent as is. A null filter omits the element.
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// Each wanted field becomes its own repeated Field element, with the enum member name as
        /// text. For example, { Id, Name } gives two Field elements reading Id and Name.
        /// </summary>
        [XmlElement("Field")]
        public ActivityFieldType[] Field { get; set; }
    }

    [XmlType(Namespace = ActivityService.Ns)]
    public class ReadActivitiesResponse
    {
        /// <summary>
        /// Repeated Activity elements with no wrapper. A reply with none leaves this null, which
        /// Result turns into an empty array.
        /// </summary>
        [XmlElement("Activity")]
        public Activity[] Activity { get; set; }
    }

    [XmlType(Namespace = ActivityService.Ns)]
    public class Activity
    {
        /// <summary>
        /// Not nullable, so a missing ObjectId reads as 0. The other ids, dates and amounts are
        /// nullable, so a missing field stays null.
        /// </summary>
        public int ObjectId { get; set; }
        public int? WBSObjectId { get; set; }
        public int? ProjectObjectId { get; set; }
        public string GUID { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public string WBSCode { get; set; }
        public string WBSName { get; set; }
        public string ProjectId { get; set; }
        public string NotesToResources { get; set; }
        public string LevelingPriority { get; set; }
        public string ReviewStatus { get; set; }
        public string PrimaryResourceName { get; set; }
        public string CalendarName { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? FinishDate { get; set; }
        public DateTime? EarlyStartDate { get; set; }
        public DateTime? EarlyFinishDate { get; set; }
        public DateTime? BaselineStartDate { get; set; }
        public DateTime? BaselineFinishDate { get; set; }
        public DateTime? PlannedStartDate { get; set; }
        public DateTime? PlannedFinishDate { get; set; }
        public DateTime? ActualStartDate { get; set; }
        public DateTime? ActualFinishDate { get; set; }
        public DateTime? LateStartDate { get; set; }
        public DateTime? LateFinishDate { get; set; }
        public double? PercentComplete { get; set; }
        public double? ActualExpenseCost { get; set; }
        public double? ActualLaborCost { get; set; }
        public double? ActualMaterialCost { get; set; }
        public double? ActualNonLaborCost { get; set; }
        public double? ActualTotalCost { get; set; }
        public double? ActualThisPeriodLaborCost { get; set; }
        public double? ActualThisPeriodMaterialCost { get; set; }
        public double? ActualThisPeriodNonLaborCost { get; set; }
        public double? AtCompletionExpenseCost { get; set; }
        public double? AtCompletionLaborCost { get; set; }
        public double? AtCompletionMaterialCost { get; set; }
        public double? AtCompletionNonLaborCost { get; set; }
        public double? AtCompletionTotalCost { get; set; }
        public double? Baseline1PlannedExpenseCost { get; set; }
        public double? Baseline1PlannedLaborCost { get; set; }
        public double? Baseline1PlannedMaterialCost { get; set; }
        public double? Baseline1PlannedNonLaborCost { get; set; }
        public double? Baseline1PlannedTotalCost { get; set; }
        public double? BaselinePlannedExpenseCost { get; set; }
        public double? BaselinePlannedLaborCost { get; set; }
        public double? BaselinePlannedMaterialCost { get; set; }
        public double? BaselinePlannedNonLaborCost { get; set; }
        public double? BaselinePlannedTotalCost { get; set; }
        public double? PlannedExpenseCost { get; set; }
        public double? PlannedLaborCost { get; set; }
        public double? PlannedMaterialCost { get; set; }
        public double? PlannedNonLaborCost { get; set; }
        public double? PlannedTotalCost { get; set; }
        public double? RemainingExpenseCost { get; set; }
        public double? RemainingLaborCost { get; set; }
        public double? RemainingMaterialCost { get; set; }
        public double? RemainingNonLaborCost { get; set; }
        public double? RemainingTotalCost { get; set; }
        public double? ExpenseCost1Variance { get; set; }
        public double? LaborCost1Variance { get; set; }
        public double? MaterialCost1Variance { get; set; }
        public double? NonLaborCost1Variance { get; set; }
        public double? TotalCost1Variance { get; set; }
        public double? ExpenseCostVariance { get; set; }
        public double? LaborCostVariance { get; set; }
        public double? MaterialCostVariance { get; set; }
        public double? NonLaborCostVariance { get; set; }
        public double? TotalCostVariance { get; set; }
    }

    [XmlType(Namespace = ActivityService.Ns)]
    public enum ActivityFieldType
    {
        ObjectId,
        WBSObjectId,
        ProjectObjectId,
        GUID,
        Id,
        Name,
        Status,
        Type,
        WBSCode,
        WBSName,
        ProjectId,
        NotesToResources,
        LevelingPriority,
        ReviewStatus,
        PrimaryResourceName,
        CalendarName,
        StartDate,
        FinishDate,
        EarlyStartDate,
        EarlyFinishDate,
        BaselineStartDate,
        BaselineFinishDate,
        PlannedStartDate,
        PlannedFinishDate,
        ActualStartDate,
        ActualFinishDate,
        LateStartDate,
        LateFinishDate,
        PercentComplete,
        ActualExpenseCost,
        ActualLaborCost,
        ActualMaterialCost,
        ActualNonLaborCost,
        ActualTotalCost,
        ActualThisPeriodLaborCost,
        ActualThisPeriodMaterialCost,
        ActualThisPeriodNonLaborCost,
        AtCompletionExpenseCost,
        AtCompletionLaborCost,
        AtCompletionMaterialCost,
        AtCompletionNonLaborCost,
        AtCompletionTotalCost,
        Baseline1PlannedExpenseCost,
        Baseline1PlannedLaborCost,
        Baseline1PlannedMaterialCost,
        Baseline1PlannedNonLaborCost,
        Baseline1PlannedTotalCost,
        BaselinePlannedExpenseCost,
        BaselinePlannedLaborCost,
        BaselinePlannedMaterialCost,
        BaselinePlannedNonLaborCost,
        BaselinePlannedTotalCost,
        PlannedExpenseCost,
        PlannedLaborCost,
        PlannedMaterialCost,
        PlannedNonLaborCost,
        PlannedTotalCost,
        RemainingExpenseCost,
        RemainingLaborCost,
        RemainingMaterialCost,
        RemainingNonLaborCost,
        RemainingTotalCost,
        ExpenseCost1Variance,
        LaborCost1Variance,
        MaterialCost1Variance,
        NonLaborCost1Variance,
        TotalCost1Variance,
        ExpenseCostVariance,
        LaborCostVariance,
        MaterialCostVariance,
        NonLaborCostVariance,
        TotalCostVariance,
    }

    public delegate void ReadActivitiesCompletedEventHandler(object sender, ReadActivitiesCompletedEventArgs e);

    public class ReadActivitiesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] m_results;

        internal ReadActivitiesCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            m_results = results;
        }

        public Activity[] Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                // Throws if the call failed or was cancelled. A reply with no activities gives an
                // empty array, never null.
                return ((ReadActivitiesResponse)m_results[0]).Activity ?? new Activity[0];
            }
        }
    }
}
