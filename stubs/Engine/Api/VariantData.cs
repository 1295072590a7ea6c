// Host API stand-in: Autodesk.Pelvotor.Api.VariantData, one typed value (number, length, angle, flag,
// text, time or named constant). Keeps the value it is made from and gives it back.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class VariantData : IDisposable
    {
        private object m_value;

        public VariantData()
        {
            DataType = VariantDataType.None;
        }

        public VariantData(string value)
            : this(VariantDataType.DisplayString, value)
        {
        }

        public VariantData(int value)
            : this(VariantDataType.Int32, value)
        {
        }

        private VariantData(VariantDataType type, object value)
        {
            DataType = type;
            m_value = value;
        }

        public VariantDataType DataType { get; private set; }

        public bool IsNone { get { return DataType == VariantDataType.None; } }
        public bool IsBoolean { get { return DataType == VariantDataType.Boolean; } }
        public bool IsDateTime { get { return DataType == VariantDataType.DateTime; } }
        public bool IsNamedConstant { get { return DataType == VariantDataType.NamedConstant; } }
        public bool IsDisplayString { get { return DataType == VariantDataType.DisplayString; } }
        public bool IsInt32 { get { return DataType == VariantDataType.Int32; } }

        public bool IsAnyDouble
        {
            get
            {
                return DataType == VariantDataType.Double || DataType == VariantDataType.DoubleLength
                    || DataType == VariantDataType.DoubleAngle;
            }
        }

        public static VariantData FromDouble(double value) { return new VariantData(VariantDataType.Double, value); }
        public static VariantData FromDoubleLength(double value) { return new VariantData(VariantDataType.DoubleLength, value); }
        public static VariantData FromDoubleAngle(double value) { return new VariantData(VariantDataType.DoubleAngle, value); }
        public static VariantData FromInt32(int value) { return new VariantData(VariantDataType.Int32, value); }
        public static VariantData FromBoolean(bool value) { return new VariantData(VariantDataType.Boolean, value); }
        public static VariantData FromDisplayString(string value) { return new VariantData(VariantDataType.DisplayString, value); }
        public static VariantData FromDateTime(DateTime value) { return new VariantData(VariantDataType.DateTime, value); }
        public static VariantData FromNamedConstant(NamedConstant value) { return new VariantData(VariantDataType.NamedConstant, value); }

        public double ToDouble() { return Expect<double>(VariantDataType.Double); }
        public double ToDoubleLength() { return Expect<double>(VariantDataType.DoubleLength); }
        public double ToDoubleAngle() { return Expect<double>(VariantDataType.DoubleAngle); }
        public int ToInt32() { return Expect<int>(VariantDataType.Int32); }
        public bool ToBoolean() { return Expect<bool>(VariantDataType.Boolean); }
        public string ToDisplayString() { return Expect<string>(VariantDataType.DisplayString); }
        public DateTime ToDateTime() { return Expect<DateTime>(VariantDataType.DateTime); }
        public NamedConstant ToNamedConstant() { return Expect<NamedConstant>(VariantDataType.NamedConstant); }

        /// <summary>The value of a plain, length or angle double.</summary>
        public double ToAnyDouble()
        {
            if (!IsAnyDouble)
                throw new InvalidOperationException("VariantData holds " + DataType + ", not a double");
            return (double)m_value;
        }

        private T Expect<T>(VariantDataType type)
        {
            if (DataType != type)
                throw new InvalidOperationException("VariantData holds " + DataType + ", not " + type);
            return (T)m_value;
        }

        public override bool Equals(object obj)
        {
            var other = obj as VariantData;
            if (other == null || other.DataType != DataType)
                return false;
            if (DataType == VariantDataType.NamedConstant)
                return ((NamedConstant)m_value).Value == ((NamedConstant)other.m_value).Value;
            return Equals(m_value, other.m_value);
        }

        public override int GetHashCode()
        {
            return DataType.GetHashCode() ^ (m_value == null ? 0 : m_value.GetHashCode());
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return m_value == null ? string.Empty : m_value.ToString();
        }
    }
}
