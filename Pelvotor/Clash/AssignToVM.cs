using Autodesk.Pelvotor.Api;
using System.ComponentModel;


namespace Autodesk.Pelvotor.Clash
{
  /// <summary>
  /// This view model provides both the assignee picker and the notes string, and ensures
  /// validity of both values before the assignment dialog can be submitted
  /// </summary>
  public class AssignToVM : AssigneeVM
  {
    private string m_notes;
    public AssignToVM()
      : base(null)
    {
      // Any property change, including Notes and the inherited assignee properties, can change
      // DialogIsValid, so it is re-raised for all of them.
      PropertyChanged += Assignee_PropertyChanged;
    }

    private void Assignee_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Skipping DialogIsValid itself stops the handler from re-raising its own notification
      // forever.
      if (e.PropertyName != "DialogIsValid")
      {
        OnPropertyChanged("DialogIsValid");
      }
    }

    /// <summary>
    /// The Assignee that has already been assigned to an item.  This instance is NOT
    /// set at the moment the view model is instantiated; it should only be set if
    /// we're running an assignment against potentially pre-existing assignees.
    /// </summary>
    public Assignee PreviousAssigned { get; set; }

    /// <summary>
    /// The notes typed by the user and to assign to the selected items
    /// </summary>
    public string Notes
    {
      get { return m_notes; }
      set
      {
        m_notes = value;
        OnPropertyChanged("Notes");
      }
    }

    /// <summary>
    /// This determines if the selected person is indeed valid for assignment. We count
    /// an empty assignee as invalid, and one matching the existing assignee as invalid
    /// unless notes have been given, as assignment WILL NOT be possible otherwise, and
    /// allowing OK to be set for either of these would not make sense to the user.
    /// </summary>
    public bool DialogIsValid
    {
      // Valid only with an assignee or typed name, and then either different from PreviousAssigned
      // or carrying notes; Matches returns false when PreviousAssigned is null.
      get { return AssigneeIsValid && (!Matches(PreviousAssigned) || !string.IsNullOrEmpty(Notes)); }
    }
  }
}
