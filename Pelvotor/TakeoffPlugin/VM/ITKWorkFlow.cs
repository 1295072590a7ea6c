/*
 * Contract with three steps: build a structure, fill it with data from a connection, and clear the
 * previous session.
 */
using Autodesk.Pelvotor.Api.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    #region Using Directives

    

    #endregion

    public interface ITKWorkFlow
    {
        void BuildStructure();

        void FillData(Autodesk.Pelvotor.Api.Data.PelvotorConnection connection);

        void ClearLastSession();
    }
}
