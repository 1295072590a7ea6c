/*
 * Lays out a caption label, an optional capture check box and any number of entry bars in one
 * left-to-right flow panel. Change events from watched bars are passed on through ControlChanged
 * only while capture is on or SendChangeAlways is set, and toggling the check box raises
 * CaptureChanged. Setting Enabled cascades to every added bar and the check box.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Common
{
	public class EntryControlBar : LogContainer
	{
		private LogCheckBox m_checkbox;
		private List<BarEntryControl> m_bars = new List<BarEntryControl>();
		private IControlLayout m_local_layout;
		private LogLabel m_label;

		/// <summary>
		/// When true, changes are passed on even with the capture box unchecked.
		/// </summary>
		private bool m_always_send_change = false;

		public EntryControlBar(string caption, bool captureToggle)
		{
			this.InternalSpacing = false;
			m_local_layout = Layout.AddFlowPanel(LayoutDirection.LeftToRight, false);
			m_label = new LogLabel();
			AddControl(m_label);
			var l_layout = LocalLayout.AddControl(m_label);
			if(!String.IsNullOrEmpty(caption))
			{
				m_label.Text = caption;
			}
			l_layout.LayoutProperties.VerticalAlignment = AlignV.Center;
			l_layout.LayoutProperties.HorizontalAlignment = AlignH.Right;
			if(captureToggle)
			{
				m_checkbox = new LogCheckBox();
				AddControl(m_checkbox);
				var cb_layout = LocalLayout.AddControl(m_checkbox);
				m_checkbox.ToolTip = Application.Resources.GetStringSafe("RoamerGUI_Capture");
				// Starts checked, so changes are passed on by default.
				m_checkbox.CheckState = NWCheckState.Checked;
				cb_layout.LayoutProperties.VerticalAlignment = AlignV.Center;
				m_checkbox.CheckStateEvent += m_checkbox_CheckStateEvent;
			}
		}

		public ILogicalControl LabelControl
		{
			get
			{
				return m_label;
			}
		}

		public ILogicalControl CheckBoxControl
		{
			get
			{
				return m_checkbox;
			}
		}

		private void AddBarInner(BarEntryControl bar, bool addWatcher)
		{
			this.AddControl(bar);
			var layout = LocalLayout.AddControl(bar);
			layout.LayoutProperties.VerticalAlignment = AlignV.Center;
			if(addWatcher)
			{
				bar.ControlChanged += sub_ControlChanged;
			}
			m_bars.Add(bar);
		}

		public void AddBar(BarEntryControl bar)
		{
			AddBar(bar, true);
		}

		/// <summary>
		/// Places the bar beside the label: in this container normally, or in whichever container
		/// now holds the label if it has been moved. Either way its layout goes into LocalLayout
		/// and it joins m_bars for Enabled. Throws when the label's parent is not a container.
		/// </summary>
		public void AddBar(BarEntryControl bar, bool addWatcher)
		{
			if(m_label.ParentControl == this)
			{
				AddBarInner(bar, addWatcher);
				return;
			}
			var control = m_label.ParentControl as ILogicalContainer;
			if(control == null)
			{
				throw new Exception("Attempt to add control bar to non-container.");
			}
			control.AddControl(bar);
			var layout = LocalLayout.AddControl(bar);
			layout.LayoutProperties.VerticalAlignment = AlignV.Center;
			if(addWatcher)
			{
				bar.ControlChanged += sub_ControlChanged;
			}
			m_bars.Add(bar);
		}

		public VecEntryControl AddVecBar(string[] captions)
		{
			VecEntryControl bar = new VecEntryControl();
			bar.SetCaptions(captions);
			AddBar(bar);
			return bar;
		}

		protected IControlLayout LocalLayout
		{
			get
			{
				return m_local_layout;
			}
		}

		public event EventHandler ControlChanged;
		public event EventHandler CaptureChanged;

		public bool Capture
		{
			get
			{
				// Without a check box, capture always counts as on.
				return m_checkbox == null || m_checkbox.CheckState == NWCheckState.Checked;
			}
			set
			{
				if(m_checkbox != null)
				{
					m_checkbox.CheckState = value ? NWCheckState.Checked : NWCheckState.Unchecked;
				}
			}
		}
		
		public bool SendChangeAlways
		{
			get
			{
				return m_always_send_change;
			}
			set
			{
				m_always_send_change = value;
			}
		}
		
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
				foreach(BarEntryControl bar in m_bars)
				{
					bar.Enabled = value;
				}
				if(m_checkbox != null)
				{
					m_checkbox.Enabled = value;
				}
			}
		}

		public string Label
		{
			get { return m_label.Text; }
			set
			{
				m_label.Text = value;
			}
		}

		protected void SendChanged()
		{
			this.sub_ControlChanged(this, new EventArgs());
		}

		private void sub_ControlChanged(object sender, EventArgs e)
		{
			// The original sender is forwarded, either the changed bar or this bar through
			// SendChanged; an indeterminate check box still counts as capturing.
			if(this.SendChangeAlways || m_checkbox == null || m_checkbox.CheckState != NWCheckState.Unchecked)
			{
				if(ControlChanged != null)
				{
					ControlChanged(sender, e);
				}
			}
		}

		private void m_checkbox_CheckStateEvent(NWCheckState newState)
		{
			if(CaptureChanged != null)
			{
				CaptureChanged(this, new EventArgs());
			}
		}

		private void m_checkbox_EnableCaptureEvent(NWCheckState newState)
		{
			foreach(BarEntryControl bar in m_bars)
			{
				bar.Enabled = newState == NWCheckState.Checked;
			}
			if(CaptureChanged != null)
			{
				CaptureChanged(this, new EventArgs());
			}
		}

	}
}
