using System;
using Autodesk.Pelvotor.Api.Interop.Timeliner;
using Autodesk.Pelvotor.Internal.Timeliner;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Primavera.Ws.P6.Activity;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    [Guid("ff27e48b-8d39-598e-b2e4-603f20a7ee20")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ProxyPrimaveraP6WS82Task : InwTimeLinerTask, InwTimeLinerTask2
    {
        private ProxyPrimaveraP6WS82Project m_project;
        private BaseProjectActivity m_activity;

        public ProxyPrimaveraP6WS82Task(ProxyPrimaveraP6WS82Project project, BaseProjectActivity activity)
        {
            m_project = project;
            m_activity = activity;
        }

        /// <summary>
        /// Interface method - allow direct access to the task fields
        /// </summary>
        public String FieldValue(String fieldid)
        {
            return m_activity[fieldid];
        }

        /// <summary>
        /// Interface method - no comments are provided, so empty string here.
        /// </summary>
        public string get_Comment(int ndx)
        {
            return String.Empty;
        }

        /// <summary>
        /// Interface method - no comments are provided, so zero comments here.
        /// </summary>
        public int CommentCount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Interface method - parent of the task, always 0
        /// </summary>
        public int Parent
        {
            get
            {
                // Always 0, so no parent link is given; hierarchy is conveyed through OutlineLevel
                // alone.
                return 0;
            }
        }

        /// <summary>
        /// Interface method - obtain the end date of the task
        /// </summary>
        public object End
        {
            get
            {
                DateTime end;
                // Returns null, not a default date, when no end field is mapped or its text does
                // not parse, so missing dates stay distinguishable. Parsing uses the current
                // culture.
                if (m_project.EndFieldID == string.Empty || !DateTime.TryParse(m_activity[m_project.EndFieldID], out end))
                {
                    return null;
                }
                return end;
            }
        }

        /// <summary>
        /// Interface method - obtain the start date of the task
        /// </summary>
        public object Start
        {
            get
            {
                DateTime start;
                // Same rule as End: an unmapped or unparsable start yields null.
                if (m_project.StartFieldID == string.Empty || !DateTime.TryParse(m_activity[m_project.StartFieldID], out start))
                {
                    return null;
                }
                return start;            
            }
        }

        /// <summary>
        /// Interface method - numeric or alphanumeric identifier of the task
        /// </summary>
        public string TaskDisplayID
        {
            get
            {
                // The display ID always comes from the Id field, whichever field GUIDFieldID has
                // been set to.
                return m_activity[ActivityFieldType.Id.ToString()];
            }
        }

        /// <summary>
        /// Interface method - return the task's persistent ID string
        /// </summary>
        public string TaskGUID
        {
            get
            {
                // The prefix is prepended so the persistent ID differs from the bare field value;
                // changing either part breaks links to tasks already mapped.
                return m_activity.GUIDPrefix + m_activity[m_project.GUIDFieldID];
            }
        }

        /// <summary>
        /// Interface method - obtain the task's name
        /// </summary>
        public string TaskName
        {
            get
            {
                return m_activity[ActivityFieldType.Name.ToString()];
            }
        }

        /// <summary>
        /// Interface method - obtain the Task's nest level with respect to parents and children
        /// </summary>
        public int OutlineLevel
        {
            get
            {
                return m_activity.OutlineLevel;
            }
        }

        /// <summary>
        /// Interface method - obtain the base finish date of the task
        /// </summary>
        public object BaseEnd
        {
            get
            {
                DateTime baseEnd;
                // Null while BaseEndFieldID is empty, which is the default, or when the value does
                // not parse as a date.
                if (m_project.BaseEndFieldID == string.Empty || !DateTime.TryParse(m_activity[m_project.BaseEndFieldID], out baseEnd))
                {
                    return null;
                }
                return baseEnd;
            }
        }

        /// <summary>
        /// Interface method - obtain the base start date of the task
        /// </summary>
        public object BaseStart
        {
            get
            {
                DateTime baseStart;
                // Null while BaseStartFieldID is empty, which is the default, or when the value
                // does not parse as a date.
                if (m_project.BaseStartFieldID == string.Empty || !DateTime.TryParse(m_activity[m_project.BaseStartFieldID], out baseStart))
                {
                    return null;
                }

                return baseStart;
            }
        }
    }
}
