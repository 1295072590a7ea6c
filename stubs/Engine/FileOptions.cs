// Engine stand-in: the engine side of 029's Autodesk.Pelvotor.Roamer.Interop.FileOptions, a document's
// file options (performance: frame rate, clipping, culling; orientation: up and north; lighting: headlight
// and global ambient). The values are kept per document kernel, so what the file options dialog sets is
// read back by the next FileOptions of the same document. The north angle is measured, about the up
// vector, from the reference direction (world Y projected off up, or X where up is along Y).
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class FileOptions
  {
    private class Values
    {
      public double Speed;
      public ClippingMode NearMode, FarMode;
      public double NearDistance, FarDistance;
      public BackfaceCullingMode Backface;
      public int AreaCull;
      public double HeadlightAmbient, HeadlightIntensity;
      public Tuple<double, double, double> GlobalAmbient = Tuple.Create(0.0, 0.0, 0.0);
      public double[] Up = { 0, 0, 1 }, North = { 0, 1, 0 };
    }

    private static readonly Dictionary<IntPtr, Values> s_values = new Dictionary<IntPtr, Values>();

    private unsafe Values V
    {
      get
      {
        lock (s_values)
        {
          Values v;
          if (!s_values.TryGetValue((IntPtr)m_state, out v))
            s_values[(IntPtr)m_state] = v = new Values();
          return v;
        }
      }
    }

    public double GetSpeed() { return V.Speed; }
    public void SetSpeed(double speed) { V.Speed = speed; }

    public ClippingMode GetNearClippingMode() { return V.NearMode; }
    public ClippingMode GetFarClippingMode() { return V.FarMode; }
    public double GetNearClippingDistance() { return V.NearDistance; }
    public double GetFarClippingDistance() { return V.FarDistance; }

    public void SetNearClippingModeAndDistance(ClippingMode mode, double distance)
    {
      V.NearMode = mode;
      V.NearDistance = distance;
    }

    public void SetFarClippingModeAndDistance(ClippingMode mode, double distance)
    {
      V.FarMode = mode;
      V.FarDistance = distance;
    }

    public BackfaceCullingMode GetBackfaceCullingMode() { return V.Backface; }
    public void SetBackfaceCullingMode(BackfaceCullingMode mode) { V.Backface = mode; }

    public int GetAreaCullThreshold() { return V.AreaCull; }
    public void SetAreaCullThreshold(int threshold) { V.AreaCull = threshold; }

    /// <summary>Whether the document shows a 3D model (its active sheet is not a 2D sheet).</summary>
    public unsafe bool GetIs3dModel()
    {
      Document doc = Application.MainDocument;
      return doc != null && (void*)doc.State.Handle == m_state && doc.ActiveSheet.SheetType != SheetType.Sheet2D;
    }

    public double GetHeadlightAmbient() { return V.HeadlightAmbient; }
    public void SetHeadlightAmbient(double ambient) { V.HeadlightAmbient = ambient; }
    public double GetHeadlightIntensity() { return V.HeadlightIntensity; }
    public void SetHeadlightIntensity(double intensity) { V.HeadlightIntensity = intensity; }

    public Tuple<double, double, double> GetGlobalAmbient() { return V.GlobalAmbient; }
    public void SetGlobalAmbient(Color color) { V.GlobalAmbient = Tuple.Create(color.R, color.G, color.B); }

    /// <summary>The stand-in's scene holds no lights.</summary>
    public int GetNumLights() { return 0; }

    public bool GetAmbientIsBlack()
    {
      Tuple<double, double, double> a = V.GlobalAmbient;
      return a.Item1 == 0 && a.Item2 == 0 && a.Item3 == 0;
    }

    public Tuple<UnitVector3D, UnitVector3D> GetOrientation()
    {
      double[] u = V.Up, n = V.North;
      return Tuple.Create(new UnitVector3D(u[0], u[1], u[2]), new UnitVector3D(n[0], n[1], n[2]));
    }

    public void SetOrientation(UnitVector3D up, UnitVector3D north)
    {
      V.Up = new[] { up.X, up.Y, up.Z };
      V.North = new[] { north.X, north.Y, north.Z };
    }

    public double GetNorthAngle()
    {
      double[] r, s;
      NorthAxes(out r, out s);
      double[] n = V.North;
      return Math.Atan2(Dot(n, s), Dot(n, r));
    }

    public void SetNorthAngle(double angle)
    {
      double[] r, s;
      NorthAxes(out r, out s);
      V.North = new[] { Math.Cos(angle) * r[0] + Math.Sin(angle) * s[0], Math.Cos(angle) * r[1] + Math.Sin(angle) * s[1], Math.Cos(angle) * r[2] + Math.Sin(angle) * s[2] };
    }

    /// <summary>The stand-in keeps no modified state of the file options.</summary>
    public void ResetModifiedState()
    {
    }

    // r: the reference direction in the plane normal to up; s: up x r.
    private void NorthAxes(out double[] r, out double[] s)
    {
      double[] u = V.Up;
      double[] w = Math.Abs(u[1]) > 0.999 ? new double[] { 1, 0, 0 } : new double[] { 0, 1, 0 };
      double d = Dot(w, u);
      r = new[] { w[0] - d * u[0], w[1] - d * u[1], w[2] - d * u[2] };
      double len = Math.Sqrt(Dot(r, r));
      r = new[] { r[0] / len, r[1] / len, r[2] / len };
      s = new[] { u[1] * r[2] - u[2] * r[1], u[2] * r[0] - u[0] * r[2], u[0] * r[1] - u[1] * r[0] };
    }

    private static double Dot(double[] a, double[] b)
    {
      return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
    }
  }
}
