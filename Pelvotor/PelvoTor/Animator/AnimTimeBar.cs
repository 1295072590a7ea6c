using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PelvoTor.Gui;
using PelvoTor.Gui.Data;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Rendering;
using PelvoTor.clr;
using PelvoTor.CommonGUI;
using PelvoTor.OdViewDll;
using PelvoTor.RoamerGUI;

namespace PelvoTor.Animator
{
	// A bar for providing text specification of time
	public class AnimTimeBar : LogTextBox
	{
		// Construct default
		public AnimTimeBar()
		{
			FocusChanged += OnFocusChanged;
			KeyUp += new NWKeyArgs.Handler( OnKeyUp );
			TextChanged += new TextChangeHandler( OnTextChanged );
			Size = new System.Drawing.Size( 70, -1 );
		}

		// Get/set the current time value
		public double Value
		{
			get
			{
				return m_last_time;
			}

			set
			{
				// m_updating stops the Text assignment from re-parsing the text in OnTextChanged.
				m_updating = true;
				m_last_time = value;
				Text = ToAnimTime( value );
				// A value set in code is valid by definition, so any earlier bad text no longer
				// blocks Return.
				m_valid = true;
				m_updating = false;
			}
		}


		// A change of the time value event handler
		public event EventHandler ValueChanged;

		// Convert a time value to text
		public static string ToAnimTime( double time )
		{
			string time_hours;
			string time_minsec;
			RoamerGUI.TimeFormat.AsTimeHoursMinsSeconds( time, false, out time_minsec, out time_hours );

			if ( !string.IsNullOrEmpty( time_hours ) )
			{
				return time_hours + " " + time_minsec;
			}
			else
				return time_minsec;
		}

		// Parse a textual time back into a time value convertible back into text
		public static bool ParseTime( string value, out double result )
		{
			result = 0.0;

			// Fields before the last colon go minutes, hours, days from right to left, and only
			// the first three are used. For example, "1:02:03.5" is 1*3600 + 2*60 + 3.5 = 3723.5.
			int last_set = value.LastIndexOf( ':' );
			if ( last_set != -1 )
			{
				// Extract seconds value (allow up to 3 levels)
				string time = value.Substring( 0, last_set );
				List<int> nums = ExtractSeparatedNumbers( time );
				nums.Reverse();
				int count = nums.Count;
				if ( count >= 1 )
					result = result + ( double ) nums[ 0 ] * 60;
				if ( count >= 2 )
					result = result + ( double ) nums[ 1 ] * 60 * 60;
				if ( count >= 3 )
					result = result + ( double ) nums[ 2 ] * 60 * 60 * 24;

				// Extract seconds and fractions
				value = value.Substring( last_set + 1 );
			}

			// Extract the final number
			double final = 0.0;
			// The seconds part is read in the local number format, and the whole parse fails if it
			// cannot be read.
			if ( Bridge.ReadLocalizedFloat( value, ref final ) )
			{
				result += final;
				return true;
			}
			return false;
		}

		// Extract a semi-english representation into a numeric set
		private static List<int> ExtractSeparatedNumbers( string from )
		{
			List<int> result = new List<int>();

			string number = "";
			for ( int scan = 0; scan != from.Length; scan++ )
			{
				char look = from[ scan ];
				// Any run of non-digits separates numbers, so "1h 2" gives [1, 2].
				if ( char.IsDigit( look ) )
					number = number + look;
				else if ( !string.IsNullOrEmpty( number ) )
				{
					result.Add( int.Parse( number ) );
					number = "";
				}
			}
			if ( !string.IsNullOrEmpty( number ) )
				result.Add( int.Parse( number ) );
			return result;
		}

		// Receive a text changed event (but block feedback)
		private void OnTextChanged( string text )
		{
			// Text set by the Value setter is skipped.
			if ( m_updating )
				return;

			double new_value;
			m_valid = ParseTime( text, out new_value );
			// Text that fails to parse leaves m_last_time at the last good value.
			if ( m_valid )
				m_last_time = new_value;
		}

		// Receive a key press event
		private void OnKeyUp( object sender, NWKeyArgs e )
		{
			// Return raises ValueChanged only when the text parsed.
			if ( e.Key == Keys.Return && m_valid )
			{
				if ( ValueChanged != null )
					ValueChanged( this, e );
			}
		}

		// Receive a focus changed event
		private void OnFocusChanged( object sender, EventArgs e )
		{
			if ( !HasFocus() )
			{
				if ( ValueChanged != null )
				{
					// Invalid text is put back to the last good time before the change is raised
					// when focus is lost.
					if ( !m_valid )
						Value = m_last_time;
					ValueChanged( this, e );
				}
			}
		}

		private LogTextBox			m_edit_box = new LogTextBox();
		private bool				m_valid = true;
		private double				m_last_time;
		private bool				m_updating;
	}
}
