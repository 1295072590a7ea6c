// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcReLightTool, the renderer's light tool: the light
// glyphs shown in the view or not, the light picked in the view, and making lights. The engine's tool
// places a new light interactively in the 3D view; there is no view here, so a new light is put in
// the main document's lights at the origin and picked.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcReLightTool
    {
        private static readonly LcReLightTool s_instance = new LcReLightTool();

        private bool m_glyphs;
        private LcOpLightItem m_selected;

        private LcReLightTool()
        {
        }

        public static LcReLightTool Instance()
        {
            return s_instance;
        }

        public bool IsLightGlyphEnabled() { return m_glyphs; }
        public void EnableLightGlyph(bool on) { m_glyphs = on; }

        public void SelectedLightChanged(LcOpLightItem light) { m_selected = light; }
        public LcOpLightItem GetSelectedLightItem() { return m_selected; }

        public void MakePointLight() { Make(LcOpLightItemLightItemType.eLIGHT_ITEM_POINT, "Point Light"); }
        public void MakeSpotLight() { Make(LcOpLightItemLightItemType.eLIGHT_ITEM_SPOT, "Spot Light"); }
        public void MakeDistantLight() { Make(LcOpLightItemLightItemType.eLIGHT_ITEM_DISTANT, "Distant Light"); }
        public void MakeWebLight() { Make(LcOpLightItemLightItemType.eLIGHT_ITEM_WEB, "Web Light"); }

        private void Make(LcOpLightItemLightItemType type, string name)
        {
            var lights = LcOpLightsElement.Get(Application.MainDocument.State);
            var light = LcOpLightItem.Create(type, name);
            lights.AddLight(light);
            m_selected = light;
            RenderInteropExtensions.RaiseLightItemSelectedChanged();
        }
    }
}
