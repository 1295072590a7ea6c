/*
 * Gives names to duration unit codes that run from 3 to 53 with gaps, so the codes cannot be used
 * as contiguous indexes.
 */
namespace Autodesk.Pelvotor.Timeliner.MSProjectXML
{
    internal enum DurationFormat
    {
        Minutes = 3,
        /// <summary>
        /// Each Elapsed_ member is its plain counterpart plus one: Minutes 3 gives Elapsed_Minutes
        /// 4, and Percent 19 gives Elapsed_Percent 20.
        /// </summary>
        Elapsed_Minutes = 4,
        Hours = 5, 
        Elapsed_Hours = 6, 
        Days = 7, 
        Elapsed_Days = 8, 
        Weeks = 9, 
        Elapsed_Weeks = 10,
        Months = 11, 
        Elapsed_Months = 12, 
        Percent = 19, 
        Elapsed_Percent = 20, 
        Null = 21, 
        /// <summary>
        /// Each Estimated_ member is the matching non-estimated code plus 32. For example, Minutes
        /// 3 gives 35, Percent 19 gives 51, and Null 21 lines up with Unspecified 53.
        /// </summary>
        Estimated_Minutes = 35, 
        Estimated_Elapsed_Minutes = 36, 
        Estimated_Hours = 37, 
        Estimated_Elapsed_Hours = 38, 
        Estimated_Days = 39,
        Estimated_Elapsed_Days = 40, 
        Estimated_Weeks = 41, 
        Estimated_Elapsed_Weeks = 42,
        Estimated_Months = 43, 
        Estimated_Elapsed_Months = 44, 
        Estimated_Percent = 51, 
        Estimated_Elapsed_Percent = 52, 
        Unspecified = 53, 
    }
}
