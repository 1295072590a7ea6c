/*
 * Implements the handlers behind the render command ids: toggling the material browser pane,
 * submitting the scene to an online render service, opening the online gallery, and driving the
 * local ray-trace renderer. The ray-trace, pause, save and close handlers share state through
 * CommandHandlerManager.Instance.IsRendering together with the renderer singleton's paused and
 * finished state. The ray-trace handler must therefore start a session before pause, save and
 * close become enabled and the quality choices become disabled. The quality handlers share one
 * base class for enablement, and each sets one quality level and reports itself checked when the
 * renderer holds that level. Several enablement checks defer to RenderEventWatcherPlugin's
 * IsRenderGUIEnabled flag, and the ray-trace and quality ones also to whether two dock windows are
 * open.
 */
using System;
using System.Text;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.RenderPlugin.VM;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.RenderPlugin.Framework
{
    /// <summary>
    /// Toggles a dock pane through an existing toggle command; its checked state mirrors the pane's
    /// visibility rather than any state kept here.
    /// </summary>
    public class MaterialBrowserCommandHandler : CommandHandler
    {
        
        /// <summary>
        /// Returns false when no command is registered under that id or it is not a ToggleCommand,
        /// since the as-cast yields null in both cases; otherwise runs it in the online-command
        /// context and reports success.
        /// </summary>
        public override bool OnCommand()
        {
            ToggleCommand command = 
                CommandManager.FindCommand(@"RenderBrowserCommand.Pelvotor") as ToggleCommand;
            if (command == null)
            {
                return false;
            }

            command.Execute(command, LcUCIPExecutionContext.LcUCIP_ONLINECMD);
            return true;
        }

        public override bool IsCommandEnabled()
        {
            return true;
        }

        public override bool IsCommandChecked()
        {
            // check whether the dock pane control is activated
            if (RenderBrowserDockPane.MyPlugin != null &&
                RenderBrowserDockPane.MyPlugin.Visible)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Uploads the current scene to an online render service. Because the manager caches handlers,
    /// the constructor's ribbon event registration runs once, on the first lookup of this id, which
    /// may come from an enablement query rather than a click.
    /// </summary>
    public class RenderOnlineCommandHandler : CommandHandler
    {
        public RenderOnlineCommandHandler()
        {
            Raas.RaasRibbonUIUtils.registerEventsForRaasRibbonUI();
        }

        /// <summary>
        /// Always returns true, so a failed login, a declined render request, a cancel or an error
        /// all count as handled; failures surface only through the progress reports.
        /// </summary>
        public override bool OnCommand()
        {
            // Login is attempted once; the second validity check decides whether it worked, and
            // the command stops quietly if not.
            if (!OdViewDll.AppFrameBridge.IsLoginValid())
            {
                OdViewDll.AppFrameBridge.Login();
            }

            if (!OdViewDll.AppFrameBridge.IsLoginValid())
            {
                return true;
            }
            // A false result from RenderOnline ends the command before any export or progress
            // display starts.
            if (!Raas.RaasCommand.RenderOnline())
            {
                return true;
            }
            //ship off the file to the render online cloud.
            Progress progressBar = Application.BeginProgress(
                Application.Resources.GetString("Raas.RenderOnline"));

            // Progress is split into two sub-operations, begun with 0.5 for preparation here and
            // with 1.0 for the upload below.
            progressBar.BeginSubOperation(0.5, Application.Resources.GetString("Raas.Prepare"));

            // Builds a unique export path of the form temp directory plus a 36-character
            // hyphenated GUID plus ".spd"; GetTempPath ends with a directory separator, so plain
            // concatenation gives a valid file path.
            string tempFilePath = System.IO.Path.GetTempPath() +
                System.Guid.NewGuid().ToString() +
                ".spd";
            // The export plugin receives the path as its only argument and returns an int status;
            // zero is taken as success and any other value as an error code.
            int message = Application.Plugins.ExecuteAddInPlugin(
                            "NativeExportPluginAdaptor_LcSpdExporterPlugin_Export.Pelvotor",
                            new string[] { tempFilePath });

            // A cancel during export ends the progress before the status check, so no export error
            // is reported.
            if (progressBar.IsCanceled)
            {
                Application.EndProgress();
                return true;
            }

            if (message != 0)
            {
                // The nonzero status is formatted into the resource text and also passed as the
                // reported error code.
                string message_text = String.Format(Application.
                    Resources.GetString("Raas.SpdExportError"), message);
                progressBar.ReportError(message, message_text);
                Application.EndProgress();
                return true;
            }

            // From here on the finally block ends the progress on every exit, including the early
            // return after a cancelled upload and both exception paths.
            try
            {
                progressBar.BeginSubOperation(1.0, Application.Resources.GetString("Raas.BeingUploaded"));
                Raas.RaasCommand.UploadFile(tempFilePath, progressBar);
                progressBar.EndSubOperation();
                // A cancel during upload skips starting the render and showing the balloon.
                if (progressBar.IsCanceled)
                {
                    return true;
                }

                Raas.RaasCommand.Render();
                Raas.RaasRibbonUIUtils.showRenderingBalloon();
            }
            catch (System.Net.WebException webex)
            {
                // Network failures report the WebException status and any other exception reports
                // its message; both pass zero as the error code and neither is rethrown.
                progressBar.ReportError(0, String.Format(
                                              Application.Resources.GetString("Raas.NetworkError"),
                                              webex.Status
                                              ));
            }
            catch (Exception ex)
            {
                progressBar.ReportError(0, String.Format(
                                              Application.Resources.GetString("Raas.OtherError"),
                                              ex.Message
                                              ));
            }
            finally
            {
                Application.EndProgress();
            }
            return true;
        }

        /// <summary>
        /// Enabled only when the active document has an active sheet, that sheet is a View sheet,
        /// and the main document's state passes the graphics system check; the null check runs
        /// first so SheetType is never read from a missing sheet.
        /// </summary>
        public override bool IsCommandEnabled()
        {
            if (Application.ActiveDocument.ActiveSheet == null)
            {
                return false;
            }
            //check for the presence of the view
            if (Application.ActiveDocument.ActiveSheet.SheetType != SheetType.View)
                return false;
            if (!LcOwRendererManager.IsAutodeskGraphicsSystem(Application.MainDocument.State))
                return false;

            return true;
        }

        public override bool IsCommandChecked()
        {
            return false;
        }
    }

    /// <summary>
    /// Opens the online gallery with the logged-in account name and whether a login exists; unlike
    /// the online render handler, it never attempts a login.
    /// </summary>
    public class RenderGalleryCommandHandler : CommandHandler
    {
        public RenderGalleryCommandHandler()
        {
        }

        public override bool OnCommand()
        {
            Raas.RaasCommand.Go2MyGallery(OdViewDll.AppFrameBridge.GetLoginAccountName(), OdViewDll.AppFrameBridge.IsLogin());
            return true;
        }

        public override bool IsCommandEnabled()
        {
            return true;
        }

        public override bool IsCommandChecked()
        {
            return false;
        }
    }

    /// <summary>
    /// Toggles the local ray-trace session; IsRendering is the only record that a session was
    /// started, so the pause, save, close and quality handlers depend on this class setting it.
    /// </summary>
    public class RayTraceCommandHandler : CommandHandler
    {
        public RayTraceCommandHandler()
        {
        }

        /// <summary>
        /// Trace: from idle the flag goes from false to true and Start is called; a click while
        /// running and not paused clears the flag and calls Stop; a click while paused calls Resume
        /// and leaves the flag true, so pausing never ends the session here.
        /// </summary>
        public override bool OnCommand()
        {
            bool is_currently_rendering = false;
            if (CommandHandlerManager.Instance != null)
            {
                is_currently_rendering = CommandHandlerManager.Instance.IsRendering;
                // Set before branching, so only the stop branch below has to clear it again.
                CommandHandlerManager.Instance.IsRendering = true;
            }

            if (is_currently_rendering)
            {
                if (!LcReRapidRTRenderControl.Instance().IsPaused())
                {
                    CommandHandlerManager.Instance.IsRendering = false;
                    LcReRapidRTRenderControl.Instance().Stop();
                    // UpdateRenderGUIState receives true after stopping and false after starting.
                    if (RenderEventWatcherPlugin.MyPlugin != null)
                    {
                        RenderEventWatcherPlugin.MyPlugin.UpdateRenderGUIState(true);
                    }
                }
                else
                {
                    LcReRapidRTRenderControl.Instance().Resume();
                }
            }
            else
            {
                LcReRapidRTRenderControl.Instance().Start();
                if (RenderEventWatcherPlugin.MyPlugin != null)
                {
                    RenderEventWatcherPlugin.MyPlugin.UpdateRenderGUIState(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Disabled while the watcher plugin reports the render GUI disabled, when the main
        /// document has more than one view, or while either of the two dock windows found by fixed
        /// id is open; a window that is absent or closed does not block.
        /// </summary>
        public override bool IsCommandEnabled()
        {
            if (RenderEventWatcherPlugin.MyPlugin != null &&
                !RenderEventWatcherPlugin.MyPlugin.IsRenderGUIEnabled)
            {
                return false;
            }
            if (Application.MainDocument.Views.Count > 1)
            {
                return false;
            }
            // Check active Render Browser and Hypershot GUI.
            Guid browser_dock_window_id = new Guid("{79D85083-9E33-4b44-94EF-72DE14802CFA}");
            IDockWindow browser_dock_window = ((NWForm)(Application.Gui)).GetDockWindow(browser_dock_window_id.ToString());
            if (browser_dock_window != null && !browser_dock_window.Closed)
            {
                return false;
            }

            Guid hyperShot_render_dock_window_id = new Guid("{26EBB230-ECA3-4397-8FF7-A20B24F14B14}");
            IDockWindow hypershot_render_window = ((NWForm)(Application.Gui)).GetDockWindow(hyperShot_render_dock_window_id.ToString());
            if (hypershot_render_window != null && !hypershot_render_window.Closed)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stays checked for the whole session, including while paused, since only stopping or
        /// closing clears the flag.
        /// </summary>
        public override bool IsCommandChecked()
        {
            if (CommandHandlerManager.Instance != null &&
                CommandHandlerManager.Instance.IsRendering)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Shared base for the quality settings: enablement follows the ray-trace handler's rules plus
    /// a ban while a session runs, so quality only changes between renders; OnCommand here does
    /// nothing but return true, and subclasses call it after setting their level.
    /// </summary>
    public abstract class BaseQualityCommandHandler : CommandHandler
    {
        public BaseQualityCommandHandler()
        {
        }
       
        public override bool IsCommandEnabled()
        {
            if (RenderEventWatcherPlugin.MyPlugin != null &&
                !RenderEventWatcherPlugin.MyPlugin.IsRenderGUIEnabled)
            {
                return false;
            }

            // disable the quality setting when rendering
            if (CommandHandlerManager.Instance != null &&
                CommandHandlerManager.Instance.IsRendering)
            {
                return false;
            }

            if (Application.MainDocument.Views.Count > 1)
            {
                return false;
            }
            // Check active Render Browser and Hypershot GUI.
            Guid browser_dock_window_id = new Guid("{79D85083-9E33-4b44-94EF-72DE14802CFA}");
            IDockWindow browser_dock_window = ((NWForm)(Application.Gui)).GetDockWindow(browser_dock_window_id.ToString());
            if (browser_dock_window != null && !browser_dock_window.Closed)
            {
                return false;
            }

            Guid hyperShot_render_dock_window_id = new Guid("{26EBB230-ECA3-4397-8FF7-A20B24F14B14}");
            IDockWindow hypershot_render_window = ((NWForm)(Application.Gui)).GetDockWindow(hyperShot_render_dock_window_id.ToString());
            if (hypershot_render_window != null && !hypershot_render_window.Closed)
            {
                return false;
            }

            return true;
        }

        public override bool OnCommand()
        {
            return true;
        }
    }

    /// <summary>
    /// Each quality handler follows the same pattern: OnCommand writes one
    /// LcOpRenderSettingRenderQuality value to the renderer and IsCommandChecked compares the
    /// renderer's current value with it, so at most one of them reads as checked at a time.
    /// </summary>
    public class LowQualityCommandHandler : BaseQualityCommandHandler
    {
        public LowQualityCommandHandler()
        {
        }

        public override bool OnCommand()
        {
            LcReRapidRTRenderControl.Instance().SetRenderQuality(LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityRough);
            return base.OnCommand();
        }

        public override bool IsCommandChecked()
        {
            return LcReRapidRTRenderControl.Instance().GetRenderQuality() == LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityRough;
        }
    }

    public class MediumQualityCommandHandler : BaseQualityCommandHandler
    {
        public MediumQualityCommandHandler()
        {
        }

        public override bool OnCommand()
        {
            LcReRapidRTRenderControl.Instance().SetRenderQuality(LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityMedium);
            return base.OnCommand();
        }

        public override bool IsCommandChecked()
        {
            return LcReRapidRTRenderControl.Instance().GetRenderQuality() == LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityMedium;
        }
    }

    public class HighQualityCommandHandler : BaseQualityCommandHandler
    {
        public HighQualityCommandHandler()
        {
        }

        public override bool OnCommand()
        {
            LcReRapidRTRenderControl.Instance().SetRenderQuality(LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityHigh);
            return base.OnCommand();
        }

        public override bool IsCommandChecked()
        {
            return LcReRapidRTRenderControl.Instance().GetRenderQuality() == LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityHigh;
        }
    }

    public class CoffeeBreakRenderCommandHandler : BaseQualityCommandHandler
    {
        public CoffeeBreakRenderCommandHandler()
        {
        }

        public override bool OnCommand()
        {
            LcReRapidRTRenderControl.Instance().SetRenderQuality(LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityCoffeebreak);
            return base.OnCommand();
        }

        public override bool IsCommandChecked()
        {
            return LcReRapidRTRenderControl.Instance().GetRenderQuality() == LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityCoffeebreak;
        }
    }

    public class LunchRenderCommandHandler : BaseQualityCommandHandler
    {
        public LunchRenderCommandHandler()
        {
        }

        public override bool OnCommand()
        {
            LcReRapidRTRenderControl.Instance().SetRenderQuality(LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityLunch);
            return base.OnCommand();
        }

        public override bool IsCommandChecked()
        {
            return LcReRapidRTRenderControl.Instance().GetRenderQuality() == LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityLunch;
        }
    }

    public class OverNightRenderCommandHandler : BaseQualityCommandHandler
    {
        public OverNightRenderCommandHandler()
        {
        }

        public override bool OnCommand()
        {
            LcReRapidRTRenderControl.Instance().SetRenderQuality(LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityOvernight);
            return base.OnCommand();
        }

        public override bool IsCommandChecked()
        {
            return LcReRapidRTRenderControl.Instance().GetRenderQuality() == LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityOvernight;
        }
    }

    /// <summary>
    /// Selects the user-defined quality level and brings up the pane where it is set.
    /// </summary>
    public class CustomQualityCommandHandler : BaseQualityCommandHandler
    {
        public CustomQualityCommandHandler()
        {
        }

        public override bool OnCommand()
        {
            // set the quality to define
            LcReRapidRTRenderControl.Instance().SetRenderQuality(LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityDefine);
             
            // show the dockpane
            if (RenderBrowserDockPane.MyPlugin != null &&
                !RenderBrowserDockPane.MyPlugin.Visible)
            {
                RenderBrowserDockPane.MyPlugin.Visible = true;
            }

            // The pane is made visible before the tab is chosen; if the view model is missing or
            // of another type, the pane still shows but no tab is selected.
            TabsWindowVM vm = RenderBrowserDockPane.ViewModel as TabsWindowVM;
            if (vm != null)
            {
                vm.SelectedIndex = 4;
            }

            return base.OnCommand();
        }

        public override bool IsCommandChecked()
        {
            return LcReRapidRTRenderControl.Instance().GetRenderQuality() == LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityDefine;
        }
    }

    /// <summary>
    /// Flips the renderer between paused and running from its own IsPaused state; IsRendering is
    /// left unchanged, so a paused session still counts as rendering for save, close and the
    /// ray-trace toggle.
    /// </summary>
    public class RenderPauseCommandHandler : CommandHandler
    {
        public RenderPauseCommandHandler()
        {
        }

        public override bool OnCommand()
        {
            if (!LcReRapidRTRenderControl.Instance().IsPaused())
            {
                LcReRapidRTRenderControl.Instance().Pause();
            }
            else
            {
                LcReRapidRTRenderControl.Instance().Resume();
            }

            return true;
        }

        /// <summary>
        /// The watcher plugin's disable flag is checked first and overrides everything; otherwise
        /// the result follows IsRendering.
        /// </summary>
        public override bool IsCommandEnabled()
        {
            if (RenderEventWatcherPlugin.MyPlugin != null &&
                !RenderEventWatcherPlugin.MyPlugin.IsRenderGUIEnabled)
            {
                return false;
            }

            // enable this function only when rendering
            if (CommandHandlerManager.Instance != null &&
                !CommandHandlerManager.Instance.IsRendering)
            {
                return false;
            }

            return true;
        }

        public override bool IsCommandChecked()
        {
            return LcReRapidRTRenderControl.Instance().IsPaused();
        }
    }

    /// <summary>
    /// Saves the current rendered image; it is enabled only during a session and then only once the
    /// renderer is finished or paused, so a frame still in progress cannot be saved through this
    /// command.
    /// </summary>
    public class RenderSaveCommandHandler : CommandHandler
    {
        public RenderSaveCommandHandler()
        {

        }

        public override bool OnCommand()
        {
            LcReRapidRTRenderControl.Instance().SaveImage();
            return true;
        }

        public override bool IsCommandEnabled()
        {
            if (RenderEventWatcherPlugin.MyPlugin != null &&
                !RenderEventWatcherPlugin.MyPlugin.IsRenderGUIEnabled)
            {
                return false;
            }

            // enable this function only when rendering
            if (CommandHandlerManager.Instance != null &&
                !CommandHandlerManager.Instance.IsRendering)
            {
                return false;
            }

            return LcReRapidRTRenderControl.Instance().IsFinished() ||
                   LcReRapidRTRenderControl.Instance().IsPaused();
        }

        public override bool IsCommandChecked()
        {
            return false;
        }
    }

    /// <summary>
    /// Ends the session unconditionally, unlike the ray-trace toggle, which resumes when paused;
    /// the flag is cleared before Stop, and the GUI update receives true as in the ray-trace stop
    /// branch.
    /// </summary>
    public class RenderCloseCommandHandler : CommandHandler
    {
        public RenderCloseCommandHandler()
        {

        }

        public override bool OnCommand()
        {
            if (CommandHandlerManager.Instance != null)
            {
                CommandHandlerManager.Instance.IsRendering = false;
            }

            LcReRapidRTRenderControl.Instance().Stop();
            if (RenderEventWatcherPlugin.MyPlugin != null)
            {
                RenderEventWatcherPlugin.MyPlugin.UpdateRenderGUIState(true);
            }
            return true;
        }

        /// <summary>
        /// Same gating as pause: blocked by the watcher plugin's flag, otherwise available only
        /// while IsRendering is set.
        /// </summary>
        public override bool IsCommandEnabled()
        {
            if (RenderEventWatcherPlugin.MyPlugin != null &&
                !RenderEventWatcherPlugin.MyPlugin.IsRenderGUIEnabled)
            {
                return false;
            }

            if (CommandHandlerManager.Instance != null &&
                !CommandHandlerManager.Instance.IsRendering)
            {
                return false;
            }
            return true;
        }

        public override bool IsCommandChecked()
        {
            return false;
        }
    }
}
