/*
 * Drives a status indicator (text, image and visibility) from the login and refresh state of the
 * REST interface instance. The constructor subscribes to GlueStatusChanged and DisposeManaged
 * unsubscribes. Each notification reads the state under one DataLockHelper lock and maps it to a
 * GlueStatus. The Status setter turns that value into a localised text, an image URI and a
 * visibility, each raising its own change notification. Clicked runs the file refresh command when
 * the interface reports that a refresh is required.
 */
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Windows;
using Pelvotor.Glue.Rest;
using System;
using System.Windows;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using LcOpSecurity = PelvoTor.clr.LcOpSecurity;
    using Autodesk.Pelvotor.Api.Interop;
    class GlueStatusControlsVM : BaseVM
    {
        public string Id { get { return "GlueStatusControls"; } }
        protected enum GlueStatus { Connected, NewModel, Errors, NotConnected, LoggedOut }
        /// <summary>
        /// Starts as LoggedOut and collapsed; the setter acts only on change, so a first LoggedOut
        /// notification leaves the control collapsed and skips the logged-out checks.
        /// </summary>
        private GlueStatus m_status = GlueStatus.LoggedOut;
        private Visibility m_vis = Visibility.Collapsed;
        private string m_glue_status_text = "";
        /// <summary>
        /// Null means no status image; it also results when the image lookup fails.
        /// </summary>
        private string m_glue_status_image = null;

        public GlueStatusControlsVM() : base("GlueStatusControlsVM") {
            GlueRestImpl glue_interface = GlueRestImpl.CSharpInstance;
            if (glue_interface != null) {
                // If no interface instance exists when this is constructed, this view model never
                // receives status updates.
                glue_interface.GlueStatusChanged += new GlueRestImpl.GlueStatusEventHandler(GlueStatusChanged);
            }
        }

        /// <summary>
        /// LoggedOut maps to LoggedOut, and Success maps to NewModel when a refresh is required or
        /// to Connected otherwise. Any other login result maps to NotConnected.
        /// </summary>
        public void GlueStatusChanged() {
            GlueRestImpl glue_interface = GlueRestImpl.CSharpInstance;
            if (glue_interface != null) {
                // One lock covers both reads, so the login result and the refresh flag come from
                // the same locked state.
                using (DataLockHelper lck = new DataLockHelper(glue_interface)) {
                    LcGrInterfaceLogInResult res = glue_interface.GetLogInResult(lck.Lock);
                    if (res == LcGrInterfaceLogInResult.LoggedOut) {
                        Status = GlueStatus.LoggedOut;
                    } else if (res == LcGrInterfaceLogInResult.Success) {                        
                        if (glue_interface.GetRefreshRequired(lck.Lock)) {
                            Status = GlueStatus.NewModel;
                        } else {
                            Status = GlueStatus.Connected;
                        }
                    } else {
                        Status = GlueStatus.NotConnected;
                    }
                }
            }
        }

        protected GlueStatus Status
        {
            get => m_status;
            set
            {
                // All derived properties are recomputed only when the status actually changes.
                if (m_status != value) {
                    m_status = value;
                    string image_name = "";
                    string status_id = "";
                    // Cleared only by the LoggedOut case, to hide the control rather than show the
                    // logged-out text.
                    bool status_valid = true;
                    switch (m_status) {
                        case GlueStatus.Connected:
                            image_name = "BIM360_Status_Connected.png";
                            status_id = "GluePlugin_GlueStatusControls_Connected";
                            break;
                        case GlueStatus.NewModel:
                            image_name = "BIM360_Status_NewModel.png";
                            status_id = "GluePlugin_GlueStatusControls_NewModel";
                            break;
                        case GlueStatus.Errors:
                            image_name = "BIM360_Status_Errors.png";
                            status_id = "GluePlugin_GlueStatusControls_Errors";
                            break;
                        case GlueStatus.NotConnected:
                            image_name = "BIM360_Status_NotConnected.png";
                            status_id = "GluePlugin_GlueStatusControls_NotConnected";
                            break;
                        case GlueStatus.LoggedOut:
                            image_name = "BIM360_Status_NotConnected.png";
                            status_id = "GluePlugin_GlueStatusControls_NotConnected";
                            // The control is hidden only when no model is open and the licensing
                            // mode is not EntitlementLicense. With no interface instance the
                            // logged-out text is shown.
                            GlueRestImpl glue_interface = GlueRestImpl.CSharpInstance;
                            if (glue_interface != null) {
                                using (DataLockHelper lck = new DataLockHelper(glue_interface)) {
                                    // If we are logged out, but we didn't have a Glue model open at the start, 
                                    // then hide the control completely. We will only end up in this state as
                                    // a result of the user explicitly logging in, which they cannot now do without
                                    // some model opening flow. If we now start to report the 'normal' logged 
                                    // out state, it means that the user went through some flow which resulted
                                    // in dropping their Glue session - at that point they cannot log back in 
                                    // without a flow that takes them through Save As.
                                    if (!glue_interface.HasAnyGlueModelOpen(lck.Lock) && 
                                        LcOpSecurity.GetLicensingMode() != LcOpSecurityLicensingMode.EntitlementLicense) {
                                        status_valid = false;
                                    }

                                }
                            }
                            break;
                        default:
                            // Reached only by values outside the enum, such as a cast integer.
                            throw new System.ArgumentException("Status unsupported");
                    }
                    // Hiding changes only Visibility; the text and image keep their previous
                    // values.
                    if (!status_valid) {
                        Visibility = Visibility.Collapsed;
                    } else {
                        GlueStatusText = GlueCommandHandlerPlugin.GetLocalisedString(status_id);
                        // The image name is resolved to a URI; if it is not found the image is
                        // cleared and the text still shows.
                        if (Autodesk.Pelvotor.Gui.Utilities.ImageUtils.FindImage(image_name, out string img_uri)) {
                            GlueStatusImage = img_uri;
                        }
                        else {
                            GlueStatusImage = null;
                        }
                        Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// The setter is private and notifies by property name only when the value changes; the
        /// text and image properties follow the same pattern.
        /// </summary>
        public Visibility Visibility
        {
            get => m_vis;
            private set
            {
                if (m_vis != value) {
                    m_vis = value;
                    OnPropertyChanged("Visibility");
                }
            }
        }

        public string GlueStatusText
        {
            get => m_glue_status_text;
            private set
            {
                if (m_glue_status_text != value) {
                    m_glue_status_text = value;
                    OnPropertyChanged("GlueStatusText");
                }
            }
        }

        public string GlueStatusImage
        {
            get => m_glue_status_image;
            private set
            {
                if (m_glue_status_image != value) {
                    m_glue_status_image = value;
                    OnPropertyChanged("GlueStatusImage");
                }
            }
        }

        /// <summary>
        /// Delegate removal matches by target and method, so a new delegate instance removes the
        /// handler added in the constructor.
        /// </summary>
        protected override void DisposeManaged() {
            base.DisposeManaged();

            GlueRestImpl glue_interface = GlueRestImpl.CSharpInstance;
            if (glue_interface != null) {
                glue_interface.GlueStatusChanged -= new GlueRestImpl.GlueStatusEventHandler(GlueStatusChanged);
            }
        }

        /// <summary>
        /// The refresh flag is read under the lock, which is released before the command runs.
        /// Nothing happens when no refresh is pending, the command is not found or not an
        /// IToggleCommand, or CanExecute returns false; its state outputs are ignored.
        /// </summary>
        public void Clicked() {
            bool refreshRequired = false;
            GlueRestImpl glue_interface = GlueRestImpl.CSharpInstance;
            if (glue_interface != null) {
                using (DataLockHelper lck = new DataLockHelper(glue_interface)) {
                    refreshRequired = glue_interface.GetRefreshRequired(lck.Lock);
                }
            }
            if (refreshRequired) {
                IToggleCommand command = CommandManager.FindCommand("RoamerGUI_FILE_REFRESH") as IToggleCommand;
                if (command == null) {
                    return;
                }
                bool state = false;
                int checkedState;
                if (command.CanExecute(null, out state, out checkedState)) {
                    command.Execute(null, LcUCIPExecutionContext.Menu);
                }
            }
        }
    }
}
