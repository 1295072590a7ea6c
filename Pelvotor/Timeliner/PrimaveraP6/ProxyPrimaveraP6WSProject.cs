/*
 * Wraps a BaseProject as a COM timeliner project and maps the host's 1-based field and task
 * indices onto the base project's 0-based lists. Tasks are built lazily. Reading TaskCount
 * retrieves the activities for the project fields, wraps each one in a ProxyPrimaveraP6WSTask that
 * keeps a reference back to this project, and caches the array. Task therefore works only after
 * TaskCount has been read. The field-ID properties choose which activity fields the tasks use for
 * the GUID and the dates. Tasks read these properties on every access, so a change also applies to
 * tasks that already exist.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Interop.Timeliner;
using Autodesk.Pelvotor.Internal.Timeliner;
using Activity = Primavera.Ws.P6.Activity;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// Projects class
    /// </summary>
    [Guid("48e6ab0b-024f-59b4-913f-456ab9067322")]
    [ComVisible(true)]
    public class ProxyPrimaveraP6WSProject : InwTimeLinerProject, InwTimeLinerProject2
    {
        private BaseProject m_project = null; // Autodesk.Pelvotor.Internal.Timeliner.BaseProject
        /// <summary>
        /// Set after the first successful retrieval so that later TaskCount reads reuse m_tasks
        /// instead of fetching again.
        /// </summary>
        private bool m_haveFields = false;

        private ProxyPrimaveraP6WSTask[] m_tasks = null;

        /// <summary>
        /// The default keys are activity field type names: Id for the GUID, and early start and
        /// early finish for the dates. The baseline keys start empty, so tasks report no baseline
        /// dates until these are set.
        /// </summary>
        private string m_idGUIDField = Activity.ActivityFieldType.Id.ToString();
        private string m_idStartField = Activity.ActivityFieldType.EarlyStartDate.ToString();
        private string m_idEndField = Activity.ActivityFieldType.EarlyFinishDate.ToString();
        private string m_idBaseEndField = string.Empty;
        private string m_idBaseStartField = string.Empty;

        public ProxyPrimaveraP6WSProject(BaseProject project)
        {
            m_project = project;
        }

        public Api.Interop.Timeliner.nwETLFieldFlags FieldFlags(int ndx1)
        {
            // Host indices are 1-based, so index 1 reads ProjectFields[0]; 0 or a value above
            // FieldCount falls outside the list.
            var newNdx = ndx1 - 1;

            return (Api.Interop.Timeliner.nwETLFieldFlags) m_project.ProjectFields[newNdx].LegacyFieldFlags;
        }

        public string fieldid(int ndx1)
        {
            var newNdx = ndx1 - 1;

            return m_project.ProjectFields[newNdx].FieldKey;
        }

        public string FieldName(int ndx1)
        {
            var newNdx = ndx1 - 1;
            return m_project.ProjectFields[newNdx].FieldName;
        }

        public InwTimeLinerTask Task(int ndx1)
        {
            // Uses the same 1-based mapping; m_tasks stays null until TaskCount has filled it.
            return m_tasks[ndx1 - 1];
        }

        public string Identifier
        {
            get
            {
                return m_project.IndentificationString;
            }
        }
        public string GUIDFieldID
        {
            get
            {
                return m_idGUIDField;
            }
            set
            {
                // An empty name is ignored and the previous key is kept; the start and end setters
                // below follow the same rule.
                if (value.Length > 0)
                {
                    m_idGUIDField = value;
                }
            }
        }
        public int FieldCount
        {
            get
            {
                return m_project.ProjectFields.Count;
            }
        }
        public int TaskCount
        {
            get
            {
                int rtnValue = 0;

                // The retrieval runs inside AbortOnException.CallAction; if no task array results,
                // the COMException below reports E_FAIL to the host.
                AbortOnException.CallAction(() => {
                    // defined project fields required to retrieve correct users
                    if (!m_haveFields && m_project.RetrieveActivities(m_project.ProjectFields))
                    {
                        m_tasks = new ProxyPrimaveraP6WSTask[m_project.ActivityCount];

                        var index = 0;
                        List<BaseProjectActivity> actList = m_project.Activities;
                        foreach (var task in actList)
                        {
                            m_tasks[index++] = new ProxyPrimaveraP6WSTask(this, task);
                        }

                        m_haveFields = true;
                    }
                }); // AbortOnException.CallAction

                // A failed retrieval leaves m_tasks null. After one success, later reads return
                // the cached length without contacting the provider again.
                if (m_tasks == null)
                    throw new COMException("Failed to retrieve project's tasks", unchecked((int)0x80004005));
                return m_tasks.Length;
            }
        }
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
        public string BaseEndFieldID
        {
            get
            {
                return m_idBaseEndField;
            }
            set
            {
                // Unlike the start and end setters, this accepts empty, and an empty key makes
                // BaseEnd return null.
                m_idBaseEndField = value;
            }

        }
        public string BaseStartFieldID
        {
            get
            {
                return m_idBaseStartField;
            }
            set
            {
                // An empty value likewise switches BaseStart off.
                m_idBaseStartField = value;
            }
        }

    }
}
