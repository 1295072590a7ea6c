/*
 * A modal OK/Cancel dialog that edits a single Delay value and binds its markup to itself, so
 * changes to Delay reach the view through property-change notification.
 */
using System.ComponentModel;
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
  public partial class EditCutDialog : OKCancelDialog, INotifyPropertyChanged
  {
    double m_delay;
    public double Delay
    {
      get { return m_delay; }
      set
      {
        m_delay = value;
        PropertyChanged?.Invoke( this, new PropertyChangedEventArgs(nameof(Delay)));
      }
    }

    public EditCutDialog()
    {
      // Set before InitializeComponent so the markup's bindings find this dialog as their source
      // as they are created.
      DataContext = this;
      InitializeComponent();
    }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
