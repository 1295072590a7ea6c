// Host API stand-in: Autodesk.Pelvotor.Api.Data.PelvotorCommand (partial): Prepare, handed on to the SQLite command.
namespace Autodesk.Pelvotor.Api.Data
{
    public partial class PelvotorCommand
    {
        public void Prepare()
        {
            m_inner.Prepare();
        }
    }
}
