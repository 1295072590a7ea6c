/*
 * Runs a session against the Primavera P6 web services. The session logs in through the
 * authentication service, then reads projects, TASK-area UDF types, and one project's UDF values,
 * activities and WBS, each through its own port binding that shares the login's cookie container.
 * Each Begin method builds a URL from scheme, server, port and a fixed path, clears its result
 * list, clears m_asyncCompleted and starts an asynchronous call, and the matching On...Completed
 * handler stores the result and error under lock(this). Callers poll a Has...Completed property
 * and CompletionException, then read the list property. Every read except the database instance
 * list requires IsLoggedIn, so a login must be accepted first.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;
using System.Windows.Forms;

using System.Reflection;

using Primavera.Ws.P6.Authentication;
using Primavera.Ws.P6.Project;
using Primavera.Ws.P6.UDFValue;
using Primavera.Ws.P6.UDFType;
using Primavera.Ws.P6.Activity;
using Primavera.Ws.P6.WBS;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// Begin methods, completion handlers, LogOut, CancelAsynchronousRequest and the
    /// Has...RetrievalCompleted properties all lock on the instance itself. The list properties,
    /// IsLoggedIn, HasLoginCompleted and CompletionException read their fields without the lock.
    /// </summary>
    public class P6Connection
    {
        private string m_server;

        private int m_port;

        /// <summary>
        /// Chooses https versus http in every URL built here. The certificate callback installed by
        /// BeginLogin and BeginEnumerateDataBaseInstances only comes into play for https.
        /// </summary>
        private bool m_useSLL;

        private string m_username;

        private string m_password;

        private const string P6WS_SERVICES_AUTHENTICATION_SERVICE = @"/p6ws/services/AuthenticationService";
        private const string P6WS_SERVICES_PROJECT_SERVICE        = @"/p6ws/services/ProjectService";
        private const string P6WS_SERVICES_ACTIVITY_SERVICE		= @"/p6ws/services/ActivityService";
        private const string P6WS_SERVICES_WBS_SERVICE			= @"/p6ws/services/WBSService";
        private const string P6WS_SERVICES_UDFTYPE_SERVICE		= @"/p6ws/services/UDFTypeService";
        private const string P6WS_SERVICES_UDFVALUE_SERVICE		= @"/p6ws/services/UDFValueService";

        /// <summary>
        /// The login request last sent by BeginLogin, holding the credentials and instance id.
        /// Cleanup drops it.
        /// </summary>
        private Login m_login;

        /// <summary>
        /// Non-null only from BeginEnumerateProjects until OnReadProjectsCompleted or Cleanup. Its
        /// null state is the gate that allows a new project read.
        /// </summary>
        private ProjectPortBinding m_projectBinding;

        /// <summary>
        /// Same gate for UDF type reads: set by BeginEnumerateUDFTypes and nulled by its completion
        /// handler or Cleanup.
        /// </summary>
        private UDFTypePortBinding m_udfTypeBinding;

        /// <summary>
        /// Same gate for UDF value reads, set by BeginReadUDFValues.
        /// </summary>
        private UDFValuePortBinding m_udfValueBinding;

        /// <summary>
        /// Same gate for activity reads, set by BeginReadingProjectActivities.
        /// </summary>
        private ActivityPortBinding m_activityBinding;

        /// <summary>
        /// Same gate for WBS reads, set by BeginReadingProjectWBS.
        /// </summary>
        private WBSPortBinding m_wbsBinding;

        /// <summary>
        /// Shared by the login service and every port binding, so the session cookie set by the
        /// login travels with each later read. Bindings created before login finishes, or after
        /// Cleanup, get a null container.
        /// </summary>
        private CookieContainer m_cookieContainer;

        /// <summary>
        /// The service used for login and logout. LogOut does nothing unless it is non-null. The
        /// database instance enumeration uses a separate local service instead.
        /// </summary>
        private AuthenticationService m_authService;

        /// <summary>
        /// Null before a login completes, after a failed or cancelled login, and after Cleanup.
        /// HasLoginCompleted and IsLoggedIn are both derived from it.
        /// </summary>
        private LoginResponse m_loginResponse;

        /// <summary>
        /// Null while an activity read is pending or after one failed. Cleanup leaves it untouched.
        /// </summary>
        private List<Activity> m_retrievedActivities;

        /// <summary>
        /// Null while a WBS read is pending or after one failed. Cleanup leaves it untouched.
        /// </summary>
        private List<WBS> m_retrievedWBS;

        /// <summary>
        /// One slot for all operations: whichever completion handler runs last overwrites it.
        /// Callers read it only after the matching Has...Completed property turns true, or after
        /// the poll ends.
        /// </summary>
        private Exception m_completedException;

        /// <summary>
        /// Starts true. Every Begin method clears it and every completion handler sets it. The flag
        /// is shared by all operations, so with overlapping calls it reflects whichever changed it
        /// last.
        /// </summary>
        private bool m_asyncCompleted = true;

        /// <summary>
        /// The only result list that Cleanup also clears, so HasProjectRetrievalCompleted returns
        /// to false after logout.
        /// </summary>
        private List<Project> m_projects = null;

        private List<UDFType> m_udfTypes = null;

        private List<UDFValue> m_udfValues = null;

        /// <summary>
        /// Null until an enumeration finishes. OnReadDatabaseInstancesCompleted then always leaves
        /// a list here, possibly empty.
        /// </summary>
        private List<ReadDatabaseInstancesResponseDatabaseInstance> m_databaseInstances = null;

        /// <summary>
        /// Only stores the settings and makes no network call. The credentials are kept in memory
        /// for every later BeginLogin.
        /// </summary>
        public P6Connection(string server, int port, bool useSLL, string username, string password)
        {
            this.m_server = server;
            this.m_port = port;
            this.m_useSLL = useSLL;
            this.m_username = username;
            this.m_password = password;

            // -1 stands for no selected database instance, the same value Cleanup restores.
            this.ActiveDatabaseInstanceId = -1;
        }

        /// <summary>
        /// Returns as soon as the request is sent. The outcome shows up later through
        /// HasLoginCompleted, IsLoggedIn and CompletionException. Calling it while logged in first
        /// performs a blocking logout.
        /// </summary>
        public void BeginLogin(int databaseinstanceid)
        {
            // Ends any previous session synchronously before the new service and cookie container
            // replace the old ones.
            LogOut();
            lock (this)
            {
                // A fresh service per login, so handlers and the cookie container from an earlier
                // session are not reused.
                m_authService = new AuthenticationService();
                // ServicePointManager is process-wide, so this replaces any callback set elsewhere
                // in the host for every HTTPS connection.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                // Every binding created later copies this container reference, so they all send
                // the session cookie this login receives.
                m_cookieContainer = new CookieContainer();
                m_authService.CookieContainer = m_cookieContainer;
                m_loginResponse = null;

                m_authService.Url = string.Concat(m_useSLL ? @"https://" : @"http://",m_server,":",m_port.ToString(),P6WS_SERVICES_AUTHENTICATION_SERVICE);
                m_login = new Login();
                m_login.UserName = this.m_username;
                m_login.Password = this.m_password;
                m_login.DatabaseInstanceId = databaseinstanceid;
                // Setting the Specified flag makes the serializer include DatabaseInstanceId in
                // the request. Without it, the value-typed id would be left out of the message.
                m_login.DatabaseInstanceIdSpecified = true;

                // Set when the request is sent, not when the server accepts it. Cleanup resets it
                // to -1, meaning no instance.
                this.ActiveDatabaseInstanceId = databaseinstanceid;

                m_authService.LoginCompleted += new LoginCompletedEventHandler(OnLoginCompleted);
                m_authService.LogoutCompleted += new LogoutCompletedEventHandler(OnLogoutCompleted);
                // Cleared before the call starts so that CancelAsynchronousRequest sees a login
                // still pending.
                m_asyncCompleted = false;
                m_authService.LoginAsync(m_login);
            }
        }

		/// <summary>
		/// Safe to call at any time. It does nothing when no authentication service exists or the
		/// shared flag says the last operation finished.
		/// </summary>
		public void CancelAsynchronousRequest()
		{
			lock(this)
			{
				// Only the call running on m_authService is cancelled. Reads on the project,
				// activity, WBS and UDF bindings are not touched here.
				if (m_authService != null)
				{
					 // Because any read also clears this flag, the check can pass while the login
					 // itself has already completed.
					 if (!m_asyncCompleted)
					 {
						 try
						 {
							// A null user state matches calls started without one, as
							// LoginAsync(m_login) is.
							m_authService.CancelAsync(null);
						 }
						 catch(TargetInvocationException ex)
						 {
							 // The exception is caught here and not rethrown to the caller, and
							 // the base exception obtained is not used.
							 ex.GetBaseException();
						 }
					 }
				}
			}
		}

        /// <summary>
        /// Synchronous: the caller blocks until the server answers the logout, and only then does
        /// Cleanup reset local state. If Logout throws, Cleanup is skipped and the exception
        /// reaches the caller.
        /// </summary>
        public void LogOut()
        {
            lock(this)
            {
                if (m_authService != null)
                {
                    // Sent on the current session's service, which still carries the cookie
                    // container, so the server can identify which session to end.
                    m_authService.Logout("");
                    this.Cleanup();
                }
            }
        }

        /// <summary>
        /// Takes the lock and returns without starting any request.
        /// </summary>
        public void BeginLogout()
        {
            lock (this)
            {
            }
        }

        /// <summary>
        /// Needs no login, so it can list database instances before BeginLogin picks one. Both the
        /// service and its cookie container are locals, which leaves the current session's fields
        /// untouched. It returns true whenever no exception is thrown.
        /// </summary>
        public bool BeginEnumerateDataBaseInstances()
        {
            bool resExec = false;

            lock (this)
            {
                // Create a new authentication service object will a new web service connection
                AuthenticationService authService = new AuthenticationService();
                // Same process-wide certificate callback as in BeginLogin, installed again so the
                // enumeration works even before any login.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                CookieContainer CookieContainer = new CookieContainer();
                authService.CookieContainer = CookieContainer;
                authService.Url = string.Concat(this.m_useSLL ? @"https://" : @"http://", this.m_server, ":", this.m_port.ToString(), P6WS_SERVICES_AUTHENTICATION_SERVICE);
                authService.ReadDatabaseInstancesCompleted += new ReadDatabaseInstancesCompletedEventHandler(OnReadDatabaseInstancesCompleted);

                // Cleared first so HasDatabaseInstancesRetrievalCompleted stays false until this
                // request's handler runs.
                this.m_databaseInstances = null;
                m_asyncCompleted = false;
                // The service is not stored in a field, so CancelAsynchronousRequest cannot cancel
                // this call and nothing here disposes the service.
                authService.ReadDatabaseInstancesAsync("ReadDatabaseInstances");

                resExec = true;
            }
            return resExec;
        }
        
        /// <summary>
        /// Returns true only when a new project read was actually started. Results arrive through
        /// HasProjectRetrievalCompleted and ProjectList.
        /// </summary>
        public bool BeginEnumerateProjects()
        {
            bool resExec = false;

            lock (this)
            {
                // Returns false when not logged in or when a project read is still pending, that
                // is, while the binding is non-null. Nulling m_projects first keeps
                // HasProjectRetrievalCompleted false until this request finishes.
                if (this.IsLoggedIn && m_projectBinding == null)
                {
                    m_projectBinding = new ProjectPortBinding();
                    m_projectBinding.ReadProjectsCompleted += new Primavera.Ws.P6.Project.ReadProjectsCompletedEventHandler(OnReadProjectsCompleted);
                    m_projectBinding.CookieContainer = m_cookieContainer;

                    m_projectBinding.Url = string.Concat(this.m_useSLL ? @"https://" : @"http://", this.m_server, ":", this.m_port.ToString(), P6WS_SERVICES_PROJECT_SERVICE);

                    this.m_projects = null;
                    Primavera.Ws.P6.Project.ReadProjects request = new Primavera.Ws.P6.Project.ReadProjects();
                    request.Filter = "";
                    request.Field = new Primavera.Ws.P6.Project.ProjectFieldType[] { Primavera.Ws.P6.Project.ProjectFieldType.Id, 
                                                                                     Primavera.Ws.P6.Project.ProjectFieldType.Guid, 
                                                                                     Primavera.Ws.P6.Project.ProjectFieldType.Name,
                                                                                     Primavera.Ws.P6.Project.ProjectFieldType.ActivityId,
                                                                                     default(Primavera.Ws.P6.Project.ProjectFieldType)};
                    
                    m_asyncCompleted = false;
                    // Runs asynchronously, and OnReadProjectsCompleted is the only place that
                    // fills m_projects and frees the binding.
                    m_projectBinding.ReadProjectsAsync(request);
                    resExec = true;
                }
            }
            return resExec;
        }

        /// <summary>
        /// Returns false when not logged in or when a UDF type read is still pending. Otherwise it
        /// starts the read and returns true.
        /// </summary>
        public bool BeginEnumerateUDFTypes()
        {
            bool resExec = false;

            lock (this)
            {
                if (this.IsLoggedIn && (this.m_udfTypeBinding == null))
                {
                    this.m_udfTypeBinding = new UDFTypePortBinding();
                    this.m_udfTypeBinding.ReadUDFTypesCompleted += new Primavera.Ws.P6.UDFType.ReadUDFTypesCompletedEventHandler(this.OnReadUDFTypesCompleted);
                    this.m_udfTypeBinding.CookieContainer = this.m_cookieContainer;
                    this.m_udfTypeBinding.Url = (this.m_useSLL ? @"https://" : @"http://") + this.m_server + ":" + this.m_port.ToString() + P6WS_SERVICES_UDFTYPE_SERVICE;

                    // Cleared so HasUDFTypesRetrievalCompleted reports false until this read
                    // succeeds.
                    this.m_udfTypes = null;
                    Primavera.Ws.P6.UDFType.ReadUDFTypes request = new Primavera.Ws.P6.UDFType.ReadUDFTypes();
                    // Restricts the read to UDF types of the TASK subject area.
                    request.Filter = "SubjectArea='TASK'";
                    request.Field = new Primavera.Ws.P6.UDFType.UDFTypeFieldType[] { Primavera.Ws.P6.UDFType.UDFTypeFieldType.AlwaysSave, 
                                                                                     Primavera.Ws.P6.UDFType.UDFTypeFieldType.DataType,
                                                                                     Primavera.Ws.P6.UDFType.UDFTypeFieldType.Id,
                                                                                     Primavera.Ws.P6.UDFType.UDFTypeFieldType.Indicators};

                    m_asyncCompleted = false;
                    m_udfTypeBinding.ReadUDFTypesAsync(request);
                    resExec = true;
                }
            }
            return resExec;
        }
        
        /// <summary>
        /// Reads every UDF value attached to the given project object id. It returns false when not
        /// logged in or when a value read is pending.
        /// </summary>
        public bool BeginReadUDFValues(int projectID)
        {
            bool resExec = false;
            lock (this)
            {
                if (this.IsLoggedIn && (this.m_udfValueBinding == null))
                {
                    this.m_udfValueBinding = new UDFValuePortBinding();
                    this.m_udfValueBinding.ReadUDFValuesCompleted += new ReadUDFValuesCompletedEventHandler(this.OnReadUDFValuesCompleted);
                    this.m_udfValueBinding.CookieContainer = this.m_cookieContainer;
                    this.m_udfValueBinding.Url = (this.m_useSLL ? @"https://" : @"http://") + this.m_server + ":" + this.m_port.ToString() + P6WS_SERVICES_UDFVALUE_SERVICE;

                    // Cleared so HasUDFValuesRetrievalCompleted stays false until this read
                    // succeeds.
                    this.m_udfValues = null;
                    Primavera.Ws.P6.UDFValue.ReadUDFValues request = new Primavera.Ws.P6.UDFValue.ReadUDFValues();
                    // projectID is an int, so it needs no quoting. For example, 4711 gives
                    // "ProjectObjectId=4711".
                    request.Filter = "ProjectObjectId=" + projectID.ToString();
                    request.Field = new Primavera.Ws.P6.UDFValue.UDFValueFieldType[] { Primavera.Ws.P6.UDFValue.UDFValueFieldType.UDFCodeValue,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.ForeignObjectId,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.CostValue,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.DoubleValue,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.FinishDateValue,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.IndicatorValue,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.IntegerValue,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.StartDateValue,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.Text,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.UDFCodeObjectId,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.UDFTypeObjectId,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.UDFTypeSubjectArea,
                                                                                       Primavera.Ws.P6.UDFValue.UDFValueFieldType.UDFTypeTitle};

                    m_asyncCompleted = false;
                    this.m_udfValueBinding.ReadUDFValuesAsync(request);
                    resExec = true;
                }
            }
            return resExec;
        }
        
        /// <summary>
        /// Filters by project object id the same way as BeginReadUDFValues. The caller chooses
        /// which activity fields come back.
        /// </summary>
        public bool BeginReadingProjectActivities(int projectID, ActivityFieldType[] fields)
        {
            bool resExec = false;
            lock (this)
            {
                // The field list is passed to the server as given by the caller. At most one
                // activity read runs at a time per connection.
                if (this.IsLoggedIn && (this.m_activityBinding == null))
                {
                    this.m_activityBinding = new ActivityPortBinding();
                    this.m_activityBinding.ReadActivitiesCompleted += new Primavera.Ws.P6.Activity.ReadActivitiesCompletedEventHandler(this.OnReadActivitiesCompleted);
                    this.m_activityBinding.CookieContainer = this.m_cookieContainer;
                    this.m_activityBinding.Url = (this.m_useSLL ? @"https://" : @"http://") + this.m_server + ":" + this.m_port.ToString() + P6WS_SERVICES_ACTIVITY_SERVICE;

                    // Cleared so HasActivityRetrievalCompleted stays false until this read
                    // succeeds.
                    this.m_retrievedActivities = null;
                    Primavera.Ws.P6.Activity.ReadActivities request = new Primavera.Ws.P6.Activity.ReadActivities();
                    request.Filter = "ProjectObjectId=" + projectID.ToString();
                    request.Field = fields;

                    m_asyncCompleted = false;
                    this.m_activityBinding.ReadActivitiesAsync(request);
                    resExec = true;
                }
            }
            return resExec;
        }

        /// <summary>
        /// Same pattern as the activity read: it requires login, allows only one pending WBS read,
        /// passes the caller's field list unchanged, and returns whether the read was started.
        /// </summary>
        public bool BeginReadingProjectWBS(int projectID, WBSFieldType[] fields)
        {
            bool resExec = false;
            lock (this)
            {
                if (this.IsLoggedIn && (this.m_wbsBinding == null))
                {
                    this.m_wbsBinding = new WBSPortBinding();
                    this.m_wbsBinding.ReadWBSCompleted += new Primavera.Ws.P6.WBS.ReadWBSCompletedEventHandler(this.OnReadWBSCompleted);
                    this.m_wbsBinding.CookieContainer = this.m_cookieContainer;
                    this.m_wbsBinding.Url = (this.m_useSLL ? @"https://" : @"http://") + this.m_server + ":" + this.m_port.ToString() + P6WS_SERVICES_WBS_SERVICE;

                    // Cleared so HasWBSRetrievalCompleted stays false until this read succeeds.
                    this.m_retrievedWBS = null;
                    Primavera.Ws.P6.WBS.ReadWBS request = new Primavera.Ws.P6.WBS.ReadWBS();
                    request.Filter = "ProjectObjectId=" + projectID.ToString();
                    request.Field = fields;

                    m_asyncCompleted = false;
                    this.m_wbsBinding.ReadWBSAsync(request);
                    resExec = true;
                }
            }
            return resExec;
        }

        /// <summary>
        /// Takes no lock itself; LogOut and OnLogoutCompleted call it while holding lock(this).
        /// Retrieved activities, WBS, UDF types and values, the database list and the last
        /// exception are left in place.
        /// </summary>
        public void Cleanup()
        {
            // Disposing the authentication service here means the login state cannot be reused
            // afterwards. A new BeginLogin creates another service.
            if (m_authService != null)
                 m_authService.Dispose();
            m_authService = null;
            m_login = null;
            this.m_cookieContainer = null;
            m_loginResponse = null;
            // A read still pending when its binding is nulled here still completes. Its handler
            // disposes the old binding and, finding the field no longer refers to it, leaves the
            // field alone, though it still writes its result list.
            m_wbsBinding = null;
            m_projectBinding = null;
            m_activityBinding = null;
            m_udfTypeBinding = null;
            m_udfValueBinding = null;
            m_projects = null;
            // Brings the instance id back to the constructor's value of -1.
            this.ActiveDatabaseInstanceId = -1;
        }

        /// <summary>
        /// Handles success, failure and cancellation alike. It always records e.Error, even when
        /// null, which clears an exception left by an earlier operation.
        /// </summary>
        private void OnLoginCompleted(object sender, LoginCompletedEventArgs e)
        {
            lock (this)
            {
                m_completedException = e.Error;
                // Result is read only when the call neither failed nor was cancelled, because
                // reading it otherwise throws. A completed but rejected login leaves
                // m_loginResponse non-null with Return false, so HasLoginCompleted is true while
                // IsLoggedIn is false.
                m_loginResponse = (e.Error == null && !e.Cancelled) ? e.Result : null;
                m_asyncCompleted = true;
            }
        }

        /// <summary>
        /// Cleans up session state whatever the outcome. Unlike the other handlers it does not
        /// record e.Error.
        /// </summary>
        private void OnLogoutCompleted(object sender, LogoutCompletedEventArgs e)
        {
            lock (this)
            {
                this.Cleanup();
                m_asyncCompleted = true;
            }
        }

        /// <summary>
        /// Runs for the local service created in BeginEnumerateDataBaseInstances. The session's own
        /// fields stay untouched apart from the list, the exception slot and the flag.
        /// </summary>
        private void OnReadDatabaseInstancesCompleted(object sender, ReadDatabaseInstancesCompletedEventArgs e)
        {
            lock (this)
            {
                // After completion the list is never null, even on error or cancel, so
                // HasDatabaseInstancesRetrievalCompleted turns true either way.
                // CompletionException tells a failure apart from an empty server list.
                if (e.Error == null && !e.Cancelled && e.Result != null)
                     this.m_databaseInstances = new List<ReadDatabaseInstancesResponseDatabaseInstance>(e.Result);
                else
                    this.m_databaseInstances = new List<ReadDatabaseInstancesResponseDatabaseInstance>();

                m_completedException = e.Error;

                this.m_asyncCompleted = true;
            }
        }

        /// <summary>
        /// When the call was cancelled without an error, m_completedException is null, so the
        /// branch still reads e.Result.
        /// </summary>
        private void OnReadProjectsCompleted(object sender, Primavera.Ws.P6.Project.ReadProjectsCompletedEventArgs e)
        {
            lock (this)
            {
                m_completedException = e.Error;

                // On error the list stays null, so HasProjectRetrievalCompleted remains false.
                // Pollers must also check CompletionException.
                this.m_projects = (m_completedException != null) ? null : new List<Project>(e.Result);

                // Removing a fresh delegate instance works because delegates compare equal by
                // target and method. Disposing and nulling the binding is what lets the next
                // BeginEnumerateProjects call pass its null check.
                ProjectPortBinding binding = (ProjectPortBinding)sender;
                // Detaching before Dispose ensures this handler holds no further link to the
                // finished binding.
                binding.ReadProjectsCompleted -= new Primavera.Ws.P6.Project.ReadProjectsCompletedEventHandler(this.OnReadProjectsCompleted);
                binding.Dispose();
                if (this.m_projectBinding == binding)
                    this.m_projectBinding = null;

                m_asyncCompleted = true;
            }
        }

        /// <summary>
        /// Follows the same steps as OnReadProjectsCompleted: record the error, fill or null the
        /// list, detach, dispose, then free the gate field only if it still refers to this binding.
        /// </summary>
        private void OnReadUDFTypesCompleted(object sender, Primavera.Ws.P6.UDFType.ReadUDFTypesCompletedEventArgs e)
        {
            lock (this)
            {
                m_completedException = e.Error;

                    // The nested assignment stores the same new list once more. The net effect is
                    // the new list on success and null on error.
                    this.m_udfTypes = (m_completedException != null) ? null : this.m_udfTypes = new List<UDFType>(e.Result);
                    UDFTypePortBinding binding = (UDFTypePortBinding)sender;
                    binding.ReadUDFTypesCompleted -= new Primavera.Ws.P6.UDFType.ReadUDFTypesCompletedEventHandler(this.OnReadUDFTypesCompleted);
                    binding.Dispose();
                    if (this.m_udfTypeBinding == binding)
                        this.m_udfTypeBinding = null;

                m_asyncCompleted = true;
            }
        }

        /// <summary>
        /// Same steps as the UDF type handler, for UDF values. A failed read leaves m_udfValues
        /// null, so pollers need CompletionException to stop waiting.
        /// </summary>
        private void OnReadUDFValuesCompleted(object sender, ReadUDFValuesCompletedEventArgs e)
        {
            lock (this)
            {
                m_completedException = e.Error;

                // Net result: a new list built from e.Result on success and null on error, since
                // the inner assignment writes the same value.
                this.m_udfValues = (m_completedException != null) ? null : this.m_udfValues = new List<UDFValue>(e.Result);
                UDFValuePortBinding binding = (UDFValuePortBinding)sender;
                binding.ReadUDFValuesCompleted -= new ReadUDFValuesCompletedEventHandler(this.OnReadUDFValuesCompleted);
                binding.Dispose();
                if (this.m_udfValueBinding == binding)
                    this.m_udfValueBinding = null;

                m_asyncCompleted = true;
            }
        }

        /// <summary>
        /// Same completion steps for activity reads. The identity check keeps a binding from a
        /// later BeginReadingProjectActivities call from being cleared by mistake.
        /// </summary>
        private void OnReadActivitiesCompleted(object sender, Primavera.Ws.P6.Activity.ReadActivitiesCompletedEventArgs e)
        {
            lock (this)
            {
                m_completedException = e.Error;

                    // Ends as the new activity list on success and null when the call reported an
                    // error.
                    this.m_retrievedActivities = (m_completedException != null) ? null : this.m_retrievedActivities = new List<Activity>(e.Result);
                    ActivityPortBinding binding = (ActivityPortBinding)sender;
                    binding.ReadActivitiesCompleted -= new Primavera.Ws.P6.Activity.ReadActivitiesCompletedEventHandler(this.OnReadActivitiesCompleted);
                    binding.Dispose();
                    if (this.m_activityBinding == binding)
                        this.m_activityBinding = null;

                m_asyncCompleted = true;
            }
        }

        /// <summary>
        /// Same completion steps for WBS reads, freeing m_wbsBinding only when it still refers to
        /// the sender.
        /// </summary>
        private void OnReadWBSCompleted(object sender, Primavera.Ws.P6.WBS.ReadWBSCompletedEventArgs e)
        {
            lock (this)
            {
                m_completedException = e.Error;

                    // Ends as the new WBS list on success and null when the call reported an
                    // error.
                    this.m_retrievedWBS = (m_completedException != null) ? null : this.m_retrievedWBS = new List<WBS>(e.Result);
                    WBSPortBinding binding = (WBSPortBinding)sender;
                    binding.ReadWBSCompleted -= new Primavera.Ws.P6.WBS.ReadWBSCompletedEventHandler(this.OnReadWBSCompleted);
                    binding.Dispose();
                    if (this.m_wbsBinding == binding)
                        this.m_wbsBinding = null;


                m_asyncCompleted = true;
            }
        }

        /// <summary>
        /// Static, so the process-wide callback holds no reference to any P6Connection instance.
        /// </summary>
        private static bool ValidateServerCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a server certificate only when default validation found no name, chain or
            // availability error.
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Exposes the session's cookie container so other code can send requests in the same
        /// session. It is null before BeginLogin and after Cleanup.
        /// </summary>
        public CookieContainer Cookie
        {
            get
            {
                return this.m_cookieContainer;
            }
        }

        /// <summary>
        /// True as soon as any login response arrived, even one that refused the credentials. It
        /// stays false after a transport error or a cancel, so pollers must also check
        /// CompletionException.
        /// </summary>
        public bool HasLoginCompleted
        {
            get
            {
                return this.m_loginResponse != null;
            }
        }

        /// <summary>
        /// Holds the error of whichever operation completed last, or null when that operation
        /// succeeded.
        /// </summary>
        public Exception CompletionException
        {
            get
            {
                return this.m_completedException;
            }
        }
        
        public bool IsLoggedIn
        {
            get
            {
                // True only when the server accepted the credentials, not merely when the login
                // call came back.
                return ((this.m_loginResponse != null) && this.m_loginResponse.Return);
            }
        }

        /// <summary>
        /// Becomes true only after a successful UDF type read. A failed read keeps it false.
        /// </summary>
        public bool HasUDFTypesRetrievalCompleted
        {
            get
            {
                bool resu = false;
                lock (this)
                {
                    resu = (this.m_udfTypes != null);
                }
                return resu;
            }
        }

        /// <summary>
        /// Becomes true only after a successful UDF value read. It stays true until another
        /// BeginReadUDFValues clears the list.
        /// </summary>
        public bool HasUDFValuesRetrievalCompleted
        {
            get
            {
                bool resu = false;
                lock (this)
                {
                    resu = (this.m_udfValues != null);
                }
                return resu;
            }
        }

        /// <summary>
        /// Turns true after any completed enumeration, successful or not, because the handler
        /// always stores a list.
        /// </summary>
        public bool HasDatabaseInstancesRetrievalCompleted
        {
            get
            {
                bool resu = false;
                lock (this)
                {
                    resu = (this.m_databaseInstances != null);
                }
                return resu;
            }
        }

        /// <summary>
        /// Falls back to false after Cleanup, because Cleanup also nulls m_projects.
        /// </summary>
        public bool HasProjectRetrievalCompleted
        {
            get
            {
                bool resu = false;
                lock (this)
                {
                    resu = (this.m_projects != null);
                }
                return resu;
            }
        }

        /// <summary>
        /// Stays true across logout, since Cleanup leaves the activity list in place.
        /// </summary>
        public bool HasActivityRetrievalCompleted
        {
            get
            {
                bool resu = false;
                lock (this)
                {
                    resu = (this.m_retrievedActivities != null);
                }
                return resu;
            }
        }

        /// <summary>
        /// Stays true across logout, since Cleanup leaves the WBS list in place.
        /// </summary>
        public bool HasWBSRetrievalCompleted
        {
            get
            {
                bool resu = false;
                lock (this)
                {
                    resu = (this.m_retrievedWBS != null);
                }
                return resu;
            }
        }

        /// <summary>
        /// Returns the live list without locking or copying. It is null until the matching read
        /// completes.
        /// </summary>
        public List<ReadDatabaseInstancesResponseDatabaseInstance> DatabaseList
        {
            get
            {
                return this.m_databaseInstances;
            }
        }

        /// <summary>
        /// Returns the live list without locking or copying. It is null while a read is pending,
        /// after a failed read and after Cleanup.
        /// </summary>
        public List<Project> ProjectList
        {
            get
            {
                return this.m_projects;
            }
        }

        /// <summary>
        /// Live activity list, null until a successful read. It keeps the fields requested by the
        /// last BeginReadingProjectActivities call.
        /// </summary>
        public List<Activity> RetrievedActivities
        {
            get
            {
                return this.m_retrievedActivities;
            }
        }

        /// <summary>
        /// Live WBS list, null until a successful read. Cleanup leaves it in place.
        /// </summary>
        public List<WBS> RetrievedWBS
        {
            get
            {
                return this.m_retrievedWBS;
            }
        }

        /// <summary>
        /// Live list of TASK-area UDF types, null until a successful read.
        /// </summary>
        public List<UDFType> UDFFields
        {
            get
            {
                return this.m_udfTypes;
            }
        }

        /// <summary>
        /// Live list of the last project's UDF values, null until a successful read.
        /// </summary>
        public List<UDFValue> UDFValues
        {
            get
            {
                return this.m_udfValues;
            }
        }

        public string Server
        {
            get
            {
                return this.m_server;
            }
        }

        public int Port
        {
            get
            {
                return this.m_port;
            }
        }

        /// <summary>
        /// Reports the same flag that picks https in every URL built here.
        /// </summary>
        public bool UseSSL
        {
            get
            {
                return this.m_useSLL;
            }
        }
        /// <summary>
        /// The setter is public, and BeginLogin assigns it before the server answers, so a
        /// non-negative value does not prove an accepted login. Check IsLoggedIn for that.
        /// </summary>
        public int ActiveDatabaseInstanceId
        {
            get;
            set;
        }

    }
}
