// Host API stand-in: VariantData in XML (the element name, the type attribute and the text content),
// as 035's serialisation writes a value and reads it back.
using System;
using System.Globalization;

namespace Autodesk.Pelvotor.Api
{
    public partial class VariantData
    {
        public static string ElementName() { return "data"; }

        public static string XmlAttribName() { return "type"; }

        public void XmlAttribValue(out string type_text)
        {
            type_text = DataType.ToString();
        }

        /// <summary>The value as text; invariant, in the invariant culture, else the current one.</summary>
        public void XmlElementContent(out string content, bool invariant)
        {
            var culture = invariant ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
            switch (DataType)
            {
                case VariantDataType.None:
                    content = string.Empty;
                    break;
                case VariantDataType.DateTime:
                    content = ((DateTime)m_value).ToString("o", culture);
                    break;
                case VariantDataType.NamedConstant:
                    content = ((NamedConstant)m_value).Name;
                    break;
                case VariantDataType.Point3D:
                    var p3 = (Point3D)m_value;
                    content = string.Format(culture, "{0:R},{1:R},{2:R}", p3.X, p3.Y, p3.Z);
                    break;
                case VariantDataType.Point2D:
                    var p2 = (Point2D)m_value;
                    content = string.Format(culture, "{0:R},{1:R}", p2.X, p2.Y);
                    break;
                case VariantDataType.Double:
                case VariantDataType.DoubleLength:
                case VariantDataType.DoubleAngle:
                case VariantDataType.DoubleArea:
                case VariantDataType.DoubleVolume:
                    content = ((double)m_value).ToString("R", culture);
                    break;
                default:
                    content = Convert.ToString(m_value, culture);
                    break;
            }
        }

        /// <summary>The value written by XmlAttribValue and XmlElementContent; None if the type is unknown.</summary>
        public static VariantData ReadFromXml(string type_text, string content, bool invariant)
        {
            var culture = invariant ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
            VariantDataType type;
            if (!Enum.TryParse(type_text, out type))
                return new VariantData();
            content = content ?? string.Empty;
            switch (type)
            {
                case VariantDataType.Double:
                case VariantDataType.DoubleLength:
                case VariantDataType.DoubleAngle:
                case VariantDataType.DoubleArea:
                case VariantDataType.DoubleVolume:
                    return new VariantData(type, double.Parse(content, culture));
                case VariantDataType.Int32: return new VariantData(type, int.Parse(content, culture));
                case VariantDataType.Int64: return new VariantData(type, long.Parse(content, culture));
                case VariantDataType.Nat32: return new VariantData(type, uint.Parse(content, culture));
                case VariantDataType.Nat64: return new VariantData(type, ulong.Parse(content, culture));
                case VariantDataType.Boolean: return new VariantData(type, bool.Parse(content));
                case VariantDataType.DateTime:
                    return new VariantData(type, DateTime.Parse(content, culture, DateTimeStyles.RoundtripKind));
                case VariantDataType.NamedConstant: return new VariantData(type, new NamedConstant(content));
                case VariantDataType.Point3D:
                    string[] p3 = content.Split(',');
                    return new VariantData(type, new Point3D(double.Parse(p3[0], culture), double.Parse(p3[1], culture), double.Parse(p3[2], culture)));
                case VariantDataType.Point2D:
                    string[] p2 = content.Split(',');
                    return new VariantData(type, new Point2D(double.Parse(p2[0], culture), double.Parse(p2[1], culture)));
                case VariantDataType.DisplayString:
                case VariantDataType.IdentifierString:
                    return new VariantData(type, content);
            }
            return new VariantData();
        }
    }
}
