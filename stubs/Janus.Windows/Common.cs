// Stand-in for Janus.Windows.UI / Janus.Windows.Common (shared enums, format styles, super tips):
// a plain WinForms replacement with only the members the program calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI
{
    /// <summary>A three-state setting: Default inherits the owner's value.</summary>
    public enum InheritableBoolean { Default, True, False }

    public enum VisualStyle { Standard, Office2003, Office2007, VS2005 }

    public enum BackgroundGradientMode { None, Vertical, Horizontal }

    /// <summary>How menus open.</summary>
    public enum DropDownAnimation { System, None, Unfold, Slide, Fade, Random }

    /// <summary>Colours and gradient of a drawn area.</summary>
    public class FormatStyle
    {
        public Color BackColor { get; set; } = Color.Empty;
        public Color BackColorGradient { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public BackgroundGradientMode BackgroundGradientMode { get; set; }
        public float BlendGradient { get; set; }
    }

    internal static class Inheritable
    {
        public static bool Resolve(InheritableBoolean value, bool inherited)
        {
            return value == InheritableBoolean.Default ? inherited : value == InheritableBoolean.True;
        }
    }
}

namespace Janus.Windows.Common
{
    /// <summary>The text a super tip shows.</summary>
    public class SuperTipSettings
    {
        public string Text { get; set; }
        public string HeaderText { get; set; }
    }

    /// <summary>Rich tooltips, shown here through a WinForms ToolTip.</summary>
    public class JanusSuperTip : Component
    {
        private readonly ToolTip m_tip = new ToolTip();
        private Control m_shown_on;

        public JanusSuperTip() { }

        public JanusSuperTip(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        /// <summary>Shows tips even while the form is not active.</summary>
        public bool ShowAlways
        {
            get { return m_tip.ShowAlways; }
            set { m_tip.ShowAlways = value; }
        }

        public int InitialDelay
        {
            get { return m_tip.InitialDelay; }
            set { m_tip.InitialDelay = value; }
        }

        /// <summary>Attaches the tip to a control; null settings remove it.</summary>
        public void SetSuperTip(Control control, SuperTipSettings settings)
        {
            if (control == null)
                return;
            m_tip.SetToolTip(control, settings == null ? null : settings.Text);
        }

        /// <summary>Shows the tip at a screen position, over the form that holds that point.</summary>
        public void Show(SuperTipSettings settings, Point screenPosition)
        {
            HideActiveToolTip();
            Form owner = Form.ActiveForm;
            if (owner == null || settings == null)
                return;
            m_shown_on = owner;
            m_tip.Show(settings.Text ?? string.Empty, owner, owner.PointToClient(screenPosition));
        }

        public void HideActiveToolTip()
        {
            if (m_shown_on != null)
            {
                m_tip.Hide(m_shown_on);
                m_shown_on = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_tip.Dispose();
            base.Dispose(disposing);
        }
    }
}
