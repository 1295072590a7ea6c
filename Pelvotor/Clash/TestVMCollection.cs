using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Gui;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Plugins;
using Lockable = Autodesk.Pelvotor.Gui.Utilities.Lockable;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using System.Reflection;

using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Commands;



namespace Autodesk.Pelvotor.Clash
{
  using LcUError = PelvoTor.clr.LcUError;
  using LcUOptionSet = PelvoTor.clr.LcUOptionSet;
  /// <summary>
  /// Holds a list of TestVMs, one for each ClashTest held in the
  /// API TestsData member.
  /// </summary>
  public class TestVMCollection : ObservableCollection<ClashTestVM>, IDisposable
  {
    /// <summary>
    /// Build the instance, hand it to the service and fill it with the current tests.
    /// </summary>
    internal static void Construct(IClashService service, IUIService uiService, IEventAggregator event_aggregator)
    {
      // The service must hold the collection before the list is filled, because TestsDataChanged
      // reads Service.Tests.Count and TestsListChanged subscribers may reach the list through the
      // service.
      TestVMCollection collection = new TestVMCollection(service, uiService, event_aggregator);
      service.Tests = collection;
      collection.BuildTestsList();
    }

    private readonly Dictionary<Guid, ClashHierarchyVM> m_vm_dictionary = new Dictionary<Guid, ClashHierarchyVM>();
    private readonly HashSet<Guid> m_path_to_expanded = new HashSet<Guid>();

    private TestVMCollection(IClashService service, IUIService uiService, IEventAggregator event_aggregator)
    {
      Service = service;
      UIService = uiService;
      Aggregator = event_aggregator;
      SuppressTestsResetLock = new Lockable();
      InNotifyProcessingLock = new Lockable();
      SuppressDeltaProcessingLock = new Lockable();
      SuppressPropagateUpdate = new Lockable();
      Aggregator.GetEvent<ModelLoadedChanged>().Subscribe(ModelLoadedChanged);
      Aggregator.GetEvent<ModelLoadedChanging>().Subscribe(ModelLoadedChanging);
      Pelvotor.Api.Application.MainDocument.GetClash().TestsData.Changed += TestsDataChanged;
    }

    /// <summary>
    /// Use this lock to suppress updating the list of tests (potentially slow
    /// process).
    /// </summary>
    public Lockable SuppressTestsResetLock { get; private set; }

    /// <summary>
    /// Used in situations where a lot of changes are being made via the API and
    /// it is not wanted to respond to each individually.
    /// </summary>
    private Lockable SuppressDeltaProcessingLock { get; set; }

    /// <summary>
    /// Lock that can suppress the TestsDataChanged notification from the API -
    /// this is needed for initial load and also in case the user switches tests
    /// preserving the order of the list is important.
    /// </summary>
    private Lockable InNotifyProcessingLock { get; set; }

    /// <summary>
    /// While taken, TestsDataChanged notifications only move issues between
    /// their parents instead of being fully processed.
    /// </summary>
    public Lockable SuppressPropagateUpdate { get; private set; }

    /// <summary>
    /// With isBulk, delta processing is suppressed until the returned object is disposed, and the
    /// given tests are then refreshed in one pass.
    /// </summary>
    public IDisposable RunOperation(IEnumerable<ClashTestVM> tests, bool isBulk = true, bool rebuildAfter = true)
    {
      // Any op that uses the API needs a cancelled edit or bad things may happen
      //(such as reference returned from API being destroyed).
      Aggregator.GetEvent<ForceCancelEdit>().Publish(true);
      if (isBulk)
        return new APIBulkOperation(this, tests, rebuildAfter);
      return new APIOperation(this);
    }


    public IDisposable RunOperation(bool isBulk = true, bool rebuildAfter = true)
    {
      // Uses the test currently selected in the UI; throws if none is selected.
      ClashTestVM test = UIService.CurrentTest;
      if (test == null)
        throw new ArgumentNullException("test");
      return RunOperation(test.AsEnumerable(), isBulk, rebuildAfter);
    }

