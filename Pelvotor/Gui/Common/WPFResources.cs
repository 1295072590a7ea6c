using Autodesk.Pelvotor.Gui.Common.View;
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Reflection;

namespace Autodesk.Pelvotor.Gui.Common
{
  public class WPFResources
  {

    public static void MergeCommonResources()
    {
      // Fails early because the merge below needs the WPF application object.
      if (Application.Current == null)
        throw new NullReferenceException("System.Windows.Application.Current must be set.");

      if (m_is_resource_merged)
        return;

      // Set before adding, so a second call never merges the dictionaries twice, even if an add
      // throws.
      m_is_resource_merged = true;

      Application.Current.Resources.MergedDictionaries.Add(SharedDictionaryManager.ColumnChooser);
      Application.Current.Resources.MergedDictionaries.Add(SharedDictionaryManager.LoginDialog);
      Application.Current.Resources.MergedDictionaries.Add(SharedDictionaryManager.SavedItemTree);
    }
    /// <summary>
    /// Retrives an image from the assembly embedded resources
    /// </summary>
    public static System.Drawing.Bitmap LoadBitmap(string path)
    {
      // Takes the calling assembly's name, so the path is looked up in the caller's resources, not
      // this one's.
      String name = Assembly.GetCallingAssembly().GetName().Name;
      Stream stream = Application.GetResourceStream(new Uri(String.Format("/{0};component/{1}", name, path), UriKind.Relative)).Stream;

      // Disposing the stream after creating a Bitmap can break it later, as GDI+ may read from it
      // lazily, so a copy that owns its own pixel data is returned instead.
      System.Drawing.Bitmap bitmap;
      using (System.Drawing.Bitmap source = new System.Drawing.Bitmap(stream))
        bitmap = new System.Drawing.Bitmap(source);
      stream.Dispose();
      return bitmap;
    }

    /// <summary>
    /// Retrives an image from the assembly embedded resources
    /// </summary>
    public static BitmapImage LoadImage(string relative_path)
    {
      String name = Assembly.GetCallingAssembly().GetName().Name;
      Stream stream = Application.GetResourceStream(new Uri(String.Format("/{0};component/{1}", name, relative_path), UriKind.Relative)).Stream;

      BitmapImage bitmap = new BitmapImage();
      bitmap.BeginInit();
      // OnLoad reads the whole image during EndInit, which is what allows the stream to be
      // disposed right after.
      bitmap.CacheOption = BitmapCacheOption.OnLoad;
      bitmap.StreamSource = stream;
      bitmap.EndInit();
      stream.Dispose();
      return bitmap;
    }

    private static bool m_is_resource_merged = false;
  }
}
