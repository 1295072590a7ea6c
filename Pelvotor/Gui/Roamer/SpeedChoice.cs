/*
 * Describes one selectable speed unit with its display label and converts a speed given in file
 * length units into that unit. Convert picks the distance unit that matches the speed unit. It
 * converts through LcOaUnit between that distance unit and the file units, then scales the
 * per-hour choices by 1/3600.
 */
using System;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
  public class SpeedChoice
  {
    public enum SpeedUnits
    {
      None,
      MilesPerHour,
      KMPerHour,
      MetersPerSecond
    }

    public string Label { get; set; }
    public SpeedUnits Units { get; set; }

    public double Convert(double localUnitValue, Autodesk.Pelvotor.Api.Units fileUnits)
    {
      Autodesk.Pelvotor.Api.Units destUnits = Autodesk.Pelvotor.Api.Units.Meters;
      // The factor stays 1.0 for meters per second, which needs no time scaling.
      double factor = 1.0;
      switch (Units)
      {
        case SpeedUnits.MilesPerHour:
          destUnits = Autodesk.Pelvotor.Api.Units.Miles;
          factor = 1.0/3600.0;//Hours to seconds

          break;
        case SpeedUnits.KMPerHour:
          destUnits = Autodesk.Pelvotor.Api.Units.Kilometers;
          factor = 1.0/3600.0;//Hours to seconds
          break;
        case SpeedUnits.MetersPerSecond:
          destUnits = Autodesk.Pelvotor.Api.Units.Meters;
          break;
        // None returns the input unchanged without calling LcOaUnit.
        case SpeedUnits.None:
          return localUnitValue;
      }

      //we'll convert base distance but then divide by the appropriate seconds to get the speed
      return LcOaUnit.Convert(localUnitValue, destUnits, fileUnits)* factor;
    }


  }
}
