using System;
using System.Windows.Forms;
using System.Drawing;

using PelvoTor.Gui;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Utilities;

namespace PelvoTor.CommonGUI
{
#region Numeric edit textbox
/// <summary>
/// A numeric text box with a units label to its right. Change notifications fire on Return and when
/// focus is lost, not on every keystroke.
/// </summary>
public class SingleFloatControl : BarEntryControl
{
    private LogNumericBox	        m_control;
    private LogLabel                m_label;
    private Validator               m_validator;

    public delegate bool Validator(double value);

    public SingleFloatControl()
    {
        // The control on the left, the units on the right
        IControlLayout panel = Layout.AddFlowPanel(LayoutDirection.eLEFT_TO_RIGHT, false);

        m_control = new LogNumericBox();
        AddControl(m_control);
        panel.AddControl(m_control);

        // We add the key up handler to the control, so that we can provide updates
        // immediately
        m_control.KeyUp   += m_control_KeyUp;

        // Also lose focus handler
        m_control.FocusChanged += m_control_FocusChanged;

        m_label = new LogLabel();
        AddControl(m_label);
        panel.AddControl(m_label);
    }

    /// <summary>
    /// Return the textbox - to disable it (if is not handled by a type handler)
    /// </summary>
    public ILogicalControl InnerControl
    {
        get{return m_control;}
    }

    /// <summary>
    /// Return the units text label
    /// </summary>
    public LogLabel UnitsControl
    {
        get{return m_label;}
    }

    /// <summary>
    /// Reading the value also refreshes the error marking on the box. Text that fails to parse, or
    /// a value the validator rejects, gives 0.0 and marks the box as an error.
    /// </summary>
    public double Value
    {
        get
        {
            double val = 0.0;
            bool valid = double.TryParse(m_control.Text, out val);

            if(valid && m_validator != null && !m_validator(val))
            {
                valid = false;
                val = 0.0;
            }

            if(valid)
            {
                m_control.ClearError();
            }
            else
            {
                m_control.SetAsError();
            }

            return val;
        }
        set
        {
            // Never override values being directly edited
            if(!m_control.HasFocus())
            {
                m_control.Text = value.ToString();
            }
        }
    }

    public void SetValidator(Validator value)
    {
        m_validator = value;
    }

    /// <summary>
    /// Title to put above this control
    /// </summary>
    public string Label
    {
        get{return m_label.Text;}
        set{m_label.Text = value;}
    }

#region Message handlers

    void m_control_KeyUp(object sender, NWKeyArgs e)
    {
        if(e.Key == Keys.Return)
        {
            NotifyChanged(sender, e);
        }
    }

    void m_control_FocusChanged(object sender, EventArgs e)
    {
        if(!m_control.HasFocus())
        {
            NotifyChanged(sender, e);
        }
    }

#endregion
}

#endregion

#region Transport controls

public class TransportControls : LogComposite
{
    public enum eButton
    {
        eTO_START,
        eBACK,
        ePLAY_BACKWARDS,
        ePAUSE,
        eSTOP,
        ePLAY,
        eFORWARD,
        eTO_END,
        eNUM_BUTTONS,
    };

    /// <summary>
    /// Must hold exactly one entry per eButton value, in the same order, because the buttons index
    /// this array by button number.
    /// </summary>
    static private string[] s_imagefiles = new string[]
    {
        // Keep in sync with eButton above
        "TransportToStart.png",
        "TransportBack.PNG",
        "TransportPlayBack.png",
        "TransportPause.PNG",
        "TransportStop.PNG",
        "TransportPlay.png",
        "TransportForwards.PNG",
        "TransportToEnd.png",
    };

    static private Image[] s_images = null;

	public TransportControls()
	{
        InternalSpacing = false;

        IControlLayout hbox = Layout.AddFlowPanel(LayoutDirection.eLEFT_TO_RIGHT, false);

        // The images are static and shared by every instance; the first constructor to run loads
        // them and makes blue pixels transparent.
        if(s_images == null)
        {
            // One time loading
            s_images = ImageUtils.LoadImages(s_imagefiles);
            ImageUtils.MakeTransparent(ref s_images, Color.Blue);
        }

		for(int button = 0; button != (int)eButton.eNUM_BUTTONS; ++button)
		{
            LogButton mybutton;
			// Make a checkbox for the buttons clicked very often
            switch((eButton)button)
            {
                // Play, reverse play and pause are toggle-style checkboxes so that they can show a
                // latched state.
                case eButton.ePLAY_BACKWARDS:
                case eButton.ePLAY:
                case eButton.ePAUSE:
                    mybutton = new LogCheckBox();
                    ((LogCheckBox)mybutton).Style = ButtonStyle.eBUTTON;
                    break;
                default:
                    mybutton = new LogButton();
                    break;
            }


            AddControl(mybutton);
            hbox.AddControl(mybutton);

            mybutton.Image = s_images[button];

            m_buttons[button] = mybutton;
        }
    }

    private LogButton[] m_buttons = new LogButton[(int)eButton.eNUM_BUTTONS];

    /// <summary>
    /// Return a button
    /// </summary>
    public LogButton this[eButton button]
    {
        get{return m_buttons[(int)button];}
    }

    static public Image Images(eButton button)
    {
        return s_images[(int)button];
    }

    /// <summary>
    /// Returns the image of the play button.
    /// </summary>
    static public Image PlayingImage
    {
        get{return s_images[(int)eButton.ePLAY];}
    }
}

#endregion
}
