/*
 * Maps each column-definition type to a creator delegate in a static dictionary shared by all
 * callers. CreateColumn looks up the exact runtime type from GetType, so subclasses of a
 * registered type do not match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.View
{
   static public class BindingDataGridColumnFactory
   {
      /// <summary>
      /// Dictionary.Add throws ArgumentException if columnType is already registered.
      /// </summary>
      static public void RegisterColumnType(Type columnType, BindingDataGridColumnCreator makeFunction)
      {
         m_column_types.Add(columnType, makeFunction);
      }

      /// <summary>
      /// Returns null when the type is unregistered or was registered with a null creator.
      /// </summary>
      static public DataGridBoundColumn CreateColumn(IBindingDataGridColumn columnDef)
      {
         Type columnType = columnDef.GetType();
         BindingDataGridColumnCreator creator;
         if ( m_column_types.TryGetValue(columnType, out creator) && creator != null )
         {
            return creator(columnDef);
         }

         return null;
      }

      #region Private Members

      static private Dictionary<Type, BindingDataGridColumnCreator> m_column_types = new Dictionary<Type, BindingDataGridColumnCreator>();

      #endregion
   }
}
