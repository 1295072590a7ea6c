namespace PelvoTor.Gui.Logic
{
   /// <summary>
   /// Spins through list of strings
   /// TRCMUGS-6448 Extended LogListControl for this since its functionality is analogous
   /// </summary>
   public class LogSpinControl : LogListControl
   {
      #region Construction
      /// <summary>
      /// All behaviour is inherited from LogListControl.
      /// </summary>
      public LogSpinControl()
      {
      }
      /// <summary>
      /// Passes the sorting choice to the base list.
      /// </summary>
      public LogSpinControl(bool sortedList)
         : base(sortedList)
      {
      }
      #endregion
   }
}
