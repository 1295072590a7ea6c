// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkFormula, a takeoff formula: display text in, storage
// text out (the same text here), and its value (arithmetic worked out with System.Data's expression
// evaluator, a variable's name replaced by its value). A formula may name the variables of the list and their
// model values ("Model" + a name, which the object table keeps); any other name is a syntax error.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkFormula
    {
        private string m_text;
        private LcTkFormulaErrorCode m_parse_error;

        public LcTkFormulaErrorCode ParseDisplayString(string text, LcUConstWCharPtrVector variables)
        {
            string message;
            return ParseDisplayString(text, variables, out message);
        }

        public LcTkFormulaErrorCode ParseDisplayString(string text, LcUConstWCharPtrVector variables, out string errorMessage)
        {
            errorMessage = string.Empty;
            m_text = text ?? string.Empty;
            m_parse_error = LcTkFormulaErrorCode.eNO_ERROR;
            foreach (Match m in Regex.Matches(m_text, @"[A-Za-z_][A-Za-z_0-9]*"))
            {
                if (variables == null || !(variables.Contains(m.Value) || m.Value.StartsWith("Model") && variables.Contains(m.Value.Substring(5))))
                {
                    m_parse_error = LcTkFormulaErrorCode.eSYNTAX_ERROR;
                    errorMessage = m.Value;
                    break;
                }
            }
            return m_parse_error;
        }

        public LcTkFormulaErrorCode ParseStorageString(string text, LcUConstWCharPtrVector variables)
        {
            return ParseDisplayString(text, variables);
        }

        public LcTkFormulaErrorCode GetParseStorageStringErrorCode()
        {
            return m_parse_error;
        }

        public void FormatStorageString(out string text)
        {
            text = m_text;
        }

        public void FormatDisplayString(out string text)
        {
            text = m_text;
        }

        /// <summary>Puts the formula's value into result (a double) when it names no variable.</summary>
        public bool Evaluate(VariantData result)
        {
            return Evaluate(result, new Dictionary<string, double>());
        }

        /// <summary>Puts the formula's value into result (a double), each name it holds standing for its value in values.</summary>
        internal bool Evaluate(VariantData result, IDictionary<string, double> values)
        {
            if (m_parse_error != LcTkFormulaErrorCode.eNO_ERROR || string.IsNullOrWhiteSpace(m_text))
                return false;
            try
            {
                string text = Regex.Replace(m_text, @"[A-Za-z_][A-Za-z_0-9]*", m => "(" + values[m.Value].ToString("0.0##################", CultureInfo.InvariantCulture) + ")");
                object value = new DataTable().Compute(text, null);
                result.SetDouble(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class LcTkFormulaCache
    {
        private readonly System.Collections.Generic.Dictionary<string, LcTkFormula> m_formulas = new System.Collections.Generic.Dictionary<string, LcTkFormula>();

        /// <summary>The cached formula for the text (hit), or a new one that is cached for next time.</summary>
        public LcTkFormula GetFormula(string storageText, ref bool hit)
        {
            LcTkFormula formula;
            hit = m_formulas.TryGetValue(storageText, out formula);
            if (!hit)
                m_formulas[storageText] = formula = new LcTkFormula();
            return formula;
        }
    }
}
