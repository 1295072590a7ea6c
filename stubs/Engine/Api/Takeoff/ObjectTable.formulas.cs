// Host API stand-in: ObjectTable (partial), an object's quantities worked out from formulas as the engine's
// takeoff database does: a variable's own formula, else its item's (InheritedFormula), over the object's
// variables (a variable's name stands for its value, "Model" + the name for the model's value; none counts 0).
// The values are worked out when the object's variables are written, and for an item's objects again when the
// item's are (ItemTable); a formula that cannot be worked out leaves no value.
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class ObjectTable
    {
        internal override void InheritFormulas(long rowId, TakeoffVariableCollection variables)
        {
            TakeoffVariableCollection item = null;
            using (var cmd = DocumentTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "SELECT " + Parent.Name + " FROM " + DbTableName + " WHERE rowid = @id";
                LcTkTableUtility.Add(cmd, "@id", rowId);
                object parent = cmd.ExecuteScalar();
                if (parent != null && !(parent is DBNull))
                    item = DocumentTakeoff.Items.SelectVariables(Convert.ToInt64(parent));
            }
            foreach (var variable in variables)
            {
                int index = item == null ? -1 : item.Find(variable.Name);
                variable.InheritedFormula = index < 0 ? null : item.GetItem(index).Formula;
            }
        }

        internal override void WorkOutValues(long rowId, TakeoffVariableCollection variables)
        {
            InheritFormulas(rowId, variables);
            var names = new LcUConstWCharPtrVector();
            var values = new Dictionary<string, double>();
            foreach (var variable in variables)
            {
                names.PushBack(variable.Name);
                values[variable.Name] = variable.ValueToDouble();
                values[variable.Definition.OriginalValueDbColumnName] = variable.OriginalValue.IsNone ? 0.0 : variable.OriginalValue.ToAnyDouble();
            }
            foreach (var variable in variables)
            {
                string text = variable.Formula ?? variable.InheritedFormula;
                if (text == null)
                    continue;
                bool hit = false;
                LcTkFormula formula = GetFormulaCache().GetFormula(text, ref hit);
                LcTkFormulaErrorCode error = hit ? formula.GetParseStorageStringErrorCode() : formula.ParseStorageString(text, names);
                var result = new VariantData();
                variable.Value = error == LcTkFormulaErrorCode.eNO_ERROR && formula.Evaluate(result, values) ? result : new VariantData();
                values[variable.Name] = variable.ValueToDouble();
            }
        }
    }
}