    public IDisposable RunOperation(ClashTestVM test, bool rebuildAfter = true)
    {
      if (test == null)
        throw new ArgumentNullException("test");
      return RunOperation(test.AsEnumerable(), true, rebuildAfter);
    }


    private void ModelLoadedChanging(bool value)
    {
      SuppressDeltaProcessingLock.AcquireLock();
    }
    private void ModelLoadedChanged(bool value)
    {
      SuppressDeltaProcessingLock.ReleaseLock();
      BuildTestsList();
      // Expansion state belongs to the previous model and is discarded once the new list is built.
      m_path_to_expanded.Clear();
    }

    /// <summary>
    /// Notifications are dropped while a bulk operation or model load holds
    /// SuppressDeltaProcessingLock, or while one is already being handled under
    /// InNotifyProcessingLock. Any bulk operation refreshes its tests itself when it ends.
    /// </summary>
    private void TestsDataChanged(object sender, SavedItemChangedEventArgs e_const)
    {
      // TestsDataChanged handling can be suppressed
      if (InNotifyProcessingLock.IsLocked)
      {
        LcUError.LogWideString("TestVMCollection.SuppressDeltaProcessingLock nesting detected");
      }
      // The count is taken before any change so that the first test added to an empty list can be
      // detected below.
      int old_count = 0;
      if (Service.Tests != null)
        old_count = Service.Tests.Count;
      SavedItemChangeEventArgsWritable e = new SavedItemChangeEventArgsWritable(e_const);
      if (SuppressDeltaProcessingLock.IsLocked)
        return;
      if (InNotifyProcessingLock.IsLocked)
        return;
      // If missing lock is taken only move things about
      if (SuppressPropagateUpdate.IsLocked)
      {
        // Only altering parents is required
        if (e.Action == SavedItemChangedAction.Moved)
        {
          ClashIssueVM moved = FindVmFromSavedItem(e.NewItem) as ClashIssueVM;
          ClashIssueVM oldParent = FindVmFromSavedItem(e.OldParent) as ClashIssueVM;
          ClashIssueVM newParent = FindVmFromSavedItem(e.NewParent) as ClashIssueVM;
          if (moved != null)
            moved.UpdateParent(oldParent, newParent);
        }
        return;
      }

      using (UIService.APIDisconnectionLock.Lock())
      {
        using (InNotifyProcessingLock.Lock())
        {
          // The test list changed, so update the whole list
          bool do_post_processing = false;
          // A reset, or a change to a folder's children, cannot be mapped to one index, so the
          // whole list is reordered or rebuilt. Nothing happens if neither sorting nor a rebuild
          // is allowed.
          if (e.Action == SavedItemChangedAction.Reset ||
            (e.Action == SavedItemChangedAction.ChildrenChanged && e.NewItem is ClashTestFolder))
          {
            if (Service.IsSorting == true)
            {
              ResortTestsList();
              do_post_processing = true;
            }
            else if (!SuppressTestsResetLock.IsLocked)
            {
              BuildTestsList();
              do_post_processing = true;
            }
          }
          else
          {
            // For a delete the new parent is not set, so the old parent decides whether this is a
            // test-level or a result-level change.
            SavedItem p = (e.Action == SavedItemChangedAction.Deleted) ? e.OldParent : e.NewParent;
            if (p is ClashTestFolder)
            {
              TestChanged(e);
              do_post_processing = true;
            }
            else if (p is ClashTest || p is ClashResultGroup)
            {
              ResultChanged(e);
              do_post_processing = true;
            }
          }
          //Only needed in Add all cases where an action is taken that causes
          //an update in the list.
          if (do_post_processing)
          {
            // Publish only on the change from zero tests to at least one, for example 0 before and
            // 1 after.
            if (old_count == 0 && Service.Tests.Count > 0)
            {
              Aggregator.GetEvent<AddTestFired>().Publish(false);
            }
            Aggregator.GetEvent<TestEdited>().Publish((ClashTestVM)null);
          }
          // Any edit in progress is cancelled after every handled notification, because API
          // references held by the editor may no longer be valid.
          Aggregator.GetEvent<ForceCancelEdit>().Publish(true);
        }
      }
    }

