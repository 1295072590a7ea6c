/*
 * Holds the layout description of one command: an id fixed when the object is built, display, help
 * and control settings kept as plain read/write properties with no checks, and a list of extension
 * commands. AddExtension wraps another command layout in an NWCommandRef and appends it to the
 * collection that ExtensionCommands hands out. Unset values keep their defaults: strings stay
 * null, Accelerator is '\0', flags are false and ControlType is the enum's default value.
 */
using System;
namespace PelvoTor.Gui.Command
{
    public class NWBaseCommandLayout: Interface.IBaseCommandLayout
    {
        // the command Id
        private string m_command_id;
        // menu/toolbar text
        private string m_text;
        // accelerator text
        private char m_acc;
        // icon file name
        private string m_icon;
        // shortcut text
        private string m_shortcut;
        // toggleable item flag
        private bool m_toggle;
        // command info help file (optional)
        private string m_hlpFile;
        // command info help doc id (optional)
        private string m_hlpId;
        // extended command flag
        private bool m_extended;
        // control to carry out command
        private string m_ctrlClass;
        // control callback type
        private Interface.ControlCommandType m_ctrlType;
        // extended commands container
        private Interface.CommandRefCollection m_extensionList = new Interface.CommandRefCollection();

        public NWBaseCommandLayout(string id)
        {
            // Id has no setter, so the value given here, including null, stays for the life of the
            // object.
            m_command_id = id;
        }
        #region IBaseCommandLayout
        public string Id
        {
            get
            {
                return m_command_id;
            }
        }

        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
            }
        }

        public char Accelerator
        {
            get
            {
                return m_acc;
            }
            set
            {
                m_acc = value;
            }
        }

        public string Icon
        {
            get
            {
                return m_icon;
            }
            set
            {
                m_icon = value;
            }
        }

        public string Shortcut
        {
            get
            {
                return m_shortcut;
            }
            set
            {
                m_shortcut = value;
            }
        }

        public bool Toggle
        {
            get
            {
                return m_toggle;
            }
            set
            {
                m_toggle = value;
            }
        }

        public string HelpFile
        {
            get
            {
                return m_hlpFile;
            }
            set
            {
                m_hlpFile = value;
            }
        }

        public string HelpID
        {
            get
            {
                return m_hlpId;
            }
            set
            {
                m_hlpId = value;
            }
        }

        /// <summary>
        /// AddExtension does not read this flag, so extensions can be added whether or not it is
        /// set.
        /// </summary>
        public bool Extended
        {
            get
            {
                return m_extended;
            }
            set
            {
                m_extended = value;
            }
        }

        public string ControlClass
        {
            get
            {
                return m_ctrlClass;
            }
            set
            {
                m_ctrlClass = value;
            }
        }

        public Interface.ControlCommandType ControlType
        {
            get
            {
                return m_ctrlType;
            }
            set
            {
                m_ctrlType = value;
            }
        }

        /// <summary>
        /// Returns the live collection rather than a copy, so items added straight to it skip the
        /// null and duplicate checks in AddExtension.
        /// </summary>
        public Interface.CommandRefCollection ExtensionCommands
        {
            get
            {
                return (m_extensionList);
            }
        }

        public void AddExtension(Interface.IBaseCommandLayout cmd)
        {
            // Duplicates are judged by Id, not by object: adding two different layouts that both
            // have Id "Save" keeps only the first, and a null cmd is ignored without error.
            if (cmd != null && !m_extensionList.Contains(cmd.Id))
            {
                // The list holds ICommandRef entries, so the layout is wrapped before it is
                // stored.
                Interface.ICommandRef extension = new NWCommandRef(cmd);
                m_extensionList.Add(extension);
            }
        }
        #endregion
    }
}
