using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autodesk.Bim360.Glue;
using Autodesk.Pelvotor.Api.Bim360;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Glue.Plugin;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Bim360.Equipment.Entities;
using Autodesk.Pelvotor.Bim360.Equipment.Utilities;
using Pelvotor.Glue.Rest;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// BIM 360 and Glue (008, 015): the Glue REST back end started as the plug-in starts it
    /// (GlueRestImpl.Init), over the Glue client replacement's in-memory store (GlueStore), which each
    /// test fills. Sign-in is a plain stand-in: a test that needs a signed-in user sets the result itself.
    /// </summary>
    public class GlueRestTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance, removed with its contents in Dispose; the "N"
        /// format keeps hyphens out of the folder name.
        /// </summary>
        private readonly string m_temp = Path.Combine(Path.GetTempPath(), "glue-tests-" + Guid.NewGuid().ToString("N"));
        private GlueServer m_server;

        public GlueRestTests()
        {
            // GlueStore is static and shared by every test, so it is emptied here and again in
            // Dispose; otherwise projects, files or requests from an earlier test would show up in
            // this one.
            GlueStore.Clear();
            Directory.CreateDirectory(m_temp);
        }

        public void Dispose()
        {
            // Only tests that called Init have an instance to end; the thumbnail test never does.
            if (GlueRestImpl.CSharpInstance != null)
            {
                GlueRestImpl.Term();
            }
            // The server is created by SignInThroughTheFrame only, so it may be null here.
            m_server?.Dispose();
            // These statics outlive the test instance, so Dispose puts back what
            // SignInThroughTheFrame and the view-model tests set; otherwise a later test would
            // point at this test's disposed server or find the timer still off.
            AppFrameBridge.LoginAccountName = null;
            LcURegistry.SetString("Bim360Glue", "StatusServer", "");
            VMFactory.DisableTimer = false;
            GlueStore.Clear();
            Directory.Delete(m_temp, true);
        }

        /// <summary>
        /// Signs in without the frame or a server by writing the results straight into the service.
        /// Both setters take the data lock, so they run inside one DataLockHelper.
        /// </summary>
        private static void SignIn(GlueRestImpl glue)
        {
            using (var dl = new DataLockHelper(glue))
            {
                glue.SetLogInResult(dl.Lock, LcGrInterfaceLogInResult.Success);
                glue.SetAuthToken("acct", Guid.NewGuid(), new Union2<string, Exception>("token"), "user", dl.Lock);
            }
        }

        // As a user signs in: the frame's account named, the service's status on this machine
        // (GlueServer, at the registry setting), then the log-in the Glue commands run first.
        private void SignInThroughTheFrame()
        {
            GlueStore.AuthToken = "token";
            GlueStore.Companies.Add(new Autodesk.Bim360.Glue.Entities.user_company { company_id = "acct", company_guid = Guid.NewGuid().ToString(), company_name = "Acme", user_type = "ADMIN" });
            GlueStore.Resources["pelvotor/client_info.json"] = new { Type = "pelvotor", Version = 1, Forbidden = new object[0] };
            // The server must exist before the registry setting, which needs its port.
            m_server = new GlueServer();
            LcURegistry.SetString("Bim360Glue", "StatusServer", "http://127.0.0.1:" + m_server.Port);
            // OnDemandLogIn comes last because it reads the token, companies, client info, status
            // server and account name set above.
            AppFrameBridge.LoginAccountName = "user@example.com";
            // Asserted here so a failed sign-in shows up at this point rather than as a confusing
            // failure further on.
            Assert.Equal(LcGrInterfaceLogInResult.Success, Autodesk.Pelvotor.Api.Interop.LcGrInterface.Instance.OnDemandLogIn());
        }

        /// <summary>
        /// Builds a folder-tree node with fixed dates, version 1 and parse status 1. Folders take
        /// Guid.Empty as their version.
        /// </summary>
        private static Autodesk.Bim360.Glue.Entities.glue_folder_node Node(Guid id, string name, string type, Guid version, params Autodesk.Bim360.Glue.Entities.glue_folder_node[] contents)
        {
            return new Autodesk.Bim360.Glue.Entities.glue_folder_node { object_id = id.ToString(), name = name, type = type, version_id = version.ToString(), version = 1,
                file_parsed_status = 1, created_date = "2024-05-01 10:00:00", modified_date = "2024-05-02 10:00:00", folder_contents = contents };
        }

        [Fact]
        public void SignedInUserStaysSignedInWhenAFailedTaskLogsInAgain()
        {
            // Init without a mode also starts the task manager; the log-in task below runs through
            // TaskManager.Instance without a TaskManager.Init of its own.
            GlueRestImpl.Init();
            SignInThroughTheFrame();
            var glue = GlueRestImpl.CSharpInstance;
            // The user is already signed in, and the log-in task runs again; the result must still
            // be Success afterwards.
            TaskManager.Instance.RunOnDemandTask(glue.LogInTask);
            glue.LogInTask.Wait();

            using (var dl = new DataLockHelper(glue))
            {
                Assert.Equal(LcGrInterfaceLogInResult.Success, glue.GetLogInResult(dl.Lock));
            }
            // Shows that the repeated log-in really reached the service and did not just return
            // early.
            Assert.Contains("pelvotor/client_info.json", GlueStore.Requests);
        }

        // The open window's view model, driven as its project and model panes drive it, with the
        // change timer's ticks run by hand: the projects stay listed once, the chosen project's
        // models are found in their folder.
        [Fact]
        public void ModelSelectionListsTheProjectsOnceAndTheModelsOfTheChosenProject()
        {
            // The program's plug-ins registered, as at its start.
            Autodesk.Pelvotor.Api.Application.Plugins.RegisterAll(typeof(VMFactory).Assembly);
            GlueRestImpl.Init();
            Guid project = Guid.NewGuid();
            SignInThroughTheFrame();
            // Only the first project, Site, gets the id whose tree is stored below; Depot has no
            // tree.
            GlueStore.Projects["acct"] = new[] { "Site", "Depot" }.Select((n, i) => new Autodesk.Bim360.Glue.Entities.project_info { project_id = i == 0 ? project.ToString() : Guid.NewGuid().ToString(), project_name = n, company_id = "acct" }).ToList();
            GlueStore.ProjectTrees[project.ToString()] = new Autodesk.Bim360.Glue.Entities.project_tree_response_v1 { project_id = project.ToString(), company_id = "acct", folder_tree = new[] {
                Node(Guid.NewGuid(), "Models", "FOLDER", Guid.Empty, Node(Guid.NewGuid(), "Architecture", "FOLDER", Guid.Empty, Node(Guid.NewGuid(), "Tower", "MODEL", Guid.NewGuid()))) } };
            // With the timer off, the view model's change timer advances only through Tick, which
            // makes the order of work fixed.
            VMFactory.DisableTimer = true;
            using (var vm = new GluePluginMainWindowVM(GluePluginMainWindowVM.DisplayMode.Open))
            {
                Tick(() => vm.Initialized);
                // Never true, so all 100 ticks run (about 2 s) and work queued after
                // initialisation settles before the projects are read.
                Tick(() => false);
                Assert.Equal(new[] { "Site", "Depot" }, vm.Projects.Select(p => p.ProjectName));

                // The same three calls the project pane makes, in the same order.
                vm.SelectedProject = vm.Projects[0];
                vm.UpdateWorkingProject();
                vm.RequestProjectContentsRefresh();
                Tick(() => VMFactory.DataContext.AllModels.Any());
                // The model sits two folders down; its parent is the innermost folder,
                // Architecture, not Models.
                Assert.Equal(new[] { "Tower in Architecture" }, VMFactory.DataContext.AllModels.Select(m => m.Name + " in " + m.ParentFolder.Name));
            }
        }

        // A folder renamed on the server: after the refresh the models pane still shows the folder's
        // model in it, under its new name.
        [Fact]
        public void RenamedFolderKeepsItsModelsInTheModelsPane()
        {
            Autodesk.Pelvotor.Api.Application.Plugins.RegisterAll(typeof(VMFactory).Assembly);
            GlueRestImpl.Init();
            Guid project = Guid.NewGuid(), root = Guid.NewGuid(), folder = Guid.NewGuid(), model = Guid.NewGuid(), version = Guid.NewGuid();
            SignInThroughTheFrame();
            GlueStore.Projects["acct"] = new List<Autodesk.Bim360.Glue.Entities.project_info> { new Autodesk.Bim360.Glue.Entities.project_info { project_id = project.ToString(), project_name = "Site", company_id = "acct" } };
            // Every call stores a tree with the same ids, and only the middle folder's name
            // changes. The refresh therefore has to match nodes by id for the model to stay under
            // its folder.
            Action<string> tree = name => GlueStore.ProjectTrees[project.ToString()] = new Autodesk.Bim360.Glue.Entities.project_tree_response_v1 { project_id = project.ToString(), company_id = "acct",
                folder_tree = new[] { Node(root, "Models", "FOLDER", Guid.Empty, Node(folder, name, "FOLDER", Guid.Empty, Node(model, "Tower", "MODEL", version))) } };
            tree("Architecture");
            VMFactory.DisableTimer = true;
            using (var vm = new GluePluginMainWindowVM(GluePluginMainWindowVM.DisplayMode.Open))
            {
                Tick(() => vm.Initialized);
                Tick(() => false);
                vm.SelectedProject = vm.Projects[0];
                vm.UpdateWorkingProject();
                vm.RequestProjectContentsRefresh();
                Tick(() => VMFactory.DataContext.AllModels.Any());

                tree("Arch");
                vm.RequestProjectContentsRefresh();
                Func<IEnumerable<string>> shown = () => VMFactory.DataContext.ModelsRoot.FolderEntries.SelectMany(f => f.ModelEntries.Select(m => m.Name + " in " + f.Name));
                // Waits for the new name. The Equal below also proves that no entry is left under
                // the old name.
                Tick(() => shown().Contains("Tower in Arch"));
                Assert.Equal(new[] { "Tower in Arch" }, shown());
            }
        }

        /// <summary>
        /// Runs at most 100 timer rounds, 20 ms apart (about 2 s). It returns quietly when `until`
        /// never holds, so the assert after it reports the failure.
        /// </summary>
        private static void Tick(Func<bool> until)
        {
            for (int i = 0; i < 100 && !until(); i++)
            {
                VMFactory.ProcessTimer(false);
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void Bim360UriIsFormattedAndParsedBack()
        {
            // Only URI formatting and parsing, so no task manager is needed.
            GlueRestImpl.Init(GlueRestImpl.InitMode.NoTaskManager);
            Guid project = Guid.NewGuid(), model = Guid.NewGuid(), version = Guid.NewGuid();
            // The account id contains a space, so it has to survive formatting and parsing back
            // intact.
            var ids = new Autodesk.Pelvotor.Api.Interop.LcGrUriDesc("acct 1", project, model, version, LcGrUriDescUriType.Model);

            GlueRestImpl.CSharpInstance.UriForResourceVersion(ids, "Tower A", out string uri);
            ResourceInfo info = Autodesk.Pelvotor.Api.Application.Bim360.ParseBim360Uri(uri);

            Assert.StartsWith("bim360://1/", uri);
            Assert.Equal(new object[] { "acct 1", project, model, version, "Tower A", ResourceType.Model },
                new object[] { info.AccountId, info.ProjectId, info.Id, info.VersionId, info.DisplayName, info.Type });
            // A hand-built URI in a different path layout must be rejected by TryParse.
            Assert.False(Autodesk.Pelvotor.Api.Application.Bim360.TryParseBim360Uri("bim360://1/mm/e/acct/" + project + "/" + model + "/" + version + "/Tower.nwd", out _));
        }

        [Fact]
        public void TaskManagerRunsOneShotTaskOnceAndPeriodicTaskAgain()
        {
            GlueRestImpl.Init(GlueRestImpl.InitMode.NoTaskManager);
            SignIn(GlueRestImpl.CSharpInstance);
            // The task manager starts after sign-in, so the periodic task runs with a user signed
            // in; LastRunSuccessful is asserted below.
            TaskManager.Init();
            int runs = 0;
            var once = new TaskMethod("once", false, false, () => { Interlocked.Increment(ref runs); return true; });
            // The periodicity is kept short so a second run comes within the wait below.
            var periodic = new TaskCheckForUpdatedModels { DesiredPeriodicity = 10 };
            TaskManager.Instance.AddPeriodicTask(periodic);
            TaskManager.Instance.RunOneShotTask(once);
            TaskManager.Instance.StartDispatcher();

            once.Wait();
            long first = periodic.LastRunTick;
            // Waits at most 200 × 20 ms (about 4 s). A LastRunTick of 0 means no run yet: the
            // first run's tick is recorded, and the loop then waits for a different one.
            for (int i = 0; i < 200 && (first == 0 || periodic.LastRunTick == first); i++)
            {
                Thread.Sleep(20);
                if (first == 0) { first = periodic.LastRunTick; }
            }
            // Read before Term, so the values come from the running manager.
            var status = once.RunStatus;
            long last = periodic.LastRunTick;
            bool succeeded = periodic.LastRunSuccessful;
            // Stopped before the asserts, so a failing assert does not leave the dispatcher
            // running into later tests.
            TaskManager.Term().Wait();

            // The one-shot task must not be run again by the dispatcher.
            Assert.Equal(1, runs);
            Assert.Equal(GlueRestTask.TaskRunStatus.Completed, status);
            Assert.NotEqual(first, last);
            Assert.True(succeeded);
        }

        [Fact]
        public void ModelOpensThroughBim360AndItsSharedViewsAreCreatedEditedAndDeleted()
        {
            GlueRestImpl.Init(GlueRestImpl.InitMode.NoTaskManager);
            TaskManager.Init();
            var glue = GlueRestImpl.CSharpInstance;
            SignIn(glue);
            Guid project = Guid.NewGuid(), model = Guid.NewGuid(), version = Guid.NewGuid();
            // Files are stored under the version id; the opened model's local file must hold
            // exactly these bytes.
            GlueStore.Files[version.ToString()] = new byte[] { 1, 2, 3, 4, 5 };
            glue.UriForResourceVersion(new Autodesk.Pelvotor.Api.Interop.LcGrUriDesc("acct", project, model, version, LcGrUriDescUriType.Model), "Tower", out string uri);
            var folder = new Autodesk.Bim360.Glue.Entities.model_view_node_pelvotor { object_id = Guid.NewGuid().ToString(), name = "Levels", type = "FOLDER" };
            GlueStore.AddView(model, folder);
            var document = Autodesk.Pelvotor.Api.Application.ActiveDocument;
            var record = LoadProtocolPlugin();
            try
            {
                Assert.True(document.TryOpenFile(uri));
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(document.Models.First.LocalFileName));

                // The view calls go through a local server that exists only for this block.
                using (new GlueServer())
                {
                    // The view is captured into the Levels folder, so the tree holds one folder
                    // with one view in it.
                    Assert.True(Autodesk.Pelvotor.Bim360.Bridge.TryCaptureView(document, document.ActiveView, "Level 1", folder.object_id, out var created));
                    var tree = Autodesk.Pelvotor.Bim360.Bridge.TryGetBim360ViewTree(document).Result;
                    var view = tree.Single().folder_contents.Single();
                    Assert.Equal(new[] { created.view_id, "Level 1", "VIEW" }, new[] { view.object_id, view.name, view.type });

                    // Edited with no folder given; the tree then lists the view next to Levels at
                    // the top level instead of inside it.
                    Assert.True(Autodesk.Pelvotor.Bim360.Bridge.TryEditView(document, document.ActiveView, view, "Level 1 east", null));
                    tree = Autodesk.Pelvotor.Bim360.Bridge.TryGetBim360ViewTree(document).Result;
                    Assert.Equal(new[] { "Levels", "Level 1 east" }, tree.Select(v => v.name));

                    Assert.True(Autodesk.Pelvotor.Bim360.Bridge.TryDeleteView(document, document.ActiveView, view));
                    Assert.Equal(new[] { "Levels" }, Autodesk.Pelvotor.Bim360.Bridge.TryGetBim360ViewTree(document).Result.Select(v => v.name));
                }
            }
            finally
            {
                // Puts back the record's field and clears shared state even when an assert fails,
                // so later tests start with the plug-in unloaded, an empty document and no task
                // manager.
                s_loaded.SetValue(record, null);
                document.Clear();
                TaskManager.Term().Wait();
            }
        }

        /// <summary>
        /// Reflection on a private field; the name "m_loaded" must match PluginRecord's field.
        /// </summary>
        private static readonly FieldInfo s_loaded = typeof(PluginRecord).GetField("m_loaded", BindingFlags.NonPublic | BindingFlags.Instance);

        // The program's plug-ins registered, as at its start; behind the licence check, the host's
        // record holds the bim360:// file protocol plug-in as loaded.
        private static PluginRecord LoadProtocolPlugin()
        {
            Autodesk.Pelvotor.Api.Application.Plugins.RegisterAll(typeof(Bim360FileProtocolPlugin).Assembly);
            var record = Autodesk.Pelvotor.Api.Application.Plugins.FindPlugin("BIM360FileProtocolPlugin.JALRANIX");
            // The licence check leaves the plug-in unloadable, so an instance is placed into the
            // record by reflection instead.
            Assert.False(record.IsLoadable);
            s_loaded.SetValue(record, new Bim360FileProtocolPlugin());
            return record;
        }

        // The service told of the main document as its event watcher tells it: the models opened and
        // appended through bim360:// are the loaded BIM 360 models, one the server does not have is
        // not appended, and after File Close none is open.
        [Fact]
        public void ModelsOpenedThroughBim360AreOpenUntilTheDocumentIsClosed()
        {
            GlueRestImpl.Init();
            var glue = GlueRestImpl.CSharpInstance;
            SignInThroughTheFrame();
            var document = Autodesk.Pelvotor.Api.Application.MainDocument;
            // Ties the service to the main document; undone in finally.
            glue.SetDocument(document);
            Guid project = Guid.NewGuid();
            // Four versions, but only the first three get files in the store; the fourth is the
            // model the server does not have.
            var versions = Enumerable.Range(0, 4).Select(i => Guid.NewGuid()).ToList();
            var uris = versions.Select(version =>
            {
                glue.UriForResourceVersion(new Autodesk.Pelvotor.Api.Interop.LcGrUriDesc("acct", project, Guid.NewGuid(), version, LcGrUriDescUriType.Model), "Model", out string uri);
                return uri;
            }).ToList();
            foreach (Guid version in versions.Take(3))
            {
                GlueStore.Files[version.ToString()] = new byte[] { 1, 2 };
            }
            var record = LoadProtocolPlugin();
            try
            {
                Assert.True(document.TryOpenFile(uris[0]));
                Assert.True(Autodesk.Pelvotor.Api.Application.Bim360.HasAnyBim360ModelOpen);

                // The first append succeeds; appending the fourth fails and leaves the count at 3.
                Assert.True(document.TryAppendFiles(uris.Skip(1).Take(2)));
                Assert.False(document.TryAppendFiles(uris.Skip(3)));
                Assert.Equal(3, document.Models.Count);
                using (var dl = new DataLockHelper(glue))
                {
                    // The loaded ids come back in the order the models were opened and appended.
                    Assert.Equal(versions.Take(3), glue.GetLoadedModelIds(dl.Lock).Select(ids => ids.VersionId));
                }

                // Clear here stands in for File Close.
                document.Clear();
                Assert.False(Autodesk.Pelvotor.Api.Application.Bim360.HasAnyBim360ModelOpen);
            }
            finally
            {
                s_loaded.SetValue(record, null);
                glue.SetDocument(null);
                document.Clear();
            }
        }

        // Two models of a project not yet browsed: the service is asked about each, then the
        // merged model and its file are stored.
        [Fact]
        public void MergedModelOfTwoModelsIsPublished()
        {
            GlueRestImpl.Init(GlueRestImpl.InitMode.NoTaskManager);
            TaskManager.Init();
            var glue = GlueRestImpl.CSharpInstance;
            SignIn(glue);
            Guid project = Guid.NewGuid(), tower = Guid.NewGuid(), annex = Guid.NewGuid();
            GlueStore.ProjectTrees[project.ToString()] = new Autodesk.Bim360.Glue.Entities.project_tree_response_v1 { project_id = project.ToString(), company_id = "acct", folder_tree = new[] {
                Node(Guid.NewGuid(), "Models", "FOLDER", Guid.Empty, Node(tower, "Tower", "MODEL", Guid.NewGuid()), Node(annex, "Annex", "MODEL", Guid.NewGuid())) } };
            // The merged model is new, so its own model and version ids are Guid.Empty.
            var merged = new Autodesk.Pelvotor.Api.Interop.LcGrAggregateDef(new Autodesk.Pelvotor.Api.Interop.LcGrUriDesc("acct", project, Guid.Empty, Guid.Empty, LcGrUriDescUriType.MergedModel), "Campus");
            // Adds Tower, then Annex, in tree order; the stored definition must keep that order.
            foreach (var model in GlueStore.ProjectTrees[project.ToString()].folder_tree[0].folder_contents)
            {
                merged.AddModel(Guid.NewGuid(), Guid.Parse(model.object_id), Guid.Parse(model.version_id), model.name);
            }
            string nwf = Path.Combine(m_temp, "Campus.nwf");
            File.WriteAllBytes(nwf, new byte[] { 7, 8, 9 });
            bool saved = false;
            // Runs on its own thread so a hang ends in the 60 s Join timeout instead of stopping
            // the test run.
            var publish = new Thread(() => saved = Autodesk.Pelvotor.Api.Interop.LcGrInterface.Instance.SaveAggregateToGlue(merged, nwf, null, out _));
            publish.Start();

            Assert.True(publish.Join(60000));
            Assert.True(saved);
            // Single: exactly one merged model is stored.
            var stored = GlueStore.MergedModels.Values.Single();
            Assert.Equal(new[] { tower, annex }, stored.merged_model_definition.Models.Select(m => m.ModelId.Value));
            // The .nwf bytes are stored under the new merged model's version id.
            Assert.Equal(new byte[] { 7, 8, 9 }, GlueStore.Files[stored.model_version_id.ToString()]);
            TaskManager.Term().Wait();
        }

        [Fact]
        public void ProjectsAndModelsAreRetrievedFromTheSignedInAccounts()
        {
            GlueRestImpl.Init();
            var glue = GlueRestImpl.CSharpInstance;
            Guid project = Guid.NewGuid(), models = Guid.NewGuid(), model = Guid.NewGuid(), version = Guid.NewGuid();
            GlueStore.Projects["acct"] = new List<Autodesk.Bim360.Glue.Entities.project_info> { new Autodesk.Bim360.Glue.Entities.project_info { project_id = project.ToString(), project_name = "Site", company_id = "acct" } };
            GlueStore.ProjectTrees[project.ToString()] = new Autodesk.Bim360.Glue.Entities.project_tree_response_v1
            {
                project_id = project.ToString(), company_id = "acct",
                folder_tree = new[] { new Autodesk.Bim360.Glue.Entities.glue_folder_node { object_id = models.ToString(), name = "Models", type = "FOLDER", created_date = "2024-05-01 10:00:00", modified_date = "2024-05-01 10:00:00",
                    folder_contents = new[] { new Autodesk.Bim360.Glue.Entities.glue_folder_node { object_id = model.ToString(), version_id = version.ToString(), name = "Tower.nwd", type = "MODEL", version = 3, file_parsed_status = 1,
                        created_date = "2024-05-01 10:00:00", modified_date = "2024-05-02 10:00:00" } } } },
            };
            SignInThroughTheFrame();
            // The project list is retrieved first; project details for one project come after it.
            TaskManager.Instance.RunOnDemandTask(glue.RetrieveProjects);
            glue.RetrieveProjects.Wait();
            var details = glue.RetrieveProjectDetails("acct", project);
            TaskManager.Instance.RunOnDemandTask(details);
            details.Wait();

            using (var dl = new DataLockHelper(glue))
            {
                Assert.Equal(new[] { "Acme" }, Enumerable.Range(0, glue.GetNumAccounts(dl.Lock)).Select(i => glue.GetAccount(i, dl.Lock).Name));
                Assert.Equal(new[] { "Site" }, Enumerable.Range(0, glue.GetNumProjects(dl.Lock)).Select(i => glue.GetProject(i, dl.Lock).Name));
                Assert.Equal(1, glue.GetNumModels(project, dl.Lock, true, Guid.Empty));
                var file = glue.GetModel(0, project, dl.Lock);
                Assert.Equal(new object[] { "Tower.nwd", model, version, 3 }, new object[] { file.Name, file.Id, file.VersionId, file.VersionNum });
            }
        }

        [Fact]
        public void ThumbnailCacheDropsTheLeastRecentlyUsed()
        {
            // The cache holds 2 thumbnails, and 22 are added.
            var cache = new ThumbnailManager(Path.Combine(m_temp, "thumbs"), 2);
            var ids = Enumerable.Range(0, 22).Select(i => Guid.NewGuid()).ToList();
            foreach (Guid id in ids)
            {
                string path = cache.CalculateThumbnailPath(id);
                File.WriteAllText(path, "jpg");
                // Access times are one day apart in id order, so the least-recently-used ranking
                // does not depend on how fast the files were written.
                File.SetLastAccessTimeUtc(path, new DateTime(2020, 1, 1).AddDays(ids.IndexOf(id)));
                cache.AddThumbnail(id, path);
            }
            // Reading ids[0] makes it the most recently used entry, even though its file has the
            // oldest access time.
            Assert.NotNull(cache.GetThumbnailPath(ids[0]));

            cache.CleanCache();

            // From 22 entries, 2 are kept: ids[0] (just read) and ids[21] (the latest access
            // time).
            Assert.Equal(new[] { ids[0], ids[21] }.OrderBy(x => x), cache.Thumbnails.Keys.OrderBy(x => x));
            // A dropped entry's file is deleted as well, not only its cache entry.
            Assert.False(File.Exists(cache.CalculateThumbnailPath(ids[5])));
        }

        [Fact]
        public void EquipmentPropertiesArePagedInAndMergedIntoTheirItems()
        {
            GlueRestImpl.Init(GlueRestImpl.InitMode.NoTaskManager);
            var glue = GlueRestImpl.CSharpInstance;
            using (var dl = new DataLockHelper(glue))
            {
                glue.SetAuthToken("acct", Guid.NewGuid(), new Union2<string, Exception>("token"), "user", dl.Lock);
            }
            Guid model = Guid.NewGuid(), version = Guid.NewGuid();
            // Seven responses, one per pump, each with one property and one attachment.
            GlueStore.Resources["field/" + model + "/properties/" + version] = Enumerable.Range(0, 7).Select(i => new field_properties_response
            {
                model_locations = new[] { "0:" + i },
                properties = new[] { new field_property { name = "Tag", value = "P-" + i } },
                attachments = new[] { new field_attachment { name = "Manual", link = "http://manuals/" + i } },
            }).ToList();
            Autodesk.Pelvotor.Bim360.Equipment.Options.DefineOptions();
            // With a page size of 2, seven responses take four pages (2 + 2 + 2 + 1), which gives
            // the four or more field requests checked below.
            PelvoTor.clr.LcUOption.SetInt32("bim360featureplugin.equipment.page_size", 2);
            var document = Autodesk.Pelvotor.Api.Application.ActiveDocument;
            document.Clear();
            var level = new Autodesk.Pelvotor.Api.ModelItem("Level 0");
            var root = new Autodesk.Pelvotor.Api.ModelItem("Tower");
            root.Children.Add(level);
            var pumps = Enumerable.Range(0, 7).Select(i => new Autodesk.Pelvotor.Api.ModelItem("Pump " + i)).ToList();
            pumps.ForEach(level.Children.Add);
            document.Models.Add(new Autodesk.Pelvotor.Api.Model(Path.Combine(m_temp, "Tower.nwd"), root));

            // As ModelConvertor gives it: ID the version, VersionId the model.
            new BIM360FieldIntegrator().AddBIM360PropertiesToModel(new AccountInfo { AccountId = "acct" },
                new Model { ID = version.ToString(), VersionId = model.ToString(), Name = "Tower.nwd" });

            // Read back where the properties panel reads an item's categories.
            var tabs = pumps.Select(p => p.GetUserFilteredPropertyCategories().Single(c => c.DisplayName == "BIM 360")).ToList();
            // The document is cleared before the asserts so it is left empty even when one fails.
            document.Clear();
            Assert.True(GlueStore.Requests.Count(r => r.StartsWith("field/")) >= 4);
            // Both the property and the attachment land on the last pump's BIM 360 tab.
            Assert.Equal(new[] { "Tag=P-6", "Manual=http://manuals/6" }, tabs[6].Properties.Select(p => p.DisplayName + "=" + p.Value.ToDisplayString()));
        }

        // A service that answers no page of the model's equipment (the requests all fail): the download
        // ends after its first round and says once that it failed, rather than asking again until the
        // user cancels. Should it still be asking after a while, the service answers again, so the test
        // ends either way.
        [Fact]
        public void EquipmentDownloadEndsWhenNoPageArrives()
        {
            GlueRestImpl.Init(GlueRestImpl.InitMode.NoTaskManager);
            using (var dl = new DataLockHelper(GlueRestImpl.CSharpInstance))
            {
                // Only an auth token is set, which is enough for the field requests.
                GlueRestImpl.CSharpInstance.SetAuthToken("acct", Guid.NewGuid(), new Union2<string, Exception>("token"), "user", dl.Lock);
            }
            Guid model = Guid.NewGuid(), version = Guid.NewGuid();
            Autodesk.Pelvotor.Bim360.Equipment.Options.DefineOptions();
            var document = Autodesk.Pelvotor.Api.Application.ActiveDocument;
            document.Clear();
            document.Models.Add(new Autodesk.Pelvotor.Api.Model(Path.Combine(m_temp, "Tower.nwd"), new Autodesk.Pelvotor.Api.ModelItem("Tower")));
            int messages = 0;
            // Every message box is cancelled and counted, so no modal dialog blocks the test.
            System.ComponentModel.CancelEventHandler silence = (s, e) => { Interlocked.Increment(ref messages); e.Cancel = true; };
            Autodesk.Pelvotor.Gui.NWMessageBox.PreMessageBox += silence;
            try
            {
                var download = System.Threading.Tasks.Task.Run(() => new BIM360FieldIntegrator().AddBIM360PropertiesToModel(new AccountInfo { AccountId = "acct" },
                    new Model { ID = version.ToString(), VersionId = model.ToString(), Name = "Tower.nwd" }));
                // A download that ended by itself within 10 s is recorded before the store
                // answers.
                bool ended = download.Wait(TimeSpan.FromSeconds(10));
                // The download thread reads the store at the same time, so the change is made
                // under its lock.
                lock (GlueStore.Sync)
                {
                    // From here on the service answers with no pages, so a download that is still
                    // asking ends and the Wait below returns.
                    GlueStore.Resources["field/" + model + "/properties/" + version] = new List<Autodesk.Pelvotor.Bim360.Equipment.Entities.field_properties_response>();
                }
                download.Wait();

                Assert.True(ended);
                // The failure is reported exactly once.
                Assert.Equal(1, messages);
            }
            finally
            {
                Autodesk.Pelvotor.Gui.NWMessageBox.PreMessageBox -= silence;
                document.Clear();
            }
        }
    }
}