    /// <summary>
    /// Indices from the API are used directly on this list, so this relies on the VM order matching
    /// the order of TestsData.Tests.
    /// </summary>
    private void TestChanged(SavedItemChangeEventArgsWritable e)
    {
      switch (e.Action)
      {
        case SavedItemChangedAction.Added:
          {
            ClashTestVM vm = CreateClashTestVM((ClashTest)e.NewItem);
            Insert(e.NewIndex, vm);
          }
          break;
        case SavedItemChangedAction.Deleted:
          // Deregister before removal so the dictionary keeps no entries for the test or its
          // issues.
          this[e.OldIndex].Deregister();
          RemoveAt(e.OldIndex);
          break;
        case SavedItemChangedAction.Moved:
          Move(e.OldIndex, e.NewIndex);
          break;
        case SavedItemChangedAction.Altered:
          this[e.NewIndex].UpdateItem(e.NewItem, treeModified: false);
          break;
        case SavedItemChangedAction.ChildrenChanged:
          this[e.NewIndex].UpdateItem(e.NewItem, treeModified: true);
          break;
      }
    }

    private ClashTestVM CreateClashTestVM(ClashTest test)
    {
      return new ClashTestVM(test, Aggregator, Service, UIService);
    }

    /// <summary>
    /// A move between different parents is split into a delete from the old parent VM and an add to
    /// the new one. The same args object is reused with only Action changed, so each step reads its
    /// own index and parent fields.
    /// </summary>
    private void ResultChanged(SavedItemChangeEventArgsWritable e)
    {
      SavedItem parent = (e.Action == SavedItemChangedAction.Deleted) ? e.OldParent : e.NewParent;
      if (e.Action == SavedItemChangedAction.Moved && e.OldParent != e.NewParent)
      {
        SavedItemChangeEventArgsWritable move = new SavedItemChangeEventArgsWritable(e);
        move.Action = SavedItemChangedAction.Deleted;
        FindVmFromSavedItem(e.OldParent).UpdateChild(move);
        move.Action = SavedItemChangedAction.Added;
        FindVmFromSavedItem(e.NewParent).UpdateChild(move);
      }
      else
        FindVmFromSavedItem(parent).UpdateChild(e);
    }

    /// <summary>
    /// Count the number of issues in the clash test - used only in debug code.
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    private static int CountIssues(IClashResult r)
    {
      // A group counts as one issue plus one for each direct child; a group with 3 children gives
      // 4. Any other result gives 1.
      int res = 1;
      ClashResultGroup g = r as ClashResultGroup;
      if (g != null)
        res += g.Children.Count;
      return res;
    }

    /// <summary>
    /// Count the number of issues in the clash test - used only in debug code.
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    private static int CountIssues(ClashTest t)
    {
      int res = 0;
      for (int n = 0; n != t.Children.Count; ++n)
      {
        res += CountIssues(t.Children[n] as IClashResult);
      }
      return res;
    }

    /// <summary>
    /// Count the number of issues in the clash test - used only in debug code.
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    private static int CountIssues(SavedItemCollection c)
    {
      int res = 0;
      for (int n = 0; n!= c.Count; ++n)
      {
        res += CountIssues(c[n] as ClashTest);
      }
      return res;
    }

