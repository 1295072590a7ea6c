/*
 * Backs a tabbed render panel. It exposes toggles for sun, exposure and light glyphs,
 * texture-mapping and light-creation commands, and lazily built child view models for the tabs.
 * Most bound values are read live from the document state and native tool singletons rather than
 * stored, so the class mostly raises property-change notifications when host events report that
 * the underlying data moved. Document, selection, element and panel-visibility handlers are
 * attached in the constructor and must be released through DisposeManaged. Commands, and toggles
 * switched on, also set SelectedIndex to bring a tab forward: 1 after a mapping, 2 after a light,
 * and 3 when sun or exposure is turned on.
 */
namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Gui.Common.VM;
    using Autodesk.Pelvotor.Gui.Utilities;
    using Microsoft.Practices.Prism.Commands;
    using System;
    using System.Linq.Expressions;
    using Interop = Autodesk.Pelvotor.Api.Interop;
    using LcOpState = PelvoTor.clr.LcOpState;
    using LcOpAutoLock = PelvoTor.clr.LcOpAutoLock;

    public class TabsWindowVM : BaseVM
    {
        /// <summary>
        /// Each command field below is built on the first read of its property and reused
        /// afterwards, so every binding to a command gets the same instance.
        /// </summary>
        private DelegateCommand<object> m_mapping_planar_command;
        private DelegateCommand<object> m_mapping_box_command;
        private DelegateCommand<object> m_mapping_cylindrical_command;
        private DelegateCommand<object> m_mapping_spherical_command;
        private DelegateCommand<object> m_mapping_explicit_command;

        private DelegateCommand<object> m_light_point_command;
        private DelegateCommand<object> m_light_spot_command;
        private DelegateCommand<object> m_light_distant_command;
        private DelegateCommand<object> m_light_web_command;

        private DelegateCommand<object> m_set_location_command;

        /// <summary>
        /// Child view models stay null until their property is first read, then are created once
        /// and returned on every later read.
        /// </summary>
        private LightBrowserVM m_light_browser_vm;
        /// <summary>
        /// Type of the light most recently created through a light command. Only
        /// CreateLightButtonIcon reads it, and nothing resets it, so the icon keeps showing the
        /// latest choice.
        /// </summary>
        private LcOpLightItemLightItemType m_active_light_type;
        /// <summary>
        /// Last non-Unknown mapping type seen by MappingButtonIcon, which lets the icon keep its
        /// previous image while the selection reports Unknown.
        /// </summary>
        private LcOpTextureSpaceTextureSpaceMapping m_current_mapping_type;
        private SunPropertyVM m_sun_property_vm;
        private RenderPropertyVM m_render_property_vm;
        private TextureSpacePropertyVM m_texture_space_property_vm;
        /// <summary>
        /// Tab index bound by the view. Commands assign 1, 2 or 3 to it to switch tabs.
        /// </summary>
        private int m_selected_index;
        private bool m_is_gui_enabled;
        /// <summary>
        /// True when the mapping-button bindings reflect the current selection. A selection change
        /// while the panel is hidden clears it, so RenderPanelVisible_Changed knows it must refresh
        /// once the panel shows again.
        /// </summary>
        private bool m_select_change_handled;

        public TabsWindowVM() : base("TabsWindowVM")
        {
            // The GUI is enabled only when the graphics-system check passes, an active sheet
            // exists and that sheet is of the realistic type. This class sets the value only here
            // and never re-evaluates it.
            if (LcOwRendererManager.IsAutodeskGraphicsSystem(Application.MainDocument.State) && (NativeHandle)Application.ActiveDocument.ActiveSheet != null && Application.ActiveDocument.ActiveSheet.SheetType == SheetType.kSheetTypeRealistic)
            {
                IsGUIEnabled = true;
            }
            else
            {
                IsGUIEnabled = false;
            }
            // These handlers hang on long-lived document objects and on class-level events, which
            // keep this view model reachable until DisposeManaged detaches the same handlers.
            Application.MainDocument.DocumentInfo.Changed += DocumentInfo_Changed;
            RenderInteropExtensions.BackgroundElementChanged += BackgroundElementChanged;
            RenderInteropExtensions.ToneMappingElementChanged += ToneMappingElementChanged;
            RenderInteropExtensions.LightsElementChanged += LightsElementChanged;

            Application.MainDocument.CurrentSelection.Changed += CurrentSelection_Changed;

            RenderBrowserDockPane.MyPlugin.VisibleChanged += RenderPanelVisible_Changed;
        }

        protected override void DisposeManaged()
        {
            // Detaches every handler the constructor attached, in reverse order. Without this, the
            // RenderInteropExtensions events, reached through the type name, would keep the view
            // model and its bindings alive after the panel is gone.
            base.DisposeManaged();
            RenderBrowserDockPane.MyPlugin.VisibleChanged -= RenderPanelVisible_Changed;
            Application.MainDocument.CurrentSelection.Changed -= CurrentSelection_Changed;

            RenderInteropExtensions.LightsElementChanged -= LightsElementChanged;
            RenderInteropExtensions.ToneMappingElementChanged -= ToneMappingElementChanged;
            RenderInteropExtensions.BackgroundElementChanged -= BackgroundElementChanged;
            Application.MainDocument.DocumentInfo.Changed -= DocumentInfo_Changed;
        }

        private void DocumentInfo_Changed(object sender, SavedItemChangedEventArgs e)
        {
            // A document-info change can affect every document-derived binding, so all of them are
            // re-raised. The flag is then marked handled because the mapping bindings are current
            // again.
            OnPropertyChanged(PropertyUtils.GetName(() => SunOn));
            OnPropertyChanged(PropertyUtils.GetName(() => ExposureOn));
            OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonIcon));
            OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonText));
            OnPropertyChanged(PropertyUtils.GetName(() => IsMappingButtonEnabled));
            OnPropertyChanged(PropertyUtils.GetName(() => LightGlyphsOn));
            m_select_change_handled = true;
        }

        private void CurrentSelection_Changed(object sender, EventArgs e)
        {
            // Mapping bindings are refreshed only while the panel is visible. For example, a
            // selection change while the panel is hidden sets the flag to false, and showing the
            // panel later makes RenderPanelVisible_Changed perform the skipped refresh once.
            if(RenderBrowserDockPane.MyPlugin != null && RenderBrowserDockPane.MyPlugin.Visible)
            {
                OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonIcon));
                OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonText));
                OnPropertyChanged(PropertyUtils.GetName(() => IsMappingButtonEnabled));
                // The explicit-mapping command's CanExecute depends on the selection's texture
                // coordinates, so the command must be told to re-query it.
                MappingExplicitCommand.RaiseCanExecuteChanged();
                m_select_change_handled = true;
            }
            else
            {
                m_select_change_handled = false;
            }
        }

        private void RenderPanelVisible_Changed(object sender, EventArgs e)
        {
            // Catches up on a selection change that was skipped while the panel was hidden. If the
            // flag is already true, nothing is re-read, so hiding and showing the panel with no
            // selection change in between does no work.
            if (RenderBrowserDockPane.MyPlugin != null && RenderBrowserDockPane.MyPlugin.Visible && m_select_change_handled == false)
            {
                OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonIcon));
                OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonText));
                OnPropertyChanged(PropertyUtils.GetName(() => IsMappingButtonEnabled));
                MappingExplicitCommand.RaiseCanExecuteChanged();
                m_select_change_handled = true;
            }
        }

        private void ToneMappingElementChanged(object sender, SavedItemChangedEventArgs e)
        {
            // Each element-specific handler refreshes only the one toggle that reads from that
            // element.
            OnPropertyChanged(PropertyUtils.GetName(() => ExposureOn));
        }

        private void BackgroundElementChanged(object sender, SavedItemChangedEventArgs e)
        {
            OnPropertyChanged(PropertyUtils.GetName(() => SunOn));
        }

        private void LightsElementChanged(object sender, SavedItemChangedEventArgs e)
        {
            OnPropertyChanged(PropertyUtils.GetName(() => LightGlyphsOn));
        }

        #region Bindable Properties
        public bool IsGUIEnabled
        {
            get
            {
                return m_is_gui_enabled;
            }
            set
            {
                // Notifies only on an actual change, so repeated assignments of the same value
                // cause no extra UI updates.
                if(m_is_gui_enabled != value)
                {
                    m_is_gui_enabled = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => IsGUIEnabled));
                }
            }
        }

        public int SelectedIndex
        {
            get
            {
                return m_selected_index;
            }
            set
            {
                // Same change guard: a command that assigns the tab that is already selected
                // raises nothing.
                if(m_selected_index != value)
                {
                    m_selected_index = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => SelectedIndex));
                }
            }
        }

        public LightBrowserVM LightBrowserVM
        {
            get
            {
                // The same instance is returned on every later read, so state held in the child
                // view model is kept while the view re-binds.
                if(m_light_browser_vm == null)
                {
                    m_light_browser_vm = new LightBrowserVM();
                }
                return m_light_browser_vm;
            }
        }

        public SunPropertyVM SunPropertyVM
        {
            get
            {
                if (m_sun_property_vm == null)
                {
                    m_sun_property_vm = new SunPropertyVM();
                }
                return m_sun_property_vm;
            }
        }

        public RenderPropertyVM RenderPropertyVM
        {
            get
            {
                if (m_render_property_vm == null)
                {
                    m_render_property_vm = new RenderPropertyVM();
                }
                return m_render_property_vm;
            }
        }

        public TextureSpacePropertyVM TextureSpacePropertyVM
        {
            get
            {
                if (m_texture_space_property_vm == null)
                {
                    m_texture_space_property_vm = new TextureSpacePropertyVM();
                }
                return m_texture_space_property_vm;
            }
        }

        public bool LightGlyphsOn
        {
            get
            {
                // Read from the native light tool on every get; nothing is cached here.
                return Interop.LcReLightTool.Instance().IsLightGlyphEnabled();
            }
            set
            {
                // Flips the tool's current state instead of applying the assigned value, so the
                // result is always the opposite of what the getter returned before the call.
                Interop.LcReLightTool.Instance().EnableLightGlyph(!LightGlyphsOn);
                // When glyphs end up off there is no light to highlight, so the setter returns
                // without raising a change notification.
                if(!LightGlyphsOn)
                {
                    return;
                }
                // With glyphs on, the native tool is told which light is selected: null when the
                // light browser has no selection, otherwise the document light found by the
                // selected item's GUID.
                if (LightBrowserVM.SelectedLight == null)
                {
                    Interop.LcReLightTool.Instance().SelectedLightChanged(null);
                }
                else
                {
                    LcOpLightsElement le = LcOpLightsElement.Get(Application.MainDocument.State);
                    // With no lights element in the document, no light can be resolved, so the
                    // setter leaves without notifying.
                    if (le == null)
                    {
                        return;
                    }

                    LcOpLightItem l = le.FindLightByGuid(LightBrowserVM.SelectedLight.LightGuid);
                    Interop.LcReLightTool.Instance().SelectedLightChanged(l);
                }
                OnPropertyChanged(PropertyUtils.GetName(() => LightGlyphsOn));
            }
        }

        public bool IsMappingButtonEnabled
        {
            get
            {
                // True for one or more selected items. A null selection collection counts as
                // nothing selected.
                return Application.MainDocument.CurrentSelection != null && Application.MainDocument.CurrentSelection.SelectedItems.Count > 0;
            }
        }

        public bool SunOn
        {
            get
            {
                // Read from the native environment manager on each get, so
                // BackgroundElementChanged only needs to re-raise the name.
                return Interop.LcReEnvironmentManager.Instance().IsProteinEnvironmentShown();
            }
            set
            {
                Interop.LcReEnvironmentManager.Instance().ShowProteinEnvironment(value, true);
                OnPropertyChanged(PropertyUtils.GetName(() => SunOn));
                // Only switching on changes the tab; switching off leaves the current tab in
                // place.
                if (value)
                {
                    SelectedIndex = 3;
                }
            }
        }

        public bool ExposureOn
        {
            get
            {
                // Falls back to true when either the tone-mapping element or its settings are
                // missing, so documents without tone mapping show the toggle as on.
                LcOpToneMappingElement te = LcOpToneMappingElement.Get(Application.MainDocument.State);
                if (te != null)
                {
                    LcOpToneMapping t = te.EditSettings();
                    if (t != null)
                    {
                        return t.IsExposureActivate();
                    }
                }
                return true;
            }
            set
            {
                LcOpState state = Application.MainDocument.State;
                // The edit is bracketed by BeginEdit and EndEdit and labelled with the resource
                // string fetched here.
                state.BeginEdit(Application.Resources.TryGetString("Exposure.UndoInfo"));
                // The auto-lock on the tone-mapping class is held only for the edit. The using
                // block releases it before EndEdit runs.
                using (LcOpAutoLock type_lock = new LcOpAutoLock(LcOpToneMappingElement.GetClass(), state))
                {
                    var element = LcOpToneMappingElement.Edit(state, type_lock.opLcOpLock());
                    if (element != null)
                    {
                        LcOpToneMapping settings = element.EditSettings();
                        if (settings != null)
                        {
                            // Toggles the stored flag rather than writing the assigned value, so
                            // the outcome depends on the current setting, not on the value the
                            // binding passed in.
                            settings.ActivateExposure(!settings.IsExposureActivate());
                        }
                    }
                }
                state.EndEdit();

                OnPropertyChanged(PropertyUtils.GetName(() => ExposureOn));
                // The tab switch follows the assigned value, not the resulting exposure state.
                if (value)
                {
                    SelectedIndex = 3;
                }
            }
        }

        public Object MappingButtonIcon
        {
            get
            {
                // The mapping is resolved in three steps: the selection's reported type; Box when
                // that is Unknown and exactly one selected item has geometry; otherwise the last
                // cached type. For example, after Planar was shown, selecting two unmapped items
                // yields Unknown, so the icon stays Planar while MappingButtonText shows the info
                // string.
                LcOpTextureSpaceTextureSpaceMapping mapping_type = LcOpTextureSpaceElement.GetSelectedTextureSpaceMapping(Application.MainDocument.State);
                if(mapping_type == LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Unknown && Application.MainDocument.CurrentSelection != null && Application.MainDocument.CurrentSelection.SelectedItems.Count == 1 && Application.MainDocument.CurrentSelection.SelectedItems[0].Geometry != null)
                {
                    mapping_type = LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Box;
                }
                if(mapping_type != LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Unknown)
                {
                    // The cache is written inside a getter, so this side effect runs whenever the
                    // view reads the icon.
                    m_current_mapping_type = mapping_type;
                }
                // Before any known type has been cached, the field holds the enum's default value.
                // Any value without a case here returns null.
                switch (m_current_mapping_type)
                {
                    case LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Box:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Mapping_Box_16.ico";
                    case LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Cylindrical:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Mapping_Cylindrical_16.ico";
                    case LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Planar:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Mapping_Planar_16.ico";
                    case LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Spherical:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Mapping_Spherical_16.ico";
                    case LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Explicit:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Mapping_Explicit_16.ico";
                    default:
                        return null;
                }
            }
        }

        public Object CreateLightButtonIcon
        {
            get
            {
                // Reflects the last light command run, and only those commands raise its change
                // notification.
                switch (m_active_light_type)
                {
                    case LcOpLightItemLightItemType.LcOpLightItemDistantItem:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Light_Distant_16.ico";
                    case LcOpLightItemLightItemType.LcOpLightItemPointItem:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Light_Point_16.ico";
                    case LcOpLightItemLightItemType.LcOpLightItemSpotItem:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Light_Spot_16.ico";
                    case LcOpLightItemLightItemType.LcOpLightItemWebItem:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Light_Web_16.ico";
                    default:
                        return null;
                }
            }
        }

        public String MappingButtonText
        {
            get
            {
                // Applies the same single-geometry Box rule as MappingButtonIcon but without the
                // cache, so an Unknown mapping yields the info resource string instead of the
                // previous type.
                LcOpTextureSpaceTextureSpaceMapping mapping_type = LcOpTextureSpaceElement.GetSelectedTextureSpaceMapping(Application.MainDocument.State);
                if (mapping_type == LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Unknown && Application.MainDocument.CurrentSelection != null && Application.MainDocument.CurrentSelection.SelectedItems.Count == 1 && Application.MainDocument.CurrentSelection.SelectedItems[0].Geometry != null)
                {
                    mapping_type = LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Box;
                }
                // The numeric key suffixes do not follow the case order (Cylindrical uses 2,
                // Planar uses 1), so pair each case with its key rather than its position.
                switch (mapping_type)
                {
                    case LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Box:
                        return Application.Resources.TryGetString("MaterialMapping.MaterialMapping.0");
                    case LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Cylindrical:
                        return Application.Resources.TryGetString("MaterialMapping.MaterialMapping.2");
                    case LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Planar:
                        return Application.Resources.TryGetString("MaterialMapping.MaterialMapping.1");
                    case LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Spherical:
                        return Application.Resources.TryGetString("MaterialMapping.MaterialMapping.3");
                    case LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Explicit:
                        return Application.Resources.TryGetString("MaterialMapping.MaterialMapping.4");
                    default:
                        return Application.Resources.TryGetString("MaterialMapping.MaterialMapping.Info");
                }
            }
        }

        public DelegateCommand<Object> MappingPlanarCommand
        {
            get
            {
                if (m_mapping_planar_command == null)
                {
                    // Each mapping command applies its type to the current selection through the
                    // document state, refreshes the icon and text, then switches to tab 1. With no
                    // CanExecute delegate, Prism treats the command as always executable.
                    m_mapping_planar_command = new DelegateCommand<Object>(o => {
                        LcOpTextureSpaceElement.ApplyTextureSpace(Application.MainDocument.State, LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Planar);
                        OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonIcon));
                        OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonText));
                        SelectedIndex = 1;
                    });
                }
                return m_mapping_planar_command;
            }
        }

        public DelegateCommand<Object> MappingBoxCommand
        {
            get
            {
                if (m_mapping_box_command == null)
                {
                    m_mapping_box_command = new DelegateCommand<Object>(o => {
                        LcOpTextureSpaceElement.ApplyTextureSpace(Application.MainDocument.State, LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Box);
                        OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonIcon));
                        OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonText));
                        SelectedIndex = 1;
                    });
                }
                return m_mapping_box_command;
            }
        }

        public DelegateCommand<Object> MappingCylindricalCommand
        {
            get
            {
                if (m_mapping_cylindrical_command == null)
                {
                    m_mapping_cylindrical_command = new DelegateCommand<Object>(o => {
                        LcOpTextureSpaceElement.ApplyTextureSpace(Application.MainDocument.State, LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Cylindrical);
                        OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonIcon));
                        OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonText));
                        SelectedIndex = 1;
                    });
                }
                return m_mapping_cylindrical_command;
            }
        }

        public DelegateCommand<Object> MappingSphericalCommand
        {
            get
            {
                if (m_mapping_spherical_command == null)
                {
                    m_mapping_spherical_command = new DelegateCommand<Object>(o => {
                        LcOpTextureSpaceElement.ApplyTextureSpace(Application.MainDocument.State, LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Spherical);
                        OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonIcon));
                        OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonText));
                        SelectedIndex = 1;
                    });
                }
                return m_mapping_spherical_command;
            }
        }

        public DelegateCommand<Object> MappingExplicitCommand
        {
            get
            {
                if (m_mapping_explicit_command == null)
                {
                    // Unlike the other mapping commands, this one is enabled only when the
                    // selection has texture coordinates. The selection and visibility handlers
                    // call RaiseCanExecuteChanged so this check reruns.
                    m_mapping_explicit_command = new DelegateCommand<Object>(o => {
                        LcOpTextureSpaceElement.ApplyTextureSpace(Application.MainDocument.State, LcOpTextureSpaceTextureSpaceMapping.LcOpTextureSpaceTextureSpaceMapping_Explicit);
                        OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonIcon));
                        OnPropertyChanged(PropertyUtils.GetName(() => MappingButtonText));
                        SelectedIndex = 1;
                    }, o => {
                        bool enabled = LcOpTextureSpaceElement.CheckSelectedHasTextureCoordinates(Application.MainDocument.State);
                        return enabled;
                    });
                }
                return m_mapping_explicit_command;
            }
        }

        public DelegateCommand<Object> LightPointCommand
        {
            get
            {
                if (m_light_point_command == null)
                {
                    // Each light command calls the matching Make method on the native light tool,
                    // records the type for CreateLightButtonIcon, raises that icon's change, then
                    // switches to tab 2.
                    m_light_point_command = new DelegateCommand<Object>(o => {
                        Interop.LcReLightTool.Instance().MakePointLight();
                        m_active_light_type = LcOpLightItemLightItemType.LcOpLightItemPointItem;
                        OnPropertyChanged(PropertyUtils.GetName(() => CreateLightButtonIcon));
                        SelectedIndex = 2;
                    });
                }
                return m_light_point_command;
            }
        }

        public DelegateCommand<Object> LightSpotCommand
        {
            get
            {
                if (m_light_spot_command == null)
                {
                    m_light_spot_command = new DelegateCommand<Object>(o => {
                        Interop.LcReLightTool.Instance().MakeSpotLight();
                        m_active_light_type = LcOpLightItemLightItemType.LcOpLightItemSpotItem;
                        OnPropertyChanged(PropertyUtils.GetName(() => CreateLightButtonIcon));
                        SelectedIndex = 2;
                    });
                }
                return m_light_spot_command;
            }
        }

        public DelegateCommand<Object> LightDistantCommand
        {
            get
            {
                if (m_light_distant_command == null)
                {
                    m_light_distant_command = new DelegateCommand<Object>(o => {
                        Interop.LcReLightTool.Instance().MakeDistantLight();
                        m_active_light_type = LcOpLightItemLightItemType.LcOpLightItemDistantItem;
                        OnPropertyChanged(PropertyUtils.GetName(() => CreateLightButtonIcon));
                        SelectedIndex = 2;
                    });
                }
                return m_light_distant_command;
            }
        }

        public DelegateCommand<Object> LightWebCommand
        {
            get
            {
                if (m_light_web_command == null)
                {
                    m_light_web_command = new DelegateCommand<Object>(o => {
                        Interop.LcReLightTool.Instance().MakeWebLight();
                        m_active_light_type = LcOpLightItemLightItemType.LcOpLightItemWebItem;
                        OnPropertyChanged(PropertyUtils.GetName(() => CreateLightButtonIcon));
                        SelectedIndex = 2;
                    });
                }
                return m_light_web_command;
            }
        }

        public DelegateCommand<Object> SetLocationCommand
        {
            get
            {
                if (m_set_location_command == null)
                {
                    // Builds a fresh LocationVM on every execution and shows it through
                    // ShowDialog. Nothing from the dialog is read back here.
                    m_set_location_command = new DelegateCommand<Object>(o =>
                    {
                        LocationVM vm = new LocationVM();
                        vm.ShowDialog();
                    });
                }
                return m_set_location_command;
            }
        }

        #endregion
    }
}
