/*
 * Greyscale pixel-shader effect, plus a markup extension that hands out one shared instance. The
 * static constructor loads and freezes the compiled shader once from the assembly's resources.
 * Each effect binds that shader, registers its input on sampler register 0 and freezes itself,
 * which lets one instance be shared.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public class GreyscaleEffect : ShaderEffect
    {
        static GreyscaleEffect()
        {
            InputProperty = RegisterPixelShaderSamplerProperty("Input", typeof(GreyscaleEffect), 0);

            m_pixel_shader = new PixelShader();
            m_pixel_shader.UriSource = new Uri(@"/pelvotor.gui.common;component/wpf/effects/greyscale_shader.ps",
                                               UriKind.Relative);
            m_pixel_shader.Freeze();
        }

        public GreyscaleEffect()
        {
            PixelShader = m_pixel_shader;
            // Pushes the Input sampler's current value to the shader before freezing, after which
            // it can no longer change.
            UpdateShaderValue(InputProperty);
            this.Freeze();
        }

        private static DependencyProperty InputProperty { get; set; }

        private static PixelShader m_pixel_shader; // Shared by all instances of this class
    }

    [MarkupExtensionReturnType(typeof(GreyscaleEffect))]
    public class GreyscaleEffectExtension : MarkupExtension
    {
        public GreyscaleEffectExtension()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Created on first use and returned to every later caller.
            if (m_effect == null)
            {
                m_effect = new GreyscaleEffect();
            }

            return m_effect;
        }

        private static GreyscaleEffect m_effect; // Shared by all instances of this class
    }
}
