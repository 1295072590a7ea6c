// Host API stand-in: Autodesk.Pelvotor.Api.CanceledOperationException, thrown when the user cancels a
// long operation (a search).
namespace Autodesk.Pelvotor.Api
{
    public class CanceledOperationException : System.Exception
    {
    }
}