    /// <summary>
    /// Resort test list, used when sorting tests by name.
    /// </summary>
    private void ResortTestsList()
    {
      using (UIService.APIDisconnectionLock.Lock())
      {
        var tests = Pelvotor.Api.Application.MainDocument.GetClash().TestsData.Tests;
        for (int n = 0; n != tests.Count; ++n)
        {
          // Positions before n already match the API order, so the search starts at n. Example:
          // VMs [B, A, C] and API [A, B, C]: when n is 0, A is found at 1 and moved to 0, giving
          // [A, B, C]. A test with no VM leaves that position unchanged.
          for (int m = n; m < Count; ++m)
          {
            if (this[m].ApiGuid == tests[n].Guid)
            {
              ClashTestVM vm = this[m];
              RemoveAt(m);
              Insert(n, vm);
              break;
            }
          }
        }
      }
      Aggregator.GetEvent<TestsListChanged>().Publish(this);
    }

    /// <summary>
    /// Build the Tests List for a new document
    /// </summary>
    private void BuildTestsList()
    {
      using (UIService.APIDisconnectionLock.Lock())
      {
        ClearAndDeregisterChildren();
        // Items that are not ClashTest get no VM.
        foreach (var api_test in Pelvotor.Api.Application.MainDocument.GetClash().TestsData.Tests)
        {
          ClashTest test = api_test as ClashTest;
          if (test != null)
          {
            ClashTestVM vmTest = CreateClashTestVM(test);
            Add(vmTest);
          }
        }
      }
      Aggregator.GetEvent<TestsListChanged>().Publish(this);
    }

    /// <summary>
    /// Register this item in the VM dictionary
    /// </summary>
    /// <param name="vm"></param>
    /// <param name="guid"></param>
    public void RegisterVM(ClashHierarchyVM vm, Guid guid)
    {
      m_vm_dictionary[guid] = vm;
    }

    /// <summary>
    /// Remove this item from the VM dictionary
    /// </summary>
    /// <param name="vm"></param>
    /// <param name="guid"></param>
    public void DeregisterVm(ClashHierarchyVM vm, Guid guid)
    {
      ClashHierarchyVM check_vm;
      // The entry is removed only if it still points to this VM, so a late deregistration of an
      // old VM cannot drop a newer VM registered under the same guid.
      if (m_vm_dictionary.TryGetValue(guid, out check_vm) && ReferenceEquals(check_vm, vm))
      {
        m_vm_dictionary.Remove(guid);
      }
    }

    public bool IsItemExpanded(Guid guid)
    {
      return m_path_to_expanded.Contains(guid);
    }

    public void SetItemExpanded(Guid guid, bool val)
    {
      if (val)
        m_path_to_expanded.Add(guid);
      else
        m_path_to_expanded.Remove(guid);
    }

    /// <summary>
    /// Returns null for a null item or an item with no registered VM.
    /// </summary>
    public ClashHierarchyVM FindVmFromSavedItem(SavedItem item)
    {
      if (item == null)
        return null;
      ClashHierarchyVM res;
      if (m_vm_dictionary.TryGetValue(item.Guid, out res))
        return res;
      return null;
    }

    public ClashTestVM FindTestVmFromTest(ClashTest test)
    {
      return FindVmFromSavedItem(test) as ClashTestVM;
    }

    public ClashIssueVM FindIssueVmFromIssue(IClashResult issue)
    {
      return FindVmFromSavedItem(issue as SavedItem) as ClashIssueVM;
    }

    /// <summary>
    /// Deregister every test VM and empty the list.
    /// </summary>
    public void ClearAndDeregisterChildren()
    {
      foreach (ClashTestVM test in this)
      {
        test.Deregister();
      }
      Clear();
    }

    /// <summary>
    /// The document or its clash data may already be gone at shutdown, so the handler is removed
    /// only when both exist.
    /// </summary>
    public void Dispose()
    {
      ClearAndDeregisterChildren();
      if (Pelvotor.Api.Application.MainDocument != null && Pelvotor.Api.Application.MainDocument.GetClash() != null)
      {
        Pelvotor.Api.Application.MainDocument.GetClash().TestsData.Changed -= TestsDataChanged;
      }
      Aggregator.GetEvent<ModelLoadedChanged>().Unsubscribe(ModelLoadedChanged);
      Aggregator.GetEvent<ModelLoadedChanging>().Unsubscribe(ModelLoadedChanging);
    }

