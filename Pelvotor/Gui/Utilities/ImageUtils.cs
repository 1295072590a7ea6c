using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Autodesk.Pelvotor.Gui.Utilities
{
  public static class ImageUtils
  {
    /// <summary>
    /// Given a filename, searches for the resource and returns it as an array of Images.
    /// </summary>
    /// <param name="files">Array of file names of bitmaps to load.</param>
    /// <returns>Returns an array of Images pointing to bitmaps.</returns>
    public static Image[] LoadImages(string[] files)
    {
      // Files that cannot be found leave null in their slot, so the result keeps the same indexes
      // as files.
      Image[] results = new Image[files.Length];

      for (int i = 0; i != files.Length; ++i)
      {
        string filename;
        if (FindImage(files[i], out filename))
        {
          // Icon files are loaded differently from other images,
          // so we need to test the extension.
          Image image;
          FileInfo fileinfo = new FileInfo(filename);
          string extension = fileinfo.Extension;

          // The extension check ignores case, so both .ICO and .ico are loaded as icons.
          if (extension.Equals(".ico", StringComparison.OrdinalIgnoreCase))
          {
            image = ImageFromIcon(filename);
          }
          else
          {
            image = Image.FromFile(filename);
          }

          results[i] = image;
        }
      }

      return results;
    }

    /// <summary>
    /// Loads the image a command's icon Uri names (LogCommandButton shows it); a file Uri or a
    /// relative one is looked up like LoadImages does. Null when there is none or it is not found.
    /// </summary>
    public static Image ImageFromUri(Uri icon)
    {
      if (icon == null)
        return null;
      string file = icon.IsAbsoluteUri ? (icon.IsFile ? icon.LocalPath : null) : icon.OriginalString;
      if (string.IsNullOrEmpty(file))
        return null;
      return LoadImages(new string[] { file })[0];
    }

    /// <summary>
    /// Loads an image from an .ico file
    /// </summary>
    /// <param name="image_file">path to the icon file</param>
    /// <returns></returns>
    public static Image ImageFromIcon(string image_file)
    {
      Icon tempIcon = new Icon(image_file);

      if (tempIcon != null)
      {
        Bitmap bmp = tempIcon.ToBitmap();
        // The image is copied through a GDI HBITMAP; neither the temporary bitmap nor the handle
        // is released here.
        return Image.FromHbitmap(bmp.GetHbitmap());
      }

      return null;
    }

    /// <summary>
    /// Given a filename, searches for the resource and returns as an array of Icons.
    /// </summary>
    /// <param name="files">Array of file names to load.</param>
    /// <returns>Array of Icons.</returns>
    public static Icon[] LoadIcons(string[] files)
    {
      Icon[] results = new Icon[files.Length];

      for (int i = 0; i != files.Length; ++i)
      {
        string filename;
        if (FindImage(files[i], out filename))
        {
          results[i] = new Icon(filename);
        }
      }

      return results;
    }

    /// <summary>
    /// Returns false and null, and logs the path, when the file is not found in the image
    /// subdirectory.
    /// </summary>
    public static bool FindImage(string file, out string imageFile)
    {
      string imgfile = string.Empty;

      if (!PelvoTor.clr.LcUResource.FindDataFile(DisplaySettings.ImageSubDir, file, out imgfile, 60u))
      {
        DisplaySettings.LogMissingImage(DisplaySettings.ImageSubDir + "\\" + file);

        imageFile = null;
        return false;
      }
      else
      {
        imageFile = imgfile;
        return true;
      }
    }

    /// <summary>
    /// Takes an array of Bitmap images and makes the transparency key a given colour.
    /// </summary>
    /// <param name="images">Reference to an array of Images to be modified.</param>
    /// <param name="transKey">Colour of the transparency key.</param>
    public static void MakeTransparent(ref Image[] images, System.Drawing.Color transKey)
    {
      foreach (Image image in images)
      {
        Bitmap mskbmp = image as Bitmap;
        if (mskbmp != null)
        {
          // Only Bitmap entries change; null and non-bitmap entries are skipped.
          mskbmp.MakeTransparent(transKey);
        }
      }
    }

  };
}
