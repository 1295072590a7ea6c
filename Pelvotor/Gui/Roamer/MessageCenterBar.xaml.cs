/*
 * Status-bar control that owns a MessageCenterVM and opens or closes the floating MessageCenter
 * window to follow the view model's IsOpen flag. The window shares the same view model, so both
 * show the same messages. The window's owner is the main application window. Whichever way the
 * window closes, its Closed handler clears the reference and resets IsOpen to false, keeping flag
 * and window in step. A converter here maps a message category to an icon name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Weave.Wpf.Enums;

namespace Autodesk.Pelvotor.Gui.Roamer
{
  public partial class MessageCenterBar : UserControl
  {
    public MessageCenterVM Data
    {
      get { return m_data; }
    }

    public MessageCenterBar()
    {
      // The view model is created, subscribed and set as DataContext before InitializeComponent,
      // so bindings find it in place.
      m_data= new MessageCenterVM();
      m_data.PropertyChanged+= data_PropertyChanged;

      this.DataContext= m_data;
      InitializeComponent();
    }

    void data_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if ( e.PropertyName=="IsOpen" )
      {
        if ( m_data.IsOpen )
        {
          // Open the floating window
          m_msgWin= new MessageCenter(m_data) as MessageCenter;
          // Sets the native main window as the owner of the WPF window through its handle, so the
          // message window stays above it.
          WindowInteropHelper h= new WindowInteropHelper(m_msgWin);
          h.Owner= Api.Application.Gui.MainWindow.Handle;
          m_msgWin.Closed+= (object s, EventArgs ce) =>
            {
              m_msgWin= null;
              // If the window was closed by other means than the statusbar, the data must be updated
              m_data.IsOpen= false;
            };
          m_msgWin.Show();
        }
        else
        {
          // Close the floating window
          if ( m_msgWin!=null )
          {
            // Close fires Closed, which also clears m_msgWin and sets IsOpen false. IsOpen is
            // already false, so its setter raises no second notice.
            m_msgWin.Close();
            m_msgWin= null;
          }
        }
      }
    }

    MessageCenterVM m_data;
    MessageCenter m_msgWin;
  }

  /// <summary>
  /// Convert message center category to image
  /// </summary>
  internal class MessageCategoryToImage : System.Windows.Data.IValueConverter
  {
    /// <summary>
    /// Convert from message center category to image
    /// </summary>
    /// <param name="value">Message center category</param>
    /// <returns>Image</returns>
    object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Values that are not a category, and categories without an icon, give Binding.DoNothing,
      // which leaves the bound target unchanged.
      if ( value!= null && value is MessageCenterCategory )
      {
        try
        {
          MessageCenterCategory category= (MessageCenterCategory) value;
          switch ( category )
          {
            case MessageCenterCategory.Error:
            {
              return WeaveIconName.Critical;
            }
            case MessageCenterCategory.Warning:
            {
              return WeaveIconName.Warning;
            }
            case MessageCenterCategory.Information:
            {
              return  WeaveIconName.Information;
            }

            default:
              break;
          }
        }
        catch
        {
          // Eat the exception
        }
      }
      return System.Windows.Data.Binding.DoNothing;
    }

    object System.Windows.Data.IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Conversion is one-way only.
      throw new NotSupportedException();
    }
  }
}
