using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop.Timeliner;
using Autodesk.Pelvotor.Internal.Timeliner;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Primavera.Ws.P6.Activity;


namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    [Guid("adc56b97-0c71-5e3d-9a4e-f862b139f99e")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ProxyPrimaveraP6WS82Project : InwTimeLinerProject, InwTimeLinerProject2
    {
        private BaseProject m_project;
        private bool m_haveFields = false;

        private ProxyPrimaveraP6WS82Task[] m_tasks;

        /// <summary>
        /// Defaults to the activity Id field; setters below ignore empty strings, so this can never
        /// be cleared.
        /// </summary>
        private string m_idGUIDField = ActivityFieldType.Id.ToString();
        /// <summary>
        /// Which source field should be used for mapping to the task's start date?
        /// </summary>
        private string m_idStartField = ActivityFieldType.EarlyStartDate.ToString();
        /// <summary>
        /// Which source field should be used for mapping to the task's finish date?
        /// </summary>
        private string m_idEndField = ActivityFieldType.EarlyFinishDate.ToString();
        /// <summary>
        /// Which source field should be used for mapping to the base end date?
        /// </summary>
        private string m_idBaseEndField = string.Empty;
        /// <summary>
        /// Which source field should be used for mapping to the base start date?
        /// </summary>
        private string m_idBaseStartField = string.Empty;

        public ProxyPrimaveraP6WS82Project(BaseProject project)
        {
            m_project = project;
        }

        /// <summary>
        /// Interface method - return the project's indentifying string (i.e. file path, project name)
        /// </summary>
        public String Identifier
        {
            get { return m_project.IndentificationString; }
        }

        /// <summary>
        /// The internal ID for the field that the backend should use to retrieve unique task GUIDs when
        /// mapping a Pelvotor object to a task in the TimeLiner file
        /// </summary>
        public string GUIDFieldID
        {
            get
            {
                return m_idGUIDField;
            }
            set
            {
                // An empty value is ignored rather than stored, so the current mapping stays in
                // place; a null value throws here.
                if (value.Length > 0)
                {
                    m_idGUIDField = value;
                }
            }
        }

        /// <summary>
        /// Interface method - determine the available number of fields in the TimeLiner Project
        /// </summary>
        public int FieldCount
        {
            get
            {
                return m_project.ProjectFields.Count;
            }
        }

        /// <summary>
        /// Interface method - obtain the flags of the field at the given 1-based index
        /// </summary>
        public nwETLFieldFlags FieldFlags(int ndx1)
        {
            // Callers index from 1, so index 1 maps to ProjectFields[0]; index 0 or past
            // FieldCount throws.
            int ndx0 = ndx1 - 1;
            return m_project.ProjectFields[ndx0].LegacyFieldFlags;
        }

        /// <summary>
        /// Interface method - obtain the key of the field at the given 1-based index
        /// </summary>
        public String fieldid(int ndx1)
        {
            int ndx0 = ndx1 - 1;
            return m_project.ProjectFields[ndx0].FieldKey;
        }

        /// <summary>
        /// Interface method - obtain the name of the field at the given 1-based index
        /// </summary>
        public string FieldName(int ndx1)
        {
            int ndx0 = ndx1 - 1;
            return m_project.ProjectFields[ndx0].FieldName;
        }

        /// <summary>
        /// Interface method - determine the available number of tasks in the TimeLiner Project
        /// </summary>
        public int TaskCount
        {
            get {
                // Activities are fetched only once: m_haveFields stays false until a retrieval
                // succeeds, so a failed fetch is retried on the next call.
                AbortOnException.CallAction(delegate() {
                // All project fields are requested so that every field the user may map to has a
                // value on each activity.
                if (!m_haveFields && m_project.RetrieveActivities(m_project.ProjectFields))
                {
                    // The array is sized from ActivityCount, so that count must match the
                    // Activities list, or the loop overruns or leaves null slots.
                    m_tasks = new ProxyPrimaveraP6WS82Task[m_project.ActivityCount];
                    List<BaseProjectActivity> taskList = m_project.Activities;
                    int taskIndex = 0;
                    foreach (BaseProjectActivity currTask in taskList)
                    {
                        m_tasks[taskIndex++] = new ProxyPrimaveraP6WS82Task(this, currTask);
                    }
                    m_haveFields = true;
                }
                });
                // When retrieval failed or was aborted, m_tasks is still null, and a COM E_FAIL is
                // raised instead of reporting zero tasks.
                if (m_tasks == null)
                {
                    throw new System.Runtime.InteropServices.COMException("Failed to retrieve project's tasks", unchecked((int)0x80004005));
                }
                return m_tasks.Length;
            }
        }

        /// <summary>
        /// Interface method - obtain the task at the given 1-based index
        /// </summary>
        public InwTimeLinerTask Task(int ndx1)
        {
            // Valid only after TaskCount has filled m_tasks; index 1 returns the first task.
            return m_tasks[ndx1 - 1];
        }

        /// <summary>
        /// Interface method - the source field used for the task's start date
        /// </summary>
        public string StartFieldID
        {
            get
            {
                return m_idStartField;
            }
            set
            {
                if (value.Length > 0)
                {
                    m_idStartField = value;
                }
            }
        }

        /// <summary>
        /// Interface method - the source field used for the task's finish date
        /// </summary>
        public string EndFieldID
        {
            get
            {
                return m_idEndField;
            }
            set
            {
                if (value.Length > 0)
                {
                    m_idEndField = value;
                }
            }
        }

        /// <summary>
        /// Interface method - the source field used for the task's base end date
        /// </summary>
        public string BaseEndFieldID
        {
            get
            {
                return m_idBaseEndField;
            }
            set
            {
                // Unlike the start and end setters, an empty value is accepted here and turns
                // base-date mapping off.
                m_idBaseEndField = value;
            }
        }

        /// <summary>
        /// Interface method - the source field used for the task's base start date
        /// </summary>
        public string BaseStartFieldID
        {
            get
            {
                return m_idBaseStartField;
            }
            set
            {
                m_idBaseStartField = value;
            }
        }
    }
}
