using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Application = System.Windows.Application;

namespace Autodesk.Pelvotor.Clash
{
  /// <summary>
  /// A view model class providing all facilities for maintaining an assignee from the Autodesk.Pelvotor.Gui.Interfaces provided service
  /// </summary>
  public class AssigneeVM : BaseVM
  {
    /// <summary>
    /// A maintained list of locally provided assignees. This remains throughout
    /// the existence of this view model class, meaning that locally provided assignees
    /// will always show up in any future provided assignee list. Also, instances of
    /// AssigneeVM that are replaced in terms of their selected assignee (created by the host)
    /// will show the local assignee WITHOUT an internal ID. Should this new instance be used,
    /// and the General -> Assignee dialog is then displayed again, it will attempt to ensure
    /// its current assignee which in this case would have the correct display name, but no
    /// internal ID, and would inadvertently ADD a duplicate name to the assignee list. To
    /// rectify, we add the currently selected assignee to this list upon change.
    /// </summary>
    private static List<ApiAssignee> s_local_assignees = new List<ApiAssignee>();

    private ApiAssignee m_assignee;
    private string m_assignee_string;
    private bool m_is_busy;
    private List<ApiAssignee> m_provided_assignees;
    private ApiAssignee m_extra_assignee;

    /// <summary>
    /// This provides the list of all assignees, including the respective local assignees
    /// as well as any external local assignees
    /// </summary>
    public IEnumerable<ApiAssignee> Values
    {
      get
      {
        // Local assignees come first, so an entry inserted at index 0 by BuildAssignee is what
        // FirstOrDefault returns.
        var r_val = (m_provided_assignees != null) ? s_local_assignees.Concat(m_provided_assignees).ToList() : s_local_assignees.ToList();
        if (m_extra_assignee != null)
        {
          // The extra assignee is always last and only exists for a required assignee not found in
          // the list.
          r_val.Add(m_extra_assignee);
        }
        return r_val;
      }
    }

    /// <summary>
    /// This determines if an assignee is valid for setting.  Because we give the user the chance to type a name,
    /// we may have an empty assignee but a valid name string, hence the double testing against both assignee and string.
    /// </summary>
    public bool AssigneeIsValid
    {
      get { return m_assignee != null || !string.IsNullOrWhiteSpace(m_assignee_string); }
    }

    /// <summary>
    /// Access to the selected assignee instance.  This is built if we've assigned using a name string that
    /// wasn't in the assignee list
    /// </summary>
    public ApiAssignee Assignee
    {
      get
      {
        // While the setter holds the lock, reading Assignee must not build one, since
        // BuildAssignee sets Assignee again.
        if (m_assignee == null && !m_block.IsLocked)
        {
          BuildAssignee();
        }
        return m_assignee;
      }
      set
      {
        using (m_block.Lock())
        {
          if (m_assignee != value)
          {
            ApiAssignee rq = null;
            if (value != null)
            {
              // Snaps to an existing list entry so the picker selects the instance it actually
              // holds.
              rq = Values.FirstOrDefault(a => value.Matches(a));
            }
            if (rq != null)
            {
              m_assignee = rq;
            }
            else
            {
              m_assignee = value;
              var nm = m_assignee?.DisplayName;
              if (!string.IsNullOrWhiteSpace(nm))
              {
                // An unmatched assignee with a name becomes a local assignee so later Values
                // lookups find it instead of adding a duplicate.
                s_local_assignees.Add(m_assignee);
                OnPropertyChanged(nameof(Values));
              }
            }
            OnPropertyChanged("Assignee");
            OnPropertyChanged("AssigneeIsValid");
          }
        }
      }
    }

    /// <summary>
    /// This supports the possibility of a user typing in a name - we back this with a string
    /// whose result is used in BuildAssignee() if the string doesn't match any assignees.
    /// </summary>
    public string AssigneeString
    {
      get
      {
        // With no typed text, the selected assignee's name is shown.
        if (m_assignee_string == null)
        {
          var nm = m_assignee?.DisplayName;
          if (nm != null)
          {
            return nm;
          }
        }
        return m_assignee_string;
      }
      set
      {
        if (m_assignee_string != value)
        {
          m_assignee_string = value;
          // Typing a name that differs from the selection drops the selection; BuildAssignee
          // recreates it from the text on the next read of Assignee.
          if (m_assignee != null && m_assignee.DisplayName != value)
          {
            Assignee = null;
          }
          OnPropertyChanged("AssigneeString");
          OnPropertyChanged("AssigneeIsValid");
        }
      }
    }

    public bool IsBusy
    {
      get { return m_is_busy; }
      set
      {
        m_is_busy = value;
        OnPropertyChanged("IsBusy");
      }
    }

    private Lockable m_block = new Lockable();

    /// <summary>
    /// Provides the assignee value for an item
    /// </summary>
    /// <param name="defaultAssignee"> the default instance if this viewmodel (or any Assignee without an internal ID) from the current assignees list</param>
    public AssigneeVM(Assignee defaultAssignee)
      : base("AssigneeVM")
    {
      // The provider answers asynchronously, so Values and Assignee may still be empty right after
      // construction.
      UpdateAssignees(defaultAssignee);
    }

