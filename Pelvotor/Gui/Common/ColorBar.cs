/*
 * Pairs three red, green and blue fields on a 0 to 255 scale with a colour button and keeps them
 * in step. Field edits reach the button through the bar's own ControlChanged event, while button
 * picks rewrite the fields and then raise ControlChanged.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Interface;
using NWColor = Autodesk.Pelvotor.Api.Color;

namespace Autodesk.Pelvotor.Gui.Common
{
	public class ColorBar : EntryControlBar
	{
		private VecEntryControl m_color_bar;
		private ColourEntryControl m_color_control;
	
		public ColorBar()
			: base(Application.Resources.GetStringSafe("GenericGUI_Bar_Color"), true)
		{
			Init();
		}

		public ILogicalControl FloatControlLabel(int index)
		{
			return m_color_bar.Captions[index];
		}

		public ILogicalControl FloatControl(int index)
		{
			return m_color_bar.Controls[index];
		}

		public ILogicalControl ColorControl
		{
			get
			{
				return m_color_control;
			}
		}

		private void Init()
		{
			m_color_bar = AddVecBar(VecEntryControl.RGBLabels);
			m_color_control = new ColourEntryControl();
			// Added without a watcher, so button changes go only through
			// m_color_control_ControlChanged.
			AddBar(m_color_control, false);
			m_color_control.ControlChanged += m_color_control_ControlChanged;
			this.ControlChanged += base_ControlChanged;
		}

		public System.Drawing.Color Value
		{
			get
			{
				// Each field is divided by 255, and text that fails to parse or overflows counts
				// as 0: "128" gives about 0.502.
				double[] transl = new double[3];
				for(int i = 0; i != 3; i++)
				{
					double item_value = 0.0;
					try
					{
						item_value = Double.Parse(m_color_bar.Controls[i].Text);
						// source value is 0->255, output is 0->1, so translate
						item_value = item_value / 255.0;
					}
					catch(FormatException)
					{
					}
					catch(OverflowException)
					{
					}
					transl[i] = item_value;
				}
				NWColor vec = new NWColor(transl[0], transl[1], transl[2]);
				return VecUtils.FromColorVec_0to1(vec);
			}
			set
			{
				NWColor vec = VecUtils.FromColor(value);
				for(int i = 0; i != 3; i++)
				{
					m_color_bar.Controls[i].Text = (vec[i] * 255).ToString();
}
				m_color_control.Value = value;
			}
		}

		void base_ControlChanged(object sender, EventArgs e)
		{
			// Runs only when ControlChanged fires, so with capture unchecked and SendChangeAlways
			// off the button does not follow the fields.
			m_color_control.Value = VecUtils.FromColorVec_0to255(m_color_bar.Value);
		}

		void m_color_control_ControlChanged(object sender, EventArgs e)
		{
			this.Value = m_color_control.Value;
			this.SendChanged();
		}
	}
}
