// Engine stand-in: LcTkUtility (partial), the SQL function tk_step_resource_item_id (GetStepResourceItemId):
// the item a step resource's step belongs to (the item tree shows step resources straight under their item).
// It is registered with the engine's other SQL functions, before the document's database opens.
using System;
using Mono.Data.Sqlite;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcTkUtility
    {
        static LcTkUtility()
        {
            SqliteFunction.RegisterFunction(typeof(StepResourceItemId));
        }

        [SqliteFunction(Name = GetStepResourceItemId, Arguments = 1, FuncType = FunctionType.Scalar)]
        internal sealed class StepResourceItemId : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull)
                    return DBNull.Value;
                DocumentTakeoff takeoff = Application.MainDocument.GetTakeoff();
                using (var cmd = takeoff.Database.Value.CreateCommand())
                {
                    cmd.CommandText = "SELECT s." + takeoff.Steps.ItemId.Name + " FROM " + takeoff.Steps.DbTableName + " s JOIN "
                        + takeoff.StepResources.DbTableName + " r ON r." + takeoff.StepResources.StepId.Name + " = s.ID WHERE r.ID = @id";
                    var p = cmd.CreateParameter();
                    p.ParameterName = "@id";
                    p.Value = Convert.ToInt64(args[0]);
                    cmd.Parameters.Add(p);
                    return cmd.ExecuteScalar() ?? DBNull.Value;
                }
            }
        }
    }
}
