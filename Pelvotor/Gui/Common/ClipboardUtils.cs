using System.Linq;
using System.Windows;
using System.Runtime.InteropServices;
using System.Threading;

namespace Autodesk.Pelvotor.Gui.Common
{
   /// <summary>
   /// A set of utility methods that provide static access to
   /// the System.Windows.Clipboard.
   /// Allows UI code in global scope to access multiple, 
   /// threaded locations in code that require copy-paste support.
   /// </summary>
   public static class ClipboardUtils
   {
      /// <summary>
      /// Returns the data stored on the Clipboard in the specified data format.
      /// </summary>
      /// <param name="format">The format of the data to retrieve.</param>
      public static object GetData(string format)
      {
         object data = null;

         /// Sometimes retrieving clipboard information will throw an
         /// error because the clipboard is currently in use.
         for (int i = 0; i < 3; ++i)
         {
            try
            {
               data = Clipboard.GetData(format);
            }
            catch (COMException)
            {
               Thread.Sleep(i * 10);
               continue;
            }

            // Success ends the loop; a failure continues to the next attempt.
            break;
         }

         return data;
      }

      /// <summary>
      /// Stores data in the Windows Clipboard in the specified format.
      /// </summary>
      /// <param name="format">The format of the data to set.</param>
      /// <param name="data">The data to store on the Clipboard.</param>
      public static void SetData(string format, object data)
      {
         /// Sometimes setting clipboard information will throw an
         /// error because the clipboard is currently in use.
         for (int i = 0; i < 3; ++i)
         {
            try
            {
               Clipboard.SetData(format, data);
            }
            catch (COMException)
            {
               Thread.Sleep(i * 10);
            }
         }
      }

      /// <summary>
      /// Retrieves text data from the Clipboard.
      /// </summary>
      public static string GetText()
      {
         string text = null;

         /// Sometimes retrieving clipboard information will throw an
         /// error because the clipboard is currently in use.
         for (int i = 0; i < 3; ++i)
         {
            try
            {
               text = Clipboard.GetText();
            }
            catch (COMException)
            {
               Thread.Sleep(i * 10);
               continue;
            }

            break;
         }

         return text;
      }

      /// <summary>
      /// Places text on the Clipboard.
      /// </summary>
      /// <param name="text">The text to be stored on the Clipboard.</param>
      public static void SetText(string text)
      {
         /// Sometimes setting clipboard information will throw an
         /// error because the clipboard is currently in use.
         for (int i = 0; i < 3; ++i)
         {
            try
            {
               Clipboard.SetText(text);
            }
            catch (COMException)
            {
               Thread.Sleep(i * 10);
            }
         }
      }
      /// <summary>
      /// Retrieves the System.Windows.IDataObject that is currently on the system Clipboard.
      /// </summary>
      public static IDataObject GetDataObject()
      {
         IDataObject dataObject = null;

         /// Sometimes retrieving clipboard information will throw an
         /// error because the clipboard is currently in use.
         for (int i = 0; i < 3; ++i)
         {
            try
            {
               dataObject = Clipboard.GetDataObject();
            }
            catch (COMException)
            {
               Thread.Sleep(i * 10);
               continue;
            }

            break;
         }

         return dataObject;
      }

      /// <summary>
      /// Places nonpersistent data on the system Clipboard.
      /// </summary>
      /// <param name="dataObject">The System.Windows.IDataObject to be placed on the Clipboard.</param>
      public static void SetDataObject(IDataObject dataObject)
      {
         /// Sometimes setting clipboard information will throw an
         /// error because the clipboard is currently in use.
         for (int i = 0; i < 3; ++i)
         {
            try
            {
               Clipboard.SetDataObject(dataObject);
            }
            catch (COMException)
            {
               Thread.Sleep(i * 10);
            }
         }
      }

      /// <summary>
      /// Indicates whether the system Clipboard contains data in the specified format.
      /// </summary>
      /// <param name="format">The format of the data to look for.</param>
      public static bool ContainsData(string format)
      {
         bool containsData = false;

         /// Sometimes retrieving clipboard information will throw an
         /// error because the clipboard is currently in use.
         for (int i = 0; i < 3; ++i)
         {
            try
            {
               containsData = Clipboard.ContainsData(format);
            }
            catch (COMException)
            {
               Thread.Sleep(i * 10);
               continue;
            }

            break;
         }

         return containsData;
      }

      /// <summary>
      /// Indicates whether the Windows Clipboard contains text data.
      /// </summary>
      public static bool ContainsText()
      {
         bool containsText = false;

         /// Sometimes retrieving clipboard information will throw an
         /// error because the clipboard is currently in use.
         for (int i = 0; i < 3; ++i)
         {
            try
            {
               containsText = Clipboard.ContainsText();
            }
            catch (COMException)
            {
               Thread.Sleep(i * 10);
               continue;
            }

            break;
         }

         return containsText;
      }

      /// <summary>
      /// Removes any data from the Windows Clipboard.
      /// </summary>
      public static void Clear()
      {
         /// Sometimes clearing the clipboard will throw an
         /// error because the clipboard is currently in use.
         for (int i = 0; i < 3; ++i)
         {
            try
            {
               Clipboard.SetDataObject(new DataObject());
            }
            catch (COMException)
            {
               Thread.Sleep(i * 10);
            }
         }
      }
   }
}
