/*
 * Names the constraint kinds by integer code, from 0 through 7.
 */
namespace Autodesk.Pelvotor.Timeliner.MSProjectXML
{
    internal enum ConstraintType
    {
        As_Soon_As_Possible = 0,
        As_Late_As_Possible = 1, 
        Must_Start_On = 2, 
        Must_Finish_On = 3, 
        Start_No_Earlier_Than = 4, 
        /// <summary>
        /// Numbering continues implicitly from 4, so this member is 5, Finish_No_Earlier_Than is 6
        /// and Finish_No_Later_Than is 7.
        /// </summary>
        Start_No_Later_Than, 
        Finish_No_Earlier_Than, 
        Finish_No_Later_Than, 
    }
}
