using System.Linq;

using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Clash
{
  public class ReportDriverVM : BaseVM
  {
    private string m_name;
    private string m_internalName;

    public ReportDriverVM(string driverName, string internalName) : base("ReportDriverVM")
    {
      m_name = driverName;
      m_internalName = internalName;
    }

    public string UserName { get { return m_name; } }
    public string InternalName { get { return m_internalName; } }
  }

  public class ReportFormatterVM : BaseVM
  {
    private string m_name;

    public ReportFormatterVM(string reportFormatterName) : base("ReportFormatterVM")
    {
      m_name = reportFormatterName;
    }

    public string UserName { get { return m_name; } }
  }

  public class ReportGroupModeVM : BaseVM
  {
    private string m_group_mode_name;

    public ReportGroupModeVM(string groupModeName) : base("ReportGroupModeVM")
    {
      m_group_mode_name = groupModeName;
    }

    public string GroupModeName { get { return m_group_mode_name; } }
  }

  public class ReportFieldVM : BaseVM, ICheckedItemVM
  {
    private string m_user_name;
    private bool m_is_checked;
    private int m_index;

    public ReportFieldVM(LcClReportField reportField, int index) : base("ReportFieldVM")
    {
      // The user name is read once at construction; only the checked state is refreshed later.
      reportField.GetUserNameW(out m_user_name);
      m_is_checked = reportField.GetEnabled();
      m_index = index;
    }

    /// <summary>
    /// The setter ignores the value, since report fields cannot be renamed from here.
    /// </summary>
    public string Text { get { return m_user_name; } set { /* Fields in report are fixed - no write access*/ } }
    public bool? IsChecked { get { return m_is_checked; } set { /* Fields in report are fixed - no write access*/ } }
    public bool IsEnabled { get { return true; } set { /* Fields in report are fixed - no write access*/} }

    public void SetIsChecked()
    {
      // The report fields are defined in a global list which can change
      // (e.g. you can edit the list via the com API), after a
      // generation event. Therefore ensure the field is still derived from the
      // same group mode by checking it's index.
      LcClReportField field = LcClClashReport.GetReportField(m_index);
      // The global field list may have changed since construction. If there is no field at the
      // stored index, the current checked state is kept.
      if (field != null)
      {
        // PropertyChanged is raised only when the enabled flag actually differs, which avoids
        // unnecessary UI updates.
        if (m_is_checked != field.GetEnabled())
        {
          m_is_checked = field.GetEnabled();
          base.OnPropertyChanged(Autodesk.Pelvotor.Gui.Utilities.PropertyUtils.GetName(() => IsChecked));
        }
      }
    }
  }

}
