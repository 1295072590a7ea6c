// Stand-in for the Syncfusion WinForms colour picker: ColorPickerButton, its ColorUI panel and the
// PopupControlContainer that shows the panel under the button. A working WinForms replacement: the
// button drops the panel down, a click on a swatch picks that colour and closes the drop-down.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.ColorUIControl;

namespace Syncfusion.Windows.Forms.ColorUIControl
{
    [Flags]
    public enum ColorUIGroups
    {
        None = 0,
        CustomColors = 1,
        StandardColors = 2,
        SystemColors = 4,
        UserColors = 8
    }

    /// <summary>The swatch panel of a colour picker.</summary>
    public class ColorUIPanel : Panel
    {
        private const int SwatchSize = 16;
        private const int UserColorCount = 16;
        private static readonly Color[] StandardColors =
        {
            Color.Black, Color.Gray, Color.Maroon, Color.Olive, Color.Green, Color.Teal, Color.Navy, Color.Purple,
            Color.White, Color.Silver, Color.Red, Color.Yellow, Color.Lime, Color.Aqua, Color.Blue, Color.Fuchsia
        };

        public ColorUIPanel()
        {
            UserCustomColors = new List<Color>();
            for (int i = 0; i < UserColorCount; ++i)
                UserCustomColors.Add(Color.White);
            Size = new Size(8 * SwatchSize + 8, 4 * SwatchSize + 8);
        }

        /// <summary>
        /// Stored only, since this panel has no tabs, while Syncfusion gives its user colour tab
        /// the name set in UserTabName.
        /// </summary>
        public string UserTabName { get; set; }
        public bool UserColorsStretchOnResize { get; set; }
        public bool ShowUserSelectionColors { get; set; }
        public List<Color> UserCustomColors { get; private set; }

        internal event EventHandler<ColorEventArgs> ColorPicked;

        private Color SwatchAt(int index)
        {
            return index < StandardColors.Length ? StandardColors[index] : UserCustomColors[index - StandardColors.Length];
        }

        private int SwatchCount
        {
            get { return StandardColors.Length + UserCustomColors.Count; }
        }

        private Rectangle SwatchBounds(int index)
        {
            return new Rectangle(4 + (index % 8) * SwatchSize, 4 + (index / 8) * SwatchSize, SwatchSize - 2, SwatchSize - 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < SwatchCount; ++i)
            {
                using (var brush = new SolidBrush(SwatchAt(i)))
                    e.Graphics.FillRectangle(brush, SwatchBounds(i));
                e.Graphics.DrawRectangle(Pens.DimGray, SwatchBounds(i));
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            for (int i = 0; i < SwatchCount; ++i)
            {
                if (SwatchBounds(i).Contains(e.Location))
                {
                    PickColor(SwatchAt(i));
                    return;
                }
            }
        }

        internal void PickColor(Color color)
        {
            ColorPicked?.Invoke(this, new ColorEventArgs(color));
        }
    }

    internal class ColorEventArgs : EventArgs
    {
        public ColorEventArgs(Color color) { Color = color; }
        public Color Color { get; private set; }
    }
}

namespace Syncfusion.Windows.Forms
{
    public class PopupClosedEventArgs : EventArgs
    {
        public PopupClosedEventArgs(PopupCloseType popupCloseType) { PopupCloseType = popupCloseType; }
        public PopupCloseType PopupCloseType { get; private set; }
    }

    public enum PopupCloseType
    {
        Done,
        Canceled,
        Deactivated
    }

    public delegate void PopupClosedEventHandler(object sender, PopupClosedEventArgs args);

    /// <summary>A control shown in a drop-down under its owner.</summary>
    public class PopupControlContainer : UserControl
    {
        private ToolStripDropDown m_dropDown;
        private PopupCloseType m_closeType = PopupCloseType.Deactivated;

        public event CancelEventHandler BeforePopup;
        public event CancelEventHandler BeforeCloseUp;
        public event PopupClosedEventHandler CloseUp;

        public bool IsShowing
        {
            get { return m_dropDown != null && m_dropDown.Visible; }
        }

        public void ShowPopup(Control owner, Point screenLocation)
        {
            var args = new CancelEventArgs();
            BeforePopup?.Invoke(this, args);
            if (args.Cancel)
                return;

            m_closeType = PopupCloseType.Deactivated;
            m_dropDown = new ToolStripDropDown { AutoSize = true, Padding = Padding.Empty };
            m_dropDown.Items.Add(new ToolStripControlHost(this) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = Size });
            m_dropDown.Closing += OnDropDownClosing;
            m_dropDown.Closed += OnDropDownClosed;
            m_dropDown.Show(owner, owner.PointToClient(screenLocation));
        }

        public void HidePopup(PopupCloseType closeType)
        {
            m_closeType = closeType;
            m_dropDown?.Close();
        }

        private void OnDropDownClosing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            var args = new CancelEventArgs();
            BeforeCloseUp?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        private void OnDropDownClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            var dropDown = m_dropDown;
            m_dropDown = null;
            // The host gives this control back before the drop-down goes, so it can be shown again.
            if (dropDown != null)
            {
                var host = (ToolStripControlHost)dropDown.Items[0];
                dropDown.Items.Clear();
                host.Control.Parent = null;
                dropDown.Dispose();
            }
            CloseUp?.Invoke(this, new PopupClosedEventArgs(m_closeType));
        }
    }

    /// <summary>A button that drops down a colour panel and shows the colour picked from it.</summary>
    public class ColorPickerButton : Button
    {
        private readonly PopupControlContainer m_popup = new PopupControlContainer();
        private Color m_selectedColor = Color.Black;
        private bool m_selectedAsBackcolor;

        public ColorPickerButton()
        {
            ColorUI = new ColorUIPanel { Dock = DockStyle.Fill };
            m_popup.Size = ColorUI.Size;
            m_popup.Controls.Add(ColorUI);
            ColorUI.ColorPicked += (sender, e) =>
            {
                SelectedColor = e.Color;
                ColorSelected?.Invoke(this, EventArgs.Empty);
                m_popup.HidePopup(PopupCloseType.Done);
            };
        }

        public ColorUIPanel ColorUI { get; private set; }

        /// <summary>
        /// The panel shows the same standard and user swatches whatever this is set to, unlike
        /// Syncfusion, which shows only the chosen colour groups.
        /// </summary>
        public ColorUIGroups ColorGroups { get; set; }

        public bool SelectedAsBackcolor
        {
            get { return m_selectedAsBackcolor; }
            set
            {
                m_selectedAsBackcolor = value;
                if (value)
                    BackColor = m_selectedColor;
            }
        }

        public Color SelectedColor
        {
            get { return m_selectedColor; }
            set
            {
                m_selectedColor = value;
                if (m_selectedAsBackcolor)
                    BackColor = value;
            }
        }

        public event EventHandler ColorSelected;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (!m_popup.IsShowing)
                m_popup.ShowPopup(this, PointToScreen(new Point(0, Height)));
        }
    }
}