    /// <summary>
    /// Holds the API disconnection lock and a wait cursor while an API operation runs.
    /// </summary>
    private class APIOperation : IDisposable
    {
      protected TestVMCollection m_tests;
      private WaitCursor m_cursor;
      public APIOperation(TestVMCollection tests)
      {
        m_cursor = new WaitCursor();
        m_tests = tests;
        m_tests.UIService.APIDisconnectionLock.AcquireLock();
      }

      public virtual void Dispose()
      {
        m_tests.UIService.APIDisconnectionLock.ReleaseLock();
        m_cursor.Dispose();
      }
    }

    /// <summary>
    /// For bulk updates, suppresses delta processing and refreshes the
    /// affected tests after the update
    /// </summary>
    private class APIBulkOperation : APIOperation
    {
      private List<ClashTestVM> m_locked_tests;
      private bool m_rebuild_after;
      public APIBulkOperation(TestVMCollection tests, IEnumerable<ClashTestVM> testsToLock, bool rebuildAfter)
        : base(tests)
      {
        m_locked_tests = testsToLock.ToList();
        m_rebuild_after = rebuildAfter;
        tests.SuppressDeltaProcessingLock.AcquireLock();
      }

      /// <summary>
      /// Only the outermost of nested bulk operations refreshes, once its release leaves the lock
      /// free. The test's own fields are updated before its children, and the disconnection lock
      /// and cursor are released last.
      /// </summary>
      public override void Dispose()
      {
        m_tests.SuppressDeltaProcessingLock.ReleaseLock();
        if (m_tests.SuppressDeltaProcessingLock.IsLocked == false)
        {
          if(m_tests.InNotifyProcessingLock.IsLocked)
          {
            LcUError.LogWideString("TestVMCollection.SuppressDeltaProcessingLock nesting detected");
          }
          else
          {
            // Refreshing the VMs may raise further API notifications; holding this lock makes
            // TestsDataChanged ignore them.
            using (m_tests.InNotifyProcessingLock.Lock())
            {
              foreach (var b in m_locked_tests)
              {
                b.UpdateItem(b.ApiTest, treeModified: false);
                b.UpdateChildren(b.ApiTest, m_rebuild_after);
              }
            }
          }
        }
        base.Dispose();
      }
    }



    /// <summary>
    /// Get the count of known test VMs - should be via an API
    /// call but one is not available at this point.
    /// </summary>
    public int NumKnownTestVMs
    {
      get
      {
        // Counts by scanning the whole dictionary, so the cost grows with the number of registered
        // VMs.
        return m_vm_dictionary.Where(x => x.Value is ClashTestVM).Count();
      }
    }

    /// <summary>
    /// Get the count of known issues in the VMs - should be via an API
    /// call but one is not available at this point.
    /// </summary>
    public int NumKnownIssueVMs
    {
      get
      {
        return m_vm_dictionary.Where(x => x.Value is ClashIssueVM).Count();
      }
    }

    /// <summary>
    /// Used to generate equivalence warnings (which indicate failures in the API)
    /// </summary>
    [Conditional("DEBUG")]
    private void CheckVM2APICorrespondance()
    {
      DocumentClashTests api_tests = Pelvotor.Api.Application.MainDocument.GetClash().TestsData;
      int count_issues = CountIssues(api_tests.Tests);
      if (NumKnownIssueVMs != count_issues)
      {
        for (int n = 0; n != api_tests.Tests.Count; ++n)
        {
        }
        // Find known Clash VMs not in the API tree
        foreach (var vm in m_vm_dictionary.Select(x => x.Value).OfType<ClashIssueVM>().Except(this.SelectMany(x => x.Children).SelectMany(x => x.Children)))
        {
        }
        // Find VMs in API tree that do not have corresponding clash VM (which can be a serious performance hit)
        foreach (var vm in this.SelectMany(x => x.Children).SelectMany(x => x.Children).Except(m_vm_dictionary.Select(x => x.Value).OfType<ClashIssueVM>()))
        {
        }
      }
    }

