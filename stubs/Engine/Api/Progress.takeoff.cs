// Host API stand-in: Autodesk.Pelvotor.Api.Progress, the forms the takeoff calls: a sub-operation without a
// message, and ending one whether or not it finished.
namespace Autodesk.Pelvotor.Api
{
    public partial class Progress
    {
        public void BeginSubOperation(double fraction)
        {
            BeginSubOperation(fraction, null);
        }

        public void EndSubOperation(bool finished)
        {
            EndSubOperation();
        }
    }
}
