using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Common
{
   using PelvoTor.clr;
   /// <summary>
   /// Specialized EntryControlBar class to control angles
   /// </summary>
   public class AngleBar : EntryControlBar
   {
      private SingleFloatControl m_angle;

      // Angle is in the user's preferred unit, but will be converted to degree
      // when Value is accessed
      public AngleBar()
         : base(
            Application.Resources.GetStringSafe("GenericGUI_Bar_Transparency"),
            false)
      {
         Init();
      }
      public ILogicalControl FloatControl { get { return m_angle.InnerControl; } }
      public ILogicalControl UnitsControl { get { return m_angle.UnitsControl; } }

      private void Init()
      {
         m_angle = new SingleFloatControl();
         AddControl(m_angle);
         AddBar(m_angle);
      }

      public double Value
      {
         get
         {
            double angle = m_angle.Value;

            // Need to convert if settings is different from the internal degree
            LcOaUnitAngular angularUnits = LcOaUnitProps.GetAngularUnitPref();
            // Any preferred unit other than degrees (the engine's only other is radians) is
            // converted from radians back to degrees.
            if (angularUnits != LcOaUnitAngular.eDEGREES)
            {
               angle = LcOaUnit.Convert(
                  angle,
                  LcOaUnitAngular.eRADIANS,
                  LcOaUnitAngular.eDEGREES);
            }
            return angle;
         }
         set
         {
            string unit;
            LcOaUnitAngular angularUnits = LcOaUnitProps.GetAngularUnitPref();
            LcOaUnit.GetUnitAbbreviation(
               angularUnits, 
               LcOaUnitProps.GetAngularFormatPref(), 
               out unit);
            // The label shows the preferred unit's abbreviation, refreshed on each set.
            m_angle.Label = unit;
            if (angularUnits != LcOaUnitAngular.eDEGREES)
            {
               value = LcOaUnit.Convert(value, 
                  LcOaUnitAngular.eDEGREES, 
                  LcOaUnitAngular.eRADIANS);
            }
            m_angle.Value = value;
         }
      }
   }
}
