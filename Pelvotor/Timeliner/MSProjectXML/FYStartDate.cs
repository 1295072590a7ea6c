/*
 * Names the twelve months with codes 1 to 12 in calendar order, so a month number casts straight
 * across; 0 has no name.
 */
namespace Autodesk.Pelvotor.Timeliner.MSProjectXML
{
    internal enum FYStartDate
    {
        January = 1,
        February = 2,
        March = 3,
        April = 4,
        May = 5,
        June = 6,
        July = 7, 
        August = 8, 
        September = 9,
        October = 10, 
        November = 11, 
        December = 12, 
    }
}