    /// <summary>
    /// Check the correspondance between tests and their VMs - called
    /// whenever something could have gone wrong.
    /// </summary>
    /// <param name="t"></param>
    /// <param name="vm"></param>
    /// <param name="service"></param>
    /// <param name="vmcol"></param>
    [Conditional("DEBUG")]
    private static void CheckTest2VmEquivalence(ClashTest t, ClashTestVM vm, IClashService service, TestVMCollection vmcol = null)
    {
      for (int n = 0; n != t.Children.Count; ++n)
      {
        CheckIssue2VmEquivalence(t.Children[n] as IClashResult, vm.Children[n], service, vmcol);
      }
      if (service == null)
        return;
    }

    /// <summary>
    /// Combine the given flags into a PrimitiveTypes value.
    /// </summary>
    private static PrimitiveTypes BuildPrimType(bool triangles, bool lines, bool points)
    {
      // Each flag adds one bit; triangles and lines without points give Triangles | Lines.
      return (triangles ? PrimitiveTypes.Triangles : 0) |
        (lines ? PrimitiveTypes.Lines : 0) |
        (points ? PrimitiveTypes.Points : 0);
    }

    /// <summary>
    /// Given a string form of a field in the API (such as the clash name) and
    /// the string in the VM, check if the API field is in the state *VARIES**
    /// and if so check the VM only contains *VARIES*, else check the strings
    /// match.
    /// </summary>
    /// <param name="issueString"></param>
    /// <param name="vmString"></param>
    /// <param name="varies"></param>
    /// <returns></returns>
    private static bool VariesAwareStringCheck(string issueString, string vmString, bool varies)
    {
      if (varies)
        return vmString == "*VARIES*";
      return issueString == vmString;
    }

    /// <summary>
    /// As above, but for date fields
    /// </summary>
    /// <param name="issueDate"></param>
    /// <param name="vmString"></param>
    /// <param name="varies"></param>
    /// <param name="isGroup"></param>
    /// <returns></returns>
    private static bool VariesAwareDateCheck(DateTime? issueDate, string vmString, bool varies, bool isGroup)
    {
      // The time format is read once and cached in a static field for all later checks.
      if(m_time_format == null)
      {
        ClashTimeFormatOptions.OptionSet.GetWideString("clashtime", out m_time_format);
      }
      if (varies)
        return vmString == "*VARIES*";
      // A missing date is valid only for a group, and then the VM must show an empty string.
      if (issueDate == null)
        return isGroup && vmString == "";
      // The epoch value stands for no date, and the VM must show it as empty.
      if (issueDate == ClashIssueVM.UnixEpoch)
        return vmString == "";
      return issueDate.Value.ToLocalTime().ToString(m_time_format) == vmString;
    }

    private static string m_time_format;
    /// <summary>
    /// Check an issue VM is equivalent to the issue held by the API
    /// </summary>
    /// <param name="issue">The API clash</param>
    /// <param name="vm">The VM for this clash</param>
    /// <param name="service">Clash service</param>
    /// <param name="vmcol">TestVMCollection to check that the item really exists there</param>
    [Conditional("DEBUG")]
    private static void CheckIssue2VmEquivalence(IClashResult issue, ClashIssueVM vm, IClashService service, TestVMCollection vmcol = null)
    {
      ClashResultGroup g = issue as ClashResultGroup;
      if (g != null)
      {
        for (int n = 0; n != g.Children.Count; ++n)
        {
          CheckIssue2VmEquivalence(g.Children[n] as IClashResult, vm.Children[n], service, vmcol);
        }
      }
      if (service == null)
        return;
    }

    private IClashService Service { get; set; }
    private IUIService UIService { get; set; }
    private IEventAggregator Aggregator { get; set; }
  }
}
