// Stand-in for Microsoft.Office.Interop.MSProject.Application, the MS Project application. Plain: FileOpen
// reads a project saved as Project XML (MSPDI) into the project model; nothing is ever saved.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.MSProject
{
    /// <summary>
    /// Reads a Project XML file into a Project whose tasks nest by OutlineLevel under the last task
    /// one level up; a level of 0 or less fills the summary task.
    /// </summary>
    public class Application
    {
        private static readonly XNamespace s_ns = "http://schemas.microsoft.com/project";

        public string Version
        {
            // Fixed in this stub, whereas MS Project reports the version actually running.
            get { return "16.0"; }
        }

        public bool DisplayAlerts { get; set; }

        public Project ActiveProject { get; private set; }

        /// <summary>Opens the project file Name; false when it cannot be read as Project XML.</summary>
        public bool FileOpen(object Name, object ReadOnly, object Merge, object TaskInformation, object Table, object Sheet,
            object NoAuto, object UserID, object DatabasePassWord, object FormatID, object Map, object openPool,
            object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object XMLName)
        {
            ActiveProject = null;
            XDocument xml;
            try
            {
                // Only Project XML loads here and every argument but Name is ignored, unlike MS
                // Project, which also opens .mpp files.
                xml = XDocument.Load((string)Name);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException || e is ArgumentException)
            {
                return false;
            }
            var root = xml.Root;
            if (root == null || root.Name != s_ns + "Project")
                return false;

            var project = new Project();
            var summary = new Task { Name = (string)root.Element(s_ns + "Name") };
            project.ProjectSummaryTask = summary;
            var parents = new System.Collections.Generic.List<Task> { summary };
            var tasks = root.Element(s_ns + "Tasks");
            foreach (var node in tasks == null ? Enumerable.Empty<XElement>() : tasks.Elements(s_ns + "Task"))
            {
                int level = (int?)node.Element(s_ns + "OutlineLevel") ?? 1;
                if (level <= 0)
                {
                    Read(node, summary);
                    continue;
                }
                var task = new Task();
                Read(node, task);
                while (parents.Count > level)
                    parents.RemoveAt(parents.Count - 1);
                parents[parents.Count - 1].OutlineChildren.Add(task);
                parents.Add(task);
                project.NumberOfTasks++;
            }
            ActiveProject = project;
            return true;
        }

        private static void Read(XElement node, Task task)
        {
            task.UniqueID = (int?)node.Element(s_ns + "UID") ?? 0;
            task.ID = (int?)node.Element(s_ns + "ID") ?? 0;
            task.Name = (string)node.Element(s_ns + "Name") ?? task.Name;
            task.Start = Date(node, "Start");
            task.Finish = Date(node, "Finish");
            task.ActualStart = Date(node, "ActualStart");
            task.ActualFinish = Date(node, "ActualFinish");
            task.Cost = (double?)node.Element(s_ns + "Cost") ?? 0.0;
            task.FixedCost = (double?)node.Element(s_ns + "FixedCost") ?? 0.0;
        }

        // Dates MS Project leaves empty read as "NA", as MS Project shows them.
        private static object Date(XElement node, string name)
        {
            var text = (string)node.Element(s_ns + name);
            DateTime date;
            if (text != null && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return "NA";
        }

        public void FileCloseAll(object Save)
        {
            ActiveProject = null;
        }

        public void Quit(object SaveChanges)
        {
            ActiveProject = null;
        }
    }
}
