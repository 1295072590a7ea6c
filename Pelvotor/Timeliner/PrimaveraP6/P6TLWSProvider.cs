/*
 * Connects a timeline project to a Primavera P6 web-services repository and turns one P6 project
 * into a flat, ordered activity list. SelectProject runs a chain of modal steps: a login dialog,
 * enumeration of database instances, a database choice, login, enumeration of projects, a project
 * choice, and reading of the UDF types. Each step starts an asynchronous request on the shared
 * P6Connection and then shows one reused PleaseWaitDlg, whose completion delegate polls that
 * connection. A successful connection is kept in ProjectProviderPrimaveraP6.PreviousConnection and
 * is reused when a later identification string names the same database instance.
 * RetrieveActivities uses the connection and project id that SelectProject set; it reads the WBS,
 * the activities and the UDF values, and PopulateProjectActivities builds them into a tree before
 * flattening it. The two field classes key a field either by a P6 activity field type or by a UDF
 * object id.
 */
using Autodesk.Pelvotor.Internal.Timeliner;
using Primavera.Ws.P6.Activity;
using Primavera.Ws.P6.EPS;
using Primavera.Ws.P6.Project;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Services.Protocols;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    public class ProjectPrimaveraP6 : BaseProject
    {
        /// <summary>
        /// First of the seven colon-separated parts written by IndentificationString, ahead of
        /// server, port, SSL flag, project GUID, project id and database id.
        /// </summary>
        public static string IdentificationStart = "PrimaveraP6WS";
        /// <summary>
        /// Set by SelectProject, either to a new connection or to the shared PreviousConnection;
        /// cleaned up and nulled there when selection fails.
        /// </summary>
        private P6Connection m_connection;

        /// <summary>
        /// Starts as a copy of the provider's default fields, so the UDF entries added later by
        /// AddUDFFields do not touch the provider's own list.
        /// </summary>
        private List<BaseProjectField> m_fieldList;
        private string m_projectGUID = String.Empty;
        private int m_projectID = -1;
        /// <summary>
        /// Stays -1 unless the database list dialog was shown and returned a choice; it is written
        /// as the seventh part of the identification string.
        /// </summary>
        private int m_databaseId = -1;   // P6 Database (instance) id

        /// <summary>
        /// Rebuilt by RetrieveActivities in parent-before-children order; it is emptied only once
        /// all reads have succeeded.
        /// </summary>
        private List<BaseProjectActivity> m_activities = new List<BaseProjectActivity>();

        /// <summary>
        /// Keys passed to Provider.LocaliseString for the wait dialog label and for the error box
        /// text and titles.
        /// </summary>
        private const string PleaseWait_LoggingIn_ID = "tlplug_PrimaveraWS_PleaseWait_LoggingIn";
        private const string PleaseWait_ReadingProjects_ID = "tlplug_PrimaveraWS_PleaseWait_ReadingProjects";
        private const string PleaseWait_RetrievingDatabaseInstances_ID = "tlplug_PrimaveraWS_PleaseWait_RetrievingDatabaseInstances";
        private const string PleaseWait_RetrievingProjects_ID = "tlplug_PrimaveraWS_PleaseWait_RetrievingProjects";
        private const string PleaseWait_RetrievingHierarchy_ID = "tlplug_PrimaveraWS_PleaseWait_RetrievingHierarchy";
        private const string PleaseWait_RetrievingActivities_ID = "tlplug_PrimaveraWS_PleaseWait_RetrievingActivities";
        private const string PleaseWait_RetrievingUDFTypes_ID = "tlplug_PrimaveraWS_PleaseWait_RetrievingUDFTypes";
        private const string PleaseWait_RetrievingUDFValues_ID = "tlplug_PrimaveraWS_PleaseWait_RetrievingUDFValues";
        private const string SelectProject_FailedTitle_ID = "tlplug_PrimaveraWS_SelectProject_FailedTitle";
        private const string SelectProject_FailedText_ID = "tlplug_PrimaveraWS_SelectProject_FailedText";
        private const string ReadingActivities_FailedTitle_ID = "tlplug_PrimaveraWS_ReadingActivities_FailedTitle";
        private const string ReadingActivities_FailedText_ID = "tlplug_PrimaveraWS_ReadingActivities_FailedText";

        public ProjectPrimaveraP6(BaseProjectProvider provider)
            : base(provider)
        {
            m_fieldList = new List<BaseProjectField>(provider.DefaultFields);
        }

        /// <summary>
        /// Returns true only when a project was chosen and its UDF types were read; any cancel,
        /// failed step or caught exception returns false and drops the connection.
        /// </summary>
        public override bool SelectProject(string identificationString)
        {
            IWin32Window parent = Provider.ParentWindow;
            PleaseWaitDlg please_wait = new PleaseWaitDlg();
            bool selection_successful = false;
            DialogResult result = DialogResult.Abort;

            // Clear the exception caught in the Basic Provider
            Provider.LastException = null;

            // Read up front so that a connection to another database instance can be logged out
            // before a new login is asked for.
            P6Connection previous_connection = ProjectProviderPrimaveraP6.PreviousConnection;

            // Whatever happens, report any WS exceptions encountered in interrogating the P6 data
            try
            {
                // First of all, check whether the identification string shows that we need to log in to a new repository
                if (previous_connection != null)
                {
                    // Example: a previous connection on instance 3 is kept for an identification
                    // string ending ":3". It is logged out for one ending ":5", and also for a
                    // null or malformed string, which yields -1.
                    int new_database_id = GetDataBaseIdFromString(identificationString);
                    if ((new_database_id == -1) || (new_database_id != previous_connection.ActiveDatabaseInstanceId))
                    {
                        previous_connection.LogOut();
                        previous_connection = null;
                        ProjectProviderPrimaveraP6.PreviousConnection = null;
                    }
                }

                // Either no earlier connection existed or it was just discarded, so the full login
                // sequence runs.
                if (previous_connection == null)
                {
                    // Get the server address, password, user name etc
                    LoginDialog login_dlg = new LoginDialog(identificationString);
                    result = login_dlg.ShowDialog(parent);
                    if (result == DialogResult.OK)
                    {
                        m_connection = new P6Connection(login_dlg.ServerAddress, login_dlg.ServerPort, login_dlg.UseSLL, login_dlg.Username, login_dlg.Password);

                        please_wait.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_RetrievingDatabaseInstances_ID);
                        // The same wait dialog serves every step, so the cancel hook is set once
                        // here and only the label and completion check change per step.
                        please_wait.CancelMethod = m_connection.CancelAsynchronousRequest;
                        // The completion delegate is what the wait dialog checks; it reports
                        // through its ref result OK, or Abort when the connection holds a
                        // completion exception.
                        please_wait.CompletedMethod = HasRetrievingDatabaseInstancesCompleted;

                        // The request is started before ShowDialog because ShowDialog blocks until
                        // the dialog closes.
                        m_connection.BeginEnumerateDataBaseInstances();
                        // wait until retrieval completes, 
                        result = please_wait.ShowDialog(parent);
                        if (result == DialogResult.OK)
                        {
                            // If there are any database instances, prompt the user to choose one
                            DataBaseListDlg database_list_dlg = null;
                            // With no instances the dialog is skipped, result keeps the wait
                            // dialog's OK, and m_databaseId keeps its current value, which is -1
                            // on a fresh object.
                            if (m_connection.DatabaseList.Count > 0)
                            {
                                database_list_dlg = new DataBaseListDlg(m_connection.DatabaseList, identificationString);
                                result = database_list_dlg.ShowDialog(parent);
                            }

                            if (result == DialogResult.OK)
                            {
                                // Set the selected DB instance id, or -1 if just using the default one
                                if (database_list_dlg != null)
                                {
                                    m_databaseId = database_list_dlg.SelectedDatabaseInstanceId;
                                }

                                // Log in, attempting to connect
                                m_connection.BeginLogin(m_databaseId);
                                please_wait.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_LoggingIn_ID);
                                please_wait.CompletedMethod = HasLoginCompletedMethod;

                                // wait until connection completes, 
                                result = please_wait.ShowDialog(parent);
                            }
                        }
                    }
                }
                else
                {
                    // Reuse path: the database id is taken from the connection so the
                    // identification string matches it. The cancel hook is set here too because
                    // this path skips the assignment above. Setting result to OK goes straight to
                    // project enumeration.
                    m_connection = ProjectProviderPrimaveraP6.PreviousConnection;
                    m_databaseId = m_connection.ActiveDatabaseInstanceId;
                    please_wait.CancelMethod = m_connection.CancelAsynchronousRequest;
                    result = DialogResult.OK;
                }

                if (result == DialogResult.OK)
                {

                    please_wait.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_RetrievingProjects_ID);
                    please_wait.CompletedMethod = HasRetrievingProjectsCompleted;

                    // Retrieve the list of projects
                    m_connection.BeginEnumerateProjects();
                    // wait until retrieval completes, 
                    result = please_wait.ShowDialog(parent);
                    if (result == DialogResult.OK)
                    {
                        ProjectListDlg project_list_dlg = new ProjectListDlg(m_connection.ProjectList, identificationString);
                        result = project_list_dlg.ShowDialog(parent);
                        if (result == DialogResult.OK)
                        {
                            Project selected_project = project_list_dlg.SelectedProject;
                            // ObjectId is what RetrieveActivities passes to every later read; the
                            // GUID is only written into the identification string.
                            m_projectGUID = selected_project.GUID;
                            m_projectID = selected_project.ObjectId;

                            please_wait.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_RetrievingUDFTypes_ID);
                            please_wait.CompletedMethod = HasRetrievingUDFTypesCompleted;
                            m_connection.BeginEnumerateUDFTypes();
                            result = please_wait.ShowDialog(parent);
                            if (result == DialogResult.OK)
                            {
                                // Replaces any UDF fields from an earlier selection with the types
                                // just read.
                                AddUDFFields(m_connection.UDFFields);

                                // Set this connection active for the time being
                                ProjectProviderPrimaveraP6.PreviousConnection = m_connection;

                                selection_successful = true;
                            }
                        }
                    }
                }
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                Provider.LastException = ex;
            }
            catch (TargetInvocationException ex)
            {
                Provider.LastException = ex;
            }
            catch (System.UriFormatException ex)
            {
                // Cannot connect or invalid URL
                Provider.LastException = ex;
            }

            // A cancel by the user suppresses the error box even when an exception was recorded.
            if (!please_wait.CancelClicked && (Provider.LastException != null))
            {
                string title = Provider.LocaliseString(SelectProject_FailedTitle_ID);

                string exception_message = Provider.LastException.GetBaseException().Message;
                // Long messages are capped at 500 characters: a 620-character message becomes its
                // first 497 characters plus "...".
                if (exception_message.Length > 500)
                {
                    exception_message = exception_message.Substring(0, 497) + "...";
                }

                string concatenated_message = Provider.LocaliseString(SelectProject_FailedText_ID)
                                            + "'" + exception_message + "'";

                MessageBox.Show(parent, concatenated_message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // This runs for cancels as well as errors. Because m_connection may be the reused
            // shared connection, clearing PreviousConnection makes the next selection log in
            // afresh.
            if (!selection_successful)
            {
                if (m_connection != null)
                {
                    m_connection.Cleanup();
                    m_connection = null;
                }

                ProjectProviderPrimaveraP6.PreviousConnection = null;
            }

            return selection_successful;
        }

        /// <summary>
        /// Returns the seventh part of the identification string as an int. For example
        /// "PrimaveraP6WS:srv:8080:False:G:57:2" yields 2. A null string, or one with other than
        /// seven parts, yields -1. A non-numeric seventh part yields 0, because int.TryParse writes
        /// 0 when it fails.
        /// </summary>
        private int GetDataBaseIdFromString(string identificationString)
        {
            int new_database_id = -1;
            if (null != identificationString)
            {
                string[] split_string = identificationString.Split(':');
                if (split_string.Length == 7)
                {
                    int.TryParse(split_string[6], out new_database_id);
                }
            }
            return new_database_id;
        }

        /// <summary>
        /// Removes old UDF fields in place, moving the index on only when nothing was removed so
        /// neighbouring UDF entries are not skipped. It then appends one field per UDF type,
        /// keeping the non-UDF fields ahead of them.
        /// </summary>
        private void AddUDFFields(List<Primavera.Ws.P6.UDFType.UDFType> udfFields)
        {
            // First remove all the old udf field objects
            int i = 0;
            while (i < m_fieldList.Count)
            {
                if (m_fieldList[i] is ProjectUDFFieldPrimaveraP6)
                {
                    m_fieldList.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }

            foreach (Primavera.Ws.P6.UDFType.UDFType udf in udfFields)
            {
                ParseUDFObject(udf, out Type type, out FieldUse field_use, out Legacy_nwETLFieldFlags legacyFlags);
                m_fieldList.Add(new ProjectUDFFieldPrimaveraP6(type, field_use, udf.Title, legacyFlags, udf.ObjectId));
            }
        }

        /// <summary>
        /// Maps a UDF data type to a field description. FINISH_DATE gives a DateTime finish
        /// forecast with the year flag, and START_DATE gives a DateTime start forecast with the day
        /// flag. Every other type becomes an unassigned string field with no flags.
        /// </summary>
        private static void ParseUDFObject(Primavera.Ws.P6.UDFType.UDFType udf, out Type type,
                                          out FieldUse field_use, out Legacy_nwETLFieldFlags legacy_flags)
        {
            switch (udf.DataType)
            {
                case Primavera.Ws.P6.UDFType.UDFTypeDataType.FINISH_DATE:
                    type = typeof(DateTime);
                    field_use = FieldUse.Finish_Forecast;
                    legacy_flags = Legacy_nwETLFieldFlags.FlagNwdateYear;
                    break;

                case Primavera.Ws.P6.UDFType.UDFTypeDataType.START_DATE:
                    type = typeof(DateTime);
                    field_use = FieldUse.Start_Forecast;
                    legacy_flags = Legacy_nwETLFieldFlags.FlagNwdateDay;
                    break;

                default:
                    // The big assumption right now is that there is no type information subsequently stored in the DB
                    type = typeof(string);
                    field_use = FieldUse.Unassigned;
                    legacy_flags = Legacy_nwETLFieldFlags.None;
                    break;
            }
        }

        /// <summary>
        /// Builds the activity tree from the connection's retrieved WBS, activities and UDF values,
        /// then flattens it into m_activities. Items that cannot attach to a parent become roots. A
        /// repeated ObjectId in the WBS, activity or UDF type lists makes a Dictionary Add throw.
        /// </summary>
        private void PopulateProjectActivities(List<BaseProjectField> fields)
        {
            // Populate the ActivityPrimaveraP6 list with WBS objects
            SortedDictionary<int, ActivityPrimaveraP6> foreign_key_lookup = new SortedDictionary<int, ActivityPrimaveraP6>();
            foreach (Primavera.Ws.P6.WBS.WBS wbs in m_connection.RetrievedWBS)
            {
                // Currently no fields are being read and mapped from P6 into an Activity 
                ActivityPrimaveraP6 activity = new ActivityPrimaveraP6(wbs);
                foreign_key_lookup.Add(wbs.ObjectId, activity);
            }

            // Populate ActivityPrimavera6 list with Activity objects
            Dictionary<int, ActivityPrimaveraP6> activity_id_lookup = new Dictionary<int, ActivityPrimaveraP6>();
            // Construct all the activity objects and their field values, and attach to parent when we can
            // There will be some ordering problems as activities can appear before their parent WBS, so collect them up for attaching later
            List<ActivityPrimaveraP6> unattached_activities = new List<ActivityPrimaveraP6>();
            // WBS parents are attached only after every WBS item is in the lookup, so a child
            // listed before its parent still finds it.
            foreach (KeyValuePair<int, ActivityPrimaveraP6> wbs_pair in foreign_key_lookup)
            {
                ActivityPrimaveraP6 activity = wbs_pair.Value;
                if (!activity.AttachToParent(foreign_key_lookup))
                {
                    unattached_activities.Add(activity);
                }
            }

            foreach (Primavera.Ws.P6.Activity.Activity activity in m_connection.RetrievedActivities)
            {
                // Activities get their field values from the requested fields; WBS items above are
                // built from the WBS record alone.
                ActivityPrimaveraP6 activity_p6 = new ActivityPrimaveraP6(activity, fields);
                activity_id_lookup.Add(activity.ObjectId, activity_p6);
                if (!activity_p6.AttachToParent(foreign_key_lookup))
                {
                    unattached_activities.Add(activity_p6);
                }
            }

            // Update the outline levels down from each unattached root element
            foreach (ActivityPrimaveraP6 activity in unattached_activities)
            {
                // Outline levels are set down each root's subtree once the whole tree is linked.
                activity.UpdateOutlineLevels();
            }

            // Add tasks to the top level list first, then add any children recursively afterwards
            foreach (ActivityPrimaveraP6 root_element in unattached_activities)
            {
                if (root_element.Children.Count == 0)
                {
                    m_activities.Add(root_element);
                }
            }

            foreach (ActivityPrimaveraP6 root_element in unattached_activities)
            {
                if (root_element.Children.Count > 0)
                {
                    m_activities.Add(root_element);
                    AddChildren(root_element);
                }
            }

            // Construct up the ID -> udf type mapping
            Dictionary<int, Primavera.Ws.P6.UDFType.UDFType> udf_fields = new Dictionary<int, Primavera.Ws.P6.UDFType.UDFType>();
            foreach (Primavera.Ws.P6.UDFType.UDFType udf_type in m_connection.UDFFields)
            {
                udf_fields.Add(udf_type.ObjectId, udf_type);
            }

            // Populate the retrieved UDF values onto the parent activityProjectP6 class
            foreach (Primavera.Ws.P6.UDFValue.UDFValue v in m_connection.UDFValues)
            {
                // Only values whose foreign object is an activity are applied; values on WBS items
                // or unknown objects are skipped.
                if (activity_id_lookup.TryGetValue(v.ForeignObjectId, out ActivityPrimaveraP6 activity))
                {
                    activity.SetUDFValue(v, udf_fields);
                }
            }
        }

        /// <summary>
        /// Appends a parent's leaf children first, then each child that has children followed by
        /// its own subtree; recursion depth equals tree depth.
        /// </summary>
        private void AddChildren(ActivityPrimaveraP6 parent)
        {
            // Parsing the tree twice (certainly not the most efficient way of doing it, but clear and readable:
            // First, just go down adding the leaf children in
            foreach (KeyValuePair<int, ActivityPrimaveraP6> child_pair in parent.Children)
            {
                ActivityPrimaveraP6 child = child_pair.Value;
                if (child.Children.Count == 0)
                {
                    m_activities.Add(child);
                }
            }

            // Second, now add the parenet WBS items recursively
            foreach (KeyValuePair<int, ActivityPrimaveraP6> child_pair in parent.Children)
            {
                ActivityPrimaveraP6 child = child_pair.Value;
                if (child.Children.Count > 0)
                {
                    m_activities.Add(child);
                    AddChildren(child);
                }
            }
        }

        //------------------------------------------------------------------------
        // wait condition delegates
        //------------------------------------------------------------------------
        private bool HasReadProjectActivitiesCompleted(ref DialogResult result)
        {
            bool completed = m_connection.HasActivityRetrievalCompleted;
            result = (m_connection.CompletionException == null) ? DialogResult.OK : DialogResult.Abort;
            return completed;
        }

        private bool HasLoginCompletedMethod(ref DialogResult result)
        {
            // Unlike the other checks, login also counts as finished as soon as an exception
            // exists, and it reports OK only if the connection is actually logged in.
            bool completed = m_connection.HasLoginCompleted || (m_connection.CompletionException != null);
            result = (m_connection.CompletionException == null && m_connection.IsLoggedIn) ? DialogResult.OK : DialogResult.Abort;

            return completed;
        }

        private bool HasRetrievingProjectsCompleted(ref DialogResult result)
        {
            bool completed = m_connection.HasProjectRetrievalCompleted;
            result = (m_connection.CompletionException == null) ? DialogResult.OK : DialogResult.Abort;
            return completed;
        }

        private bool HasRetrievingDatabaseInstancesCompleted(ref DialogResult result)
        {
            bool completed = m_connection.HasDatabaseInstancesRetrievalCompleted;
            result = (m_connection.CompletionException == null) ? DialogResult.OK : DialogResult.Abort;
            return completed;
        }


        private bool HasRetrievingUDFTypesCompleted(ref DialogResult result)
        {
            bool completed = m_connection.HasUDFTypesRetrievalCompleted;
            result = (m_connection.CompletionException == null) ? DialogResult.OK : DialogResult.Abort;
            return completed;
        }

        private bool HasRetrievingUDFValuesCompleted(ref DialogResult result)
        {
            bool completed = m_connection.HasUDFValuesRetrievalCompleted;
            result = (m_connection.CompletionException == null) ? DialogResult.OK : DialogResult.Abort;
            return completed;
        }

        private bool HasRetrievingWBSCompleted(ref DialogResult result)
        {
            bool completed = m_connection.HasWBSRetrievalCompleted;
            result = (m_connection.CompletionException == null) ? DialogResult.OK : DialogResult.Abort;
            return completed;
        }

        //------------------------------------------------------------------------------------------
        // Overrides
        //------------------------------------------------------------------------------------------
        /// <summary>
        /// Reads the selected project's WBS, its activities with the values of the fields given (name,
        /// object id and WBS object id always) and its custom field values, and builds the activity list.
        /// </summary>
        public override bool RetrieveActivities(List<BaseProjectField> fields)
        {
            IWin32Window parent = Provider.ParentWindow;
            PleaseWaitDlg please_wait = new PleaseWaitDlg();
            bool retrieved = false;
            Provider.LastException = null;
            try
            {
                // The caller's list is copied so that adding the required fields does not change
                // it.
                List<BaseProjectField> read_fields = new List<BaseProjectField>(fields);
                ProjectProviderPrimaveraP6.AddRequiredFields(read_fields);
                List<ActivityFieldType> field_types = new List<ActivityFieldType>();
                // Only P6 activity field types go into the activity request; UDF fields are filled
                // afterwards from the separately read UDF values.
                foreach (BaseProjectField field in read_fields)
                {
                    if (field is ProjectFieldPrimaveraP6)
                    {
                        field_types.Add(((ProjectFieldPrimaveraP6)field).FieldTypeP6);
                    }
                }

                please_wait.CancelMethod = m_connection.CancelAsynchronousRequest;
                please_wait.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_RetrievingHierarchy_ID);
                please_wait.CompletedMethod = HasRetrievingWBSCompleted;
                // The WBS is read with just id, name and parent id, which is all the tree building
                // needs.
                m_connection.BeginReadingProjectWBS(m_projectID, new Primavera.Ws.P6.WBS.WBSFieldType[] { Primavera.Ws.P6.WBS.WBSFieldType.ObjectId,
                                                                                                          Primavera.Ws.P6.WBS.WBSFieldType.Name,
                                                                                                          Primavera.Ws.P6.WBS.WBSFieldType.ParentObjectId });
                DialogResult result = please_wait.ShowDialog(parent);
                // Each later read runs only if the previous one returned OK, so a cancel or
                // failure skips the rest and leaves result not OK.
                if (result == DialogResult.OK)
                {
                    please_wait.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_RetrievingActivities_ID);
                    please_wait.CompletedMethod = HasReadProjectActivitiesCompleted;
                    m_connection.BeginReadingProjectActivities(m_projectID, field_types.ToArray());
                    result = please_wait.ShowDialog(parent);
                }
                if (result == DialogResult.OK)
                {
                    please_wait.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_RetrievingUDFValues_ID);
                    please_wait.CompletedMethod = HasRetrievingUDFValuesCompleted;
                    m_connection.BeginReadUDFValues(m_projectID);
                    result = please_wait.ShowDialog(parent);
                }
                if (result == DialogResult.OK)
                {
                    // The old list is kept until all three reads have succeeded, so a failed
                    // retrieval leaves the previous activities in place.
                    m_activities.Clear();
                    PopulateProjectActivities(read_fields);
                    retrieved = true;
                }
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                Provider.LastException = ex;
            }
            catch (TargetInvocationException ex)
            {
                Provider.LastException = ex;
            }

            // Unlike SelectProject, the exception message is shown here without a length cap.
            if (!please_wait.CancelClicked && (Provider.LastException != null))
            {
                MessageBox.Show(parent, Provider.LocaliseString(ReadingActivities_FailedText_ID) + "'" + Provider.LastException.GetBaseException().Message + "'",
                                Provider.LocaliseString(ReadingActivities_FailedTitle_ID), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return retrieved;
        }

        public override List<BaseProjectField> ProjectFields
        {
            get { return m_fieldList; }
        }

        /// <summary>
        /// Produces seven colon-separated parts, such as "PrimaveraP6WS:srv:8080:False:G:57:2",
        /// which is the layout GetDataBaseIdFromString expects. It is empty when there is no
        /// connection.
        /// </summary>
        public override string IndentificationString
        {
            get
            {
                string ws_ident;
                if (m_connection != null)
                {
                    ws_ident = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}",
                                             IdentificationStart, m_connection.Server,
                                             m_connection.Port, m_connection.UseSSL,
                                             m_projectGUID, m_projectID, m_databaseId);
                }
                else
                {
                    ws_ident = String.Empty;
                }
                return ws_ident;
            }
        }

        public override int ActivityCount
        {
            // Reports 0 rather than throwing if the list is null.
            get { return m_activities == null ? 0 : m_activities.Count; }
        }

        public override List<BaseProjectActivity> Activities
        {
            get { return m_activities; }
        }
    }

    /// <summary>
    /// A standard P6 activity field; RetrieveActivities collects its FieldTypeP6 into the activity
    /// read request.
    /// </summary>
    public class ProjectFieldPrimaveraP6 : BaseProjectField
    {
        private ActivityFieldType m_fieldTypeP6;

        public ProjectFieldPrimaveraP6(Type fieldType, FieldUse fieldUse,
                                    string fieldName, Legacy_nwETLFieldFlags legacyFlags,
                                    ActivityFieldType fieldTypeP6)
            : base(fieldType, fieldUse, fieldName, legacyFlags)
        {
            m_fieldTypeP6 = fieldTypeP6;
        }

        public ActivityFieldType FieldTypeP6
        {
            get { return m_fieldTypeP6; }
        }

        /// <summary>
        /// The key is the enum member's name, so it stays the same as long as the P6 field type
        /// does.
        /// </summary>
        public override string FieldKey
        {
            get { return m_fieldTypeP6.ToString(); }
        }
    }

    /// <summary>
    /// A P6 user-defined field, identified by the UDF type's ObjectId that AddUDFFields passes in.
    /// </summary>
    public class ProjectUDFFieldPrimaveraP6 : BaseProjectField
    {
        private int m_fieldID;

        public ProjectUDFFieldPrimaveraP6(Type fieldType, FieldUse fieldUse,
                                          string fieldName, Legacy_nwETLFieldFlags legacyFlags,
                                          int fieldID)
            : base(fieldType, fieldUse, fieldName, legacyFlags)
        {
            m_fieldID = fieldID;
        }

        public int UDFFieldID
        {
            get { return m_fieldID; }
        }

        public override string FieldKey
        {
            // The key is the UDF object id as a decimal string; for example, id 1042 gives "1042".
            get { return m_fieldID.ToString(); }
        }
    }

}
