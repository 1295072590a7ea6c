/*
 * View model for an assignee picker that merges three sources: a shared list of locally entered
 * names, a list fetched asynchronously from AssigneeProvider, and one extra entry for a requested
 * assignee found in neither. It tracks a selected entry and free typed text: setting Assignee
 * snaps to an equivalent list entry, and typing a different name clears the selection. Provider
 * results are applied on the UI thread through the dispatcher, then EnsureAssignee reselects the
 * wanted assignee.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Lockable = Autodesk.Pelvotor.Gui.Common.Lockable;

namespace Autodesk.Pelvotor.Roamer.UI
{
  public static class AssigneeExtensions
  {
    /// <summary>
    /// Compares InternalId when both are non-blank, otherwise display names ignoring case, so with
    /// a blank id "Smith" matches "SMITH".
    /// </summary>
    public static bool Matches(this Assignee a, Assignee b)
    {
      if (b == null)
        return false;
      if (!string.IsNullOrWhiteSpace(a.InternalId) && !string.IsNullOrWhiteSpace(b.InternalId))
        return string.Equals(a.InternalId, b.InternalId);
      return string.Equals(a.DisplayName, b.DisplayName, StringComparison.CurrentCultureIgnoreCase);
    }
  }

  public class AssigneeVM : BaseVM
  {
    private Lockable m_block = new Lockable();
    /// <summary>
    /// Static: names added by any instance show in every AssigneeVM until ReloadAssignees clears
    /// them.
    /// </summary>
    private static List<ApiAssignee> s_local_assignees = new List<ApiAssignee>();

    private ApiAssignee m_assignee;
    private string m_assignee_string;
    private bool m_is_busy = false;

    private List<ApiAssignee> m_provided_assignees;
    private ApiAssignee m_extra_assignee;

    public IEnumerable<ApiAssignee> Values
    {
      get
      {
        // Order is local names, then provider list, then extra entry; a null provider list is
        // skipped.
        var assignees = m_provided_assignees == null
                              ? s_local_assignees.ToList()
                              : s_local_assignees.Concat(m_provided_assignees).ToList();
        if (m_extra_assignee != null)
          assignees.Add(m_extra_assignee);
        return assignees;
      }
    }

    public bool AssigneeIsValid => m_assignee != null || !string.IsNullOrWhiteSpace(m_assignee_string);

    public ApiAssignee Assignee
    {
      get
      {
        // The lock stops re-entrant reads during the setter from building an entry out of the
        // typed text.
        if (m_assignee == null && !m_block.IsLocked)
          BuildAssignee();
        return m_assignee;
      }
      set
      {
        using (var l = m_block.Lock())
        {
          if (m_assignee != value)
          {
            ApiAssignee match = null;
            // Reusing an equivalent entry keeps the selection one of the list's own items; an
            // unmatched value with a non-blank name joins the shared local list.
            if (value != null)
              match = Values.FirstOrDefault(a => value.Matches(a));
            if (match != null)
              m_assignee = match;
            else
            {
              m_assignee = value;
              if (!string.IsNullOrWhiteSpace(m_assignee?.DisplayName))
              {
                s_local_assignees.Add(m_assignee);
                OnPropertyChanged("Values");
              }
            }
            OnPropertyChanged("Assignee");
            OnPropertyChanged("AssigneeIsValid");
          }
        }
      }
    }

    public string AssigneeString
    {
      get
      {
        if (m_assignee_string == null && m_assignee != null)
          return m_assignee.DisplayName;
        return m_assignee_string;
      }
      set
      {
        // While the Assignee setter holds the lock with nothing selected, blank text from the
        // binding is ignored.
        if (string.IsNullOrWhiteSpace(value) && m_assignee == null && m_block.IsLocked)
          return;
        if (m_assignee_string != value)
        {
          m_assignee_string = value;
          if (m_assignee != null && m_assignee.DisplayName != value)
            Assignee = null;
          OnPropertyChanged("AssigneeString");
          OnPropertyChanged("AssigneeIsValid");
        }
      }
    }

    public bool IsBusy
    {
      get
      {
        return m_is_busy;
      }
      set
      {
        m_is_busy = value;
        OnPropertyChanged("IsBusy");
      }
    }

    public AssigneeVM(Assignee defaultAssignee)
      : base("AssigneeVM")
    {
      UpdateAssignees(defaultAssignee);
    }

    public void UpdateAssignees(Assignee startAssignee)
    {
      Assignee = null;
      AssigneeString = null;
      m_extra_assignee = null;

      if (AssigneeProvider.Provider != null)
      {
        // Runs on a worker thread; a faulted task or empty result leaves assignees null, so Values
        // falls back to the local and extra entries.
        AssigneeProvider.Provider.GetAssignees(false).ContinueWith(t =>
          {
            List<ApiAssignee> assignees = null;
            try
            {
              if (t.Result != null && t.Result.Assignees.Any())
              {
                assignees = t.Result.Assignees;
                // If the provider hands back the very list already held, the start assignee is
                // reselected early without a Values notification.
                if (startAssignee != null
                  && m_provided_assignees != null
                  && assignees == m_provided_assignees
                  && assignees.Count == m_provided_assignees.Count)
                {
                  System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                      EnsureAssignee(startAssignee, false);
                    }));
                }
              }
            }
            catch
            {
            }
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
              new Action(() =>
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

    public void ReloadAssignees()
    {
      m_assignee_string = null;
      s_local_assignees.Clear();

      if (AssigneeProvider.Provider == null)
      {
        OnPropertyChanged("Values");
      }
      else
      {
        // Captured before clearing so it is reselected once the new list arrives; the cleared text
        // keeps this read from building an entry.
        ApiAssignee current_assignee = Assignee;
        Assignee = null;
        AssigneeString = null;
        m_provided_assignees = null;
        m_extra_assignee = null;
        IsBusy = true;
        AssigneeProvider.Provider.GetAssignees(true).ContinueWith(t =>
        {
          List<ApiAssignee> assignees = null;
          try
          {
            if (t.Result != null && t.Result.Assignees.Any())
              assignees = t.Result.Assignees;
          }
          catch
          {
          }
          // Invoke blocks the worker until the list is applied and IsBusy is cleared.
          System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            m_provided_assignees = assignees;
            EnsureAssignee(current_assignee, true);
            IsBusy = false;
          }));
        });
      }
    }

    /// <summary>
    /// A copy of an unmatched request becomes the extra entry at the end of Values and is selected.
    /// Values is raised once when raiseChanged is set, otherwise only if that extra entry was
    /// added.
    /// </summary>
    private void EnsureAssignee(Assignee reqdAssignee, bool raiseChanged)
    {
      if (reqdAssignee != null && !string.IsNullOrWhiteSpace(reqdAssignee.DisplayName))
      {
        Assignee = Values.FirstOrDefault(a => a.Matches(reqdAssignee));
        if (Assignee == null)
        {
          m_extra_assignee = new ApiAssignee(reqdAssignee);
          Assignee = Values.FirstOrDefault(a => a.Matches(reqdAssignee));
          if (!raiseChanged)
            OnPropertyChanged("Values");
        }
      }
      if (raiseChanged)
        OnPropertyChanged("Values");
    }

    public bool Matches(Assignee a)
    {
      // The text comparison is case-sensitive; a null argument with no typed text also returns
      // true.
      return (a != null && m_assignee == a) || m_assignee_string == a?.DisplayName;
    }

    /// <summary>
    /// An unmatched name is inserted at the front of the local list, so Values.FirstOrDefault
    /// selects it: typing "Lee" with no match selects a new "Lee" entry.
    /// </summary>
    private void BuildAssignee()
    {
      if (!string.IsNullOrWhiteSpace(m_assignee_string))
      {
        var assignee = Values.FirstOrDefault(a => string.Equals(a.DisplayName, m_assignee_string, StringComparison.CurrentCultureIgnoreCase));
        if (assignee != null)
        {
          Assignee = assignee;
        }
        else
        {
          s_local_assignees.Insert(0, new ApiAssignee()
          {
            DisplayName = m_assignee_string,
          });
          OnPropertyChanged("Values");
          Assignee = Values.FirstOrDefault();
        }
      }
    }
  }
}
