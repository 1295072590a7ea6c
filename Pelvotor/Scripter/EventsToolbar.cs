/*
 * Builds a vertical strip of eleven image buttons for the scripter's events tab and turns each
 * button click into a public .NET event. Each click runs an anonymous delegate that calls a
 * private method, which raises the matching event with this toolbar as sender, and only when a
 * handler is attached. All images come from one LoadImages call and are picked by position, so the
 * file-name array and the AddButton calls must stay in the same order. Only the move up, move down
 * and delete buttons are kept in fields and exposed, so a host can enable or disable them; the
 * eight add buttons are not kept.
 */
using System;
using System.Drawing;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Scripter
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// The scripter events toolbar.
    /// </summary>
    public class EventsToolbar : LogComposite
    {
        #region Events

        /// <summary>
        /// Called when an event is added to the script.
        /// </summary>
        public event EventHandler OnStartClicked;
        /// <summary>
        /// Like OnStartClicked, each of these add events is raised only by its own toolbar button,
        /// with new EventArgs.
        /// </summary>
        public event EventHandler OnTimerClicked;
        public event EventHandler OnKeyPressClicked;
        public event EventHandler OnCollisionClicked;
        public event EventHandler OnHotspotClicked;
        public event EventHandler OnVariableClicked;
        public event EventHandler OnAnimationClicked;
        public event EventHandler OnScriptClicked;

        // Event moving
        public event EventHandler MoveUpClicked;
        /// <summary>
        /// These three are raised by the buttons exposed through MoveUpButton, MoveDownButton and
        /// DeleteButton, so a host can grey a button out and stop its event at the source.
        /// </summary>
        public event EventHandler MoveDownClicked;
        public event EventHandler DeleteClicked;

        #endregion // Events

        #region Public

        /// <summary>
        /// Constructor.
        /// </summary>
        public EventsToolbar()
        {
            // All buttons are created here, so the button properties are non-null as soon as the
            // constructor returns.
            Init();
        }

        /// <summary>
        /// The move up button.
        /// </summary>
        public LogButton MoveUpButton { get { return m_moveup_button; } }
        
        /// <summary>
        /// The move down button.
        /// </summary>
        public LogButton MoveDownButton { get { return m_movedown_button; } }
        
        /// <summary>
        /// The delete button.
        /// </summary>
        public LogButton DeleteButton { get { return m_delete_button; } }

        #endregion // Public

        #region Private

        /// <summary>
        /// Assigned only in Init from the values AddButton returns.
        /// </summary>
        private LogButton m_moveup_button, m_movedown_button, m_delete_button;

        /// <summary>
        /// Initialise the toolbar.
        /// </summary>
        private void Init()
        {
            InternalSpacing = false;
            ExternalSpacing = false;

            // Index map: 0 to 7 are the add-event images, 8 is move up, 9 is move down and 10 is
            // delete; inserting a file name shifts every later index used below.
            Image[] images =
                ImageUtils.LoadImages(new String[] {
                                       "ScripterOnLoad.PNG", 
                                       "ScripterOnTimer.PNG",  
                                       "ScripterOnKeyPress.PNG",
                                       "ScripterOnCollision.PNG",
                                       "ScripterOnHotspot.PNG",
                                       "ScripterOnVariable.PNG",
                                       "ScripterOnAnimation.PNG",
                                       "ScripterOnScript.PNG",
                                       "ScripterMoveUp.PNG",
                                       "ScripterMoveDown.PNG",
                                       "ScripterDeleteItem.PNG"
                });

            // A top-down flow panel stacks the buttons vertically in the order of the AddButton
            // calls below.
            IControlLayout layout = Layout.AddFlowPanel(LayoutDirection.TopDown, true);
            layout.LayoutProperties.Dock = DockPosition.Left;
            // A delegate with no parameter list converts to EventHandler and ignores the button's
            // sender and args; the called method raises its event with this toolbar as sender
            // instead.
            AddButton(layout, images[0], "AddEvent_OnStart", delegate { AddEvent_OnStart(); });
            AddButton(layout, images[1], "AddEvent_OnTimer", delegate { AddEvent_OnTimer(); });
            AddButton(layout, images[2], "AddEvent_OnKeyPress", delegate { AddEvent_OnKeyPress(); });
            AddButton(layout, images[3], "AddEvent_OnCollision", delegate { AddEvent_OnCollision(); });
            AddButton(layout, images[4], "AddEvent_OnHotspot", delegate { AddEvent_OnHotspot(); });
            AddButton(layout, images[5], "AddEvent_OnVariable", delegate { AddEvent_OnVariable(); });
            AddButton(layout, images[6], "AddEvent_OnAnimation", delegate { AddEvent_OnAnimation(); });
            AddButton(layout, images[7], "AddEvent_OnScript", delegate { AddEvent_OnScript(); });

            // Unlike the add buttons, these three are kept so their Enabled state can be changed
            // later.
            m_moveup_button = AddButton(layout, images[8], "MoveUpEvent", delegate { Event_MoveUp(); });
            m_movedown_button = AddButton(layout, images[9], "MoveDownEvent", delegate { Event_MoveDown(); });
            m_delete_button = AddButton(layout, images[10], "DeleteEvent", delegate { Event_Delete(); });
        }
            
        /// <summary>
        /// Makes the button a child of this composite, places it in the given layout, and looks up
        /// its tooltip by ScripterPlugin.Prefix joined to tooltipID; for example "MoveUpEvent"
        /// becomes the prefix followed by MoveUpEvent.
        /// </summary>
        private LogButton AddButton(IControlLayout layout, Image image, string tooltipID, EventHandler onclick)
        {
            LogButton button = new LogButton();
            AddControl(button);
                button.Image = image;
            button.ToolTip = Application.Resources.GetStringSafe(ScripterPlugin.Prefix + tooltipID);
            // The click handler is attached once here, and the button is returned so the caller
            // may keep it.
            button.Clicked += onclick;
            layout.AddControl(button);
            return button;
        }

        /// <summary>
        /// Propagate the button click event.
        /// </summary>
        private void AddEvent_OnStart()
        {
            // The null check means a click with no subscriber does nothing instead of throwing a
            // NullReferenceException.
            if (OnStartClicked != null)
            {
                OnStartClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Propagate the button click event.
        /// </summary>
        private void AddEvent_OnTimer()
        {
            if (OnTimerClicked != null)
            {
                OnTimerClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Propagate the button click event.
        /// </summary>
        private void AddEvent_OnKeyPress()
        {
            if (OnKeyPressClicked != null)
            {
                OnKeyPressClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Propagate the button click event.
        /// </summary>
        private void AddEvent_OnCollision()
        {
            if (OnCollisionClicked != null)
            {
                OnCollisionClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Propagate the button click event.
        /// </summary>
        private void AddEvent_OnHotspot()
        {
            if (OnHotspotClicked != null)
            {
                OnHotspotClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Propagate the button click event.
        /// </summary>
        private void AddEvent_OnVariable()
        {
            if (OnVariableClicked != null)
            {
                OnVariableClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Propagate the button click event.
        /// </summary>
        private void AddEvent_OnAnimation()
        {
            if (OnAnimationClicked != null)
            {
                OnAnimationClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Propagate the button click event.
        /// </summary>
        private void AddEvent_OnScript()
        {
            if (OnScriptClicked != null)
            {
                OnScriptClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Propagate the button click event.
        /// </summary>
        private void Event_MoveUp()
        {
            if (MoveUpClicked != null)
            {
                MoveUpClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Propagate the button click event.
        /// </summary>
        private void Event_MoveDown()
        {
            if (MoveDownClicked != null)
            {
                MoveDownClicked(this, new EventArgs());
            }
        }
        
        /// <summary>
        /// Raises DeleteClicked in the same way as the other buttons' methods.
        /// </summary>
        private void Event_Delete()
        {
            if (DeleteClicked != null)
            {
                DeleteClicked(this, new EventArgs());
            }
        }
        #endregion // Private

    }
}
