using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common
{
   using PelvoTor.clr;
   public class ColumnConfig
   {
      public ColumnConfig(string basePath, string[] columnHeaders, string[] defaultOrder)
      {
         m_base_path = basePath;

         string[] setDefaultOrder;
         if (defaultOrder == null || defaultOrder.Length == 0)
         {
            setDefaultOrder = columnHeaders;
         }
         else
         {
            setDefaultOrder = defaultOrder;
         }

         // set option
         LcUExOptionSet opt = new LcUExOptionSet();
         foreach (string header in columnHeaders)
         {
            // A width of -1 means not yet stored.
            opt.DefineFloat("width:" + header, -1,
            LcUOptionSetProfile.ePROFILE_NORMAL);
         }
         // The default order is the headers themselves when none is given.
         opt.DefineWideString("order", ArraytoString(setDefaultOrder), LcUOptionSetProfile.ePROFILE_NORMAL);
         LcUOption.DefineSet(m_base_path, opt,
            LcUOptionSetProfile.ePROFILE_NORMAL);
      }

      /// <summary>
      /// Reads the saved width of a column from its option, or -1 if it cannot be read
      /// The option name is m_base_path + width + Header
      /// </summary>
      public double GetWidth(string header)
      {
         double width = Double.NaN;
         // An unreadable option gives -1, matching the "not stored" default.
         if (LcUOption.TryGetFloat(m_base_path + ".width:" + header, ref width))
         {
            return width;
         }
         return -1;
      }

      /// <summary>
      /// When column width is modified, this is called to save it to an option
      /// The option name is m_base_path + width + Header
      /// </summary>
      public void SetWidth(string header, double width)
      {
         LcUOption.SetFloat(m_base_path + ".width:" + header, width);
      }

      public string[] Order
      {
         get
         {
            string order = string.Empty;
            LcUOption.GetWideString(m_base_path + ".order", out order);
            // Empty entries are dropped, so the trailing comma from ArraytoString adds no blank
            // column.
            return
               order.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
         }
         set { LcUOption.SetWideString(m_base_path + ".order", ArraytoString(value)); }
      }

      public void UnDefine()
      {
         LcUOption.Undefine(m_base_path);
      }

      // Joins the strings into a comma-separated list for storing in an option
      private string ArraytoString(string[] stringArray)
      {
         string wr_prefs = string.Empty;

         foreach (string s in stringArray)
         {
            // Every entry ends with a comma, so "A","B" gives "A,B,"; headers containing commas
            // would split on read.
            wr_prefs = wr_prefs + s + ",";
         }

         return wr_prefs;
      }

      readonly string m_base_path;
   }
}
