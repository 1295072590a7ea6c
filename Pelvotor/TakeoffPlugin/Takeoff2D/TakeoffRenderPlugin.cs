/*
 * Draws every takeoff markup in the overlay pass, in layers. The layers are optional viewport
 * bounds, then non-selected markups, then selected markups in window context, then the selected
 * markups' vertex backgrounds at the HighlightVertex level. Last come the takeoff and
 * customize-scale tools when they are not the active document tool. BeginOverlayRender and
 * EndOverlayRender bracket the whole pass. The plugin reports an empty bounding box and draws
 * nothing in Render.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
    [PluginAttribute("Takeoff2DRender", "Pelvotor")]
    [Autodesk.Pelvotor.Internal.ApiImplementation.PluginLicenseAttribute("YOUR_PLUGIN_LICENSE_KEY")]
    public class TakeoffRenderPlugin : Autodesk.Pelvotor.Api.Plugins.RenderPlugin
    {
        /// <summary>
        /// Raised at the start and the end of each OverlayRender with EventArgs.Empty. The null
        /// checks make it fine for no one to subscribe.
        /// </summary>
        public event EventHandler BeginOverlayRender;
        public event EventHandler EndOverlayRender;

        public TakeoffRenderPlugin() : base()
        {
        }

        /// <summary>
        /// Reports an empty box, contributing no extent of its own.
        /// </summary>
        public override BoundingBox3D MakeRenderBoundingBox(View viewer)
        {
            return BoundingBox3D.Empty;
        }

        public override void OverlayRender(View view, Graphics graphics)
        {
            if (BeginOverlayRender != null)
            {
                BeginOverlayRender(this, EventArgs.Empty);
            }

            ITakeoffGraphics gg = new TakeoffGraphics(graphics, view);

            // Markups come from the shared UI instance's manager, so this plugin holds no markup
            // state.
            TakeoffMarkupManager manager = TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager;

            // Initialized before any drawing, so sizes and options used below, such as
            // ShowViewportBoundsOption and VertexPixelSize, match this view.
            Takeoff2DDrawOptions.instance.Initialize(view);

            // draw viewport bounds
            if (Takeoff2DDrawOptions.instance.ShowViewportBoundsOption)
            {
                DrawViewport(manager, gg);
            }

            // calculate container bounding box in camera space
            var min = Takeoff2DMarkupUtility.WindowToCameraSpace(view.Viewer, new Point2D(0, 0));
            var max = Takeoff2DMarkupUtility.WindowToCameraSpace(view.Viewer, new Point2D(1, 1));
            BoundingBox2D container = new BoundingBox2D(min);
            container.Add(max);

            gg.BeginGL();
            manager.DrawNonSelected(gg, container);
            gg.EndGL();

            if (manager.SelectedMarkupCount > 0)
            {
                // draw selected markups in window space with hover color, which will draw them above others,
                // and can highlight them accurately without z-finghting.
                gg.BeginWindowContext();
                gg.BeginGL();
                manager.DrawSelected(gg, container);
                gg.EndGL();
                gg.EndWindowContext();
            }

            // draw selected markup's highlighted vertices and their backgrounds
            if (manager.SelectedMarkupCount > 0)
            {
                // A separate graphics wrapper is built at the HighlightVertex level for the vertex
                // backgrounds.
                DrawVerticesBackground(manager, new TakeoffGraphics(graphics, view, OverlayRenderLevel.HighlightVertex), container);
            }

            // A tool that is the active document tool is rendered by Pelvotor itself. Only an
            // inactive tool still in a markup mode is drawn here, to avoid drawing it twice.
            var toolPlugin = TakeoffToolPlugin.GetCurrentDocumentToolPlugin() as TakeoffToolPlugin;
            if (toolPlugin == null)
            {
                toolPlugin = TakeoffToolPlugin.GetTakeoffToolPlugin() as TakeoffToolPlugin;
                if (toolPlugin != null && toolPlugin.GetMarkupMode() != MarkupToolMode.None)
                {
                    gg.BeginWindowContext();
                    toolPlugin.OverlayRender(view, graphics);
                    gg.EndWindowContext();
                }
            }

            // Same pattern as the takeoff tool. An active scale tool is skipped here, and the "as"
            // cast also yields null when another plugin is active. In that case the scale tool is
            // loaded and drawn only if its markup mode is not None.
            var customizeScaleToolPlugin = CustomizeScaleToolPlugin.GetCurrentDocumentToolPlugin() as CustomizeScaleToolPlugin;
            if (customizeScaleToolPlugin == null)
            {
                customizeScaleToolPlugin = CustomizeScaleToolPlugin.GetCustomizeScaleToolPlugin() as CustomizeScaleToolPlugin;
                if (customizeScaleToolPlugin != null && customizeScaleToolPlugin.GetMarkupMode() != MarkupToolMode.None)
                {
                    gg.BeginWindowContext();
                    customizeScaleToolPlugin.OverlayRender(view, graphics);
                    gg.EndWindowContext();
                }
            }

            if (EndOverlayRender != null)
            {
                EndOverlayRender(this, EventArgs.Empty);
            }
        }

        public override void Render(View view, Graphics graphics)
        {
            // do nothing
        }

        private void DrawVerticesBackground(TakeoffMarkupManager manager, ITakeoffGraphics g, BoundingBox2D container)
        {
            g.BeginWindowContext();
            g.BeginGL();
            manager.DrawVerticesBackground(g, container);
            g.EndGL();
            g.EndWindowContext();
        }

        /// <summary>
        /// Does nothing without sheet info. Each viewport's min and max corners are mapped through
        /// the sheet transform and drawn as an unfilled red stippled rectangle.
        /// </summary>
        private void DrawViewport(TakeoffMarkupManager manager, ITakeoffGraphics g)
        {
            Takeoff2DSheetInfo sht = manager.SheetInfo;
            if (sht == null)
            {
                return;
            }

            g.BeginWindowContext();
            g.BeginGL();
            g.Color(Color.Red, 2.0);
            g.LineWidth(2.0);
            g.LineStipple(1, 0xf0f0);

            var shtTR = sht.Transform;
            foreach (var vp in sht.Viewports)
            {
                // Composes a translation to the corner, with z set to 1.0, with the sheet
                // transform, and reads the result's translation as the transformed corner.
                var minTr = Transform3D.CreateTranslation(new Vector3D(vp.MinPoint.X, vp.MinPoint.Y, 1.0));
                var trMin = Transform3D.Multiply(minTr, shtTR);
                Vector3D min = trMin.Translation;

                var maxTr = Transform3D.CreateTranslation(new Vector3D(vp.MaxPoint.X, vp.MaxPoint.Y, 1.0));
                var trMax = Transform3D.Multiply(maxTr, shtTR);
                Vector3D max = trMax.Translation;

                // Example: VertexPixelSize 6 and VertexSize 3 give a thickness of 6 / 3 * 12 = 24.
                var thickness = Takeoff2DDrawOptions.instance.VertexPixelSize / Takeoff2DDrawOptions.instance.VertexSize * 12.0;
                g.Rectangle(new Point2D(min.X, min.Y), new Point2D(max.X, max.Y), false, thickness);
            }
            g.EndGL();
            g.EndWindowContext();
        }
    }
}
