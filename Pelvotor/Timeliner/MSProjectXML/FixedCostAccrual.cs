/*
 * Three accrual choices coded 1 to 3; 0 has no name.
 */
namespace Autodesk.Pelvotor.Timeliner.MSProjectXML
{
    internal enum FixedCostAccrual
    {
        Start = 1, 
        Prorated = 2, 
        End = 3, 
    }
}
