/*
 * Wires the redline toolbar commands to the redline state of the main document. Thickness and
 * colour handlers read and write the current line settings through the tool returned by
 * EditRedlineTool, converting between the command's units and the tool's units. Each drawing-tool
 * command has a pair of handlers. OnExecute selects its tool on the document. CanExecute enables
 * the toggle when the document has files, and shows it pressed only while its tool is the active
 * one. Every handler reads the main document again on each call and does nothing when it is null.
 */
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Tool = PelvoTor.clr.LcOpKernelTool.Tool;
    using Autodesk.Pelvotor.Api.Interop;
    class RedlineCommands : NWCommandHandler
    {
        #region Line Width

        /// <summary>
        /// Applies the thickness chosen in the integer command to the redline tool, passing
        /// e.NewValue through unchanged.
        /// </summary>
        public void RoamerGUI_REDLINE_THICKNESS_OnExecute(IntCommand int_command, IntCommandEventArgs e)
        {
            if (int_command != null)
            {
                LcOwDocument opDoc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                if (opDoc != null)
                {
                    LcOpRedlineTool redlineTool = opDoc.EditRedlineTool();
                    if (redlineTool != null)
                    {
                        int newValue = e.NewValue;
                        redlineTool.SetCurLineThickness(newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the command's range to 1 through 9 with step 1 on every call, then mirrors the
        /// tool's current thickness so the control shows the live value.
        /// </summary>
        public void RoamerGUI_REDLINE_THICKNESS_CanExecute(IntCommand int_command)
        {
            if (int_command != null)
            {
                int_command.HasMaxRange = true;
                int_command.MaxRange = 9;
                int_command.HasMinRange = true;
                int_command.MinRange = 1;
                int_command.Step = 1;
                LcOwDocument opDoc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                if (opDoc != null)
                {
                    LcOpRedlineTool redlineTool = opDoc.EditRedlineTool();
                    if (redlineTool != null)
                    {
                        int_command.Value = redlineTool.GetCurLineThickness();
                    }
                }
            }
        }
        #endregion

        #region Line Color

        /// <summary>
        /// The command gives 0–255 channel bytes, while the tool takes 0.0–1.0 doubles. For
        /// example, a red channel of 255 becomes 1.0 and 51 becomes 0.2. Alpha is not passed on.
        /// </summary>
        public void RoamerGUI_REDLINE_COLOUR_OnExecute(ColorCommand color_command, ColorCommandEventArgs c)
        {
            if (color_command != null)
            {
                LcOwDocument opDoc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                if (opDoc != null)
                {
                    LcOpRedlineTool redlineTool = opDoc.EditRedlineTool();
                    if (redlineTool != null)
                    {
                        redlineTool.SetCurLineColor(
                            c.NewValue.R / 255.0,
                            c.NewValue.G / 255.0,
                            c.NewValue.B / 255.0);
                    }
                }
            }
        }

        public void RoamerGUI_REDLINE_COLOUR_CanExecute(ColorCommand color_command)
        {
            if (color_command != null)
            {
                LcOwDocument opDoc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                if (opDoc != null)
                {
                    LcOpRedlineTool redlineTool = opDoc.EditRedlineTool();
                    if (redlineTool != null)
                    {
                        Autodesk.Pelvotor.Api.Color color = redlineTool.GetCurLineColor();
                        // Scales the 0.0–1.0 channels back to bytes with a truncating cast, so 1.0
                        // gives 255 and 0.5 gives 127. The resulting colour is fully opaque.
                        color_command.Value = System.Drawing.Color.FromArgb(
                            (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
                    }
                }
            }
        }
        #endregion

        #region Redline Tools

        /// <summary>
        /// Makes the given tool the document's active tool. It is a no-op when there is no main
        /// document state.
        /// </summary>
        private void SetRedlineTool(Tool redlineTool)
        {
            LcOwDocument opDoc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            if (opDoc != null)
            {
                opDoc.SetTool(redlineTool);
            }
        }

        /// <summary>
        /// Keeps the toggle's Enabled and On flags in step with the document. It writes a flag only
        /// when the value would change.
        /// </summary>
        private void UpdateRedlineTool(ToggleCommand command, Tool redlineTool)
        {
            if (command == null)
                return;

            LcOwDocument opDoc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            // With no document or no loaded files, the toggle is forced off and disabled, and the
            // active-tool check is skipped.
            if (opDoc == null || opDoc.GetFileCount() == 0)
            {
                if (command.On)
                {
                    command.On = false;
                }
                if (command.Enabled)
                {
                    command.Enabled = false;
                }
                return;
            }
            else if (!command.Enabled)
            {
                command.Enabled = true;
            }

            // The toggle shows as pressed only while the document's active tool equals this
            // command's tool. Selecting another tool turns it off on the next CanExecute.
            if (opDoc.GetTool() != redlineTool)
            {
                if (command.On)
                {
                    command.On = false;
                }
                return;
            }
            else if (!command.On)
            {
                command.On = true;
            }
        }
        public void RoamerGUI_REDLINE_TEXT_OnExecute(ToggleCommand command)
        {
            this.SetRedlineTool(Tool.eTOOL_REDLINE_TEXT);
        }

        public void RoamerGUI_REDLINE_TEXT_CanExecute(ToggleCommand command)
        {
            this.UpdateRedlineTool(command, Tool.eTOOL_REDLINE_TEXT);
        }
        /// <summary>
        /// Inlines the same steps as SetRedlineTool for the tag tool.
        /// </summary>
        public void RoamerGUI_REDLINE_TAG_OnExecute(ToggleCommand command)
        {
            LcOwDocument opDoc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            if (opDoc != null)
            {
                opDoc.SetTool(Tool.eTOOL_REDLINE_TAG);
            }
        }

        public void RoamerGUI_REDLINE_TAG_CanExecute(ToggleCommand command)
        {
            this.UpdateRedlineTool(command, Tool.eTOOL_REDLINE_TAG);
        }
        public void RoamerGUI_REDLINE_PEN_OnExecute(ToggleCommand command)
        {
            this.SetRedlineTool(Tool.eTOOL_REDLINE_PEN);
        }

        public void RoamerGUI_REDLINE_PEN_CanExecute(ToggleCommand command)
        {
            this.UpdateRedlineTool(command, Tool.eTOOL_REDLINE_PEN);
        }
        public void RoamerGUI_REDLINE_LINE_OnExecute(ToggleCommand command)
        {
            this.SetRedlineTool(Tool.eTOOL_REDLINE_LINE);
        }

        public void RoamerGUI_REDLINE_LINE_CanExecute(ToggleCommand command)
        {
            this.UpdateRedlineTool(command, Tool.eTOOL_REDLINE_LINE);
        }

        public void RoamerGUI_REDLINE_ARROW_OnExecute(ToggleCommand command)
        {
            this.SetRedlineTool(Tool.eTOOL_REDLINE_ARROW);
        }

        public void RoamerGUI_REDLINE_ARROW_CanExecute(ToggleCommand command)
        {
            this.UpdateRedlineTool(command, Tool.eTOOL_REDLINE_ARROW);
        }
        public void RoamerGUI_REDLINE_LINE_STRING_OnExecute(ToggleCommand command)
        {
            this.SetRedlineTool(Tool.eTOOL_REDLINE_LINESTRING);
        }

        public void RoamerGUI_REDLINE_LINE_STRING_CanExecute(ToggleCommand command)
        {
            this.UpdateRedlineTool(command, Tool.eTOOL_REDLINE_LINESTRING);
        }
        public void RoamerGUI_REDLINE_ELLIPSE_OnExecute(ToggleCommand command)
        {
            this.SetRedlineTool(Tool.eTOOL_REDLINE_ELLIPSE);
        }

        public void RoamerGUI_REDLINE_ELLIPSE_CanExecute(ToggleCommand command)
        {
            this.UpdateRedlineTool(command, Tool.eTOOL_REDLINE_ELLIPSE);
        }
        public void RoamerGUI_REDLINE_CLOUD_OnExecute(ToggleCommand command)
        {
            this.SetRedlineTool(Tool.eTOOL_REDLINE_CLOUD);
        }

        public void RoamerGUI_REDLINE_CLOUD_CanExecute(ToggleCommand command)
        {
            this.UpdateRedlineTool(command, Tool.eTOOL_REDLINE_CLOUD);
        }
        public void RoamerGUI_REDLINE_ERASE_OnExecute(ToggleCommand command)
        {
            this.SetRedlineTool(Tool.eTOOL_REDLINE_ERASE);
        }

        public void RoamerGUI_REDLINE_ERASE_CanExecute(ToggleCommand command)
        {
            this.UpdateRedlineTool(command, Tool.eTOOL_REDLINE_ERASE);
        }
    
        #endregion
    }
}
