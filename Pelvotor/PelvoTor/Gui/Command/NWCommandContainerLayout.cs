using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Command
{
    /// <summary>
    /// Constitutes the base structure responsible for a menu or toolbar
    /// layout.
    /// </summary>
    public abstract class NWCommandContainerLayout : ICommandContainerLayout
    {
        /// <summary>
        /// The container's unique identifier.
        /// </summary>
        private string m_id;

        /// <summary>
        /// The container's unique identifier.
        /// </summary>
        public string Id
        {
            // Set only by derived layouts, which pass the identifier in through their
            // constructors.
            get { return m_id; }
            protected set { m_id = value; }
        }

        /// <summary>
        /// The container's text.
        /// </summary>
        private string m_text;

        /// <summary>
        /// The container's text.
        /// </summary>
        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>
        /// The container's command list.
        /// </summary>
        private CommandRefCollection m_commands =
            new CommandRefCollection();

        /// <summary>
        /// The container's command list;.
        /// </summary>
        public CommandRefCollection Commands
        {
            get { return m_commands; }
        }

        /// <summary>
        /// Adds a new command to the container.
        /// </summary>
        /// <param name="cmd">The layout of the command to add.</param>
        /// <returns>The command reference that has been added.</returns>
        public ICommandRef Add(IBaseCommandLayout cmd)
        {
            if (cmd == null)
                return null;
            // The layout is wrapped in a new reference each time, so adding the same command twice
            // gives two separate entries.
            ICommandRef newref = new NWCommandRef(cmd);
            Commands.Add(newref);
            return newref;
        }

        /// <summary>
        /// Adds a new pop-up menu to the container.
        /// </summary>
        /// <param name="popup">The layout of the pop-up menu to add.</param>
        /// <returns>The command reference that has been added.</returns>
        public ICommandRef Add(IPopupMenuLayout popup)
        {
            if (popup == null)
                return null;
            ICommandRef newref = new NWCommandRef(popup);
            Commands.Add(newref);
            return newref;
        }

        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected NWCommandContainerLayout()
        {
        }
    }
}
