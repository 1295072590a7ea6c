/*
 * Dialog listing the message center's messages. It binds to the given MessageCenterVM, clears
 * messages through it, and marks a message seen when its list item is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Gui.Roamer
{
  public partial class MessageCenter : OKCancelDialog
  {
    public MessageCenter()
    {
      InitializeComponent();
    }

    public MessageCenter(MessageCenterVM data)
      : this()
    {
      m_data= data;
      DataContext= m_data;
    }

    private void ClearMessages(object sender, RoutedEventArgs e)
    {
      // The parameterless constructor leaves m_data null, so clearing then does nothing.
      if ( m_data!=null ) m_data.ClearMessages();
    }

    private void ListItemSelect(object sender, MouseButtonEventArgs e)
    {
      FrameworkElement fe= sender as FrameworkElement;
      if ( fe==null ) return;
      // The clicked element's DataContext is the message row it shows.
      MessageCenterData mcd= fe.DataContext as MessageCenterData;
      if ( mcd==null ) return;
      mcd.IsSeen= true;
    }

    MessageCenterVM m_data;
  }
}
