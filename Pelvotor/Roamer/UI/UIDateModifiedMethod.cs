/*
 * Date-modified filter choices: all comments, a date range, or previous months or days.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
    public enum UIDateModifiedMethod
    {
        AllComments,
        DateRange,
        DuringPreviousMonths,
        DuringPreviousDays,
    }
}
