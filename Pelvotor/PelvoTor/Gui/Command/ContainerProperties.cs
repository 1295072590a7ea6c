using System;
using System.Drawing;

using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Command
{
    /// <summary>
    /// This struct is used as a property for LogContainerCommand. Specifying a
    /// custom command this way avoids having to instantiate a logical container
    /// object away from the command creation sequence.
    /// </summary>
    public struct ContainerProperties
    {
        #region Fields

        /// <summary>
        /// String that uniquely identifies command called CreateContainer
        /// </summary>
        /// <remarks>
        /// If your command is going to be called with more than one of the same
        /// LogContainerCommand, make sure that the command is fed the right ID 
        /// of a container, because the container will be added to the first one
        /// it finds that matches the ID.
        /// </remarks>
        public string Id;

        /// <summary>
        /// A title displayed in container when docked, and as the frame title
        /// when floating
        /// </summary>
        public string Title;

        /// <summary>
        /// Dock position of the container
        /// </summary>
        public DockPosition Dock;

        /// <summary>
        /// Row order in which the container resides, when docked
        /// </summary>
        public Int32 Row;

        /// <summary>
        /// Location of the container, when floating
        /// </summary>
        public Point Position;

        /// <summary>
        /// Size of the container when floating
        /// </summary>
        public Size FloatSize;

        /// <summary>
        /// Indicates whether the container will be visible on creation or not
        /// </summary>
        public Boolean Visible;

        #endregion Fields
    }
}
