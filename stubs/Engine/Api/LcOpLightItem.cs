// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpLightItem, a light of the document's lights
// element: a saved item (name, guid) with its light settings. Plain: every setting is kept (by the
// native item) and read back, a copy carries them over; colours the engine would compute are the
// product of the filter and the lamp colour, a Kelvin lamp's colour from the black-body curve, a
// standard lamp's white (the engine's lamp table is not here).
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpLightItem : SavedItem
    {
        internal sealed class Settings
        {
            public LcOpLightItemLightItemType Type;
            public bool On = true;
            public double[] Filter = { 1, 1, 1 };
            public double[] Rgb = { 1, 1, 1 };
            public double Hotspot, Falloff;
            public double[] WebOffsets = new double[3];
            public string WebFile = "";
            public double[] Position = new double[3];
            public double[] Target = new double[3];
            public double[] Direction = { 0, 0, -1 };
            public bool Targeted, GlyphDisplay = true, PlotGlyph;
            public double Multiplier = 1, Intensity = 1500;
            public LcOpLightItemLightIntensityUnits IntensityUnits = LcOpLightItemLightIntensityUnits.eLIGHT_ITEM_CANDELA_UNITS;
            public LcOpLightItemLightTempPresets Preset = LcOpLightItemLightTempPresets.D5000Horizon;
            public double Temperature = 6500;

            public Settings Clone()
            {
                var c = (Settings)MemberwiseClone();
                c.Filter = (double[])Filter.Clone();
                c.Rgb = (double[])Rgb.Clone();
                c.WebOffsets = (double[])WebOffsets.Clone();
                c.Position = (double[])Position.Clone();
                c.Target = (double[])Target.Clone();
                c.Direction = (double[])Direction.Clone();
                return c;
            }
        }

        private static readonly Dictionary<IntPtr, Settings> s_settings = new Dictionary<IntPtr, Settings>();

        protected LcOpLightItem(ref NativeHandleInit init) : base(ref init) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new LcOpLightItem(ref reserved);
        }

        /// <summary>A new light of the given kind (a distant one is an LcOpLightItemDistant).</summary>
        internal static LcOpLightItem Create(LcOpLightItemLightItemType type, string name)
        {
            Type kind = type == LcOpLightItemLightItemType.eLIGHT_ITEM_DISTANT ? typeof(LcOpLightItemDistant) : typeof(LcOpLightItem);
            var item = (LcOpLightItem)Wrap(NewNative<global::LcOpSavedItem>(kind, name), NativeHandleOwnership.Owned, null, typeof(LcOpLightItem));
            item.Guid = Guid.NewGuid();
            item.Light.Type = type;
            return item;
        }

        internal Settings Light
        {
            get
            {
                lock (s_settings)
                {
                    Settings s;
                    if (!s_settings.TryGetValue(m_handle, out s))
                        s_settings[m_handle] = s = new Settings();
                    return s;
                }
            }
        }

        public override SavedItem CreateCopy()
        {
            var copy = (LcOpLightItem)base.CreateCopy();
            lock (s_settings)
                s_settings[copy.m_handle] = Light.Clone();
            return copy;
        }

        // Two wrappers over the same native light are the same light.
        public override bool Equals(object obj)
        {
            var other = obj as LcOpLightItem;
            return other != null && other.m_handle == m_handle;
        }

        public override int GetHashCode()
        {
            return m_handle.GetHashCode();
        }

        public static SavedItemParts GetSavedItemPart(LcOpLightItemLightParts parts)
        {
            return (SavedItemParts)(int)parts;
        }

        private static Point3D ToPoint(double[] v) { return new Point3D(v[0], v[1], v[2]); }
        private static double[] Of(Point3D p) { return new[] { p.X, p.Y, p.Z }; }
        private static Color ToColor(double[] v) { return new Color(v[0], v[1], v[2]); }
        private static double[] Of(Color c) { return new[] { c.R, c.G, c.B }; }

        public LcOpLightItemLightItemType GetLightType() { return Light.Type; }
        public bool GetLightOn() { return Light.On; }
        public void SetLightOn(bool on) { Light.On = on; }
        public Color GetFilterColor() { return ToColor(Light.Filter); }
        public void SetFilterColor(Color color) { Light.Filter = Of(color); }
        public void SetLightRGBColor(Color color) { Light.Rgb = Of(color); }
        public double GetHotspotAngle() { return Light.Hotspot; }
        public void SetHotspotAngle(double radians) { Light.Hotspot = radians; }
        public double GetFalloffAngle() { return Light.Falloff; }
        public void SetFalloffAngle(double radians) { Light.Falloff = radians; }
        public Point3D GetWebOffsets() { return ToPoint(Light.WebOffsets); }
        public void SetWebOffsets(Point3D offsets) { Light.WebOffsets = Of(offsets); }
        public void GetWebFile(out string file) { file = Light.WebFile; }
        public void SetWebFile(string file) { Light.WebFile = file ?? ""; }
        public Point3D GetPosition() { return ToPoint(Light.Position); }
        public void SetPosition(Point3D position) { Light.Position = Of(position); }
        public Point3D GetTarget() { return ToPoint(Light.Target); }
        public void SetTarget(Point3D target) { Light.Target = Of(target); }
        public bool Gettargeted() { return Light.Targeted; }
        public void SetTargeted(bool targeted) { Light.Targeted = targeted; }
        public Vector3D GetDirection() { var d = Light.Direction; return new Vector3D(d[0], d[1], d[2]); }
        public void SetGlyphDisplay(bool on) { Light.GlyphDisplay = on; }
        public void SetPlotGlyph(bool on) { Light.PlotGlyph = on; }
        public double GetMultiplier() { return Light.Multiplier; }
        public void SetMultiplier(double value) { Light.Multiplier = value; }
        public double GetIntensity() { return Light.Intensity; }
        public void SetIntensity(double value) { Light.Intensity = value; }
        public LcOpLightItemLightIntensityUnits GetIntensityUnits() { return Light.IntensityUnits; }
        public void SetIntensityUnits(LcOpLightItemLightIntensityUnits units) { Light.IntensityUnits = units; }
        public LcOpLightItemLightTempPresets GetTempPresets() { return Light.Preset; }
        public void SetTempPresets(LcOpLightItemLightTempPresets preset) { Light.Preset = preset; }
        public double GetLightTemperature() { return Light.Temperature; }
        public void SetLightTemperature(double kelvin) { Light.Temperature = kelvin; }

        public string GetPresetString(LcOpLightItemLightTempPresets preset)
        {
            return preset.ToString();
        }

        public Color GetPresetColor(LcOpLightItemLightTempPresets preset)
        {
            return preset == LcOpLightItemLightTempPresets.KelvinColors ? GetKelvinRGBColor(Light.Temperature) : new Color(1, 1, 1);
        }

        /// <summary>The colour of a black body at the temperature (an approximation of the curve, 1000 K to 40000 K).</summary>
        public Color GetKelvinRGBColor(double kelvin)
        {
            double t = Math.Max(1000, Math.Min(40000, kelvin)) / 100.0;
            double r = t <= 66 ? 255 : 329.698727446 * Math.Pow(t - 60, -0.1332047592);
            double g = t <= 66 ? 99.4708025861 * Math.Log(t) - 161.1195681661 : 288.1221695283 * Math.Pow(t - 60, -0.0755148492);
            double b = t >= 66 ? 255 : (t <= 19 ? 0 : 138.5177312231 * Math.Log(t - 10) - 305.0447927307);
            Func<double, double> unit = v => Math.Max(0, Math.Min(255, v)) / 255.0;
            return new Color(unit(r), unit(g), unit(b));
        }

        /// <summary>The light's colour: its lamp colour through its filter.</summary>
        public Color GetResultColor()
        {
            Color lamp = GetPresetColor(Light.Preset);
            double[] f = Light.Filter;
            return new Color(lamp.R * f[0], lamp.G * f[1], lamp.B * f[2]);
        }
    }
}
