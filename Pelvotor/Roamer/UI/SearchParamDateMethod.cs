/*
 * Ways a search parameter filters comments by date, down to previous months or days.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
    public enum SearchParamDateMethod
    {
        AllComments,
        Between,    
        On,
        Before,
        After,
        PreviousMonths,
        PreviousDays,
    }
}
