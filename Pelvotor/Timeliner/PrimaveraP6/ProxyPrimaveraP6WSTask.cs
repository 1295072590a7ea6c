/*
 * Presents one BaseProjectActivity as a COM timeliner task, reading each value through the
 * activity's string indexer keyed by field name. The date properties look up whichever field IDs
 * the owning ProxyPrimaveraP6WSProject holds at that moment. They parse the text with
 * DateTime.TryParse and return null when the ID is empty or the text does not parse. No comments
 * are supplied, and each task reports itself as top-level, with nesting carried only by
 * OutlineLevel.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop.Timeliner;
using Autodesk.Pelvotor.Internal.Timeliner;
using Activity = Primavera.Ws.P6.Activity;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// tasks class
    /// </summary>
    [Guid("0eb2bc2d-8dce-5c3f-93fb-7579e6a0f00d")]
    [ComVisible(true)]
    public class ProxyPrimaveraP6WSTask : InwTimeLinerTask, InwTimeLinerTask2
    {
        private ProxyPrimaveraP6WSProject m_project = null; // Autodesk.Pelvotor.Internal.Timeliner.BaseProject
        private BaseProjectActivity m_activity = null;

        public ProxyPrimaveraP6WSTask(ProxyPrimaveraP6WSProject project, BaseProjectActivity activity)
        {
            m_project = project;
            m_activity = activity;
        }

        public string FieldValue(string fieldid)
        {
            return m_activity[fieldid];
        }

        public string get_Comment(int ndx)
        {
            return string.Empty;
        }

        public int CommentCount
        {
            get
            {
                return 0;
            }
        }
        public int Parent
        { // the Pelvotor tasks indices are 1-based
            get
            {
                // 0 lies outside the 1-based task range, so it stands for no parent.
                return 0;
            }
        }
        public object End
        {
            get
            {
                // An empty ID short-circuits before the lookup. Parsing follows the current
                // culture's date format, and a successful result is returned boxed so the host
                // receives a date variant instead of null.
                return m_project.EndFieldID == string.Empty || !DateTime.TryParse(m_activity[m_project.EndFieldID], out DateTime dt) ? null : (object) dt;
            }
        }
        public object Start
        {
            get
            {
                return m_project.StartFieldID == string.Empty || !DateTime.TryParse(m_activity[m_project.StartFieldID], out DateTime dt) ? null : (object) dt;
            }
        }

        public string TaskDisplayID
        {
            get
            {
                // The display ID and name always read the fixed Id and Name fields, whatever
                // GUIDFieldID is set to.
                return m_activity[Activity.ActivityFieldType.Id.ToString()];
            }
        }
        /// <summary>
        /// With the defaults this is GUIDPrefix followed by the activity's Id value; changing
        /// GUIDFieldID on the project changes it for every task.
        /// </summary>
        public string TaskGUID
        {
            get
            {
                // add a prefix to make this unique to Timeliner imports
                return m_activity.GUIDPrefix + m_activity[m_project.GUIDFieldID];
            }
        }
        public string TaskName
        {
            get
            {
                return m_activity[Activity.ActivityFieldType.Name.ToString()];
            }
        }
        public int OutlineLevel
        {
            get
            {
                return m_activity.OutlineLevel;
            }
        }
        public object BaseEnd
        {
            get
            {
                // The baseline dates use the same parse-or-null rule, but their IDs start empty,
                // so they stay null until the host sets them.
                return m_project.BaseEndFieldID == string.Empty || !DateTime.TryParse(m_activity[m_project.BaseEndFieldID], out DateTime dt) ? null : (object) dt;
            }
        }
        public object BaseStart
        {
            get
            {
                return m_project.BaseStartFieldID == string.Empty || !DateTime.TryParse(m_activity[m_project.BaseStartFieldID], out DateTime dt) ? null : (object) dt;
            }
        }
    }
}
