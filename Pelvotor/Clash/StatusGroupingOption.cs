/*
 * Pairs a localised clash result status with a bindable flag; Value raises a change notification
 * only when it actually changes, so setting the same value again is silent.
 */
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Clash
{
  class StatusGroupingOption : BaseVM
  {
    private bool m_value;

    public LocalisedEnum<ClashResultStatus> Name { get; set; }
    public bool Value {
      get { return m_value; }
      set {
        if ( m_value != value ) {
          m_value = value;
          OnPropertyChanged( "Value" );
        }
      }
    }

    public StatusGroupingOption(LocalisedEnum<ClashResultStatus> name)
      : base("StatusGroupingOption")
    {
      Name = name;
    }

  }

}
