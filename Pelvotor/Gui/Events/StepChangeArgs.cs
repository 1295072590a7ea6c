using System;

namespace Autodesk.Pelvotor.Gui.Events 
{
   /// <summary>
   /// Defines the event argument triggered by a change in the step size for an NWSpinControl
   /// </summary>
   ///
   /// <seealso cref="T:System.EventArgs" />
   ///
   /// <remarks>
   /// Used by the  UI Toolkit elements.
   /// </remarks>

   public class StepChangeArgs : EventArgs
   {
      /// <summary>
      /// Stored step size
      /// </summary>

      private double m_step_size;

      /// <summary>
      /// Constructor for use by the step size change event.
      /// </summary>
      ///
      /// <param name="step"> The step size. </param>

      public StepChangeArgs(double step)
      {
         // Stored as given; zero or negative step sizes are not rejected here.
         StepSize = step;
      }

      /// <summary>
      /// Read/write access to the step size..
      /// </summary>
      ///
      /// <value>  The size of the step. </value>

      public double StepSize
      {
         get { return m_step_size; }
         // Writable; no validation is applied.
         set { m_step_size = value; }
      }
   }
}
