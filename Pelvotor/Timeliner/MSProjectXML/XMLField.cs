/*
 * Numbers 27 fields from 0 to 26 with no gaps, so Notes is the highest value and the values can be
 * used as indexes.
 */
namespace Autodesk.Pelvotor.Timeliner.MSProjectXML
{
    internal enum XMLField
    {
        UID = 0, 
        ID = 1, 
        Name = 2, 
        IsNull = 3, 
        Active = 4, 
        WBS = 5, 
        OutlineNumber = 6, 
        OutlineLevel = 7, 
        Priority = 8, 
        Start = 9, 
        Finish = 10, 
        Duration = 11, 
        /// <summary>
        /// DurationFormat, FixedCostAccrual and ConstraintType share their names with the enums
        /// declared in this namespace, so code that uses both kinds must be qualified.
        /// </summary>
        DurationFormat = 12,
        Resume = 13, 
        ResumeValid = 14, 
        Summary = 15, 
        IsSubproject = 16, 
        FixedCostAccrual = 17,
        PercentComplete = 18, 
        ActualStart = 19, 
        ActualFinish = 20, 
        ActualDuration = 21, 
        RemainingDuration = 22, 
        ConstraintType = 23, 
        ConstraintDate = 24, 
        CalendarUID = 25, 
        Notes = 26, 
    }
}
