/*
 * Row of image buttons for the script actions pane. The buttons appear in a fixed order: eight
 * add-action buttons, then move up, move down and delete. Each click raises a matching public
 * event with the toolbar as sender. The toolbar does nothing else. It exposes the move and delete
 * buttons so a parent can enable or disable them.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
using System;
using System.Drawing;

namespace Autodesk.Pelvotor.Scripter
{
    public class ActionsToolbar : LogComposite
    {
        public ActionsToolbar()
        {
            Init();
        }

        private void Init()
        {
            // Turns off the composite's internal and external spacing.
            this.InternalSpacing = false;
            this.ExternalSpacing = false;

            Image[] images = null;

            // The image order matters: the indices 0 to 10 used below pick each button's picture
            // from this array.
            images = ImageUtils.LoadImages(new string[] {
                "ScripterPlayAnimation.PNG", "ScripterStopAnimation.PNG", "ScripterShowViewpoint.PNG", "ScripterPause.PNG",
                "ScripterSendMessage.PNG", "ScripterSetVariable.PNG", "ScripterStoreProperty.PNG", "ScripterLoadModel.PNG",
                "ScripterMoveUp.PNG", "ScripterMoveDown.PNG", "ScripterDeleteItem.PNG"});

            // Flow layout that fills the toolbar and places the buttons in the order they are
            // added.
            IControlLayout containerLayout = Layout.AddFlowPanel(LayoutDirection.LeftToRight, true);
            containerLayout.LayoutProperties.Dock = DockPosition.Fill;

            // Each lambda ignores the click arguments and calls a helper that raises the toolbar's
            // event.
            AddButton(containerLayout, images[0], "AddAction_PlayAnimation", (e, args) => { AddAction_PlayAnimation(); });
            AddButton(containerLayout, images[1], "AddAction_StopAnimation", (e, args) => { AddAction_StopAnimation(); });
            AddButton(containerLayout, images[2], "AddAction_ShowViewpoint", (e, args) => { AddAction_ShowViewpoint(); });
            AddButton(containerLayout, images[3], "AddAction_Pause", (e, args) => { AddAction_Pause(); });
            AddButton(containerLayout, images[4], "AddAction_Message", (e, args) => { AddAction_SendMessage(); });
            AddButton(containerLayout, images[5], "AddAction_SetVariable", (e, args) => { AddAction_SetVariable(); });
            AddButton(containerLayout, images[6], "AddAction_StoreProperty", (e, args) => { AddAction_StoreProperty(); });
            AddButton(containerLayout, images[7], "AddAction_LoadModel", (e, args) => { AddAction_LoadModel(); });
            // Only the move and delete buttons are kept, because outside code enables them through
            // the properties below.
            m_moveup_button = AddButton(containerLayout, images[8], "MoveUpAction", (e, args) => { Action_MoveUp(); });
            m_movedown_button = AddButton(containerLayout, images[9], "MoveDownAction", (e, args) => { Action_MoveDown(); });
            m_delete_button = AddButton(containerLayout, images[10], "DeleteAction", (e, args) => { Action_Delete(); });


        }

        /// <summary>
        /// Adds the button both as a child of this composite and to the given layout. The tooltip
        /// is read from the resource key formed by the plugin prefix and the given ID.
        /// </summary>
        LogButton AddButton(IControlLayout layout, Image image, string tooltipID, EventHandler onclick)
        {
            LogButton button = new LogButton();
            AddControl(button);
            button.Image = image;
            // For example, the ID "DeleteAction" looks up the plugin prefix followed by
            // "DeleteAction".
            button.ToolTip = Application.Resources.GetStringSafe(ScripterPlugin.Prefix + tooltipID);
            button.Clicked += onclick;
            layout.AddControl(button);
            return button;
        }

        /// <summary>
        /// Each raiser in this group fires its event only when it has subscribers, passing new
        /// empty EventArgs.
        /// </summary>
        void AddAction_PlayAnimation()
        {
            if (PlayAnimationClicked != null) { PlayAnimationClicked(this, new EventArgs()); }
        }
        void AddAction_StopAnimation()
        {
            if (StopAnimationClicked != null) { StopAnimationClicked(this, new EventArgs()); }
        }
        void AddAction_ShowViewpoint()
        {
            if (ShowViewpintClicked != null) { ShowViewpintClicked(this, new EventArgs()); }
        }
        void AddAction_Pause()
        {
            if (PauseClicked != null) { PauseClicked(this, new EventArgs()); }
        }
        void AddAction_SendMessage()
        {
            if (SendMessageClicked != null) { SendMessageClicked(this, new EventArgs()); }
        }


        void AddAction_SetVariable()
        {
            if (SetVariableClicked != null) { SetVariableClicked(this, new EventArgs()); }
        }

        void AddAction_StoreProperty()
        {
            if (StorePropertyClicked != null) { StorePropertyClicked(this, new EventArgs()); }
        }

        void AddAction_LoadModel()
        {
            if (LoadModelClicked != null) { LoadModelClicked(this, new EventArgs()); }
        }

        void Action_MoveUp()
        {
            if (MoveUpClicked != null)
            {
                MoveUpClicked(this, new EventArgs());
            }
        }
        void Action_MoveDown()
        {
            if (MoveDownClicked != null)
            {
                MoveDownClicked(this, new EventArgs());
            }
        }
        void Action_Delete()
        {
            if (DeleteClicked != null)
            {
                DeleteClicked(this, new EventArgs());
            }
        }

        #region Events

        /// <summary>
        /// One event per button. ActionsPane re-raises each one as its own event.
        /// </summary>
        public event EventHandler PlayAnimationClicked;
        public event EventHandler StopAnimationClicked;
        public event EventHandler ShowViewpintClicked;
        public event EventHandler PauseClicked;
        public event EventHandler SendMessageClicked;
        public event EventHandler SetVariableClicked;
        public event EventHandler StorePropertyClicked;
        public event EventHandler LoadModelClicked;

        public event EventHandler MoveUpClicked;
        public event EventHandler MoveDownClicked;
        public event EventHandler DeleteClicked;

        #endregion

        #region Public members

        /// <summary>
        /// These properties give direct access to the buttons, so their enabled state can be
        /// changed from outside.
        /// </summary>
        public LogButton MoveUpButton { get { return m_moveup_button; } }
        public LogButton MoveDownButton { get { return m_movedown_button; } }
        public LogButton DeleteButton { get { return m_delete_button; } }

        #endregion

        LogButton m_moveup_button;
        LogButton m_movedown_button;
        LogButton m_delete_button;
    }
}
