using PelvoTor.Gui.Interface;
using System.Drawing;

namespace PelvoTor.Gui.Command
{        
    /// <summary>
    ///          A struct used to pass around information about a single command item.
    /// 
    /// Remarks
    ///          
    ///          Note that all other data is read in directly from the XML tree.
    /// </summary>
    /// <seealso cref="ICommandProperties"/>
    public struct CommandProperties : ICommandProperties
    {
        /// <summary>
        /// Backing fields for the ICommandProperties members. As a struct, each assignment copies
        /// every field.
        /// </summary>
        string id;      /// <summary> <seealso cref="ICommandProperties.Id"/> </summary>
        string txt;     /// <summary> <seealso cref="ICommandProperties.Text"/> </summary>
        char acc;       /// <summary> <seealso cref="ICommandProperties.Accelerator"/> </summary>
        string icon;    /// <summary> <seealso cref="ICommandProperties.Icon"/> </summary>

        // The following are for internal use only, to keep a copy of the 
        // command/popup definition.
        // These field values are cached copies of the XML file data.
        public string Shortcut;
        /// <summary>
        /// Plain public fields outside the interface, filled from the command definition.
        /// </summary>
        public string StatusBarInfo;
        public bool Toggle;
        public string HelpFile;
        public string HelpID;
        public bool Extended;

        // These fields were specific to Tools:
        public string ControlClass;
        public ControlCommandType ControlType;

        /// <summary> <seealso cref="ICommandProperties.Id"/> </summary>
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary> <seealso cref="ICommandProperties.Text"/> </summary>
        public string Text
        {
            get
            {
                return txt;
            }
            set
            {
                txt = value;
            }
        }

        /// <summary> <seealso cref="ICommandProperties.Accelerator"/> </summary>
        public char Accelerator
        {
            get
            {
                return acc;
            }
            set
            {
                acc = value;
            }
        }

        /// <summary> <seealso cref="ICommandProperties.Icon"/> </summary>
        public string Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }
    }
    
    /// <summary>
    ///          This struct defines the properties of a popup menu.
    /// </summary>
    public struct PopupMenuProperties : ICommandProperties
    {
        /// <summary>
        /// Holds the same four interface values as CommandProperties without the extra command
        /// fields.
        /// </summary>
        string id;      /// <summary> <seealso cref="ICommandProperties.Id"/> </summary>
        string txt;     /// <summary> <seealso cref="ICommandProperties.Text"/> </summary>
        char acc;       /// <summary> <seealso cref="ICommandProperties.Accelerator"/> </summary>
        string icon;    /// <summary> <seealso cref="ICommandProperties.Icon"/> </summary>
        
        #region ICommandDefinition Members

        /// <summary> <seealso cref="ICommandProperties.Id"/> </summary>
        public string Id
        {
            // Plain storage with no validation; null or empty ids are accepted.
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary> <seealso cref="ICommandProperties.Text"/> </summary>
        public string Text
        {
            get
            {
                return txt;
            }
            set
            {
                txt = value;
            }
        }

        /// <summary> <seealso cref="ICommandProperties.Accelerator"/> </summary>
        public char Accelerator
        {
            get
            {
                return acc;
            }
            set
            {
                acc = value;
            }
        }

        /// <summary> <seealso cref="ICommandProperties.Icon"/> </summary>
        public string Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }
        #endregion
    }
}
