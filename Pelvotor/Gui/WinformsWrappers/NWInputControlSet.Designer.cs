using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Physical;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
    public class NWInputControlSet : UserControl
    {
        private TableLayoutPanel layoutManager;

        public NWInputControlSet()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            layoutManager = new TableLayoutPanel();
            SuspendLayout();
            layoutManager.SuspendLayout();

            //
            // Table layout panel
            //
            layoutManager.AutoSize = true;
            layoutManager.Padding = PhysControl.ContainerPadding;
            layoutManager.Dock = DockStyle.Top;

            layoutManager.ColumnCount = 3;
            layoutManager.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layoutManager.ColumnStyles.Add(new ColumnStyle(SizeType.Percent));
            layoutManager.ColumnStyles[1].Width = 100;
            layoutManager.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            //
            // NWInputControlSet
            //
            AutoSize = true;
            Padding = PhysControl.ContainerPadding;
            Controls.Add(layoutManager);
            layoutManager.ResumeLayout();
            ResumeLayout(false);
        }


        public void Add(Logic.LogInputControl option)
        {
            SuspendLayout();
            layoutManager.SuspendLayout();

            // Create additional row
            layoutManager.RowCount++;
            layoutManager.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            int rIndex = layoutManager.RowCount - 1;

            // Create all logical and physical controls
            Control logLabel = CreateControl(option.Label);
            Control logInputControl = CreateControl(option.InputControl);
            Control logButton = CreateControl(option.Button);

            // Put controls in their respective locations
            Type inputControlType = option.ControlType;
            if (logLabel != null)
            {
                layoutManager.Controls.Add(logLabel);
                logLabel.Anchor = AnchorStyles.Right;
                layoutManager.SetCellPosition(logLabel, new TableLayoutPanelCellPosition(0, rIndex));
            }
            if (logInputControl != null)
            {
                layoutManager.Controls.Add(logInputControl);
                logInputControl.Dock = DockStyle.Top;
                if (inputControlType == typeof(Logic.LogTextBox))
                {
                    logInputControl.Dock = DockStyle.Fill;
                }

                layoutManager.SetCellPosition(logInputControl, new TableLayoutPanelCellPosition(1, rIndex));
            }
            if (logButton != null)
            {
                layoutManager.Controls.Add(logButton);
                layoutManager.SetCellPosition(logButton, new TableLayoutPanelCellPosition(2, rIndex));
            }

            layoutManager.MinimumSize = layoutManager.PreferredSize;
            layoutManager.ResumeLayout();

            // Change size then minimum to refresh size
            ClientSize = layoutManager.MinimumSize;
            MinimumSize = Size;

            ResumeLayout();
        }


        private Control CreateControl(Interface.ILogicalControl logCtrl)
        {
            if (logCtrl == null)
            {
                return null;
            }

            // Create the physical control
            Interface.IPhysicalControl physCtrl;
            NWControlFactory.GetControlFactory().CreateControl(ref logCtrl, out physCtrl);

            if (physCtrl != null)
            {
                logCtrl.LogicChanged += physCtrl.EventReceiver; // Logical to Physical
                physCtrl.BaseControlEvent += logCtrl.EventReceiver; // Physical to Logical
                if (physCtrl is PhysControl basePhysCtrl)
                {
                    Control ctrl = basePhysCtrl.BaseCtrl;
                    if (ctrl.AutoSize)
                    {
                        // Refresh minimum size
                        ctrl.MinimumSize = ctrl.PreferredSize;
                    }

                    return ctrl;
                }
            }

            return null;
        }
    }
}
