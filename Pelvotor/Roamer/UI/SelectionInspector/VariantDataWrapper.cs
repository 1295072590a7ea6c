/*
 * Wraps a VariantData value for display and sorting. Its text is built on first request and
 * cached. Display strings are used as they are, other values are printed with the main document's
 * units and angles in degrees, and null or none data gives an empty string. Comparison uses typed
 * values when both sides share a double, boolean, date-time or int type, and otherwise compares
 * text. DataObject exposes the typed value for those kinds, null for missing or none data, and the
 * text for anything else.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionInspector
{
    public class VariantDataWrapper : IComparable<VariantDataWrapper>, IComparable
    {
        public VariantDataWrapper(VariantData data)
        {
            m_data = data;
        }
        public override string ToString()
        {
            return GetString(true);
        }
        /// <summary>
        /// With force_build false the cached text is returned without formatting, which is null if
        /// it was never built.
        /// </summary>
        public string GetString(bool force_build)
        {
            if (m_text == null && force_build)
            {
                BuildString();
            }
            return m_text;
        }
        private void BuildString()
        {
            // Set to empty first, so null or none data ends as an empty string and counts as
            // built.
            m_text = string.Empty;
            if (m_data != null && !m_data.IsNone)
            {
                if (m_data.IsDisplayString)
                {
                    m_text = m_data.ToDisplayString();
                }
                else
                {
                    // Values that are not display strings are formatted with the document units,
                    // and angles in degrees.
                    LcOaData.ConvertAndPrettyPrint(m_data, Application.MainDocument.Units,
                        LcOaUnitAngular.eDEGREES, out m_text, true);
                }
            }
        }
        /// <summary>
        /// Accepts either another wrapper or a raw VariantData, comparing by the wrapped data.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as VariantDataWrapper;
            if (o == null)
            {
                var d = obj as VariantData;
                return d != null && m_data.Equals(d);
            }
            return m_data.Equals(o.m_data);
        }
        public override int GetHashCode()
        {
            return m_data.GetHashCode();
        }

        #region IComparable<VariantDataWrapper> Members

        public int CompareTo(object obj)
        {
            var o = obj as VariantDataWrapper;
            if (o != null)
            {
                return CompareTo(o);
            }
            // Any argument that is not a wrapper, including null, throws.
            throw new ArgumentException("Object is not a VariantDataWrapper.", "obj");
        }
        public int CompareTo(VariantDataWrapper other)
        {
            // Typed comparison applies only when both data types match: Int32 values 9 and 10 give
            // 9 before 10, whereas the text fallback would put "10" before "9".
            if (m_data.DataType == other.m_data.DataType)
            {
                if (m_data.IsAnyDouble)
                {
                    return m_data.ToAnyDouble().CompareTo(other.m_data.ToAnyDouble());
                }
                else if (m_data.IsBoolean)
                {
                    return m_data.ToBoolean().CompareTo(other.m_data.ToBoolean());
                }
                else if (m_data.IsDateTime)
                {
                    return m_data.ToDateTime().CompareTo(other.m_data.ToDateTime());
                }
                else if (m_data.IsInt32)
                {
                    return m_data.ToInt32().CompareTo(other.m_data.ToInt32());
                }
            }
            // Mixed or unhandled types compare by their display text, using the string's
            // culture-sensitive CompareTo.
            return ToString().CompareTo(other.ToString());
        }

        #endregion

        //
        // Exported public interface
        //
        public object DataObject()
        {
            if (m_data == null)
            {
                return null;
            }
            else if (m_data.IsAnyDouble)
            {
                return m_data.ToAnyDouble();
            }
            else if (m_data.IsBoolean)
            {
                return m_data.ToBoolean();
            }
            else if (m_data.IsDateTime)
            {
                return m_data.ToDateTime();
            }
            else if (m_data.IsInt32)
            {
                return m_data.ToInt32();
            }
            //
            // default to the display string
            //
            else if (m_data.IsNone)
            {
                return null;
            }
            // Any other kind returns the formatted text, cached through ToString.
            return ToString();
        }
        private VariantData m_data;
        private string m_text;
    }
}
