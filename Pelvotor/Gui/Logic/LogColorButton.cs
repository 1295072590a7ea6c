using System;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Logic
{
	/// <summary>
	/// ColorButton logic class
	/// </summary>
	public class LogColorButton : LogControl
	{
		Color m_selectedColor = new Color();

		/// <summary>
		/// The currently selected color
		/// </summary>
		public Color SelectedColor
		{
			get { return m_selectedColor; }
			set 
			{ 
				// Only a real change notifies anyone, so the physical control's echo does not loop
				// back.
				if(value != m_selectedColor) 
				{ 
                  m_selectedColor = value;

				  // Notify the physical control.
                  Events.ColorChangeArgs eventArgs = new Events.ColorChangeArgs(m_selectedColor);
                  // The physical control is told first, then the client event receives the same
                  // arguments object.
                  OnLogicChanged(this, eventArgs);

				  // Send notification to client application.
                  if (SelectedColorChangedsub != null)
                  {
					  SelectedColorChangedsub(this, eventArgs);
                  }
                }
			}
		}
		
		/// <summary>
		/// Event handler for received events.
		/// </summary>
		public override void EventReceiver(object sender, EventArgs e)
		{
			// Handle non-standard events and then let the base class
			// handle the default events.
			if(e == null)
			{
				// A null argument is rejected before dispatch.
				throw new System.ArgumentNullException("e");
			}
			
			Events.ColorChangeArgs colorArgs;
            // Colour events set SelectedColor, which notifies subscribers only when the colour
            // differs.
            if ((colorArgs = e as Events.ColorChangeArgs) != null)
            {
                SelectedColor = colorArgs.Color;
			}
			else
			{
				base.EventReceiver(sender, e);
			}
		}

        #region Automatic Button members

        bool m_showAutomatic = false;
		
		/// <summary>
		/// Sets whether or not the button should show up as a checkable
		/// button above the draw palette.
		/// </summary>
		public bool ShowAutomaticButton
		{
			get { return m_showAutomatic; }
			set
			{
                // Each automatic-button setter sends one ColorButtonArgs, whose type tells the
                // physical control which property to change.
                if (value != m_showAutomatic)
                {
                    m_showAutomatic = value;
                    OnLogicChanged(this, new Events.ColorButtonArgs(
                        Events.ColorButtonArgs.EventType.ShowAutomaticButton, 
                        m_showAutomatic));
                }
			}
		}

		Color m_automaticColor = new Color();
		
		/// <summary>
		/// Sets the colour of the button above the draw palette. Applicable
		/// only if the ShowAutomaticButton property is set to TRUE.
		/// </summary>
		public Color AutomaticColor
		{
			get { return m_automaticColor; }
			set
			{
                // The colour is stored and sent even when the automatic button is hidden, so it
                // applies once the button is shown.
                if (value != m_automaticColor)
                {
                    m_automaticColor = value;
                    OnLogicChanged(this, new Events.ColorButtonArgs(
                        Events.ColorButtonArgs.EventType.AutomaticButtonColor, 
                        m_automaticColor));
                }
			}
		}

		string m_automaticText = string.Empty;
		
		/// <summary>
		/// Sets the tool tip on the button above the draw palette
		/// </summary>
		public string AutomaticButtonText
		{
			get { return m_automaticText; }
			set
			{
                // Text compares by value, so assigning equal text raises no event.
                if (value != m_automaticText)
                {
                    m_automaticText = value;
                    OnLogicChanged(this, new Events.ColorButtonArgs(
                        Events.ColorButtonArgs.EventType.AutomaticButtonText, 
                        m_automaticText));
                }
			}
		}
        #endregion Automatic Button members

        /// <summary>
		/// SelectColorChanged event
		/// </summary>
		public event Events.ColorChangeArgs.Handler SelectedColorChanged
		{
			add
			{
				SelectedColorChangedsub += value;
			}
			remove
			{
				SelectedColorChangedsub -= value;
			}
		}

		Events.ColorChangeArgs.Handler SelectedColorChangedsub;
	}
} 
