/*
 * Abstract LogContainer base that lets subclasses raise a shared ControlChanged event through
 * NotifyChanged.
 */
using System;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common
{
   public abstract class BarEntryControl : LogContainer
   {
      #region events
      public event System.EventHandler ControlChanged;
      protected void NotifyChanged(object sender, System.EventArgs e)
      {
         // With no subscribers the event is null, so nothing is raised.
         if(ControlChanged != null)
            ControlChanged(sender, e);
      }
      #endregion
   }
}
