/*
 * Regroups the clash results of one clash test by a chain of grouping options and writes the new
 * groups back through an IClashService. BuildGroups flattens the test's results one level deep and
 * keeps those whose status option is on. It keys them by each option in turn (tree position,
 * property value or level/grid text), then renames keys that collide with existing groups and
 * filters the final set. ApplyGrouping builds fresh or copied group objects under prefixed labels,
 * copies each result into its target, removes originals and obsolete groups through the service,
 * and adds the new groups last. The progress fields are shared state: BuildGroups resets them, and
 * TrackProgress advances them as results are visited in both methods and can stop the work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Clash
{
    /// <summary>
    /// ApplyGrouping is the entry point that changes the test; BuildGroups only computes groups and
    /// can also be called on its own with an end time.
    /// </summary>
    internal class ClashTestHolder
    {
        public IClashService Service { get; private set; }
        private ClashTestVM m_test;
        /// <summary>
        /// Copied from test.ApiGuid once in the constructor, so the Guid property keeps that value.
        /// </summary>
        private Guid m_guid;
        
        private GroupingOptionsVM m_opts;
        private bool m_selected;

        /// <summary>
        /// Step added to m_progressSoFar for each TrackProgress call; BuildGroups sets it to 1 / (2
        /// × result count), so 50 results give 0.01 and 100 calls reach 1.0.
        /// </summary>
        private float m_progressInc;
        private float m_progressSoFar;
        /// <summary>
        /// Set once the end time has passed; unlike a failed Progress.Update, it makes every later
        /// TrackProgress call fail until BuildGroups resets it.
        /// </summary>
        private bool m_expired;

        public ClashTestVM Test { get { return m_test; } }
        public Guid Guid { get { return m_guid; } }
        public bool Selected 
        { 
            get 
            {
                return m_selected;
            } 
            set 
            { 
                // The event fires only on an actual change, with null event args.
                if (m_selected != value)
                {
                    m_selected = value;
                    SelectedChanged?.Invoke(this, null);
                }
            } 
        }
        public string DisplayName { get { return m_test.TestName; } }

        public event EventHandler SelectedChanged;

        public ClashTestHolder(ClashTestVM test, GroupingOptionsVM opts, IClashService service)
        {
            Service = service;
            m_test = test;
            m_guid = test.ApiGuid;
            m_opts = opts;
        }

        /// <summary>
        /// BuildGroups is called with no end time, so only Progress.Update returning false can cut
        /// the work short; a null result (no included results or an unsupported grouping mode)
        /// leaves the test unchanged.
        /// </summary>
        public void ApplyGrouping(Progress progress)
        {
            var resultsGr = BuildGroups(m_opts.HaveDefaultGroup, progress, null);
            if (resultsGr == null)
                return;

            // Top-level groups of the test by display name; a later group with the same name
            // overwrites an earlier one here.
            var oldGroups = new Dictionary<string, ClashResultGroup>();
            var groups = new Dictionary<string, ClashResultGroup>();
            foreach (var item in m_test.ApiTest.Children)
            {
                if (!(item is ClashResultGroup group))
                    continue;

                oldGroups[item.DisplayName] = group;
            }

            // First create all the new group objects
            foreach (var group in resultsGr)
            {
                // Labels carry the optional text/date prefix, so they are what existing group
                // names are matched against.
                string newGroupKey = BuildLabel(group.Key);
                if (oldGroups.ContainsKey(newGroupKey))
                {
                    // Copying the existing group carries its current results into the new group;
                    // otherwise an empty group with the same name is started.
                    if (m_opts.PopulateExistingGroups)
                    {
                        groups.Add(newGroupKey, oldGroups[newGroupKey].CreateCopy() as ClashResultGroup);
                    }
                    else
                    {
                        var newGroup = new ClashResultGroup();
                        newGroup.DisplayName = newGroupKey;
                        groups.Add(newGroupKey, newGroup);
                    }
                }
                else
                {
                    var newGroup = new ClashResultGroup();
                    newGroup.DisplayName = newGroupKey;
                    groups.Add(newGroupKey, newGroup);
                }
            }

            // Now move the results to the right groups
            foreach (var group in resultsGr)
            {
                string newGroupKey = BuildLabel(group.Key);
                groups.TryGetValue(newGroupKey, out var newGroup);

                foreach (var results in group)
                {
                    bool moved = false;
                    // A false return ends only the loop over this group's results; the outer loop
                    // goes on with the next group.
                    if (!TrackProgress(progress, null))
                        break;

                    // Results not inside a group are copied into the target; a non-null parent
                    // means the original sits directly in the test and must be removed from there.
                    if (!(results.Parent is ClashResultGroup parentGroup))
                    {
                        newGroup.Children.Add((SavedItem)results.CreateCopy());

                        if (results.Parent != null)
                            moved = true;
                    }
                    else
                    {
                        // the result belongs to a group
                        string prevGroupKey = parentGroup.DisplayName;
                        // With KeepExistingGroups set, results already in a group stay where they
                        // are even when their new key differs.
                        if (prevGroupKey != newGroupKey && !m_opts.KeepExistingGroups)
                        {
                            // it's a move
                            // find the old group in the new set
                            if (groups.TryGetValue(prevGroupKey, out var oldGroup))
                            {
                                // Find the index of the matching result (should always find it - just being careful)
                                int index = oldGroup.Children.IndexOfGuid(results.Guid);
                                // Removing it from the copied old group keeps the result from
                                // appearing both there and in its new group.
                                if (index >= 0)
                                    oldGroup.Children.RemoveAt(index);
                            }

                            // Copy the clash result to the new group
                            newGroup.Children.Add((SavedItem)results.CreateCopy());

                            moved = true;
                        }
                        else
                        {
                            // Same group name, or groups kept: nothing is copied here, but when a
                            // new group carries the old group's name the original is removed,
                            // because that old group is itself replaced below.
                            if (groups.ContainsKey(prevGroupKey))
                                moved = true;
                        }
                    }

                    // we need to update the old test
                    if (moved)
                    {
                        // The copies went into detached group objects; this call removes the
                        // original from the stored test through the service.
                        Service.TestsRemove(results.Parent, results);
                    }
                }
            }

            // Remove any old top-level groups
            foreach (var group in oldGroups)
            {
                // An old group goes when it has no children at this point or when a new group with
                // its name will be added below, so the test does not end up with both.
                if ((group.Value.Children.Count == 0) || groups.ContainsKey(group.Key))
                    Service.TestsRemove(group.Value.Parent, group.Value);
            }

            // Now accumulate the groups into the test
            foreach (var thisGroup in groups.Values)
            {
                // Each new group is added as a copy, after all removals above.
                Service.TestsAddCopy(m_test.ApiTest, thisGroup);
            }
        }

        /// <summary>
        /// Returns null when no result passes the status filter, when an option has no grouping
        /// function, or when TrackProgress fails during a grouping pass; a given endTime lets
        /// TrackProgress stop the work once that time has passed.
        /// </summary>
        public IEnumerable<IGrouping<String, ClashResult>> BuildGroups(bool includeDefaultGroup, Progress progress, DateTime? endTime)
        {
            // ToList fixes the result set once, so the count used for the progress step matches
            // the items grouped.
            var filtered = GetAllResults(m_test.ApiTest).Where(res => ShouldInclude(res, m_opts)).ToList();

            if (!filtered.Any())
                return null;

            // Set the progress track level (two passes through the list - one for the grouping calcs and one for the grouping)
            m_progressInc = 1.0f / (filtered.Count * 2);
            m_progressSoFar = 0.0f;
            m_expired = false;

            IEnumerable<IGrouping<String, ClashResult>> groups = null;
            // The Linq "grouping" is used to produce the list of names in the groups
            foreach (var groupOpt in m_opts.OptionsList)
            {
                // Get the method for obtaining the group string
                var gf = GetGroupingFunc(groupOpt);
                if (gf == null)
                    return null;

                if (groups == null) // first
                {
                    // GroupBy is deferred, so this key selector and its TrackProgress calls run
                    // when the groups are first enumerated, not here; once TrackProgress fails,
                    // remaining results get the empty key.
                    groups = filtered.GroupBy(res => !TrackProgress(progress, endTime) ? string.Empty : gf(res));
                    // This check runs right after the deferred GroupBy call, counts as one
                    // progress step, and fails only if progress has already been stopped.
                    if (!TrackProgress(progress, endTime))
                        return null; 
                }
                else
                {
                    // Each existing group is split again by the next option, so keys build up in
                    // option order.
                    var subGroups = new List<IEnumerable<IGrouping<String, ClashResult>>>();
                    foreach (var gr in groups)
                    {
                        // Keys join with " - " unless either part is empty: outer "A" with inner
                        // "B" gives "A - B", "" with "B" gives "B", and "A" with "" gives "A".
                        subGroups.Add(gr.GroupBy(res => !TrackProgress(progress, endTime) ? string.Empty : string.IsNullOrEmpty(gr.Key) || string.IsNullOrEmpty(gf(res)) 
                                                            ? gr.Key + gf(res) : gr.Key + " - " + gf(res)));

                        if (!TrackProgress(progress, endTime))
                            return null; 
                    }
                    // Now join them all back up
                    groups = subGroups.SelectMany(sg => sg);
                }
            }

            // Materialising here runs the deferred key selectors of the last grouping pass.
            var toProcess = groups.ToList();

            // Without PopulateExistingGroups, a group whose label already names an existing group
            // is split so that results already filed under that name drop out and the rest get a
            // numbered name.
            if (!m_opts.PopulateExistingGroups)
            {
                // Remove any trivial groups, where the group has the same name and same test/group
                var oldGroups = new Dictionary<string, ClashResultGroup>();
                foreach (var grp in GetGroups())
                    oldGroups[grp.DisplayName] = grp;

                // Iterates a snapshot because toProcess is changed inside the loop; groups
                // appended here are not revisited.
                foreach (var gr in toProcess.ToList())
                {
                    string testKey = BuildLabel(gr.Key);
                    if (oldGroups.ContainsKey(testKey))
                    {
                        // Without KeepExistingGroups, results already in this group or in a group
                        // whose name starts with the label plus " (" keep the key and others get a
                        // unique name; with it, results lying directly in the test get the unique
                        // name and the rest keep the key.
                        var thisGroup = oldGroups[testKey];

                        // Need to rename the target group
                        IEnumerable<IGrouping<string, ClashResult>> newGr = gr.GroupBy(item => (!m_opts.KeepExistingGroups ? ((item.Parent == (SavedItem)thisGroup) ? 
                            gr.Key :
                            (((SavedItem)item.Parent).DisplayName.StartsWith(testKey + " (") ? gr.Key : UniquifyLabel(gr.Key, oldGroups.Keys))) 
                        : (item.Parent == (SavedItem)m_test.ApiTest ? UniquifyLabel(gr.Key, oldGroups.Keys) : gr.Key)));

                        // remove and replace the group
                        toProcess.Remove(gr);

                        // and reinsert
                        newGr = newGr.Where(g => g.Key != gr.Key); // remove any that aren't changed
                        // Only subgroups with a changed key are added back, so results keeping the
                        // existing group's name leave processing entirely.
                        toProcess.AddRange(newGr);
                    }
                }
            }

            var finalProcess = toProcess.Where(group => ProcessGroup(group, includeDefaultGroup)).ToList();

            return finalProcess;
        }

        /// <summary>
        /// With KeepExistingGroups a group survives only if at least one result is not already in a
        /// group; a blank key survives only when includeDefaultGroup is true.
        /// </summary>
        private bool ProcessGroup(IGrouping<string, ClashResult> groupItems, bool includeDefaultGroup)
        {
            // Don't process it if the name isn't already present and we're keeping grouping
            if (m_opts.KeepExistingGroups)
            {
                if (!groupItems.Any(res => res.Parent as ClashResultGroup == null))
                    return false;
            }

            // Don't include those objects with a blank group
            if (string.IsNullOrEmpty(groupItems.Key) && !includeDefaultGroup)
                return false;
            
            return true;
        }

        /// <summary>
        /// Example: TextLabel "Run" with the date label off turns "L2" into "Run &gt; L2"; with
        /// both off the name comes back unchanged. The date uses the current culture's short date
        /// at the time of the call.
        /// </summary>
        public string BuildLabel(string groupName)
        {
            // We need to wrap the parts in a dedicated group in a subgroup so we can spot it again
            string prefix = "";
            if (m_opts.AddTextLabel && !string.IsNullOrWhiteSpace(m_opts.TextLabel))
            {
                prefix = m_opts.TextLabel + " ";
            }

            if (m_opts.AddDateLabel)
            {
                prefix += (DateTime.Now.ToString("d") + " ");
            }

            if (!string.IsNullOrWhiteSpace(prefix))
            {
                return prefix + "> " + groupName;
            }

            return groupName;
        }

        /// <summary>
        /// Checks the prefixed label but returns the bare name: if labels for "L2" and "L2 (1)"
        /// already exist, it returns "L2 (2)".
        /// </summary>
        private String UniquifyLabel(String groupName, IEnumerable<String> allGroups)
        {
            // Uniquify it so that we don't have to move it around quite so much
            String grName = groupName;
            int suffix = 1;
            while (allGroups.Contains(BuildLabel(grName)))
            {
                grName = groupName + " (" + suffix++ + ")";
            }
            return grName;
        }

        /// <summary>
        /// Only top-level children are checked, so groups nested inside groups are not listed.
        /// </summary>
        private IEnumerable<ClashResultGroup> GetGroups()
        {
            return m_test.ApiTest.Children.Where(r => r.IsGroup).Select(r => r as ClashResultGroup);
        }

        /// <summary>
        /// The disposed check runs at call time here because GetAllResultsEx is an iterator whose
        /// body runs only when enumerated.
        /// </summary>
        private static IEnumerable<ClashResult> GetAllResults(ClashTest theTest)
        {
            if (theTest.IsDisposed)
                return new List<ClashResult>();
            
            return GetAllResultsEx(theTest);
        }

        /// <summary>
        /// Direct results are yielded as they are, and each top-level group contributes its own
        /// children in order.
        /// </summary>
        private static IEnumerable<ClashResult> GetAllResultsEx(ClashTest theTest)
        {
            for (int i = 0; i < theTest.Children.Count; i++)
            {
                if (theTest.Children[i].IsGroup)
                {
                    var gr = theTest.Children[i] as ClashResultGroup;
                    var items = GetGroupResults(gr);
                    foreach (var iv in items)
                        yield return iv;
                }
                else
                    yield return (ClashResult)theTest.Children[i];
            }
        }

        private static IEnumerable<ClashResult> GetGroupResults(ClashResultGroup theGroup)
        {
            for (int i = 0; i < theGroup.Children.Count; i++)
            {
                yield return (ClashResult)theGroup.Children[i];
            }
        }

        /// <summary>
        /// Every status a result can have needs an entry in StatusOptions, because First throws
        /// InvalidOperationException when none matches.
        /// </summary>
        private static bool ShouldInclude(ClashResult result, GroupingOptionsVM opts)
        {
            // First - status test
            var resultStatus = result.Status;

            // Look up the assoc
            bool should = opts.StatusOptions.First(o => o.Name.Value == resultStatus).Value;

            return should;
        }

        /// <summary>
        /// A null return, for an unhandled mode or level/grid sub-mode, makes BuildGroups return
        /// null.
        /// </summary>
        private Func<ClashResult, String> GetGroupingFunc(GroupingOptionVM opt)
        {
            switch (opt.GroupMode)
            {
                case GroupByMode.TreeMode:
                    return (res => FindSelectionObject(res, opt));
                case GroupByMode.PropertyMode:
                    return (res => FindPropertyValue(res, opt));
                case GroupByMode.LevelGridMode:
                    switch (opt.GroupLevelGridMode)
                    {
                        case LevelGridMode.Level:
                            return LevelText;
                        case LevelGridMode.Grid:
                            return GridText;
                        case LevelGridMode.GridLevel:
                            return GridLevelText;
                        case LevelGridMode.LevelGrid:
                            return LevelGridText;
                    }
                    break;
            }
            
            return null;
        }

        /// <summary>
        /// Advances the shared progress by one step, capped at 1.0, and returns false when expiry
        /// was already recorded, when the end time has passed, or when Progress.Update returns
        /// false.
        /// </summary>
        private bool TrackProgress(Progress progress, DateTime? endTime)
        {
            if (m_expired)
                return false;

            // Update the progress
            var prev = m_progressSoFar;
            m_progressSoFar = Math.Min(m_progressSoFar + m_progressInc, 1.0f);

            // Only check the time if at least 1 percent different
            if (endTime.HasValue && (int)(m_progressSoFar * 100) != (int)(prev * 100))
            {
                // The clock is read only when the whole percentage changes: 0.245 to 0.255 moves
                // 24 to 25 and triggers a check, while 0.241 to 0.249 does not.
                if (endTime < DateTime.Now)
                {
                    m_expired = true;
                    return false;
                }
            }

            // This can be null again for batch execution
            if (progress != null && !progress.Update(m_progressSoFar))
                return false;

            return true;
        }


        /// <summary>
        /// Returns the first element of AncestorsAndSelf, scanning from index 0, whose class name
        /// is "LcOaPartition", or the last element when none matches.
        /// </summary>
        private static ModelItem FindFile(ModelItem item)
        {
            var ancestors = item.AncestorsAndSelf;
            for (int i = 0; i < ancestors.Count(); i++)
            {
                var anc = ancestors.ElementAt(i);
                if (anc.ClassName == "LcOaPartition")
                    return anc;
            }

            return ancestors.Last();
        }

        /// <summary>
        /// Scans AncestorsAndSelf from the second-to-last element down to index 0 and returns the
        /// first layer found, or null, which FindSelectionObject turns into the blank key.
        /// </summary>
        private static ModelItem FindLayer(ModelItem item)
        {
            var ancestors = item.AncestorsAndSelf;
            ModelItem lastModel = null;

            for (int i = ancestors.Count() -2; i >=0; i--)
            {
                var anc = ancestors.ElementAt(i);
                if (anc.IsLayer)
                    return anc;

                if (lastModel == null && anc.Parent.ClassName == "LcOaPartition")
                    lastModel = anc;
            }

            return null; // otherwise this is drawn at the root of the tree
        }

        /// <summary>
        /// Scans Ancestors, which excludes the item, from the second-to-last element toward index 0
        /// for the first that is not a layer, a collection or of class "LcOaPartition"; the item is
        /// the fallback.
        /// </summary>
        private static ModelItem FindFirstObject(ModelItem item)
        {
            var ancestors = item.Ancestors;
            for (int i = ancestors.Count() - 2; i >= 0; i--)
            {
                var anc = ancestors.ElementAt(i);
                if (!anc.IsLayer && !anc.IsCollection && (anc.ClassName != "LcOaPartition"))
                    return anc;
            }
            return item;
        }

        /// <summary>
        /// Returns the first composite in AncestorsAndSelf from index 0, falling back to
        /// FindFirstObject.
        /// </summary>
        private static ModelItem FindLastObject(ModelItem item)
        {
            var ancestors = item.AncestorsAndSelf;
            for (int i = 0; i < ancestors.Count(); i++)
            {
                var anc = ancestors.ElementAt(i);
                if (anc.IsComposite)
                    return anc;
            }
            return FindFirstObject(item);
        }

        /// <summary>
        /// Scanning from the second-to-last ancestor toward index 0, the first ancestor with more
        /// than one instance makes its parent the result; with none, the item itself is returned.
        /// </summary>
        private static ModelItem FindLastUnique(ModelItem item)
        {
            // Keep going up until we get to an item that matches more than one instance
            var ancestors = item.Ancestors;
            for (int i = ancestors.Count() - 2; i >= 0; i--)
            {
                var anc = ancestors.ElementAt(i);
                if (anc.Instances.Count() > 1)
                    return anc.Parent;
            }
            return item;
        }

        /// <summary>
        /// File, Layer and FirstObject start from the composite item of the chosen side, LastObject
        /// and LastUnique from its actual item; a missing composite item gives the blank key even
        /// for the last two.
        /// </summary>
        private static String FindSelectionObject(ClashResult res, GroupingOptionVM opt)
        {
            ModelItem _sel;
            ModelItem _actual;
            if (opt.Selection == WhichSelection.SelectionA)
            {
                _sel = res.CompositeItem1;
                _actual = res.Item1;
            }
            else
            {
                _sel = res.CompositeItem2;
                _actual = res.Item2;
            }

            if (_sel == null)
                return "";
            
            ModelItem match = null;
            switch (opt.TreeSelection)
            {
                case TreeSelectionMode.File:
                    match = FindFile(_sel);
                    break;
                case TreeSelectionMode.Layer:
                    match = FindLayer(_sel);
                    break;
                case TreeSelectionMode.FirstObject:
                    match = FindFirstObject(_sel);
                    break;
                case TreeSelectionMode.LastObject:
                    match = FindLastObject(_actual);
                    break;
                case TreeSelectionMode.LastUnique:
                    match = FindLastUnique(_actual);
                    break;
            }

            if (match == null)
                return "";

            // we want the display name
            if (!string.IsNullOrEmpty(match.DisplayName))
                return match.DisplayName;

            // Unnamed items fall back to their class display name.
            return match.ClassDisplayName;
        }

        /// <summary>
        /// Returns the pretty-printed value, in the main document's units with angles in degrees,
        /// of the first matching property that has a typed value and converts, checking matching
        /// categories in order; otherwise the blank key.
        /// </summary>
        private static String FindPropertyValue(ClashResult res, GroupingOptionVM opt)
        {
            ModelItem all;
            if (opt.Selection == WhichSelection.SelectionA)
                all = res.CompositeItem1;
            else
                all = res.CompositeItem2;

            if (all != null)
            {
                var categories = all.PropertyCategories.Where(pc => pc.CombinedName.UserEquals(opt.SelectedCategory));
                foreach (var category in categories)
                {
                    var prop = category.Properties.Where(p => p.CombinedName.UserEquals(opt.SelectedProperty)).FirstOrDefault();
                    if (prop != null && prop.Value.DataType != VariantDataType.None)
                    {
                        if (LcOaData.ConvertAndPrettyPrint(prop.Value,
                                                    Autodesk.Pelvotor.Api.Application.MainDocument.Units,
                                                    LcOaUnitAngular.eDEGREES,
                                                    out string value_text,
                                                    true))
                        {
                            return value_text;
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// The level/grid keys all come from the service's grid intersection for the result; no
        /// intersection or no level gives the blank key.
        /// </summary>
        private String LevelText(ClashResult res)
        {
            var grid = Service.GetGridIntersection(res);
            if (grid != null)
            {
                var level = grid.Level;
                if (level != null)
                {
                    return level.DisplayName;
                }
            }
            return "";
        }

        private String GridText(ClashResult res)
        {
            var grid = Service.GetGridIntersection(res);
            if (grid != null)
            {
                var gridtext = grid.DisplayName;
                var lvl = grid.Level;
                if (lvl != null)
                {
                    // Strips the level name and a trailing " : ": a display name "A-1 : L2" with
                    // level "L2" becomes "A-1 : " and then "A-1".
                    gridtext = gridtext.Replace(lvl.DisplayName, "");
                    if (gridtext.EndsWith(" : "))
                        gridtext = gridtext.Substring(0, gridtext.Length - 3);
                }

                return gridtext;
            }
            return "";
        }

        private String GridLevelText(ClashResult res)
        {
            var grid = Service.GetGridIntersection(res);
            if (grid != null)
            {
                return grid.DisplayName;
            }
            return "";
        }

        private String LevelGridText(ClashResult res)
        {
            var grid = Service.GetGridIntersection(res);
            if (grid != null)
            {
                // This assumes both lines are set whenever an intersection is returned; an
                // intersection with no level gives the blank key.
                if (grid.Level == null)
                    return "";
                // Example: level "L2" with lines "A" and "1" gives "L2 : A-1".
                return grid.Level.DisplayName + " : " + grid.Line1.DisplayName + "-" + grid.Line2.DisplayName;
            }
            return "";
        }
    }
}
