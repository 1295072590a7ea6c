/*
 * Shows a message with a caption; the implementation decides how it appears.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common
{
    public interface IShowMessage
    {
        void ShowMessage(string message, string caption);
    }
}
