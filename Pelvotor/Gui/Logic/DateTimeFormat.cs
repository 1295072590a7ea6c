using System;

namespace Autodesk.Pelvotor.Gui.Logic 
{
   /// <summary>
   /// Defines the DateTime format as an enumeration
   /// </summary>

   public enum DateTimeFormat  
   {
       /// <summary>
       /// The date time form of short date.
       /// </summary>
       
       ShortDate   ,   
       
       /// <summary>
       /// The date time form of long date.
       /// </summary>
       
       LongDate    ,   
       
       /// <summary>
       /// The date time form of short time.
       /// </summary>
       
       ShortTime   ,   
       
       /// <summary>
       /// The date time form of long time.
       /// </summary>
       
       LongTime    ,   
       
       /// <summary>
       /// The date time form of long date short time.
       /// </summary>
       
       LongDateShortTime     ,
       
       /// <summary>
       /// The date time form of long date long time.
       /// </summary>
       
       LongDateLongTime      ,   
       
       /// <summary>
       /// The date time form of short date short time.
       /// </summary>
       
       ShortDateShortTime    ,   
       
       /// <summary>
       /// The date time form of short date long time.
       /// </summary>
       
       ShortDateLongTime,
	   
      /// <summary>
      /// The user has created a custom format.
      /// </summary>

      Custom
   }
}
