/*
 * Presents one scene light as a bindable view model: it holds the light's name, type, on state and
 * guid, and builds grouped property rows from the light stored in the main document. Row values
 * and all document writes come from looking the light up by its guid, so no light object is kept
 * between calls. Edits arrive through OnPropertyCallBack from the rows, or through IsOn and
 * SetLightStatus; each copies the stored light, changes the copy and submits it with
 * TryEditLightCopy, or TryRenameLight for names. IsOn and the callback wrap that submission in
 * BeginEdit/EndEdit. Equality and hashing go by guid alone.
 */
using System;
using System.Collections.ObjectModel;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    public class LightVM : BaseVM
    {
        private string m_light_name;
        /// <summary>
        /// Key for every document lookup in this class and the only input to Equals and
        /// GetHashCode; it is set once in the constructor and never changed.
        /// </summary>
        private Guid m_light_item_guid;
        /// <summary>
        /// Cached on state; OnPropertyCallBack writes it into every light copy it submits, so it
        /// must track the document's state.
        /// </summary>
        private bool m_is_on;
        private LcOpLightItemLightItemType m_light_type;

        /// <summary>
        /// Target rows kept as fields only for lights that are neither distant nor point, so a
        /// later Targeted toggle can flip their editability; for other lights they stay null.
        /// </summary>
        private PropertyVM m_prop_tar_x;
        private PropertyVM m_prop_tar_y;
        private PropertyVM m_prop_tar_z;

        /// <summary>
        /// Filled once by GeneratePropertyCategories in the constructor; the collection instance is
        /// not replaced afterwards.
        /// </summary>
        private ObservableCollection<PropertyCategoryVM> m_property_categories;

        /// <summary>
        /// The fields must be assigned before GeneratePropertyCategories runs, because it finds the
        /// light through m_light_item_guid; the guid must name a light that exists in the main
        /// document, since the lookup result is used without a null check.
        /// </summary>
        public LightVM(string name, LcOpLightItemLightItemType type, bool isLightOn, Guid guid) : base("LightVM")
        {
            m_light_name = name;
            m_light_type = type;
            m_light_item_guid = guid;
            m_is_on = isLightOn;
            GeneratePropertyCategories();
        }

        public string Name
        {
            get => m_light_name;
            set
            {
                // The comparison ignores case, so renaming "Lamp" to "LAMP" keeps the old value
                // and raises no change. The setter only updates this view model; document renames
                // go through OnPropertyCallBack.
                if (string.Compare(m_light_name, value, true) != 0)
                {
                    m_light_name = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => Name));
                }
            }
        }

        /// <summary>
        /// Returns a component resource path to a 16-pixel icon for binding; light types outside
        /// the four listed give null, so no image is shown.
        /// </summary>
        public object Type
        {
            get
            {
                switch (m_light_type)
                {
                    case LcOpLightItemLightItemType.eLIGHT_ITEM_DISTANT:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Light_Distant_16.ico";
                    case LcOpLightItemLightItemType.eLIGHT_ITEM_POINT:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Light_Point_16.ico";
                    case LcOpLightItemLightItemType.eLIGHT_ITEM_SPOT:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Light_Spot_16.ico";
                    case LcOpLightItemLightItemType.eLIGHT_ITEM_WEB:
                        return "/Pelvotor.Render.Plugin;component/Resources/images/Render_Light_Web_16.ico";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Localized type label looked up by resource key; any other light type gives an empty
        /// string. The General "Type" row copies this value once when rows are built.
        /// </summary>
        public string TypeString
        {
            get
            {
                switch (m_light_type)
                {
                    case LcOpLightItemLightItemType.eLIGHT_ITEM_DISTANT:
                        return Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.DistantLight.Type");
                    case LcOpLightItemLightItemType.eLIGHT_ITEM_POINT:
                        return Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.PointLight.Type");
                    case LcOpLightItemLightItemType.eLIGHT_ITEM_SPOT:
                        return Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.SpotLight.Type");
                    case LcOpLightItemLightItemType.eLIGHT_ITEM_WEB:
                        return Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.WebLight.Type");
                    default:
                        return string.Empty;
                }
            }
        }

        public Guid LightGuid
        {
            get => m_light_item_guid;
        }

        public bool IsOn
        {
            get => m_is_on;
            set
            {
                // Setting the current value does nothing, so no empty document edit is opened.
                if (value != m_is_on)
                {
                    m_is_on = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => IsOn));

                    // The field is updated first because SetLightItemStatus reads m_is_on, not its
                    // argument; BeginEdit and EndEdit bracket the write as one named document
                    // edit.
                    var document = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                    document.BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightSystem.EditLight.UndoInfo"));

                    SetLightItemStatus(value);

                    document.EndEdit();
                }
            }
        }

        public ObservableCollection<PropertyCategoryVM> PropertyCategories
        {
            get => m_property_categories;
        }

        /// <summary>
        /// Same state change as the IsOn setter, including the notification and the document write,
        /// but it opens no BeginEdit/EndEdit pair of its own.
        /// </summary>
        public void SetLightStatus(bool isOn)
        {
            if (m_is_on != isOn)
            {
                m_is_on = isOn;
                OnPropertyChanged(PropertyUtils.GetName(() => IsOn));

                SetLightItemStatus(isOn);
            }
        }

        /// <summary>
        /// Copies the stored light, applies m_is_on to the copy and submits it at the light's index
        /// in the light list. It reads the field rather than isOn, so callers must update m_is_on
        /// first; both callers do. The lookup result is used without a null check, so the light
        /// must still exist.
        /// </summary>
        private void SetLightItemStatus(bool isOn)
        {
            LcOpLightsElement lightsEle = LcOpLightsElement.Get(Autodesk.Pelvotor.Api.Application.MainDocument.State);
            LcOpLightItem original_item = lightsEle.FindLightByGuid(m_light_item_guid);
            LcOpLightItem edited_item = original_item.CreateCopy() as LcOpLightItem;
            edited_item.SetLightOn(m_is_on);

            GroupItem lightGroup = lightsEle.GetLightList();
            int lightIndex = lightsEle.FindLightIndex(m_light_item_guid);

            // Same part code that OnPropertyCallBack uses when an edit touches neither position
            // nor target.
            var part = LcOpLightItem.GetSavedItemPart((LcOpLightItemLightParts)0x100);
            LcOpLightsElement.TryEditLightCopy(Autodesk.Pelvotor.Api.Application.MainDocument.State, lightGroup, lightIndex, edited_item, part);
        }

        /// <summary>
        /// Builds two categories. General holds name, type, status, then the spot angles for spot
        /// lights, filter colour, intensity, lamp colour and resulting colour, and finally web file
        /// and offsets for web lights. Geometry holds position rows, then target and direction for
        /// distant lights, or target and Targeted for lights that are neither distant nor point.
        /// Rows that pass OnPropertyCallBack report their edits back; rows built without it do not.
        /// </summary>
        private void GeneratePropertyCategories()
        {
            m_property_categories = new ObservableCollection<PropertyCategoryVM>();

            LcOpLightsElement lightsEle = LcOpLightsElement.Get(Autodesk.Pelvotor.Api.Application.MainDocument.State);
            LcOpLightItem lightItem = lightsEle.FindLightByGuid(m_light_item_guid);

            // General category
            PropertyCategoryVM pcaGeneral = new PropertyCategoryVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.PropertyCategory.General.Name"));
            // Name.
            PropertyVM pcGeneralName = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.LightName.Name"), 
                PropertyVM.PropertyType.Text, PropertyVM.PropertyTag.General_Name, lightItem.DisplayName, OnPropertyCallBack);
            // Type.
            PropertyVM pcGeneralType = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.LightType.Name"), 
                PropertyVM.PropertyType.Text, PropertyVM.PropertyTag.General_Type);
            pcGeneralType.IsEditable = false;
            // The Type row is read-only and shows the label derived from the constructor's type,
            // while the branches below use the type read from the stored light.
            pcGeneralType.Value = this.TypeString;

            LcOpLightItemLightItemType light_type = lightItem.GetLightType();
            // Status (LightItem IsOn).
            PropertyVM pcGeneralStatus = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.Status.Name"), 
                PropertyVM.PropertyType.Boolean, PropertyVM.PropertyTag.General_Status, lightItem.GetLightOn(), OnPropertyCallBack);

            // Filter Color.
            PropertyVM pcGeneralFilterColor = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.FilterColor.Name"), 
                PropertyVM.PropertyType.Customization, PropertyVM.PropertyTag.General_Filter_Color, lightItem.GetFilterColor());
            pcGeneralFilterColor.HasColor = true;
            pcGeneralFilterColor.HasButton = true;

            pcaGeneral.Properties.Add(pcGeneralName);
            pcaGeneral.Properties.Add(pcGeneralType);
            pcaGeneral.Properties.Add(pcGeneralStatus);

            // Angles (Spot Light specified).
            if (light_type == LcOpLightItemLightItemType.eLIGHT_ITEM_SPOT)
            {
                // Angles are stored in radians and shown in degrees: a stored π/4 shows as 45.
                // Both angle rows report edits, which OnPropertyCallBack clamps and keeps apart.
                PropertyVM pcGeneralHostpotAngle = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.HotspotAngle.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.General_Hostpot_Angle, lightItem.GetHotspotAngle() / Math.PI * 180, OnPropertyCallBack);
                PropertyVM pcGeneralFallOffAngle = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.FallOffAngle.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.General_Falloff_Angle, lightItem.GetFalloffAngle() / Math.PI * 180, OnPropertyCallBack);
                pcaGeneral.Properties.Add(pcGeneralHostpotAngle);
                pcaGeneral.Properties.Add(pcGeneralFallOffAngle);
            }

            pcaGeneral.Properties.Add(pcGeneralFilterColor);

            PropertyVM pcGeneralLampIntensity;
            // Only distant lights get an editable numeric intensity row with a callback, and
            // GetIntensitiUnit always labels it "Cd". Other types get a button row with no
            // callback, so their intensity edits never reach OnPropertyCallBack.
            if (light_type == LcOpLightItemLightItemType.eLIGHT_ITEM_DISTANT)
            {
                pcGeneralLampIntensity = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.LampIntensity.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.General_Lamp_Intensity, GetIntensityValue(lightItem), GetIntensitiUnit(lightItem), OnPropertyCallBack);
            }
            else
            {
                pcGeneralLampIntensity = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.LampIntensity.Name"), 
                    PropertyVM.PropertyType.Customization, PropertyVM.PropertyTag.General_Lamp_Intensity, GetIntensityValue(lightItem), GetIntensitiUnit(lightItem));
                pcGeneralLampIntensity.HasButton = true;
            }

            // Lamp Color
            PropertyVM pcGeneralLampColor = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.LampColor.Name"), 
                PropertyVM.PropertyType.Customization, PropertyVM.PropertyTag.General_Lamp_Color, GetLampColor(lightItem));
            // The lamp colour and filter colour rows have no callback, so changes made through
            // them are not written by this class.
            pcGeneralLampColor.HasColor = true;
            pcGeneralLampColor.HasButton = true;

            // Resulting Color
            PropertyVM pcGeneralResultingColor = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.ResultingColor.Name"), 
                PropertyVM.PropertyType.Customization, PropertyVM.PropertyTag.General_Resulting_Color, lightItem.GetResultColor());
            // Resulting colour is display-only, read once from the stored light when the rows are
            // built.
            pcGeneralResultingColor.HasColor = true;
            pcGeneralResultingColor.IsEditable = false;

            pcaGeneral.Properties.Add(pcGeneralLampIntensity);
            pcaGeneral.Properties.Add(pcGeneralLampColor);
            pcaGeneral.Properties.Add(pcGeneralResultingColor);

            // Web lights get a file row and three offset rows; the offset rows carry the Rotate
            // tags, which OnPropertyCallBack maps back to the X, Y and Z of the web offsets.
            if (light_type == LcOpLightItemLightItemType.eLIGHT_ITEM_WEB)
            {
                lightItem.GetWebFile(out var file);
                PropertyVM pcGeneralWebFile = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.WebFile.Name"), 
                    PropertyVM.PropertyType.Customization, PropertyVM.PropertyTag.General_Web_File, file, OnPropertyCallBack);
                pcGeneralWebFile.HasButton = true;

                pcaGeneral.Properties.Add(pcGeneralWebFile);

                var offset = lightItem.GetWebOffsets();
                PropertyVM pcGeneralXOffset = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.OffsetsX.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.General_Rotate_X, offset.X, OnPropertyCallBack);
                PropertyVM pcGeneralYOffset = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.OffsetsY.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.General_Rotate_Y, offset.Y, OnPropertyCallBack);
                PropertyVM pcGeneralZOffset = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.OffsetsZ.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.General_Rotate_Z, offset.Z, OnPropertyCallBack);
                pcaGeneral.Properties.Add(pcGeneralXOffset);
                pcaGeneral.Properties.Add(pcGeneralYOffset);
                pcaGeneral.Properties.Add(pcGeneralZOffset);
            }

            // Geometry category
            PropertyCategoryVM pcaGeometry = new PropertyCategoryVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.PropertyCategory.Geometry.Name"));
            
            // Distant light geometry properties.
            if (light_type == LcOpLightItemLightItemType.eLIGHT_ITEM_DISTANT)
            {
                var position = lightItem.GetPosition();
                PropertyVM pcGeometryX = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.Distant.StartPositionX.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Position_X, position.X, OnPropertyCallBack);
                PropertyVM pcGeometryY = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.Distant.StartPositionY.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Position_Y, position.Y, OnPropertyCallBack);
                PropertyVM pcGeometryZ = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.Distant.StartPositionZ.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Position_Z, position.Z, OnPropertyCallBack);
                pcaGeometry.Properties.Add(pcGeometryX);
                pcaGeometry.Properties.Add(pcGeometryY);
                pcaGeometry.Properties.Add(pcGeometryZ);

                var target = lightItem.GetTarget();
                PropertyVM pcTargetX = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.Distant.TargetPositionX.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Target_X, target.X, OnPropertyCallBack);
                PropertyVM pcTargetY = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.Distant.TargetPositionY.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Target_Y, target.Y, OnPropertyCallBack);
                PropertyVM pcTargetZ = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.Distant.TargetPositionZ.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Target_Z, target.Z, OnPropertyCallBack);
                pcaGeometry.Properties.Add(pcTargetX);
                pcaGeometry.Properties.Add(pcTargetY);
                pcaGeometry.Properties.Add(pcTargetZ);

                var direction = lightItem.GetDirection();
                PropertyVM pcDirectionX = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.Distant.SourcePositionX.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Direction_X, direction.X, OnPropertyCallBack);
                PropertyVM pcDirectionY = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.Distant.SourcePositionY.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Direction_Y, direction.Y, OnPropertyCallBack);
                PropertyVM pcDirectionZ = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.Distant.SourcePositionZ.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Direction_Z, direction.Z, OnPropertyCallBack);
                pcaGeometry.Properties.Add(pcDirectionX);
                pcaGeometry.Properties.Add(pcDirectionY);
                pcaGeometry.Properties.Add(pcDirectionZ);
            }
            else
            {
                var position = lightItem.GetPosition();
                PropertyVM pcGeometryX = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.PositionX.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Position_X, position.X, OnPropertyCallBack);
                PropertyVM pcGeometryY = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.PositionY.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Position_Y, position.Y, OnPropertyCallBack);
                PropertyVM pcGeometryZ = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.PositionZ.Name"), 
                    PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Position_Z, position.Z, OnPropertyCallBack);
                pcaGeometry.Properties.Add(pcGeometryX);
                pcaGeometry.Properties.Add(pcGeometryY);
                pcaGeometry.Properties.Add(pcGeometryZ);

                // Target geometry (not Point Light)
                if (light_type != LcOpLightItemLightItemType.eLIGHT_ITEM_POINT)
                {
                    var target = lightItem.GetTarget();
                    m_prop_tar_x = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.TargetPositionX.Name"), 
                        PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Target_X, target.X, OnPropertyCallBack);
                    m_prop_tar_y = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.TargetPositionY.Name"), 
                        PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Target_Y, target.Y, OnPropertyCallBack);
                    m_prop_tar_z = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.TargetPositionZ.Name"), 
                        PropertyVM.PropertyType.DoubleText, PropertyVM.PropertyTag.Geometry_Target_Z, target.Z, OnPropertyCallBack);
                    PropertyVM pcTargeted = new PropertyVM(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightsSystem.Property.Targeted.Name"), 
                        PropertyVM.PropertyType.Boolean, PropertyVM.PropertyTag.Geometry_Targeted, lightItem.Gettargeted(), OnPropertyCallBack);

                    if (lightItem.Gettargeted())
                    {
                        m_prop_tar_x.IsEditable = true;
                        m_prop_tar_y.IsEditable = true;
                        m_prop_tar_z.IsEditable = true;
                    }
                    else
                    {
                        m_prop_tar_x.IsEditable = false;
                        m_prop_tar_y.IsEditable = false;
                        m_prop_tar_z.IsEditable = false;
                    }

                    pcaGeometry.Properties.Add(m_prop_tar_x);
                    pcaGeometry.Properties.Add(m_prop_tar_y);
                    pcaGeometry.Properties.Add(m_prop_tar_z);
                    pcaGeometry.Properties.Add(pcTargeted);
                }
            }

            // General is added before Geometry, so views that list categories in collection order
            // show General first.
            m_property_categories.Add(pcaGeneral);
            m_property_categories.Add(pcaGeometry);
        }

        /// <summary>
        /// Handles an edit from any row built with this callback: it copies the stored light,
        /// applies the one change named by prop.Tag, and submits the copy in one document edit. The
        /// part code sent with the copy depends on the tag: position edits use one code, target and
        /// direction edits another, and every other tag keeps the default.
        /// </summary>
        private void OnPropertyCallBack(PropertyVM prop)
        {
            // Both early returns come before BeginEdit, so no edit is left open when the row or
            // the light is missing.
            if (prop == null)
                return;

            LcOpLightsElement lights = LcOpLightsElement.Get(Autodesk.Pelvotor.Api.Application.MainDocument.State);
            LcOpLightItem lightItem = lights.FindLightByGuid(m_light_item_guid);
            if (lightItem == null)
                return;

            var document = Autodesk.Pelvotor.Api.Application.MainDocument.State;
            document.BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightSystem.EditLight.UndoInfo"));

            LcOpLightItemLightParts part = (LcOpLightItemLightParts)0x100;
            LcOpLightItem copy_lightItem = lightItem.CreateCopy() as LcOpLightItem;
            // Every submitted copy carries the view model's on state, so any edit also writes
            // m_is_on back to the document.
            copy_lightItem.SetLightOn(m_is_on);

            switch (prop.Tag)
            {
                case PropertyVM.PropertyTag.General_Name:
                    copy_lightItem.DisplayName = (string)prop.Value;
                    break;
                case PropertyVM.PropertyTag.General_Status:
                    // prop.Value must be a boxed bool here, or the cast throws; the field and IsOn
                    // notification are updated so bound controls follow the row.
                    copy_lightItem.SetLightOn((bool)(prop.Value));
                    m_is_on = (bool)prop.Value;
                    OnPropertyChanged(PropertyUtils.GetName(() => IsOn));
                    break;
                case PropertyVM.PropertyTag.General_Glyph_Display:
                    copy_lightItem.SetGlyphDisplay((bool)(prop.Value));
                    break;
                case PropertyVM.PropertyTag.General_Plot_Glyph:
                    copy_lightItem.SetPlotGlyph((bool)(prop.Value));
                    break;
                case PropertyVM.PropertyTag.General_Hostpot_Angle:
                    // Hotspot is clamped to 0 through 159 degrees before conversion; for example
                    // 170 becomes 159, stored as 159/180·π radians.
                    double hostpot = System.Convert.ToDouble(prop.Value);
                    if (hostpot < 0 || hostpot > 159)
                    {
                        if (hostpot < 0)
                        {
                            hostpot = 0;
                        }
                        else if (hostpot > 159)
                        {
                            hostpot = 159;
                        }
                    }
                    double dValue = hostpot / 180.0 * Math.PI;
                    copy_lightItem.SetHotspotAngle(dValue);
                    // If the new hotspot reaches the falloff, falloff is moved to one degree above
                    // it: with falloff 45, a hotspot of 50 sets falloff to 51. The hotspot ceiling
                    // of 159 puts falloff at most at 160, the falloff ceiling.
                    double falloff = copy_lightItem.GetFalloffAngle() / Math.PI * 180;
                    if (hostpot >= falloff)
                    {
                        falloff = hostpot + 1;
                        var dfalloff = falloff / 180.0 * Math.PI;
                        copy_lightItem.SetFalloffAngle(dfalloff);
                    }
                    break;
                case PropertyVM.PropertyTag.General_Falloff_Angle:
                    // Falloff is clamped to 1 through 160 degrees; an entry of 0.5 becomes 1.
                    double falloff_angle = System.Convert.ToDouble(prop.Value);
                    if (falloff_angle < 1 || falloff_angle > 160)
                    {
                        if (falloff_angle < 1)
                        {
                            falloff_angle = 1;
                        }
                        else if (falloff_angle > 160)
                        {
                            falloff_angle = 160;
                        }
                    }
                    double dfalloffVal = falloff_angle / 180.0 * Math.PI;
                    copy_lightItem.SetFalloffAngle(dfalloffVal);
                    // If the new falloff is at or below the hotspot, hotspot drops to one degree
                    // under it: with hotspot 40, a falloff of 30 sets hotspot to 29. The falloff
                    // floor of 1 gives a hotspot of at least 0, the hotspot floor.
                    double hotspot = copy_lightItem.GetHotspotAngle() / Math.PI * 180;
                    if (falloff_angle <= hotspot)
                    {
                        hotspot = falloff_angle - 1;
                        var dhotpot = hotspot / 180.0 * Math.PI;
                        copy_lightItem.SetHotspotAngle(dhotpot);
                    }
                    break;
                case PropertyVM.PropertyTag.General_Rotate_X:
                    var old_point = copy_lightItem.GetWebOffsets();
                    Point3D point = new Point3D(System.Convert.ToDouble(prop.Value), old_point.Y, old_point.Z);
                    copy_lightItem.SetWebOffsets(point);
                    break;
                case PropertyVM.PropertyTag.General_Rotate_Y:
                    var old_point_y = copy_lightItem.GetWebOffsets();
                    Point3D point_y = new Point3D(old_point_y.X, System.Convert.ToDouble(prop.Value), old_point_y.Z);
                    copy_lightItem.SetWebOffsets(point_y);
                    break;
                case PropertyVM.PropertyTag.General_Rotate_Z:
                    var old_point_z = copy_lightItem.GetWebOffsets();
                    Point3D point_z = new Point3D(old_point_z.X, old_point_z.Y, System.Convert.ToDouble(prop.Value));
                    copy_lightItem.SetWebOffsets(point_z);
                    break;
                case PropertyVM.PropertyTag.General_Web_File:
                    copy_lightItem.SetWebFile((string)prop.Value);
                    break;
                // Position edits replace one coordinate, as with offsets, and switch the submitted
                // part code.
                case PropertyVM.PropertyTag.Geometry_Position_X:
                    var position_x = copy_lightItem.GetPosition();
                    Point3D t_position_x = new Point3D(System.Convert.ToDouble(prop.Value), position_x.Y, position_x.Z);
                    copy_lightItem.SetPosition(t_position_x);
                    part = (LcOpLightItemLightParts)0x200;
                    break;
                case PropertyVM.PropertyTag.Geometry_Position_Y:
                    var position_y = copy_lightItem.GetPosition();
                    Point3D t_position_y = new Point3D(position_y.X, System.Convert.ToDouble(prop.Value), position_y.Z);
                    copy_lightItem.SetPosition(t_position_y);
                    part = (LcOpLightItemLightParts)0x200;
                    break;
                case PropertyVM.PropertyTag.Geometry_Position_Z:
                    var position_z = copy_lightItem.GetPosition();
                    Point3D t_position_z = new Point3D(position_z.X, position_z.Y, System.Convert.ToDouble(prop.Value));
                    copy_lightItem.SetPosition(t_position_z);
                    part = (LcOpLightItemLightParts)0x200;
                    break;
                // Target edits replace one coordinate of the target and use the same part code as
                // direction edits.
                case PropertyVM.PropertyTag.Geometry_Target_X:
                    var target_x = copy_lightItem.GetTarget();
                    Point3D t_target_x = new Point3D(System.Convert.ToDouble(prop.Value), target_x.Y, target_x.Z);
                    copy_lightItem.SetTarget(t_target_x);
                    part = (LcOpLightItemLightParts)0x400;
                    break;
                case PropertyVM.PropertyTag.Geometry_Target_Y:
                    var target_y = copy_lightItem.GetTarget();
                    Point3D t_target_y = new Point3D(target_y.X, System.Convert.ToDouble(prop.Value), target_y.Z);
                    copy_lightItem.SetTarget(t_target_y);
                    part = (LcOpLightItemLightParts)0x400;
                    break;
                case PropertyVM.PropertyTag.Geometry_Target_Z:
                    var target_z = copy_lightItem.GetTarget();
                    Point3D t_target_z = new Point3D(target_z.X, target_z.Y, System.Convert.ToDouble(prop.Value));
                    copy_lightItem.SetTarget(t_target_z);
                    part = (LcOpLightItemLightParts)0x400;
                    break;
                // Besides storing the flag, this makes the target rows editable only while the
                // light is targeted; the null checks cover distant and point lights, whose target
                // rows were never stored in the fields.
                case PropertyVM.PropertyTag.Geometry_Targeted:
                    copy_lightItem.SetTargeted((bool)prop.Value);
                    if ((bool)prop.Value == true)
                    {
                        if (m_prop_tar_x != null)
                        {
                            m_prop_tar_x.IsEditable = true;
                        }

                        if (m_prop_tar_y != null)
                        {
                            m_prop_tar_y.IsEditable = true;
                        }

                        if (m_prop_tar_z != null)
                        {
                            m_prop_tar_z.IsEditable = true;
                        }
                    }
                    else
                    {
                        if (m_prop_tar_x != null)
                        {
                            m_prop_tar_x.IsEditable = false;
                        }
                        if (m_prop_tar_y != null)
                        {
                            m_prop_tar_y.IsEditable = false;
                        }
                        if (m_prop_tar_z != null)
                        {
                            m_prop_tar_z.IsEditable = false;
                        }
                    }
                    break;
                // Direction edits apply only when the copy is a distant light; for other types the
                // copy is submitted unchanged with the default part code.
                case PropertyVM.PropertyTag.Geometry_Direction_X:
                    if (copy_lightItem is LcOpLightItemDistant distant)
                    {
                        var direction_x = copy_lightItem.GetDirection();
                        Pelvotor.Api.Vector3D t_d = new Pelvotor.Api.Vector3D(System.Convert.ToDouble(prop.Value), direction_x.Y, direction_x.Z);
                        distant.SetDirection(t_d);
                        part = (LcOpLightItemLightParts)0x400;
                        copy_lightItem = distant;
                    }
                    break;
                case PropertyVM.PropertyTag.Geometry_Direction_Y:
                    if (copy_lightItem is LcOpLightItemDistant distant_y)
                    {
                        var direction_y = copy_lightItem.GetDirection();
                        Pelvotor.Api.Vector3D t_d = new Pelvotor.Api.Vector3D(direction_y.X, System.Convert.ToDouble(prop.Value), direction_y.Z);
                        distant_y.SetDirection(t_d);
                        part = (LcOpLightItemLightParts)0x400;
                        copy_lightItem = distant_y;
                    }
                    break;
                case PropertyVM.PropertyTag.Geometry_Direction_Z:
                    if (copy_lightItem is LcOpLightItemDistant distant_z)
                    {
                        var direction_z = copy_lightItem.GetDirection();
                        Pelvotor.Api.Vector3D t_d = new Pelvotor.Api.Vector3D(direction_z.X, direction_z.Y, System.Convert.ToDouble(prop.Value));
                        distant_z.SetDirection(t_d);
                        part = (LcOpLightItemLightParts)0x400;
                        copy_lightItem = distant_z;
                    }
                    break;
                // Only a distant light's intensity is written, as its multiplier; for other types
                // the copy is submitted unchanged.
                case PropertyVM.PropertyTag.General_Lamp_Intensity:
                    if (copy_lightItem is LcOpLightItemDistant)
                    {
                        copy_lightItem.SetMultiplier(System.Convert.ToDouble(prop.Value));
                    }
                    break;
                // No change is made for these tags, but the copy, with the current on state, is
                // still submitted below.
                case PropertyVM.PropertyTag.Attenuation_Type:
                    break;
                default:
                    break;
            }

            // The light list and index are read from the same lights element the light was found
            // in, so the submission targets the item that was copied.
            var lightGroup = lights.GetLightList();
            int lightIndex = lights.FindLightIndex(m_light_item_guid);

            // A name edit is sent through TryRenameLight with just the new display name instead of
            // submitting the whole copy.
            if (prop.Tag == PropertyVM.PropertyTag.General_Name)
            {
                LcOpLightsElement.TryRenameLight(document, lightGroup, lightIndex, copy_lightItem.DisplayName);
            }
            else
            {
                LcOpLightsElement.TryEditLightCopy(document, lightGroup, lightIndex, copy_lightItem, LcOpLightItem.GetSavedItemPart(part));
            }

            // Closes the edit opened above; every path that passed the early returns reaches this
            // line.
            document.EndEdit();
        }

        /// <summary>
        /// Builds the lamp colour row value. When the temperature preset equals
        /// eLIGHT_ITEM_PRESET_TOT, the label is the light's temperature with " K" and the colour
        /// comes from that temperature, so 3200 gives "3200 K". Any other preset supplies its own
        /// label and colour.
        /// </summary>
        private object GetLampColor(LcOpLightItem item)
        {
            string strName;
            Pelvotor.Api.Color color = Pelvotor.Api.Color.White;
            if (item.GetTempPresets() == LcOpLightItemLightTempPresets.eLIGHT_ITEM_PRESET_TOT)
            {
                strName = item.GetLightTemperature().ToString() + " K";
                color = item.GetKelvinRGBColor(item.GetLightTemperature());
            }
            else
            {
                strName = item.GetPresetString(item.GetTempPresets());
                color = item.GetPresetColor(item.GetTempPresets());
            }

            return new NWLampColor(color, strName);
        }

        /// <summary>
        /// Distant lights are always labelled "Cd". Other lights map their intensity units to a
        /// short label, and the default units give an empty label. An unlisted unit keeps "Cd".
        /// </summary>
        private string GetIntensitiUnit(LcOpLightItem light_item)
        {
            string unit = "Cd";
            if (light_item.GetLightType() == LcOpLightItemLightItemType.eLIGHT_ITEM_DISTANT)
            {
                unit = "Cd";
            }
            else
            {
                switch (light_item.GetIntensityUnits())
                {
                    case LcOpLightItemLightIntensityUnits.eLIGHT_ITEM_CANDELA_UNITS:
                        unit = "Cd";
                        break;
                    case LcOpLightItemLightIntensityUnits.eLIGHT_ITEM_LUMEN_UNITS:
                        unit = "Lm";
                        break;
                    case LcOpLightItemLightIntensityUnits.eLIGHT_ITEM_LUX_UNITS:
                        unit = "Lx";
                        break;
                    case LcOpLightItemLightIntensityUnits.eLIGHT_ITEM_DEFAULT_UNITS:
                        unit = "";
                        break;
                    case LcOpLightItemLightIntensityUnits.eLIGHT_ITEM_WATTS_UNITS:
                        unit = "wt";
                        break;
                    default:
                        break;
                }
            }
            return unit;
        }

        /// <summary>
        /// Returns text for the intensity row: the multiplier for distant lights and the intensity
        /// for other types, each formatted with ToString.
        /// </summary>
        private string GetIntensityValue(LcOpLightItem light_item)
        {
            string intensity = string.Empty;
            if (light_item.GetLightType() == LcOpLightItemLightItemType.eLIGHT_ITEM_DISTANT)
            {
                intensity = light_item.GetMultiplier().ToString();
            }
            else
            {
                intensity = light_item.GetIntensity().ToString();
            }
            return intensity;
        }

        /// <summary>
        /// Hashes the guid only, matching Equals, so two view models for the same light fall into
        /// the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return m_light_item_guid.GetHashCode();
        }

        /// <summary>
        /// Two view models are equal when they wrap the same light guid, whatever their name, type
        /// or on state; any object that is not a LightVM, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var t = obj as LightVM;
            if (t == null)
                return false;

            return (t.LightGuid == m_light_item_guid);
        }
    }
}
