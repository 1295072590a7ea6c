/*
 * Builds a Windows Forms panel that shows subscribed channel content and a fixed set of
 * subscription-center links in an owner-drawn explorer bar, with an options button in a bottom
 * tool strip. The panel owns an NWCommCenter whose data-state events are moved onto the UI thread
 * and rebuild the channel group through SynchroniseData, which then raises the event again for the
 * panel's own subscribers. Group headers, channel subgroups and link items all implement
 * IItemBase, so the bar's draw callback measures their dirty heights and paints them, and the
 * custom bar sends clicks, hover highlighting and resize invalidation through the same interface.
 * Static images and fonts are loaded by InitialiseGUI and by the bar's constructor before any
 * group or item is created, because the item constructors read them. The hide-old-content settings
 * live in the registry and in static fields shared by all panels, and an options tree stays
 * registered globally until Dispose removes it.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.ExplorerBar;
using PelvoTor.clr;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Gui;


namespace Autodesk.Pelvotor.Gui.Roamer
{
    ///The comm center panel that is inserted in to the AutoStitch window

    public class NWCommCenterControl : System.Windows.Forms.Panel
    {
        #region Constructor, Destructor etc
        //---------------------------------------------------------------------
        // Constructor
        public NWCommCenterControl()
        {
            // The handler is attached before Initialise, so any data-state event raised while the
            // comm center starts up already reaches NewDataStateEvent. InitialiseOptions does
            // nothing when the comm center reports itself unavailable.
            m_comm_center = new NWCommCenter();
            m_comm_center.OnNewDataState += new NWCommCenter.NewData(this.NewDataStateEvent);
            m_comm_center.Initialise();
            this.InitialiseGUI();
            this.InitialiseOptions();
        }

        //---------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // The global option set is removed only if InitialiseOptions defined it, and the field
            // is cleared so a second Dispose call does not undefine it again. The comm center
            // itself is released by the explorer bar's Disposed handler, which runs when
            // base.Dispose disposes the child controls.
            if ( m_option_set != null )
            {
                LcUOption.Undefine(s_options_general);
                m_option_set = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Options
        //---------------------------------------------------------------------
        // options constants

        public const string s_options_general = "general.comm_center";
        public const string s_options_general_channels = "autodesk_channels";
        public const string s_options_general_balloon = "balloon_notifications";

        /// <summary>
        /// Full option paths built from the constants above. They evaluate to
        /// "general.comm_center.balloon_notifications.enabled" and
        /// "general.comm_center.balloon_notifications.display_duration", which match the names
        /// defined inside the balloon subset in InitialiseOptions.
        /// </summary>
        public const string s_options_general_balloontip_enabled         = s_options_general + "." + s_options_general_balloon + ".enabled";
        public const string s_options_general_balloontip_display_duration = s_options_general + "." + s_options_general_balloon + ".display_duration";

        //---------------------------------------------------------------------
        //  dynamic options
        LcUExOptionSet m_option_set            = null;
        /// <summary>
        /// Child option sets created in InitialiseOptions. All of them stay null while the comm
        /// center is unavailable, and a non-null m_option_set marks that the global set has been
        /// defined.
        /// </summary>
        NWCommCenter.NWOptionSetGeneral m_options_base      = null;
        NWCommCenter.NWOptionSetChannelGrid m_options_channelgrid = null;
        LcUExOptionSet m_options_balloontip    = null;

        //---------------------------------------------------------------------
        // handle button to open options dialog
        private void OptionsButtonClick(object sender, EventArgs e)
        {
            // Does nothing when the comm center is unavailable; InitialiseGUI also disables the
            // button in that case. The editor opens at the root path under which InitialiseOptions
            // registered the option tree.
            if (m_comm_center.CommCenterAvailable)
            {
                OptionsEditorImpl editor = new OptionsEditorImpl();
                editor.Launch( s_options_general, GlobalOptionsHook.eOptionsMode.eOptionsMode_Global );
            }
        }

        //---------------------------------------------------------------------
        // Initialize options variables
        public LcUOptionSet InitialiseOptions()
        {
            // The body runs at most once per panel. After the first successful call m_option_set
            // is non-null and later calls just return it, and while the comm center is unavailable
            // the method returns null and defines nothing.
            if ( m_comm_center.CommCenterAvailable && m_option_set == null )
            {
                // Both registry values are read as integers, with defaults of 1 and 14. A missing
                // key therefore turns hiding on with a 14-day window, and a stored HideAfterPeriod
                // of 30 becomes a TimeSpan of 30 days. These writes overwrite the static fields
                // that every panel shares.
                m_hide_old_content   = ( int ) m_comm_center.HKCUWebServicesKey.GetValue( "HideOldContent", 1 ) == 1;
                m_hide_after_period  = new TimeSpan( ( int ) m_comm_center.HKCUWebServicesKey.GetValue( "HideAfterPeriod", 14 ), 0, 0, 0 );

                // The top set handles its own events and carries a help id. The "base" child is
                // defined with TempOptionsDontSerialise, while the channel-grid and balloon
                // children use Flag.None.
                m_option_set = new LcUExOptionSet();
                m_option_set.SetMyFlags( LcUOptionSet.MyFlag.MyFlag_HandleEvents );
                m_option_set.SetHelpId(1048587);

                m_options_base = new NWCommCenter.NWOptionSetGeneral(this);
                m_option_set.DefineSet("base", m_options_base, LcUOptionSet.Profile.None, LcUOptionSet.Flag.TempOptionsDontSerialise, "comm_center_general_options");

                m_options_channelgrid = new NWCommCenter.NWOptionSetChannelGrid(this);
                m_option_set.DefineSet(s_options_general_channels, m_options_channelgrid, LcUOptionSet.Profile.None, LcUOptionSet.Flag.None, null);

                // The balloon subset holds an "enabled" boolean that defaults to true and a
                // "display_duration" integer that defaults to 10. GetName(0) names "enabled", the
                // only option defined at that point. The duration validator combines an enabler
                // tied to that option being true with a range check from 1 to Int32.MaxValue, so a
                // duration of 0 fails the range part.
                m_options_balloontip = new LcUExOptionSet();
                m_options_balloontip.SetMyFlags( LcUOptionSet.MyFlag.MyFlag_HandleEvents );
                m_options_balloontip.DefineBoolean("enabled", true);
                LcUOptValueEnabler enabler             = new LcUOptValueEnabler(m_options_balloontip.GetName(0), new LcUData(true), true);
                LcUOptionValidator val_integer         = new LcUOptInt32RangeValidator(1, Int32.MaxValue);
                LcUOptionValidator val_integer_enabled = new LcUOptCompositeValidator(enabler, val_integer);
                m_options_balloontip.DefineInt32("display_duration", 10, LcUOptionSet.Profile.None, LcUOptionSet.Flag.None, null, val_integer_enabled);
                m_option_set.DefineSet(s_options_general_balloon, m_options_balloontip, LcUOptionSet.Profile.None, LcUOptionSet.Flag.None, null);


                // Registering the tree under s_options_general makes it reachable globally at
                // "general.comm_center". Dispose undefines the same name.
                LcUOption.DefineSet(s_options_general, m_option_set, LcUOptionSet.Profile.None, LcUOptionSet.Flag.None, null);
            }

            return m_option_set;
        }

        #endregion

        #region Events

        /// <summary>
        /// Reports whether the wrapped comm center says it is available. The same flag gates the
        /// options button and the creation of options.
        /// </summary>
        protected bool IsEnabled()
        {
            return m_comm_center.CommCenterAvailable;
        }

        /// <summary>
        /// Raised at the end of every SynchroniseData call with the flags and new-data value it
        /// received, whether or not the panel was visible and rebuilt.
        /// </summary>
        public event NWCommCenter.NewData OnNewDataState;

        #endregion

        /// <summary>
        /// The owned comm center. The explorer bar's Disposed handler sets it to null; after that,
        /// any member that locks on it or reads it would throw.
        /// </summary>
        private NWCommCenter m_comm_center;
        private NWCommCenterExplorerBar m_explorer_bar;
        private ToolStrip m_toolstrip;
        private System.Windows.Forms.Button m_btn_Options;
        /// <summary>
        /// The channel group is cleared and refilled by every SynchroniseData call. The
        /// subscription-center group is filled once, by AddSubscriptionCenterLinks.
        /// </summary>
        private ExplorerBarGroup m_group_autodesk_channels;
        private ExplorerBarGroup m_group_subscription_center;
        private NWSubGroup m_benefits_sg;
        private NWSubAwareItem m_subaware_check_status;
        private NWSubAwareItem m_subaware_new_support;
        private NWSubAwareItem m_subaware_view_support;
        private NWSubAwareItem m_subaware_edit_subscription;
        private NWSubAwareItem m_subaware_view_eLearning;
        /// <summary>
        /// The short date and time pattern of the culture that was current when InitialiseGUI last
        /// ran, wrapped in parentheses. Every content item formats its launch date with it.
        /// </summary>
        private static string m_date_time_pattern;

        /// <summary>
        /// These fields are static, so every panel instance shares the hide settings. The initial
        /// values only remain in effect while InitialiseOptions skips its registry read because the
        /// comm center is unavailable.
        /// </summary>
        private static bool m_hide_old_content           = false;
        private static TimeSpan m_hide_after_period      = new TimeSpan(14, 0, 0, 0);

        public NWCommCenter CommCenter{ get { return m_comm_center; } }
        
        /// <summary>
        /// Setting the value stores it in the registry as DWORD 1 or 0 and rebuilds the channel
        /// list. treatAsNewData is passed as the inverse of the new value: switching hiding off
        /// sends true, and switching it on sends false.
        /// </summary>
        public bool HideOldContent
        {
            get { return m_hide_old_content; }
            set
            {
                m_hide_old_content = value;
                m_comm_center.HKCUWebServicesKey.SetValue("HideOldContent", value ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                SynchroniseData(NWCommCenter.NewDataType.NoChange, !m_hide_old_content);
            }
        }

        /// <summary>
        /// Only whole days are written to the registry. A period of 36 hours is stored as 1, so a
        /// later InitialiseOptions reads back 1 day, while this panel keeps 36 hours in memory.
        /// Setting the period rebuilds the channel list with treatAsNewData false.
        /// </summary>
        public TimeSpan HideAfterPeriod
        {
            get { return m_hide_after_period; }
            set
            {
                m_hide_after_period = value;
                m_comm_center.HKCUWebServicesKey.SetValue("HideAfterPeriod", value.Days, Microsoft.Win32.RegistryValueKind.DWord);
                SynchroniseData(NWCommCenter.NewDataType.NoChange, false);
            }
        }

        /// <summary>
        /// Resolves the file name against the image data sub-directory and loads the image from the
        /// resolved path. When the lookup fails, an error is posted through LcUError. Every static
        /// image table in this control is filled through this method.
        /// </summary>
        public static System.Drawing.Image LoadBitmap(string imageFileName)
        {
            string imagePath;
            bool result = LcUResource.FindDataFile(DisplaySettings.ImageSubDir, imageFileName, out imagePath, 60);
            if (!result)
            {
                LcUError.PostWideString(LcUSysError.Severity.Error, string.Format("Error loading comm center image: {0}", imageFileName));
            }
            System.Drawing.Image image = System.Drawing.Image.FromFile(imagePath);
            return image;
        }

        public static string DateTimePattern { get { return m_date_time_pattern; } }

        #region Lifecycle
        ///< New Data Event called by NWCommCenter

        private void NewDataStateEvent(NWCommCenter.NewDataType newDataFlags, bool treatAsNewData)
        {
            // Data-state events may arrive on any thread. When the window handle exists and the
            // caller is not the UI thread, the rebuild is queued with BeginInvoke and the caller
            // does not wait for it. Before the handle exists, or on the UI thread, SynchroniseData
            // runs directly. Monitors are re-entrant, so that direct call can take the same lock
            // again without deadlocking.
            lock (m_comm_center)
            {
                if (IsHandleCreated && InvokeRequired)
                {
                    BeginInvoke(new NWCommCenter.NewData( SynchroniseData ), newDataFlags, treatAsNewData);
                }
                else
                {
                    SynchroniseData( newDataFlags, treatAsNewData );
                }
            }
        }

        #endregion

        #region GUI
        //---------------------------------------------------------------------
        // Initialise the main control
        private void InitialiseGUI()
        {
            // Layout is suspended while the tool strip and explorer bar are added and docked, and
            // resumed at the end, so docking is worked out once.
            this.SuspendLayout();

            // We store it as a static, since we don't update when the culture changes, once we've got one
            System.Globalization.CultureInfo ci   = System.Globalization.CultureInfo.CurrentCulture;
            string short_date_pattern             = ci.DateTimeFormat.ShortDatePattern;
            string short_time_pattern             = ci.DateTimeFormat.ShortTimePattern;
            // With a short date pattern of "dd/MM/yyyy" and a short time pattern of "HH:mm", the
            // stored pattern is "(dd/MM/yyyy HH:mm)", so item dates appear in parentheses.
            m_date_time_pattern                   = string.Format("({0} {1})", short_date_pattern, short_time_pattern);

            // These three static image loads must come before any group, subgroup or item is
            // created. The constructors read these images, and NWItem's constructors read its
            // maximum image width.
            NWSubGroup.LoadDefaultButtonImages();
            NWItem.LoadDefaultImages();
            NWGroup.LoadDefaultImages();

            m_toolstrip = new ToolStrip();
            this.Controls.Add(m_toolstrip);

            m_toolstrip.Dock = DockStyle.Bottom;
            m_toolstrip.GripStyle = ToolStripGripStyle.Hidden;

            // The options button is placed in the tool strip through a ToolStripControlHost and
            // aligned to the strip's right end.
            m_btn_Options = new System.Windows.Forms.Button();
            m_btn_Options.Text = NWString.GetResString("CommCenter_OptionsButton");
            m_btn_Options.Click += new EventHandler(this.OptionsButtonClick);

            ToolStripControlHost opts_button = new ToolStripControlHost(m_btn_Options);
            opts_button.Alignment = ToolStripItemAlignment.Right;

            m_toolstrip.Items.Add(opts_button);


            // BringToFront moves the bar to the front of the z-order. WinForms docks controls from
            // the back of the z-order first, so the bottom tool strip is placed first and the
            // Fill-docked bar takes the remaining area.
            m_explorer_bar = new NWCommCenterExplorerBar();
            this.Controls.Add(m_explorer_bar);
            m_explorer_bar.Dock = DockStyle.Fill;
            m_explorer_bar.BringToFront();

            // When the bar is disposed, which includes the panel disposing its children, this
            // handler releases the comm center.
            m_explorer_bar.Disposed += new EventHandler(m_explorer_bar_Disposed);

            // The bar's constructor above has already created the static fonts and the "no new
            // content" text that items read, which is why groups and items are only created after
            // this point.
            m_group_autodesk_channels = new NWGroup( NWString.GetResString("CommCenter_AutodeskChannels"), m_explorer_bar);

            m_group_subscription_center = new NWGroup( NWString.GetResString("CommCenter_SubscriptionCenter"), m_explorer_bar);
            AddSubscriptionCenterLinks();

            m_explorer_bar.BorderStyle                         = Janus.Windows.ExplorerBar.BorderStyle.None;
            m_explorer_bar.Effect                              = Janus.Windows.ExplorerBar.Effect.Flat;
            m_explorer_bar.TopMargin                           = 1;
            m_explorer_bar.LeftMargin                          = 1;
            m_explorer_bar.RightMargin                         = 1;
            m_explorer_bar.GroupSeparation                     = 2;

            // DrawExplorerBarArea now draws both group headers and items. This widens the bar
            // constructor's setting, which covered items only.
            m_explorer_bar.DrawExplorerBarArea                += new Janus.Windows.ExplorerBar.DrawExplorerBarAreaEventHandler(this.DrawExplorerBarArea);
            m_explorer_bar.OwnerDrawnArea                      = Janus.Windows.ExplorerBar.OwnerDrawnArea.GroupHeader | Janus.Windows.ExplorerBar.OwnerDrawnArea.Item;

            Size = new Size(300, 600);
            // Disabled when the comm center is unavailable, matching the check in
            // OptionsButtonClick.
            m_btn_Options.Enabled = m_comm_center.CommCenterAvailable;

            this.ResumeLayout();
            
        }


        /// <summary>
        /// Removing an equivalent delegate detaches the handler added in the constructor, because
        /// delegate removal matches on target and method. The comm center is then disposed and the
        /// field cleared.
        /// </summary>
        void m_explorer_bar_Disposed(object sender, EventArgs e)
        {
            m_comm_center.OnNewDataState -= new NWCommCenter.NewData(this.NewDataStateEvent);
            m_comm_center.Dispose();
            m_comm_center = null;
        }

        //---------------------------------------------------------------------

        private void AddSubscriptionCenterLinks()
        {
            // Fills the subscription-center group with a benefits subgroup followed by five links.
            // Each link carries a five-entry argument array: "/resreq", an action name, then the
            // product id, the registry root and the path supplied by NWCommCenter. Each
            // NWSubAwareItem appends itself to the end of the group, so the links appear in the
            // order they are built.
            m_group_subscription_center.Items.Clear();

            // This subgroup uses the constructor without a channel, so it shows only its title and
            // its paging buttons start disabled.
            m_benefits_sg = new NWSubGroup(NWString.GetResString("CommCenter_SubCenter_BenefitsCenter"), m_group_subscription_center);

            String[] subaware_args = new String[] { 
                                        "/resreq",
                                        "editprofile",
                                        NWCommCenter.SubscriptionCenterProductID,
                                        NWCommCenter.HKLMCadManagerRoot,
                                        NWCommCenter.UPIPath 
                                    };
            m_subaware_check_status = new NWSubAwareItem(NWString.GetResString("CommCenter_SubCenterItem_CheckStatus"), subaware_args, NWItem.ItemImageIndex.SubAware_Check, m_group_subscription_center);

            subaware_args = new String[] {
                                        "/resreq",
                                        "createsupport",
                                        NWCommCenter.SubscriptionCenterProductID,
                                        NWCommCenter.HKLMCadManagerRoot,
                                        NWCommCenter.UPIPath 
                                    };
            m_subaware_new_support = new NWSubAwareItem(NWString.GetResString("CommCenter_SubCenterItem_NewSupport"), subaware_args, NWItem.ItemImageIndex.SubAware_NewSupport, m_group_subscription_center);


            subaware_args = new String[] {
                                        "/resreq",
                                        "viewsupport",
                                        NWCommCenter.SubscriptionCenterProductID,
                                        NWCommCenter.HKLMCadManagerRoot,
                                        NWCommCenter.UPIPath 
                                    };
            m_subaware_view_support = new NWSubAwareItem(NWString.GetResString("CommCenter_SubCenterItem_ViewSupport"), subaware_args, NWItem.ItemImageIndex.SubAware_ViewSupport, m_group_subscription_center);


            subaware_args = new String[] {
                                        "/resreq",
                                        "editprofile",
                                        NWCommCenter.SubscriptionCenterProductID,
                                        NWCommCenter.HKLMCadManagerRoot,
                                        NWCommCenter.UPIPath 
                                    };
            m_subaware_edit_subscription = new NWSubAwareItem(NWString.GetResString("CommCenter_SubCenterItem_EditSubscription"), subaware_args, NWItem.ItemImageIndex.SubAware_EditProfile, m_group_subscription_center);

            subaware_args = new String[] {
                                        "/resreq",
                                        "elearn",
                                        NWCommCenter.SubscriptionCenterProductID,
                                        NWCommCenter.HKLMCadManagerRoot,
                                        NWCommCenter.UPIPath 
                                    };
            m_subaware_view_eLearning = new NWSubAwareItem( NWString.GetResString("CommCenter_SubCenterItem_View_eLearning"), subaware_args, NWItem.ItemImageIndex.SubAware_eLearning, m_group_subscription_center);

        }


        /// <summary>
        /// A hidden panel skips rebuilding in SynchroniseData, so the channel list is rebuilt here
        /// as the panel becomes visible. This happens before the base class raises VisibleChanged.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            //-----------------------------------------------------------------
            // If we're becoming visible, we want to update our data, because since last time we've become invalid
            //-----------------------------------------------------------------
            if ( Visible )
            {
                this.SynchroniseData( NWCommCenter.NewDataType.NoChange, false);
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Sends owner drawing to the IItemBase element being drawn: the item for item areas, the
        /// group for header areas. A dirty height is first measured with the same Graphics, then
        /// the element paints itself. Other area kinds, and elements that are not IItemBase, are
        /// left untouched by this handler.
        /// </summary>
        private void DrawExplorerBarArea(object sender, Janus.Windows.ExplorerBar.DrawExplorerBarAreaEventArgs e)
        {
            IItemBase item = null;

            switch ( e.ExplorerBarArea )
            {
                case Janus.Windows.ExplorerBar.ExplorerBarArea.Item:
                    if (e.Item != null ) { item = e.Item as IItemBase; }
                    break;
                case Janus.Windows.ExplorerBar.ExplorerBarArea.GroupHeader:
                    if (e.Group != null ) { item = e.Group as IItemBase; }
                    break;
                default:
                    break;
            }

            if ( item != null )
            {
                if ( item.HeightDirty )
                {
                    item.MeasureItem(e.Graphics);
                }
                item.DrawItem(sender, e);
            }
        }

        /// <summary>
        /// Rebuilds the channel group only while the panel is visible. All channel entries are
        /// cleared, then each subscribed channel gets a new NWSubGroup keyed "CHAN" plus its
        /// channel key (key "news" gives "CHANnews"), followed by its visible content. Because
        /// subgroups are recreated, each channel returns to its first page on every rebuild. A null
        /// channel dictionary leaves the group empty. Subscribers are notified afterwards whether
        /// or not anything was rebuilt.
        /// </summary>
        private void SynchroniseData( NWCommCenter.NewDataType newDataFlags, bool treatAsNewData )
        {
            if ( Visible )
            {
                lock (m_comm_center)
                {
                    // channels
                    m_explorer_bar.SuspendLayout();

                    // Clearing the group removes every channel subgroup and every content item in
                    // one step, before they are recreated below.
                    m_group_autodesk_channels.Items.Clear();

                    Dictionary<string, NWCommCenter.NWCommCenterChannel> ch = m_comm_center.SubscribedChannels;
                    if (ch != null)
                    {
                        foreach (KeyValuePair<string, NWCommCenter.NWCommCenterChannel> channel in ch)
                        {
                            string item_key = "CHAN" + channel.Key;

                            NWSubGroup channel_item = new NWSubGroup( this, channel.Value, channel.Value.Title, m_group_autodesk_channels );
                            channel_item.Key        = item_key;
                            channel_item.AddVisibleContent();
                        }
                    }

                    m_explorer_bar.ResumeLayout();
                }

            }

            // invoke any subscribers
            if ( OnNewDataState != null )
            {
                OnNewDataState(newDataFlags, treatAsNewData);
            }
        }

        /// <summary>
        /// Linear scan of the channel group that returns the first NWSubGroup whose key equals the
        /// given key, or null if none does.
        /// </summary>
        private NWSubGroup FindSubGroup( string key )
        {
            NWSubGroup found = null;

            foreach ( ExplorerBarItem child in m_group_autodesk_channels.Items )
            {
                NWSubGroup subgroup = child as NWSubGroup;
                if ( subgroup != null && subgroup.Key == key )
                {
                    found = subgroup;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// The same scan as FindSubGroup, but for NWItem entries. Content items are inserted
        /// directly into the channel group, so they are among the children searched.
        /// </summary>
        private NWItem FindItem( string key )
        {
            NWItem found = null;

            foreach ( ExplorerBarItem child in m_group_autodesk_channels.Items)
            {
                NWItem item = child as NWItem;

                if ( item != null && item.Key == key )
                {
                    found = item;
                    break;
                }
            }

            return found;
        }

        #endregion //GUI

        /// <summary>
        /// Group header drawn as a grey vertical gradient with rounded top corners, bold white
        /// title text and an open or close arrow at the right. Its height is the wrapped title plus
        /// the top and bottom borders, and clicking it does nothing.
        /// </summary>
        private class NWGroup : Janus.Windows.ExplorerBar.ExplorerBarGroup, IItemBase
        {
            #region Static properties

            /// <summary>
            /// Arrow images shared by all groups. LoadDefaultImages must run before the first
            /// constructor, which reads the width of OpenGroupImage.
            /// </summary>
            static Image OpenGroupImage;
            static Image CloseGroupImage;

            #endregion

            #region Member data

            // visible attributes
            private bool m_highlighted;
            private Font m_fore_font;
            private NWCommCenterExplorerBar m_explorerBar;

            private Color m_backcol_normal_grad_top           = Color.FromArgb(146, 146, 146);
            private Color m_backcol_normal_grad_bot           = Color.FromArgb(178, 178, 178);
            private Color m_backcol_hlight_grad_top           = Color.FromArgb(166, 166, 166);
            private Color m_backcol_hlight_grad_bot           = Color.FromArgb(179, 179, 179);
            private float m_roundedCornerSize = 4;

            private int m_icon_width                          = 24;
            private int m_border_left                         = 3;
            private int m_border_right                        = 3;
            private int m_border_top                          = 8;
            private int m_border_bottom                       = 8;

            /// <summary>
            /// Starts dirty so that the first draw measures the header. The Text setter and the
            /// bar's resize handler set it again.
            /// </summary>
            private bool m_height_dirty                       = true;

            private SolidBrush m_fore_Brush                   = new SolidBrush(Color.White);

            private System.Drawing.StringFormat m_fore_format = new StringFormat();

            #endregion

            #region Constructor etc

            /// <summary>
            /// The group is added to the bar first, so that the ExplorerBar property read for the
            /// font refers to that bar. The title font is the bar's font made bold. Titles are
            /// trimmed at a word with an ellipsis and only whole lines are shown. The icon width is
            /// taken from the open-arrow image.
            /// </summary>
            public NWGroup( string titleText, Janus.Windows.ExplorerBar.ExplorerBar explorerBar) 
                :
                base(titleText)
            {
                // Add to owner
                explorerBar.Groups.Add(this);

                m_fore_font           = new System.Drawing.Font(this.ExplorerBar.Font, FontStyle.Bold);
                m_fore_format.Alignment                 = StringAlignment.Near;
                m_fore_format.LineAlignment             = StringAlignment.Near;
                m_fore_format.Trimming                  = StringTrimming.EllipsisWord;
                m_fore_format.FormatFlags               = StringFormatFlags.LineLimit;
                m_icon_width                            = OpenGroupImage.Width;
                // Assigning through the hiding Text property marks the height dirty and
                // invalidates the header area.
                Text                                    = titleText;
            }

            public static void LoadDefaultImages()
            {
                OpenGroupImage = NWCommCenterControl.LoadBitmap("comm_center-opengroup.png");
                CloseGroupImage = NWCommCenterControl.LoadBitmap("comm_center-closegroup.png");
            }
            
            #endregion

            #region IItemBase implementation

            /// <summary>
            /// Paints the whole header and sets Handled to report the area as drawn. The text
            /// rectangle starts at the left border and is narrowed by two icon widths to leave room
            /// for the arrow. The arrow is right-aligned inside the right border and centred
            /// vertically: in a 30-pixel-high header, a 16-pixel arrow is drawn 7 pixels below the
            /// top.
            /// </summary>
            public void DrawItem(System.Object sender, Janus.Windows.ExplorerBar.DrawExplorerBarAreaEventArgs e)
            {
                Rectangle rect_border = new Rectangle(e.Bounds.X + m_border_left, e.Bounds.Y+m_border_top, e.Bounds.Width - (m_border_left + m_border_right), e.Bounds.Height - (m_border_top+m_border_bottom));

                Graphics gfx = e.Graphics;

                e.Handled = true;

                Rectangle rect_text = new Rectangle(rect_border.X, e.Bounds.Y + m_border_top, rect_border.Width - m_icon_width * 2, rect_border.Height);


                Brush background;

                if (m_highlighted)
                    background = new LinearGradientBrush(e.Bounds, m_backcol_hlight_grad_top, m_backcol_hlight_grad_bot, LinearGradientMode.Vertical);
                else
                    background = new LinearGradientBrush(e.Bounds, m_backcol_normal_grad_top, m_backcol_normal_grad_bot, LinearGradientMode.Vertical);

                DrawRoundedRectangle(gfx, background, e.Bounds, RoundedLocations.TopLeft | RoundedLocations.TopRight, m_roundedCornerSize);

                // The close image is shown while the group is expanded, and the open image while
                // it is collapsed.
                Image icon_arrow = Expanded ? CloseGroupImage : OpenGroupImage;

                Rectangle rect_foreground_arrow = new Rectangle(e.Bounds.Right - icon_arrow.Width - m_border_right, e.Bounds.Y + (e.Bounds.Height - icon_arrow.Height)/2, icon_arrow.Width, icon_arrow.Height);
                e.Graphics.DrawImage(icon_arrow, rect_foreground_arrow);
                
                e.Graphics.DrawString(Text, m_fore_font, m_fore_Brush, rect_text, m_fore_format);
			}

			/// <summary>
			/// Measures only while the height is dirty and the header has a positive width. At zero
			/// width the flag stays set and measuring is retried on the next draw. Text is measured
			/// against a fixed width of 256 pixels, and the header height is the text height plus
			/// 16 pixels of top and bottom border, so a 15-pixel line gives a 31-pixel header.
			/// </summary>
			public void MeasureItem(Graphics gfx)
            {
                if ( m_height_dirty ) 
                {
                    Rectangle h   = HeaderBounds;

                    if (h.Width > 0)
                    {
                        // only perfom an update if the control is actually visible...
                        SizeF measuredSize = gfx.MeasureString(Text, m_fore_font, 256, m_fore_format );

                        HeaderHeight = (int)measuredSize.Height + m_border_top + m_border_bottom;

                        m_height_dirty = false;

                    }
                }
            }

            /// <summary>
            /// Setting the flag to true invalidates the header rectangle, grown by 4 pixels above
            /// and below, so the next paint measures and redraws it. Setting it to false only
            /// stores the value.
            /// </summary>
            public bool HeightDirty
            {
                get
                {
                    return m_height_dirty;
                }
                set
                {
                    m_height_dirty = value;
                    if (m_height_dirty)
                    {
                        Rectangle redraw_rect = HeaderBounds;
                        redraw_rect.Inflate(0, 4);

                        if (ExplorerBar != null)
                        {
                            ExplorerBar.Invalidate(redraw_rect);
                        }
                    }
                }
            }

            public void OnMouseClick(Point location)
            {
                // Things that are groups do not need to do anything on mouse click...
            }

            public NWCommCenterExplorerBar NWExplorerBar
            {
                get
                {
                    return m_explorerBar;
                }
            }

            public Cursor MouseOverCursor
            {
                get
                {
                    return Cursors.Arrow;
                }
            }

            /// <summary>
            /// Groups report no link and an empty target, so no click on a group launches anything.
            /// </summary>
            public bool HasUrlTarget
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Headers can be highlighted, so the bar's hover tracking switches DrawItem to the
            /// lighter gradient.
            /// </summary>
            public bool CanHighlight
            {
                get
                {
                    return true;
                }
            }

            public string UrlTarget
            {
                get
                {
                    return "";
                }
            }

            public bool Highlighted
            {
                get
                {
                    return m_highlighted;
                }

                set
                {
                    m_highlighted = value;
                }
            }

            #endregion

            #region ExplorerBarGroup overrides

            /// <summary>
            /// Hides the base Text so that every title change marks the height dirty.
            /// </summary>
            public new string Text
            {
                get
                {
                    return base.Text;
                }

                set
                {
                    base.Text = value;
                    HeightDirty = true;
                }
            }

            #endregion

            /// <summary>
            /// Fills the bounds, shrunk by 1 pixel in width and 2 in height, with a path that runs
            /// clockwise from the top-left corner. Each corner named in roundedLocs becomes a
            /// 90-degree arc inside an arcSize-by-arcSize box. Any other corner is drawn as two
            /// lines that meet at the corner point. A GraphicsPath figure joins consecutive
            /// segments, so the small gap between an arc's end and the next line is bridged. With
            /// arcSize 4, a rounded corner has a radius of 2 pixels.
            /// </summary>
            private void DrawRoundedRectangle(Graphics gfx, Brush background, Rectangle bounds, RoundedLocations roundedLocs, float arcSize)
            {
                //1. Establish the path

                GraphicsPath p = new GraphicsPath();

                RectangleF rect = new RectangleF(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 2);

                PointF tl_end1 = new PointF();
                PointF tl_end2 = new PointF();
                PointF tr_end1 = new PointF();
                PointF tr_end2 = new PointF();
                PointF bl_end1 = new PointF();
                PointF bl_end2 = new PointF();
                PointF br_end1 = new PointF();
                PointF br_end2 = new PointF();

                // Each end point lies arcSize away from its corner along one of the two adjacent
                // edges. For a top-left corner at (0,0) and arcSize 4, tl_end1 is (0,4) and
                // tl_end2 is (4,0).
                tl_end1.X = rect.X;
                tl_end1.Y = rect.Y + arcSize;

                tl_end2.X = rect.X + arcSize;
                tl_end2.Y = rect.Y;

                tr_end1.X = rect.Right;
                tr_end1.Y = rect.Y + arcSize;

                tr_end2.X = rect.Right - arcSize;
                tr_end2.Y = rect.Y;

                bl_end1.X = rect.X;
                bl_end1.Y = rect.Bottom - arcSize;

                bl_end2.X = rect.X + arcSize;
                bl_end2.Y = rect.Bottom;

                br_end1.X = rect.Right;
                br_end1.Y = rect.Bottom - arcSize;

                br_end2.X = rect.Right - arcSize;
                br_end2.Y = rect.Bottom;


                // Start with top left
                if ((roundedLocs & RoundedLocations.TopLeft) == RoundedLocations.TopLeft)
                    p.AddArc(rect.X, rect.Y, arcSize, arcSize, 180, 90);
                else
                {
                    p.AddLine(tl_end1.X, tl_end1.Y, rect.X, rect.Y);
                    p.AddLine(rect.X, rect.Y, tl_end2.X, tl_end2.Y);
                }

                p.AddLine(tl_end2, tr_end2);

                // Top right
                if ((roundedLocs & RoundedLocations.TopRight) == RoundedLocations.TopRight)
                    p.AddArc(rect.Right - arcSize, rect.Y, arcSize, arcSize, 270, 90);
                else
                {
                    p.AddLine(tr_end2.X, tr_end2.Y, rect.Right, rect.Y);
                    p.AddLine(rect.Right, rect.Y, tr_end1.X, tr_end1.Y);
                }

                p.AddLine(tr_end1, br_end1);

                // Bottom right
                if ((roundedLocs & RoundedLocations.BottomRight) == RoundedLocations.BottomRight)
                    p.AddArc(rect.Right - arcSize, rect.Bottom - arcSize, arcSize, arcSize, 0, 90);
                else
                {
                    p.AddLine(br_end1.X, br_end1.Y, rect.Right, rect.Bottom);
                    p.AddLine(rect.Right, rect.Bottom, br_end2.X, br_end2.Y);
                }

                p.AddLine(br_end2, bl_end2);


				// Bottom left
                if ((roundedLocs & RoundedLocations.BottomLeft) == RoundedLocations.BottomLeft)
                    p.AddArc(rect.X, rect.Bottom - arcSize, arcSize, arcSize, 90, 90);
                else
                {
                    p.AddLine(bl_end2.X, bl_end2.Y, rect.X, rect.Bottom);
                    p.AddLine(rect.X, rect.Bottom, bl_end1.X, bl_end1.Y);
                }

                p.AddLine(bl_end1, tl_end1);
				
                // Closing the figure joins the last point back to the first, so the fill covers
                // the whole outline.
                p.CloseFigure();

                //2. Fill the path
                gfx.FillPath(background, p);
            }

            /// <summary>
            /// Flag values combine with bitwise OR, as in TopLeft | TopRight for the group header,
            /// and each corner test masks out its own bit.
            /// </summary>
            [Flags]
            private enum RoundedLocations
            {
                None = 0,
                TopLeft = 1,
                TopRight = 2,
                BottomLeft = 4,
                BottomRight = 8,
            }
        }

        /// <summary>
        /// A row inside a group that shows a title with left and right paging buttons. A channel
        /// row also owns that channel's content items: they sit directly after it in the group's
        /// item list, up to the next subgroup, and are shown one page at a time starting from
        /// m_first_item.
        /// </summary>
        private class NWSubGroup : Janus.Windows.ExplorerBar.ExplorerBarItem, IItemBase
        {
            
            #region Static properties
            /// <summary>
            /// Indexed by NWRolloverButton.ButtonState, so slot 0 is normal, 1 down, 2 hover and 3
            /// disabled. LoadDefaultButtonImages fills these before any subgroup is built.
            /// </summary>
            private static Image[] DefaultImagesLeft         = new Image[(int)NWRolloverButton.ButtonState.Disabled + 1];
            private static Image[] DefaultImagesRight        = new Image[(int)NWRolloverButton.ButtonState.Disabled + 1];
            /// <summary>
            /// Page size shared by all subgroups. At most this many content items are shown per
            /// page, and the buttons move the offset by this amount.
            /// </summary>
            private static int m_max_per_subgroup = 5;
            #endregion

            #region Member data
            private NWCommCenterControl m_comm_center_ctrl;

            // visible attributes
            private Font m_fore_font;
            private bool m_highlighted;
            private Janus.Windows.ExplorerBar.ExplorerBarGroup m_eb_group;
            
            private NWCommCenter.NWCommCenterChannel m_cc_channel;
            /// <summary>
            /// Position, in the filtered and sorted content list, of the first item on the current
            /// page. It starts at 0 and the buttons change it in steps of m_max_per_subgroup or
            /// reset it to 0, so it stays a multiple of the page size.
            /// </summary>
            private int m_first_item                          = 0;

            
            NWRolloverButton m_btn_left;
            NWRolloverButton m_btn_right;

            SolidBrush m_fore_Brush = new SolidBrush(Color.Black);
            StringFormat m_fore_format = new StringFormat();
            /// <summary>
            /// Upper limit applied by the Height setter, so a subgroup row is at most 64 pixels
            /// tall however long its title.
            /// </summary>
            private int m_max_text_height = 64;

            private Color m_backcol_normal_grad_top           = Color.FromArgb(231, 231, 231);
            private Color m_backcol_normal_grad_bot           = Color.FromArgb(214, 214, 214);
            private Color m_backcol_hlight_grad_top           = Color.FromArgb(213, 213, 213);
            private Color m_backcol_hlight_grad_bot           = Color.FromArgb(204, 204, 204);

            private int m_icon_width                          = 24;
            private int m_border_left                         = 3;
            private int m_border_right                        = 9;
            private int m_border_top                          = 3;
            private int m_border_bottom                       = 3;


            private bool m_height_dirty                       = true;
            #endregion

            #region Constructor, Destructor etc

            // Channel constructors
            public NWSubGroup( string subGroupText, Janus.Windows.ExplorerBar.ExplorerBarGroup group)
            {
                // Title-only subgroup. No control or channel is stored, so AddVisibleContent must
                // not be called on it. Both paging buttons start disabled, so they ignore hover
                // and clicks.
                m_comm_center_ctrl = null;
                m_cc_channel = null;
                m_eb_group = group;

                // Add to owner
                group.Items.Add(this);
                m_fore_font                             = this.ExplorerBar.Font;
                m_fore_format.Alignment                 = StringAlignment.Near;
                m_fore_format.LineAlignment             = StringAlignment.Near;
                m_fore_format.Trimming                  = StringTrimming.EllipsisWord;
                m_fore_format.FormatFlags               = StringFormatFlags.LineLimit;

                m_btn_left                              = new NWRolloverButton(DefaultImagesLeft[0], DefaultImagesLeft[1], DefaultImagesLeft[2], DefaultImagesLeft[3]);
                m_btn_right                             = new NWRolloverButton(DefaultImagesRight[0], DefaultImagesRight[1], DefaultImagesRight[2], DefaultImagesRight[3]);
                
                m_btn_left.State                        = NWRolloverButton.ButtonState.Disabled;
                m_btn_right.State                       = NWRolloverButton.ButtonState.Disabled;


                Text                                    = subGroupText;
            }

            // For one of our channel content groups
            public NWSubGroup(  NWCommCenterControl commCenterCtrl,
                                NWCommCenter.NWCommCenterChannel channel,
                                string subGroupText,
                                Janus.Windows.ExplorerBar.ExplorerBarGroup group)
            {
                // Channel subgroup. It stores the panel, whose hide settings filter the content,
                // and the channel, whose Content dictionary supplies the items. The buttons keep
                // their Normal starting state until AddVisibleContent sets them from the page
                // position.
                m_comm_center_ctrl = commCenterCtrl;
                m_cc_channel = channel;
                m_eb_group = group;

                // Add to owner
                group.Items.Add(this);
                m_fore_font                             = this.ExplorerBar.Font;
                m_fore_format.Alignment                 = StringAlignment.Near;
                m_fore_format.LineAlignment             = StringAlignment.Near;
                m_fore_format.Trimming                  = StringTrimming.EllipsisWord;
                m_fore_format.FormatFlags               = StringFormatFlags.LineLimit;

                m_btn_left                              = new NWRolloverButton(DefaultImagesLeft[0], DefaultImagesLeft[1], DefaultImagesLeft[2], DefaultImagesLeft[3]);
                m_btn_right                             = new NWRolloverButton(DefaultImagesRight[0], DefaultImagesRight[1], DefaultImagesRight[2], DefaultImagesRight[3]);
                Text                                    = subGroupText;
                

            }

            #endregion

            #region IItemBase Implementation

            public Janus.Windows.ExplorerBar.ExplorerBarGroup EBGroup
            {
                get
                {
                    return m_eb_group;
                }
            }

            public NWCommCenterExplorerBar NWExplorerBar
            {
                get
                {
                    return ExplorerBar as NWCommCenterExplorerBar;
                }
            }

            public Cursor MouseOverCursor
            {
                get
                {
                    // Items with no link have a default (arrow) cursor
                    return Cursors.Default;
                }
            }

            public bool HasUrlTarget
            {
                get
                {
                    return false;
                }
            }

            public bool CanHighlight
            {
                get
                {
                    // Groups can always be highlighted
                    return true;
                }
            }

            public string UrlTarget
            {
                get
                {
                    return "";
                }
            }

            /// <summary>
            /// Rebuilds this subgroup's current page. DeleteChannelContent first removes the old
            /// items and returns this subgroup's index. Content is kept only if hiding is off or
            /// its launch age is within the hide period, then sorted by the content type's own
            /// ordering and reversed. From m_first_item on, items are inserted below the subgroup
            /// until five have been added; if none are added, a single placeholder is inserted
            /// instead.
            /// </summary>
            public void AddVisibleContent()
            {
                int objectDex = DeleteChannelContent();

                int numItemsAddedThisItr = 0;
                int numItemsSeen = 0;

                DateTime time_now = DateTime.UtcNow;
                TimeSpan hide_after_period = m_comm_center_ctrl.HideAfterPeriod;

                List<NWCommCenter.NWCommCenterContent> visible_content = new List<NWCommCenter.NWCommCenterContent>();

                foreach (var contentEntry in m_cc_channel.Content)
                {
                    NWCommCenter.NWCommCenterContent content = contentEntry.Value;
                    // Launch age is measured from the current UTC time. With hiding on and a
                    // 14-day period, an item launched 15 days ago is dropped, while one launched
                    // exactly 14 days ago stays.
                    TimeSpan launch_age = time_now - content.LaunchDate;
                    if (!m_comm_center_ctrl.HideOldContent || launch_age <= hide_after_period)
                        visible_content.Add(content);
                }

                visible_content.Sort();
                visible_content.Reverse();

                foreach (var content in visible_content)
                {
                    // numItemsSeen is compared before it is incremented, so with m_first_item 5
                    // the items at positions 0 to 4 are skipped and position 5 is the first added.
                    // Each item is inserted at objectDex + 1 and objectDex is advanced after it is
                    // passed, so with the subgroup at index 2 the items land at 3, 4, 5 and
                    // onward, in order.
                    if (numItemsSeen++ >= m_first_item)
                    {
                        // Construct a new item and add it to the group
                        NWItem item = new NWItem(content.Name, content.TargetURL, content.LaunchDate, NWCommCenterControl.NWItem.ItemImageIndex.World, NWCommCenterControl.NWItem.ItemImageIndex.None, m_eb_group, objectDex++, content.NewOrChangedItem, true);

                        numItemsAddedThisItr++;

                        // Max num items per subgroup
                        if (numItemsAddedThisItr == m_max_per_subgroup)
                            break;
                    }
                }

                // When the page is empty, for instance because every item was hidden by age, the
                // placeholder goes right after the subgroup so the channel does not appear empty.
                if (numItemsAddedThisItr == 0)
                {
                    NWItem no_newcontent_item = new NWItem(m_eb_group, objectDex);
                }

                // Left is enabled whenever the current page is not the first. Right is enabled
                // when at least one item lies beyond the current page. With 12 visible items and
                // m_first_item 5 the test is 12 >= 11, so Right is enabled. At m_first_item 10 it
                // is 12 >= 16, so Right is disabled. With exactly 10 items and m_first_item 5 it
                // is 10 >= 11, also disabled.
                m_btn_left.State  = (m_first_item > 0)                                      ? NWRolloverButton.ButtonState.Normal : NWRolloverButton.ButtonState.Disabled;
                m_btn_right.State = (visible_content.Count >= 1 + m_first_item + m_max_per_subgroup) ? NWRolloverButton.ButtonState.Normal : NWRolloverButton.ButtonState.Disabled;

            }
            /// <summary>
            /// Clicks are hit-tested against where each button was last drawn, and a disabled
            /// button never reports a hit. Left steps back one page but not below zero, so an
            /// offset of 5 becomes 0. Right steps forward one page and can only be clicked while
            /// AddVisibleContent has enabled it, that is, while more items remain. Either way the
            /// page is rebuilt at once.
            /// </summary>
            public void OnMouseClick(Point location)
            {
                if (m_btn_left.WasClicked(location))
                {
                    m_first_item = (m_first_item >= m_max_per_subgroup) ? m_first_item - m_max_per_subgroup : 0;
                    AddVisibleContent();
                }
                else if ( m_btn_right.WasClicked(location))
                {
                    m_first_item += m_max_per_subgroup;
                    AddVisibleContent();
                }
            }
            #endregion

            #region ExplorerBarItem Implementation

            /// <summary>
            /// Walks the group's items until it reaches this subgroup and records its index. It
            /// then removes every following item that is not an NWSubGroup, stopping at the next
            /// subgroup or at the end of the list. The index only advances before the subgroup is
            /// found, because each removal shifts the next item into the same slot. Returns this
            /// subgroup's index, or -1 when it is not in the group, in which case nothing is
            /// removed.
            /// </summary>
            public int DeleteChannelContent()
            {
                int dex = 0;
                int result = -1;
                NWSubGroup thisItem = null;
                while (dex < m_eb_group.Items.Count)
                {
                    ExplorerBarItem item = m_eb_group.Items[dex];

                    if (thisItem == null)
                    {
                        NWSubGroup si = item as NWSubGroup;
                        if (si == this)
                        {
                            thisItem = si;
                            result = dex;
                        }
                        dex++;
                    }
                    else
                    {
                        NWSubGroup si = item as NWSubGroup;
                        if (si != null)
                            break;
                        else
                            m_eb_group.Items.Remove(item);
                    }
                }
                return result;
            }

            /// <summary>
            /// Hides the base Text so that a title change marks the height dirty for measuring
            /// again.
            /// </summary>
            public new string Text
            {
                get
                {
                    return base.Text;
                }

                set
                {
                    base.Text = value;
                    HeightDirty = true;
                }
            }
            #endregion

            #region NWSubGroup specific
            // Roll-over support
            public bool Highlighted
            {
                get { return m_highlighted; }
                set
                {
                    // Changing the highlight resets any enabled button from hover back to Normal
                    // and leaves disabled ones alone. It then repaints the row's bounds so the
                    // background gradient switches.
                    m_highlighted = value;
                    if (m_btn_left.State != NWRolloverButton.ButtonState.Disabled)
                        m_btn_left.State = NWRolloverButton.ButtonState.Normal;
                    if (m_btn_right.State != NWRolloverButton.ButtonState.Disabled)
                        m_btn_right.State = NWRolloverButton.ButtonState.Normal;

                    if (ExplorerBar != null)
                    {
                        ExplorerBar.Invalidate(Bounds);
                    }
                }
            }
            // Our own special mouse move
            public void OnMouseMove(MouseEventArgs args)
            {
                // Passes the move to both buttons, which switch between hover and normal and
                // repaint themselves. The bar calls this for the subgroup that is under the
                // pointer.
                m_btn_left.OnMouseMove(ExplorerBar, args);
                m_btn_right.OnMouseMove(ExplorerBar, args);
            }
            /// <summary>
            /// Slots 1 and 2 load the same image, so the down and hover states look alike. The slot
            /// order must match the order of the NWRolloverButton constructor arguments used by the
            /// subgroup constructors.
            /// </summary>
            public static void LoadDefaultButtonImages()
            {
                DefaultImagesLeft[0]     = LoadBitmap("comm_center_left_normal.png");
                DefaultImagesLeft[1]     = LoadBitmap("comm_center_left_hover_down.png"); // when mousedown over
                DefaultImagesLeft[2]     = LoadBitmap("comm_center_left_hover_down.png");
                DefaultImagesLeft[3]     = LoadBitmap("comm_center_left_disabled.png");

                DefaultImagesRight[0]    = LoadBitmap("comm_center_right_normal.png");
                DefaultImagesRight[1]    = LoadBitmap("comm_center_right_hover_down.png");// when mousedown over
                DefaultImagesRight[2]    = LoadBitmap("comm_center_right_hover_down.png");
                DefaultImagesRight[3]    = LoadBitmap("comm_center_right_disabled.png");
            }

            /// <summary>
            /// Measures the title only while the height is dirty and the row has a width. The text
            /// width leaves room for both borders and two button widths: a 280-pixel row gives 280
            /// - (3 + 9 + 48) = 220 pixels. The height becomes the wrapped text height plus 6,
            /// capped at 64 by the Height setter.
            /// </summary>
            public void MeasureItem(Graphics gfx)
            {
                if (m_height_dirty)
                {
                    Rectangle itemBounds = Bounds;

                    if (itemBounds.Width > 0)
                    {
                        int coreTextWidth = Bounds.Width - (m_border_left + m_border_right + (m_icon_width*2) );

                        SizeF measuredSize = gfx.MeasureString(Text, m_fore_font, coreTextWidth, m_fore_format);

                        Height = (int)measuredSize.Height + m_border_top + m_border_bottom;
                        m_height_dirty = false;
                    }
                }
            }

            public bool HeightDirty
            {
                get
                {
                    return m_height_dirty;
                }
                set
                {
                    m_height_dirty = value;
                }
            }
            /// <summary>
            /// Hides the base Height so that every assignment is clamped to m_max_text_height; a
            /// requested 90 becomes 64.
            /// </summary>
            public new int Height
            {
                get
                {
                    return base.Height;
                }
                set
                {
                    base.Height = value < m_max_text_height ? value : m_max_text_height;
                }
            }

            /// <summary>
            /// Fills the row with the normal or highlight gradient, draws the title in the
            /// border-inset rectangle minus two button widths, and places the two buttons side by
            /// side at the right. For a row at X 0 that is 280 wide, the border rectangle is 268
            /// wide, the left button slot starts at 9 + 268 - 48 = 229 and the right one at 253,
            /// each 24 wide. Drawing the buttons also records their rectangles for later hit tests.
            /// </summary>
            public void DrawItem(System.Object sender, Janus.Windows.ExplorerBar.DrawExplorerBarAreaEventArgs e)
            {
                Rectangle rect_border            = new Rectangle(
                    e.Bounds.X + m_border_left,
                    e.Bounds.Y + m_border_top,
                    e.Bounds.Width - (m_border_left + m_border_right),
                    e.Bounds.Height - (m_border_top + m_border_bottom));

                Graphics gfx                     = e.Graphics;

                e.Handled                        = true;

                Rectangle rect_text             = new Rectangle(
                    rect_border.X,
                    rect_border.Y,
                    rect_border.Width - (m_icon_width*2),
                    rect_border.Height);

                Rectangle rect_left_button      = new Rectangle(
                    m_border_right + rect_border.Width - (m_icon_width* 2),
                    rect_border.Y,
                    m_icon_width,
                    rect_border.Height);

                Rectangle rect_right_button     = new Rectangle(
                    m_border_right + rect_border.Width - m_icon_width,
                    rect_border.Y,
                    m_icon_width,
                    rect_border.Height);


                Brush background;
                if (m_highlighted)
                    background                  = new LinearGradientBrush(e.Bounds, m_backcol_hlight_grad_top, m_backcol_hlight_grad_bot, LinearGradientMode.Vertical);
                else
                    background                  = new LinearGradientBrush(e.Bounds, m_backcol_normal_grad_top, m_backcol_normal_grad_bot, LinearGradientMode.Vertical);


                gfx.FillRectangle(background, e.Bounds);

                gfx.DrawString(Text, m_fore_font, m_fore_Brush, rect_text, m_fore_format);

                m_btn_left.DrawButton(gfx, rect_left_button);
                m_btn_right.DrawButton(gfx, rect_right_button);
            }

            #endregion //NWSubGroup specific
        }

        /// A single content item (or the "no new content" placeholder) in a group.

        private class NWItem : Janus.Windows.ExplorerBar.ExplorerBarItem, IItemBase
        {
            /// <summary>
            /// Indexes into ItemImages. None maps to a null slot, so an item given None draws no
            /// icon. NumImages is the array length, not an image.
            /// </summary>
            public enum ItemImageIndex
            {
                None                 = 0,
                World                = 1,
                Favourites           = 2,
                SubAware_Check       = 3,
                SubAware_NewSupport  = 4,
                SubAware_ViewSupport = 5,
                SubAware_EditProfile = 6,
                SubAware_eLearning   = 7,
                NumImages            = 8
            }

            #region Static properties
            /// <summary>
            /// Shared icon table filled by LoadDefaultImages. MaxImageWidth is the width of the
            /// widest non-null entry, or -1 if none loaded. Every item uses it as its icon width,
            /// so all item text starts at the same indent.
            /// </summary>
            private static Image[] ItemImages                 = new Image[(int)ItemImageIndex.NumImages];
            private static int MaxImageWidth;
            #endregion

            #region Member data
            private Font m_date_font;
            private Font m_date_font_bold;
            private Font m_title_font;
            private Font m_title_font_bold;

            /// <summary>
            /// m_whole_text keeps the untrimmed title for measuring again, while the displayed Text
            /// may be cut short with an ellipsis by MeasureItem. m_render_date_text is the date
            /// with a leading tab, so it starts at the tab stop that MeasureItem computes.
            /// </summary>
            private string m_whole_text;
            private string m_date_text;
            private string m_render_date_text;
            private string m_url_target;

            private bool m_highlighted;
            private bool m_is_new_item;
            /// <summary>
            /// Placeholder flag: a placeholder item has no link, cannot be highlighted and shows no
            /// date.
            /// </summary>
            private bool m_is_no_new_content_item;
            private bool m_show_date;

            private Image m_icon_item;
            private Image m_icon_select;

            /// <summary>
            /// Height cap: the 64-pixel text limit plus the 4-pixel top and bottom borders, 72
            /// pixels in all.
            /// </summary>
            private int m_max_total_height;
            /// <summary>
            /// Tab stop for the date, measured from the text rectangle's left edge and computed in
            /// MeasureItem.
            /// </summary>
            private int m_first_tab;

            private SolidBrush m_fore_brush                   = new SolidBrush(Color.Black);
            private StringFormat m_title_format               = new StringFormat();
            private StringFormat m_date_format                = new StringFormat();
            private Brush m_background_normal                 = new SolidBrush(Color.White);
            private Color m_backcol_hlight_grad_top           = Color.FromArgb(241, 249, 250);
            private Color m_backcol_hlight_grad_bot           = Color.FromArgb(217, 237, 242);
            private Pen m_hlight_edge                         = new Pen(Color.FromArgb(124, 189, 207));

            private int m_max_text_height                     = 64;
            private Cursor m_mouse_over_cursor                = Cursors.Hand;

            private int m_left_indent                         = 22;
            private int m_right_indent                        = 22;
            private int m_icon_width                          = 16;
            private int m_border_left                         = 3;
            private int m_border_right                        = 3;
            private int m_border_top                          = 4;
            private int m_border_bottom                       = 4;

            private bool m_height_dirty                       = true;
            #endregion

            #region Constructor etc

            // The "no new content" item
            public NWItem(Janus.Windows.ExplorerBar.ExplorerBarGroup group, int addAfterItem)
            {
                // Add to owner
                group.Items.Insert(1 + addAfterItem, this);

                // Placeholder item, inserted directly after the item at addAfterItem. It uses the
                // italic font and the "no new content" text from the bar, the default cursor and
                // no date. Its icon stays null, so DrawItem draws no icon. It is never marked new,
                // so the unset bold fonts are not used.
                m_is_new_item                           = false;
                m_is_no_new_content_item                = true;
                m_mouse_over_cursor                     = Cursors.Default;
                m_show_date                             = false;

                m_title_font                            = NWCommCenterExplorerBar.NoNewContentFont;

                m_title_format.Alignment                = StringAlignment.Near;
                m_title_format.LineAlignment            = StringAlignment.Near;
                m_title_format.Trimming                 = StringTrimming.EllipsisWord;
                m_title_format.FormatFlags              = StringFormatFlags.LineLimit;

                IconWidth                               = MaxImageWidth;
                m_max_total_height                      = m_max_text_height + m_border_top + m_border_bottom;

                m_whole_text                            = NWCommCenterExplorerBar.NoNewContentText;
                m_date_text                             = "";
                m_render_date_text                      = "";
                Text                                    = m_whole_text;
            }

            // A content item
            public NWItem(string itemText, string urlTarget, DateTime launchDT, ItemImageIndex ndxIcon, ItemImageIndex ndxSelect, Janus.Windows.ExplorerBar.ExplorerBarGroup group, int addAfterItem, bool isNewItem, bool showDate)
            {
                // Add to owner
                group.Items.Insert(1 + addAfterItem, this);

                // Content item, inserted directly after the item at addAfterItem. The item and
                // select images come from ItemImages by index, so ItemImageIndex.None gives a null
                // image. The launch date is formatted once, here, with the panel's static
                // date-time pattern.
                m_is_new_item                           = isNewItem;
                m_show_date                             = showDate;
                m_url_target                            = urlTarget;
                m_icon_item                             = ItemImages[(int)ndxIcon];
                m_icon_select                           = ItemImages[(int)ndxSelect];

                m_title_font                            = NWCommCenterExplorerBar.TitleFont;
                m_title_font_bold                       = NWCommCenterExplorerBar.TitleFontBold;
                m_date_font                             = NWCommCenterExplorerBar.DateFont;
                m_date_font_bold                        = NWCommCenterExplorerBar.DateFontBold;

                m_title_format.Alignment                = StringAlignment.Near;
                m_title_format.LineAlignment            = StringAlignment.Near;
                m_title_format.Trimming                 = StringTrimming.EllipsisWord;
                m_title_format.FormatFlags              = StringFormatFlags.LineLimit;

                m_date_format.Alignment                 = StringAlignment.Near;
                m_date_format.LineAlignment             = StringAlignment.Far;
                m_date_format.Trimming                  = StringTrimming.EllipsisWord;
                m_date_format.FormatFlags               = StringFormatFlags.LineLimit;

                IconWidth                               = MaxImageWidth;
                m_max_total_height                      = m_max_text_height + m_border_top + m_border_bottom;

                m_whole_text                            = itemText;
                m_date_text                             = launchDT.ToString(NWCommCenterControl.DateTimePattern);
                m_render_date_text                      = "\t" + m_date_text;
                Text                                    = itemText;
            }

            /// <summary>
            /// Slot 0 stays null for ItemImageIndex.None. After loading, MaxImageWidth holds the
            /// widest loaded image's width. This must run before any item is built, because both
            /// constructors read MaxImageWidth through IconWidth.
            /// </summary>
            public static void LoadDefaultImages()
            {
                ItemImages[0]     = null;
                ItemImages[1]     = NWCommCenterControl.LoadBitmap("comm_center_item_world.png");
                ItemImages[2]     = NWCommCenterControl.LoadBitmap("comm_center_item_select.png");
                ItemImages[3]     = NWCommCenterControl.LoadBitmap("subaware_item_check.png");
                ItemImages[4]     = NWCommCenterControl.LoadBitmap("subaware_item_create.png");
                ItemImages[5]     = NWCommCenterControl.LoadBitmap("subaware_item_view.png");
                ItemImages[6]     = NWCommCenterControl.LoadBitmap("subaware_item_edit.png");
                ItemImages[7]     = NWCommCenterControl.LoadBitmap("subaware_item_eLearning.png");

                MaxImageWidth = -1;
                foreach (Image image in ItemImages)
                {
                    if (image != null && image.Width > MaxImageWidth)
                        MaxImageWidth = image.Width;
                }
            }

            #endregion

            #region IItemBase Implementation

            // Handle as a link
            public virtual void OnMouseClick(Point location)
            {
                // Only absolute http or https addresses are opened, through Process.Start.
                // Anything else, including an empty target, is logged and ignored. A
                // Win32Exception from starting the process is logged instead of thrown. The
                // placeholder reports no URL target, so clicking it does nothing.
                try
                {
                    if (HasUrlTarget)
                    {
                        Uri target;
                        if (Uri.TryCreate(UrlTarget, UriKind.Absolute, out target)
                            && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps))
                        {
                            Process.Start(target.AbsoluteUri);
                        }
                        else
                        {
                            LcUError.LogWideString("WARNING: ignoring link that is not a web address, on clicking link: " + this.ToString());
                        }
                    }
                }
                catch (Win32Exception ex)
                {
                    LcUError.LogWideString("WARNING: exception with message: '" + ex.Message + "', on clicking link: " + this.ToString());
                }
            }

            /// <summary>
            /// Setting the flag to true invalidates the item's bounds, grown by 4 pixels
            /// vertically, so the next paint measures again. The Text setter, by contrast, sets the
            /// flag directly without invalidating.
            /// </summary>
            public bool HeightDirty
            {
                get
                {
                    return m_height_dirty;
                }
                set
                {
                    m_height_dirty = value;
                    if (value)
                    {
                        Rectangle redraw_rect = Bounds;
                        redraw_rect.Inflate(0, 4);

                        if (ExplorerBar != null)
                        {
                            ExplorerBar.Invalidate(redraw_rect);
                        }
                    }
                }
            }

            public Cursor MouseOverCursor
            {
                get
                {
                    return m_mouse_over_cursor;
                }
            }

            /// <summary>
            /// Every item except the placeholder counts as a link and can be highlighted, including
            /// subscription-center items whose URL is empty.
            /// </summary>
            public bool HasUrlTarget
            {
                get
                {
                    return !m_is_no_new_content_item;
                }
            }

            public bool CanHighlight
            {
                get
                {
                    return !m_is_no_new_content_item;
                }
            }

            public string UrlTarget
            {
                get
                {
                    return m_url_target;
                }
            }

            public NWCommCenterExplorerBar NWExplorerBar
            {
                get
                {
                    return ExplorerBar as NWCommCenterExplorerBar;
                }
            }

            /// <summary>
            /// Repaints the item's bounds, grown by 4 pixels vertically, whenever the highlight
            /// changes, so the gradient and select icon appear or disappear.
            /// </summary>
            public bool Highlighted
            {
                get
                {
                    return m_highlighted;
                }
                set
                {
                    m_highlighted = value;

                    Rectangle redraw_rect = Bounds;
                    redraw_rect.Inflate(0, 4);

                    if (ExplorerBar != null)
                    {
                        ExplorerBar.Invalidate(redraw_rect);
                    }
                }
            }

            /// <summary>
            /// Measures only while the height is dirty and the item has a width. The text width is
            /// the row width minus the left indent and either the right indent or, without a select
            /// icon, just the right border: a 280-pixel row with 16-pixel icons gives 280 - (22 +
            /// 3) = 255. Without a date the height is the title height. With a date, the title is
            /// trimmed to the words that fit and the date goes either after the last word or on an
            /// extra line.
            /// </summary>
            public void MeasureItem(Graphics gfx)
            {
                if (m_height_dirty)
                {
                    Rectangle itemBounds = Bounds;

                    if (itemBounds.Width > 0)
                    {
                        // Uses the same quality settings as the bar's OnPaint, so text measured
                        // here matches how it is drawn.
                        gfx.CompositingMode    = CompositingMode.SourceOver;
                        gfx.TextRenderingHint  = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                        gfx.SmoothingMode      = SmoothingMode.HighQuality;
                        gfx.CompositingQuality = CompositingQuality.HighQuality;

                        int textWidth = Bounds.Width - (m_left_indent + (m_icon_select != null ? m_right_indent : m_border_right));

                        Font titleFont = m_is_new_item ? m_title_font_bold : m_title_font;
                        Font dateFont  = m_is_new_item ? m_date_font_bold : m_date_font;

                        SizeF dateSize     = gfx.MeasureString(m_date_text, dateFont);
                        // The title may use the 64-pixel limit minus one date line. If the date
                        // measures 12 pixels high, the title area is 52 pixels high, and a word
                        // whose line would end below that counts as not fitting.
                        SizeF titleArea    = new SizeF(textWidth, m_max_text_height - dateSize.Height);
                        RectangleF layout  = new RectangleF(0, 0, textWidth, titleArea.Height);
                        SizeF titleSize    = gfx.MeasureString(m_whole_text, titleFont, titleArea, m_title_format);

                        int textHeight;

                        // Placeholders and items without a date need no word positions; their
                        // height is simply the measured title height.
                        if (m_is_no_new_content_item || !m_show_date)
                        {
                            textHeight = (int)titleSize.Height;
                        }
                        else
                        {
                            float spaceWidth = gfx.MeasureString(" ", titleFont, textWidth, m_title_format).Width;

                            CharacterRange[] titleRanges;
                            CharacterRange[] dateRanges;
                            Region[] wordRegions = BuildWordRegions(m_whole_text, gfx, titleFont, layout, m_title_format, out titleRanges);
                            BuildWordRegions(m_date_text, gfx, dateFont, layout, m_title_format, out dateRanges);

                            // Find the last word that still fits, and trim the title after it
                            int lastWord = wordRegions.Length - 1;
                            RectangleF wordBounds = wordRegions[lastWord].GetBounds(gfx);
                            // Walks backward from the last word to the first word whose measured
                            // box is non-empty and ends inside the layout height. If that word is
                            // the last one, the whole title is shown. Otherwise the title is cut
                            // one character before that word starts, so the word makes way for the
                            // ellipsis. For "New update available" with "update" (starting at 4)
                            // as the last word that fits, the cut is 3 and the text becomes
                            // "New...". A cut of zero or less leaves only "...".
                            for (int word = lastWord; word >= 0; word--)
                            {
                                wordBounds = wordRegions[word].GetBounds(gfx);
                                if (!wordBounds.IsEmpty && wordBounds.Top + wordBounds.Height <= layout.Height)
                                {
                                    if (word == lastWord)
                                    {
                                        // base.Text is used so that setting the trimmed title does
                                        // not mark the height dirty again. m_whole_text still
                                        // holds the full title.
                                        base.Text = m_whole_text;
                                    }
                                    else
                                    {
                                        int cut = titleRanges[word].First - 1;
                                        base.Text = cut > 0 ? m_whole_text.Substring(0, cut) + "..." : "...";
                                    }
                                    break;
                                }
                            }

                            RectangleF firstWordBounds = wordRegions[0].GetBounds(gfx);

                            // Place the date after the last visible word, or on its own line
                            m_first_tab = (int)(wordBounds.X + wordBounds.Width + spaceWidth);
                            // m_first_tab lies one space past the right edge of the last word the
                            // loop examined; if no word fit, that is word 0. If the date then ends
                            // within the text width, it shares the last title line. Otherwise one
                            // date line is added to the height, and if a first-word width from the
                            // tab would also overflow, the tab is reset to 0. For example, a tab
                            // at 200 plus a 60-pixel date ends at 260, past a 255-pixel width, so
                            // a second line is used.
                            int dateEnd      = m_first_tab + (int)dateSize.Width;
                            int firstWordEnd = m_first_tab + (int)firstWordBounds.Width;

                            if (dateEnd <= textWidth)
                            {
                                textHeight = (int)titleSize.Height;
                            }
                            else
                            {
                                textHeight = (int)(titleSize.Height + dateSize.Height);
                                if (firstWordEnd > textWidth)
                                    m_first_tab = 0;
                            }

                            // Moves the date format's single tab stop to m_first_tab. DrawItem
                            // draws the tab-prefixed date bottom-aligned with this format, so the
                            // date starts at this position on the last line.
                            m_date_format.SetTabStops(0, new float[] { m_first_tab });
                        }

                        // Adds the 4-pixel top and bottom borders; the Height setter caps the
                        // result at 72.
                        Height = textHeight + m_border_top + m_border_bottom;
                        m_height_dirty = false;
                    }
                }
            }

            /// <summary>
            /// Draws either a highlight gradient with an edge or a plain white fill, then the icon
            /// at the top left inside the borders, then the title and, when enabled, the date. The
            /// highlight rectangle is one pixel smaller in each direction because DrawRectangle
            /// covers one pixel more than its width and height, which keeps the edge inside the
            /// item.
            /// </summary>
            public void DrawItem(System.Object sender, Janus.Windows.ExplorerBar.DrawExplorerBarAreaEventArgs e)
            {
                Graphics gfx                     = e.Graphics;

                e.Handled                        = true;

                int right_indent                 = m_icon_select != null ? m_right_indent : m_border_right;

                Rectangle rect_text              = new Rectangle(
                    m_left_indent,
                    e.Bounds.Y + m_border_top,
                    e.Bounds.Width - (m_left_indent + right_indent),
                    e.Bounds.Height - (m_border_top + m_border_bottom));

                if (m_highlighted)
                {
                    Rectangle rect_hlight        = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
                    Brush background             = new LinearGradientBrush(rect_hlight, m_backcol_hlight_grad_top, m_backcol_hlight_grad_bot, LinearGradientMode.Vertical);
                    gfx.FillRectangle(background, rect_hlight);
                    gfx.DrawRectangle(m_hlight_edge, rect_hlight);

                    // The select icon sits in the bottom-right corner, inside the right and bottom
                    // borders. Every item built in this control passes ItemImageIndex.None for it,
                    // so it is null for those items.
                    if (m_icon_select != null)
                    {
                        Rectangle rect_select    = new Rectangle(
                            e.Bounds.X + (e.Bounds.Width - (m_icon_select.Width + m_border_right)),
                            e.Bounds.Y + (e.Bounds.Height - (m_icon_select.Height + m_border_bottom)),
                            m_icon_select.Width,
                            m_icon_select.Height);
                        gfx.DrawImage(m_icon_select, rect_select);
                    }
                }
                else
                {
                    gfx.FillRectangle(m_background_normal, e.Bounds);
                }

                if (m_icon_item != null)
                {
                    Rectangle rect_icon          = new Rectangle(e.Bounds.X + m_border_left, e.Bounds.Y + m_border_top, m_icon_item.Width, m_icon_item.Height);
                    gfx.DrawImage(m_icon_item, rect_icon);
                }

                Font title_font;
                Font date_font;
                if (m_is_new_item)
                {
                    title_font                   = m_title_font_bold;
                    date_font                    = m_date_font_bold;
                }
                else
                {
                    title_font                   = m_title_font;
                    date_font                    = m_date_font;
                }

                gfx.DrawString(Text, title_font, m_fore_brush, rect_text, m_title_format);

                // The date is drawn over the same rectangle as the title, but with a
                // bottom-aligned, tab-stopped format, so it lands on the last line at the tab
                // MeasureItem chose. Placeholders have an empty date and skip this step.
                if (m_show_date && m_render_date_text.Length > 0)
                {
                    gfx.DrawString(m_render_date_text, date_font, m_fore_brush, rect_text, m_date_format);
                }
            }

            #endregion

            #region NWItem specific

            /// <summary>
            /// Splits the text on single spaces and gives each word a character range that includes
            /// the space after it, except for the last word: "New update available" yields (0,4),
            /// (4,7) and (11,9). The ranges are set on the format passed in, which changes that
            /// format, and one region per word comes back from a single MeasureCharacterRanges
            /// call. Two spaces in a row produce an empty word with a one-character range.
            /// </summary>
            private static Region[] BuildWordRegions(string text, Graphics gfx, Font font, RectangleF layout, StringFormat format, out CharacterRange[] char_ranges)
            {
                string[] words = text.Split(new char[] { ' ' });
                char_ranges = new CharacterRange[words.Length];

                int position = 0;
                int lastWord = words.Length - 1;
                for (int word = 0; word <= lastWord; word++)
                {
                    char_ranges[word].First  = position;
                    char_ranges[word].Length = word != lastWord ? 1 + words[word].Length : words[word].Length;
                    position += char_ranges[word].Length;
                }

                format.SetMeasurableCharacterRanges(char_ranges);
                return gfx.MeasureCharacterRanges(text, font, layout, format);
            }

            /// <summary>
            /// Clamps every height assignment to m_max_total_height, so a requested 100 becomes 72.
            /// </summary>
            public new int Height
            {
                get
                {
                    return base.Height;
                }
                set
                {
                    base.Height = value < m_max_total_height ? value : m_max_total_height;
                }
            }

            /// <summary>
            /// Unlike the subgroup's Text, this setter only sets the dirty flag and does not
            /// invalidate. The constructors use it to set the initial text.
            /// </summary>
            public new string Text
            {
                get
                {
                    return base.Text;
                }
                set
                {
                    base.Text = value;
                    m_height_dirty = true;
                }
            }

            /// <summary>
            /// Setting the icon width recomputes both indents as twice the border plus the width: a
            /// 16-pixel icon gives a left indent of 2*3+16 = 22 and a right indent of 22.
            /// </summary>
            public int IconWidth
            {
                get
                {
                    return m_icon_width;
                }
                set
                {
                    m_icon_width = value;
                    m_left_indent = m_border_left * 2 + value;
                    m_right_indent = m_border_right * 2 + value;
                }
            }

            #endregion
        }

        /// Subscription center item.

        private class NWSubAwareItem : NWItem
        {
            /// <summary>
            /// Arguments passed, in order, to the external subscription executable; each one is
            /// quoted when the process is launched.
            /// </summary>
            private string[] m_subaware_arguments;

            /// <summary>
            /// Passes the base an empty URL, the current time, no select icon, "not new" and "no
            /// date", plus an insert position of Count - 1. The base inserts at one past that,
            /// which is Count, so the item is appended to the end of the group.
            /// </summary>
            public NWSubAwareItem(string itemText, String[] subawareArguments, ItemImageIndex ndxIcon, Janus.Windows.ExplorerBar.ExplorerBarGroup group)
                :
                base(itemText, "", DateTime.Now, ndxIcon, ItemImageIndex.None, group, group.Items.Count - 1, false, false)
            {
                m_subaware_arguments = subawareArguments;
            }

            // Handle as a link
            public override void OnMouseClick(System.Drawing.Point location)
            {
                // Replaces the base link handling. It looks up a localised copy of the
                // subscription executable under the application's startup folder and starts it
                // only when a path is found. Each argument is wrapped in quotes followed by a
                // space, and the final space is dropped, so the arguments a and b become "a" "b".
                // The process is started directly, not through the shell, with the executable's
                // folder as its working directory.
                string pathSubAware;

                LcUResource.FindLocalisedFile(System.Windows.Forms.Application.StartupPath, "AdSubAware.exe", out pathSubAware);

                if (pathSubAware.Length > 0)
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(pathSubAware);
                    StringBuilder sb = new StringBuilder(1024);
                    foreach (string arg in m_subaware_arguments)
                    {
                        sb.AppendFormat("\"{0}\" ", arg);
                    }
                    startInfo.Arguments = sb.ToString(0, sb.Length - 1);
                    startInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(pathSubAware);
                    startInfo.UseShellExecute = false;
                    Process.Start(startInfo);
                }
            }
        }

        #region NWRolloverButton

        /// <summary>
        /// Image button drawn by a subgroup, with one image per state. It remembers where it was
        /// last drawn, and that rectangle drives hover detection and click hit tests, so a button
        /// that has not been drawn yet cannot be hovered or clicked.
        /// </summary>
        private class NWRolloverButton
        {
            /// <summary>
            /// The values double as indexes into the image array, so the constructor parameters and
            /// the static image tables must follow this order.
            /// </summary>
            public enum ButtonState
            {
                Normal      = 0,
                Down        = 1,
                Hover       = 2,
                Disabled    = 3
            }

            public enum HAlignment
            {
                Left        = 0,
                Centre      = 1,
                Right       = 2
            }

            public enum VAlignment
            {
                Top         = 0,
                Middle      = 1,
                Bottom      = 2
            }

            /// <summary>
            /// While false, DrawButton draws the image at its own size, aligned within the slot,
            /// instead of stretching it to fill the slot.
            /// </summary>
            private bool m_fit_to_rect;  // else use centre/size (so we don't have to copy a big 1000x1000 image)
            private Rectangle m_last_draw_rect                       = new Rectangle();
            private ButtonState m_button_state                       = NWRolloverButton.ButtonState.Normal;
            private Image[] m_images                                 = new Image[(int)NWRolloverButton.ButtonState.Disabled + 1];

            private HAlignment m_halign                              = NWRolloverButton.HAlignment.Centre;
            private VAlignment m_valign                              = NWRolloverButton.VAlignment.Middle;

         
            public NWRolloverButton( Image normal, Image down, Image hover, Image disabled )
            {
                m_images[(int)ButtonState.Normal ] = normal;
                m_images[(int)ButtonState.Down   ] = down;
                m_images[(int)ButtonState.Hover  ] = hover;
                m_images[(int)ButtonState.Disabled] = disabled;
            }

            /// <summary>
            /// A disabled button ignores movement. Inside the last drawn rectangle the state
            /// becomes hover and the button repaints. Outside it, the state returns to normal and
            /// the button repaints only if it was not already normal, so moving elsewhere does not
            /// repaint it each time.
            /// </summary>
            public void OnMouseMove(Janus.Windows.ExplorerBar.ExplorerBar bar, MouseEventArgs args)
            {
                if (State != ButtonState.Disabled)
                {
                    if (m_last_draw_rect.Contains(args.Location))
                    {
                        State = ButtonState.Hover;
                        bar.Invalidate(m_last_draw_rect);
                    }
                    else
                    {
                        if (State != ButtonState.Normal)
                        {
                            State = ButtonState.Normal;
                            bar.Invalidate(m_last_draw_rect);
                        }
                    }
                }
            }

            /// <summary>
            /// Returns true only for an enabled button whose last drawn rectangle contains the
            /// point.
            /// </summary>
            public bool WasClicked(Point location)
            {
                bool result = false;
                if (State != ButtonState.Disabled)
                    result = m_last_draw_rect.Contains(location);
                return result;
            }

            public ButtonState State
            {
                get
                {
                    return m_button_state;
                }
                set
                {
                    m_button_state = value;
                }
            }

            public System.Drawing.Rectangle LastDrawnPosition
            {
                get
                {
                    return m_last_draw_rect;
                }
            }

            /// <summary>
            /// Picks the image for the current state. With the default centre and middle alignment,
            /// the image is centred in the slot at its own size: a 16-pixel image in a 24-pixel
            /// slot starting at 229 is drawn from X 233. The drawn rectangle is stored for hit
            /// testing.
            /// </summary>
            public void DrawButton(Graphics gfx, Rectangle rect)
            {
                Image img = m_images[(int)m_button_state];
                if (m_fit_to_rect)
                {
                    m_last_draw_rect.X = rect.X;
                    m_last_draw_rect.Y = rect.Y;
                    m_last_draw_rect.Width = rect.Width;
                    m_last_draw_rect.Height = rect.Height;
                    gfx.DrawImage(img, rect);
                }
                else
                {
                    switch (m_halign)
                    {
                        case NWRolloverButton.HAlignment.Centre:
                            {
                                m_last_draw_rect.X = rect.X + (rect.Width - img.Width) / 2;
                            }
                            break;
                        case NWRolloverButton.HAlignment.Right:
                            {
                                m_last_draw_rect.X = rect.X - img.Width;
                            }
                            break;
                        default:
                        case NWRolloverButton.HAlignment.Left:
                            {
                                m_last_draw_rect.X = rect.X;
                            }
                            break;
                    };
                    switch (m_valign)
                    {
                        case NWRolloverButton.VAlignment.Middle:
                            {
                                m_last_draw_rect.Y = rect.Y + (rect.Height - img.Height) / 2;
                            }
                            break;
                        case NWRolloverButton.VAlignment.Bottom:
                            {
                                m_last_draw_rect.Y = rect.Y - img.Height;
                            }
                            break;
                        default:
                        case NWRolloverButton.VAlignment.Top:
                            {
                                m_last_draw_rect.Y = rect.Y;
                            }
                            break;
                    };
                    m_last_draw_rect.Width = img.Width;
                    m_last_draw_rect.Height = img.Height;
                    gfx.DrawImage(img, m_last_draw_rect);
                }
            }
        }

        #endregion NWRolloverButton

        #region NWExplorerBar

        /// <summary>
        /// Explorer bar that owns the shared fonts and the placeholder text, keeps track of one
        /// highlighted element, and sends clicks and mouse moves to IItemBase elements. It marks
        /// every element dirty on resize and paints with high-quality text and smoothing settings.
        /// </summary>
        private class NWCommCenterExplorerBar : Janus.Windows.ExplorerBar.ExplorerBar
        {
            private static Font m_no_newcontent_font = null;
            private static Font m_title_font         = null;
            private static Font m_title_font_bold    = null;
            private static Font m_date_font          = null;
            private static Font m_date_font_bold     = null;

            /// <summary>
            /// The element currently highlighted, if any. It is cleared when the pointer is over no
            /// element or leaves the bar.
            /// </summary>
            private IItemBase m_current_hlight       = null;

            static private string m_no_newcontent_text;
            
            /// <summary>
            /// Sets the bar's font to 9 points in its existing family and creates the static fonts
            /// every item uses: 9-point regular, italic and bold for titles and the placeholder,
            /// and 7-point regular and bold for dates. Because these fonts are static, each new bar
            /// replaces them for all items created afterwards.
            /// </summary>
            public NWCommCenterExplorerBar()
            {
                this.OwnerDrawnArea = Janus.Windows.ExplorerBar.OwnerDrawnArea.Item;

                this.Font                = new System.Drawing.Font(Font.FontFamily, 9);
                m_title_font             = new System.Drawing.Font(Font.FontFamily, 9);

                m_no_newcontent_font     = new System.Drawing.Font(Font.FontFamily, 9.0f,  System.Drawing.FontStyle.Italic);

                m_title_font_bold        = new System.Drawing.Font(Font.FontFamily, 9, System.Drawing.FontStyle.Bold);

                m_date_font              = new System.Drawing.Font(Font.FontFamily, 7);
                m_date_font_bold         = new System.Drawing.Font(Font.FontFamily, 7, System.Drawing.FontStyle.Bold);

                m_no_newcontent_text     = NWString.GetResString("CommCenter_NoNewContent");
            }

            #region Static fonts

            public static string NoNewContentText
            {
                get
                {
                    return m_no_newcontent_text;
                }
            }
            public static Font NoNewContentFont
            {
                get
                {
                    return m_no_newcontent_font;
                }
            }

            public static Font TitleFont
            {
                get
                {
                    return m_title_font;
                }
            }
            public static Font TitleFontBold
            {
                get
                {
                    return m_title_font_bold;
                }
            }

            public static Font DateFont
            {
                get
                {
                    return m_date_font;
                }
            }
            public static Font DateFontBold
            {
                get
                {
                    return m_date_font_bold;
                }
            }
            #endregion Static Fonts

            #region Override mouse click

            // We roll our own click handling since the Click callback never seems to be engaged...
            protected override void OnMouseClick(MouseEventArgs e)
            {
                // Only items are looked up here, not group headers. The base click handling still
                // runs after the item's own handling.
                IItemBase item = GetItemAt(e.Location) as IItemBase;
                
                if ( item != null )
                {
                    item.OnMouseClick(e.Location);
                }

                base.OnMouseClick(e);
            }

            /// <summary>
            /// A resize changes widths, so every group and item is marked dirty, and the next draw
            /// measures each height again against the new width.
            /// </summary>
            protected override void OnResize(System.EventArgs e)
            {
                SuspendLayout();

                // Refit the EB groups, so they are marked as dirty
                foreach (ExplorerBarGroup radio_group in Groups)
                {
                    IItemBase iitem = radio_group as IItemBase;
                    if (radio_group != null)
                        iitem.HeightDirty = true;

                    foreach (ExplorerBarItem item in radio_group.Items)
                    {
                        iitem = item as IItemBase;
                        if (iitem != null)
                            iitem.HeightDirty = true;
                    }
                }

                ResumeLayout();

                base.OnResize(e);
            }
            #endregion

            #region Anti-Aliasing and mouse pointer

            /// <summary>
            /// The previous compositing, smoothing and text settings are saved before the base
            /// paint and restored after it, so only this paint pass uses ClearType grid-fit text
            /// and high-quality smoothing.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics gfx = e.Graphics;
                
                CompositingMode prev_compmode = gfx.CompositingMode;
                CompositingQuality prev_compquality = gfx.CompositingQuality;
                SmoothingMode prev_smoothmode = gfx.SmoothingMode;
                System.Drawing.Text.TextRenderingHint prev_texthint = gfx.TextRenderingHint;


                gfx.CompositingMode = CompositingMode.SourceOver;
                gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                gfx.SmoothingMode = SmoothingMode.HighQuality;
                gfx.CompositingQuality = CompositingQuality.HighQuality;

                base.OnPaint(e);

                gfx.CompositingMode = prev_compmode;
                gfx.CompositingQuality = prev_compquality;
                gfx.TextRenderingHint = prev_texthint;
                gfx.SmoothingMode = prev_smoothmode;
            }

            /// <summary>
            /// Looks for an item under the pointer first, and for a group header only when there is
            /// none. When the element under the pointer changes, the old highlight is cleared and
            /// the new element is highlighted only if it allows it. The cursor follows the element,
            /// and a subgroup also receives the move so its buttons can show hover. With no element
            /// under the pointer, the highlight is cleared and the default cursor restored.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                IItemBase item = GetItemAt(e.Location) as IItemBase;
                if (item == null)
                    item = GetGroupAt(e.Location) as IItemBase;

                if (item != null)
                { 
                    if (item != m_current_hlight)
                    {
                        if ( m_current_hlight != null )
                        {
                            m_current_hlight.Highlighted = false;
                        }
                        if (item.CanHighlight)
                        {
                            m_current_hlight = item;
                            item.Highlighted = true;
                        }
                        else
                        {
                            m_current_hlight = null;
                        }
                    }
                    Cursor = item.MouseOverCursor;

                    NWSubGroup subgroup = item as NWSubGroup;
                    if (subgroup != null)
                    {
                        subgroup.OnMouseMove(e);
                    }
                }
                else
                {
                    if (m_current_hlight != null)
                    {
                        m_current_hlight.Highlighted = false;
                        m_current_hlight = null;
                    }

                    Cursor = Cursors.Default;
                }

                base.OnMouseMove(e);
            }

            /// <summary>
            /// Leaving the bar clears the highlight, so no row stays highlighted after the pointer
            /// has gone.
            /// </summary>
            protected override void OnMouseLeave(EventArgs e)
            {
                if (m_current_hlight != null)
                {
                    m_current_hlight.Highlighted = false;
                    m_current_hlight = null;
                }
            }

            #endregion Anti-Aliasing

        }

        #endregion // NWExplorerBar

        #region IItemBase Interface

        /// <summary>
        /// Contract shared by group headers, subgroups and items, so that the bar and the panel's
        /// draw handler can measure, draw, highlight and click them without knowing their type.
        /// HeightDirty must be set whenever the text or width changes, and while it is set
        /// MeasureItem is called before DrawItem.
        /// </summary>
        interface IItemBase
        {
            void DrawItem(System.Object sender, Janus.Windows.ExplorerBar.DrawExplorerBarAreaEventArgs e);
            void MeasureItem(Graphics gfx);
			bool HeightDirty { get; set; }

            void OnMouseClick(Point location);
            NWCommCenterExplorerBar NWExplorerBar { get; }

            Cursor MouseOverCursor { get; }
            bool HasUrlTarget { get; }

            bool CanHighlight { get; }
            string UrlTarget { get; }
            bool Highlighted { get; set; }
        }

        #endregion

    }
}