    public void UpdateAssignees(Assignee startAssignee)
    {
      // Clears the state before the asynchronous load so the old selection does not linger.
      Assignee = null;
      AssigneeString = null;
      m_extra_assignee = null;
      if (AssigneeProvider.Provider != null)
      {
        // Passing false lets the provider return its previous result; ReloadAssignees passes true
        // to force a fresh load.
        AssigneeProvider.Provider.GetAssignees(false).ContinueWith(t =>
        {
          List<ApiAssignee> assignees = null;
          try
          {
            if (t.Result != null && t.Result.Assignees.Any())
            {
              assignees = t.Result.Assignees;
              // The same list instance means the provider handed back its cached result, so an
              // extra dispatch re-applies the start assignee.
              if (startAssignee != null && m_provided_assignees != null && ReferenceEquals(assignees, m_provided_assignees) && assignees.Count == m_provided_assignees.Count)
              {
                // If we haven't caused a reload via the refresh command, it is possible that no content will have changed,
                // since we just remember the last time this provider was used. This will result in the properties
                // assignee and values being unchanged, so the picker would never be reset with the latest content
                // of the assignees themselves. What we do here is try again to ensure that the starting assignee is set,
                // and more importantly that the assignees are reloaded. At the very least, we cause the picker value to be reassessed.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => EnsureAssignee(startAssignee, false)));
              }
            }
          }
          catch
          {
          }
          // The continuation runs off the UI thread, so the state used by bindings is updated
          // through the dispatcher.
          Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
              m_provided_assignees = assignees;
              EnsureAssignee(startAssignee, true);
            }));
        });
      }
      else
      {
        EnsureAssignee(startAssignee, false);
      }
    }

    /// <summary>
    /// Reloads the assignees from the provider
    /// </summary>
    public void ReloadAssignees()
    {
      m_assignee_string = null;
      // Clearing the static list affects every AssigneeVM instance, not just this one.
      s_local_assignees.Clear();
      if (AssigneeProvider.Provider != null)
      {
        // Captured before clearing so the same person can be reselected after the reload.
        var local_assignee = Assignee;

        Assignee = null;
        AssigneeString = null;
        m_provided_assignees = null;
        m_extra_assignee = null;
        // IsBusy stays true until the dispatched callback finishes, including when the load fails.
        IsBusy = true;

        AssigneeProvider.Provider.GetAssignees(true).ContinueWith(t =>
        {
          List<ApiAssignee> assignees = null;
          try
          {
            if (t.Result != null && t.Result.Assignees.Any())
            {
              assignees = t.Result.Assignees;
            }
          }
          catch
          {
          }
          // Invoke blocks the continuation until the UI update completes, unlike the BeginInvoke
          // in UpdateAssignees.
          Application.Current.Dispatcher.Invoke(new Action(() =>
            {
              m_provided_assignees = assignees;
              EnsureAssignee(local_assignee, true);
              IsBusy = false;
            }));
        });
      }
      else
      {
        OnPropertyChanged("Values");
      }
    }

    private void EnsureAssignee(Assignee reqdAssignee, bool raiseChanged)
    {
      // An assignee without a display name is never searched for or added as extra.
      if (reqdAssignee != null && !string.IsNullOrWhiteSpace(reqdAssignee.DisplayName))
      {
        Assignee = Values.FirstOrDefault(a => a.Matches(reqdAssignee));
        // Reads the getter, which may build an assignee from typed text instead of returning null.
        if (Assignee == null)  // anonymous user could not be retrieved
        {
          // insert an unknown user as local assignee
          m_extra_assignee = new ApiAssignee(reqdAssignee);
          // and try again
          Assignee = Values.FirstOrDefault(a => a.Matches(reqdAssignee));
          // When raiseChanged is true, Values is raised once below, so it is not raised twice.
          if (!raiseChanged)
          {
            OnPropertyChanged(nameof(Values));
          }
        }
      }
      if (raiseChanged)
      {
        OnPropertyChanged(nameof(Values));
      }
    }

    /// <summary>
    /// This is needed, at least in the dialog case, where assigning an assignee does not actually use the assignee instance,
    /// but instead uses an internal id or the anonymous assignee.  As such, when checking for assigned state, we need to be
    /// able to compare the assignee we've set to this dialog against what might already have been assigned.  This method,
    /// and not Equals(), is what we must use to perform that test.
    /// </summary>
    /// <param name="a">the Assignee to compare with</param>
    public bool Matches(Assignee a)
    {
      // Also true when both the typed string and a's name are null, since a?.DisplayName is null
      // for a null a, provided nothing is selected when a is null.
      return (a != null && m_assignee == a) || (m_assignee_string == a?.DisplayName && (a != null || m_assignee == null));
    }

    private void BuildAssignee()
    {
      if (!string.IsNullOrWhiteSpace(m_assignee_string))
      {
        // Reuses an existing entry whose name differs only in case rather than creating a
        // duplicate.
        var rq = Values.FirstOrDefault(a => string.Equals(a.DisplayName, m_assignee_string, StringComparison.CurrentCultureIgnoreCase));
        if (rq != null)
        {
          Assignee = rq;
          return;
        }
        // Inserted at index 0 so the FirstOrDefault below picks exactly this new entry.
        s_local_assignees.Insert(0, new ApiAssignee() { DisplayName = m_assignee_string });
        OnPropertyChanged("Values");
        Assignee = Values.FirstOrDefault();
      }
    }
  }
}
