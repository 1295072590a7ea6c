/*
 * Picks the status icon for a clash row in a WPF multi-binding that supplies the localised status
 * and the row's view model. The row's kind chooses the image family and the status value the
 * variant, and the result is a frozen BitmapImage loaded from the plugin's packed resources.
 */
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Gui.Common;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Autodesk.Pelvotor.Clash
{
  internal class StatusIconConverter : IMultiValueConverter
  {
    private const string IMAGE_BASE_URI = "pack://application:,,,/Pelvotor.Clash.Plugin;component/Resources/Images/Clash_";
    object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // Any other count, or a null or wrong-typed value below, leaves the target unchanged.
      if (values.Length != 2)
        return Binding.DoNothing;

      LocalisedEnum<ClashResultStatus> status = values[0] as LocalisedEnum<ClashResultStatus>;
      ClashIssueVM result = values[1] as ClashIssueVM;

      // The target property must accept a BitmapImage, such as one typed as ImageSource.
      if (result != null && status != null && targetType.IsAssignableFrom(typeof(BitmapImage)))
      {
        string source = "Result";
        // A group row takes "Group", a result inside a group takes "Result_Grouped", and a
        // standalone result takes "Result"; a grouped result with status value X gives
        // "Clash_Result_Grouped_X.png".
        if (result.IsGroup)
          source = "Group";
        else if (result.ParentGroup != null)
          source = "Result_Grouped";

        Uri src = new Uri(IMAGE_BASE_URI + source + '_' + status.Value.ToString() + ".png");
        BitmapImage bmp = new BitmapImage();

        bmp.BeginInit();
        bmp.UriSource = src;
        bmp.EndInit();

        // A frozen bitmap cannot be modified and can be shared across threads.
        bmp.Freeze();

        return bmp;
      }

      return Binding.DoNothing;
    }

    object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
