/*
 * Runs the 2D count tool: each left click adds its camera-space point to a single CountCommand,
 * which is created on the first click and kept until RemoveCommand drops it.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using static Autodesk.Pelvotor.TakeoffPlugin.VM.TakeoffPanelBaseVM;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
    public class CountToolHandle : Takeoff2DToolHandle
    {
        private CountCommand m_count_command;

        public CountToolHandle(MarkupToolMode mode) : base(mode)
        {
        }

        public override Cursor GetCursor(View view, KeyModifiers modifier)
        {
            return Cursor.Count;
        }

        public override bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            if (button == 1)
            {
                // Presses made with Space held are consumed without adding a point.
                if (modifiers.HasFlag(KeyModifiers.SpaceKeyIsDown))
                {
                    return true;
                }

                if (m_count_command == null)
                {
                    m_count_command = new CountCommand(this, TakeoffUIInstance.Instance.MarkupManager);
                }

                Point2D camera_space_point = WindowToCameraSpace(view, x, y);

                m_count_command.AddPoint(camera_space_point);

                return true;
            }
            else if (button == 3)
            {
                // The right button is consumed but does nothing.
                return true;
            }

            return false;
        }

        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            if ((ushort)System.Windows.Forms.Keys.Delete == key)
            {
                new DeleteSelectCommand(this, TakeoffUIInstance.Instance.MarkupManager).EndCommand(true);
                return true;
            }

            return base.KeyDown(view, modifier, key, timeOffset);
        }

        public override void EndToolHandle(bool complete)
        {
            // Nothing is ended or redrawn if no click ever created a command.
            if (m_count_command != null)
            {
                //cleanup of CountCommand
                m_count_command.EndCommand(complete);
                Application.MainDocument.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.Render);
            }
        }

        public override void RemoveCommand()
        {
            // Dropping the reference makes the next click start a fresh CountCommand.
            m_count_command = null;
        }
    }
}
