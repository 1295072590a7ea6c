/*
 * Kinds of date comparison a range choice offers: between, on, before or after.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
    public enum UIDateRange  
    {
        Between,    
        On,    
        Before,    
        After,
    }    
}
