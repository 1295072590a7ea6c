/*
 * Pairs a capability value from LcOpPluginEnum.Caps with an integer index.
 */
using System;
using PelvoTor.clr;

namespace PelvoTor.RoamerGUI
{
   public struct PluginData
   {
      public LcOpPluginEnum.Caps ExportType;
      public int Index;
      public PluginData(LcOpPluginEnum.Caps exportType, int index)
      {
         ExportType = exportType;
         Index = index;
      }
   }
}
