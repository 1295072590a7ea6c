



/*
 * Shows an option tree as an editable properties page inside a group box. Init builds a control
 * factory with the custom and roamer option controls registered, and docks a scrolling holder to
 * fill the box. Setting OptionRoot creates a ChangeManager for that root, whose callbacks refresh
 * the page and record the option being edited. MakePropertyPage builds the top-level control for
 * one option through that manager and puts it in the holder. Refresh re-runs that control's
 * refresh, and Clear nulls the root and empties the page.
 */
namespace Autodesk.Pelvotor.Scripter
{
using System;
using System.Linq;
using System.Drawing;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Properties window.
    /// </summary>
    public class PropertiesPane : LogGroupBox
    {
        #region Members
        LogControlHolder m_page_holder;
        /// <summary>
        /// Top-level control built by MakePropertyPage; it stays null while no page is shown, and
        /// Refresh then does nothing.
        /// </summary>
        ControlHandle m_control_root;

        //Options.
        ChangeManager m_change_manager;
        OptionRoot m_option_root;
        ControlFactory m_factory;
        Option m_editing_option;
        #endregion

        #region Properties
        public OptionRoot OptionRoot
        {
            get
            {
                return m_option_root;
            }
            set
            {
                m_option_root = value;
                // Only a non-null root gets a new ChangeManager. Its update callback goes to
                // OnPropertiesChanged and its option-changed callback to SetEditingOption, so
                // edits on the page come back into this pane through these two methods.
                if (value != null)
                {
                    this.m_change_manager = new ChangeManager(m_option_root);
                    this.m_change_manager.SetUpdateCallback(new ChangeManager.UpdateCallback(OnPropertiesChanged));
                    this.m_change_manager.SetOptionChangedCallback(new ChangeManager.OptionChanged(SetEditingOption));
                }
            }
        }
        public Option EditingOption
        {
            get
            {
                return m_editing_option;
            }
            set
            {
                m_editing_option = value;
            }
        }
        #endregion
        #region Constructor
        public PropertiesPane(string caption)
            : base(caption)
        {
            Init();
        }
        #endregion
        #region Controls initialization

        //Initialize the controls.
        private void Init()
        {

            //Create a factory
            m_factory = new ControlFactory();
            // Registration runs from the constructor, so the factory holds these control types
            // before MakePropertyPage can ask it for any control.
            CustomControls.Register(m_factory);
            // The saved-item and selection pickers, as the options editor has them.
            Autodesk.Pelvotor.Gui.Roamer.MainWindow.RegisterRoamerOptionControls(m_factory);


            //Create a LogControlHolder
            m_page_holder = new LogControlHolder();
            m_page_holder.Name = "ScripterProps";
            m_page_holder.Size = new Size(200, 100);
            m_page_holder.AutoScroll = true;

            //Add the LogControlHolder to the LogGroupBox,
            //making it the Child control for the LgoGroupBox
            this.Contents.AddControl(m_page_holder);
            // Fill docking makes the holder take the whole content area, and AutoScroll lets a
            // page taller than that area scroll inside it.
            this.Contents.Layout.AddControl(m_page_holder).LayoutProperties.Dock = DockPosition.Fill;
        }
        #endregion
        #region Methods
        internal void Clear()
        {
            this.OptionRoot = null;
            this.MakePropertyPage(null);
        }
        //Make page (the properties editor).
        internal void MakePropertyPage(Option opt)
        {
            //Clear existing control from display
            m_control_root = null;
            // The old page is detached first, so a null option, or a creation that returns no
            // control, leaves the holder empty.
            m_page_holder.ChildControl = null;

            if (opt != null)
            {
                // The settings use whatever ChangeManager the last non-null OptionRoot created,
                // and edits on the new page go through that manager.
                using (var create = new CreateSettings(m_factory, null, m_change_manager, null))
                {
                    m_control_root = create.CreateControl(opt, ControlFactory.eLevel.eTOP_LEVEL);

                    if (m_control_root != null)
                    {
                        // The control is refreshed once, with no RefreshState, before the holder
                        // shows it.
                        m_control_root.Refresh(create, null);

                        m_page_holder.ChildControl = m_control_root.Control;
                    }
                }
            }
        }
        public event EventHandler PropertiesChanged;
        /// <summary>
        /// Reached through the change manager's update callback. It redraws the page first, then
        /// raises PropertiesChanged for outside listeners.
        /// </summary>
        public void OnPropertiesChanged()
        {
            this.Refresh();
            if (PropertiesChanged != null)
            {
                PropertiesChanged(this, new EventArgs());
            }
        }
        /// <summary>
        /// Reached through the change manager's option-changed callback; it stores the option in
        /// EditingOption.
        /// </summary>
        public void SetEditingOption(Option option)
        {
            this.EditingOption = option;
        }
        public void Refresh()
        {
            if (m_control_root == null)
            {
                return;
            }

            // Each refresh gets a new CreateSettings and a new RefreshState, and the using block
            // disposes of the settings once the refresh is done.
            using (var create = new CreateSettings(m_factory, null, m_change_manager, null))
            {
                RefreshState state = new RefreshState();
                m_control_root.Refresh(create, state);
            }
        }
        #endregion
    }
}
