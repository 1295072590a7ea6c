// Host API stand-in: the VariantData kinds and conversions 031's options editor reads and writes
// (identifier strings, areas, volumes, points, unsigned and 64-bit integers).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class VariantData
    {
        public bool IsDoubleLength { get { return DataType == VariantDataType.DoubleLength; } }
        public bool IsDoubleAngle { get { return DataType == VariantDataType.DoubleAngle; } }
        public bool IsDoubleArea { get { return DataType == VariantDataType.DoubleArea; } }
        public bool IsDoubleVolume { get { return DataType == VariantDataType.DoubleVolume; } }
        public bool IsInt64 { get { return DataType == VariantDataType.Int64; } }
        public bool IsNat32 { get { return DataType == VariantDataType.Nat32; } }
        public bool IsNat64 { get { return DataType == VariantDataType.Nat64; } }

        public static VariantData FromIdentifierString(string value) { return new VariantData(VariantDataType.IdentifierString, value); }
        public static VariantData FromDoubleArea(double value) { return new VariantData(VariantDataType.DoubleArea, value); }
        public static VariantData FromDoubleVolume(double value) { return new VariantData(VariantDataType.DoubleVolume, value); }
        public static VariantData FromPoint3D(Point3D value) { return new VariantData(VariantDataType.Point3D, value); }
        public static VariantData FromPoint2D(Point2D value) { return new VariantData(VariantDataType.Point2D, value); }
        public static VariantData FromNat32(uint value) { return new VariantData(VariantDataType.Nat32, value); }
        public static VariantData FromInt64(long value) { return new VariantData(VariantDataType.Int64, value); }
        public static VariantData FromNat64(ulong value) { return new VariantData(VariantDataType.Nat64, value); }

        public string ToIdentifierString() { return Expect<string>(VariantDataType.IdentifierString); }
        public double ToDoubleArea() { return Expect<double>(VariantDataType.DoubleArea); }
        public double ToDoubleVolume() { return Expect<double>(VariantDataType.DoubleVolume); }
        public Point3D ToPoint3D() { return Expect<Point3D>(VariantDataType.Point3D); }
        public Point2D ToPoint2D() { return Expect<Point2D>(VariantDataType.Point2D); }
        public uint ToNat32() { return Expect<uint>(VariantDataType.Nat32); }
        public long ToInt64() { return Expect<long>(VariantDataType.Int64); }
        public ulong ToNat64() { return Expect<ulong>(VariantDataType.Nat64); }
    }
}

namespace Autodesk.Pelvotor.Api
{
    public partial class VariantData
    {
        // For the engine stand-in: the value held, and filling a VariantData the caller passes in.
        internal object RawValue { get { return m_value; } }

        internal void Assign(VariantDataType type, object value)
        {
            DataType = type;
            m_value = value;
        }
    }
}
