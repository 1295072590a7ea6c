using Autodesk.Pelvotor.Gui;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Utilities
{
	/// <summary>
	/// This class is the base class to all user-interface
	/// elements that need to implement the lock and unlock
	/// policies for change-event notification suspension.
	/// 
	/// </summary>
	/// <example>
	/// The example shows the use of the Lockable class.
	/// <code>
	/// using(parent.Lock()) 
	/// {
	///		// Do your stuff here
	///		// Events suspended...
	/// }
	/// // Events associated with any changes to
	/// // lockable enabled controls and dialogs
	/// // are now re-enabled.
	/// </code>
	/// <code>
	/// Lockable parent;
	/// 
	/// parent.AcquireLock();
	/// 
	/// // Do your stuff here
	/// // Events suspended...
	/// 
	/// parent.ReleaseLock();
	/// 
	/// // Events associated with any changes to
	/// // lockable enabled controls and dialogs
	/// // are now re-enabled.
	/// </code>
	/// </example>
	public class Lockable : System.ComponentModel.INotifyPropertyChanged
	{

		/// <summary>
		/// Register the IsLocked property as changed
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#region Members

		/// <summary>
		/// True while at least one AcquireLock has not been matched by a ReleaseLock.
		/// </summary>
		public bool IsLocked
		{
			get
			{
				return m_ignore_changes > 0;
			}
		}

		/// <summary>
		/// Acquires the lock.
		/// </summary>
		public virtual void AcquireLock()
		{
			m_ignore_changes ++;
			// Only the first acquire raises the change. Nested locks just deepen the count, so
			// listeners see one IsLocked change per outermost lock.
			if (m_ignore_changes == 1)
				this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("IsLocked"));
		}

		/// <summary>
		/// Releases the lock.
		/// </summary>
		public virtual void ReleaseLock()
		{
			// Extra releases are ignored, so the count never goes below zero.
			if (m_ignore_changes > 0)
			{
				m_ignore_changes--;
				// Notifies only when the outermost lock is released.
				if (m_ignore_changes == 0)
					this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("IsLocked"));
			}
		}

		/// <summary>
		/// Locks this instance.
		/// </summary>
		/// <returns>A dispoable object which releases the lock when it is destroyed</returns>
		public IDisposable Lock()
		{
			return new ChangeLock(this);
		}

		#endregion
		#region Utility classes

		/// <summary>
		/// Pairs AcquireLock with ReleaseLock through using. Each Dispose call runs ReleaseLock, so
		/// disposing the same instance twice throws NullReferenceException because m_parent has
		/// been cleared.
		/// </summary>
		private class ChangeLock : IDisposable
		{
			private Lockable m_parent;

			/// <summary>
			/// Initializes a new instance of the <see cref="T:ChangeLock"/> class.
			/// </summary>
			/// <param name="parent">The parent.</param>
			public ChangeLock(Lockable parent)
			{
				m_parent = parent;
				parent.AcquireLock();
			}

			/// <summary>
			/// Releases the lock
			/// </summary>
			public void Dispose()
			{
				m_parent.ReleaseLock();
				m_parent = null;
			}
		}

		#endregion
		#region Members

		/// <summary>
		/// Lock count. 
		/// </summary>
		private int m_ignore_changes = 0;
		#endregion
}
}


namespace Autodesk.Pelvotor.Gui.Utilities
{
	/// <summary>
	/// WaitCursor. To show a wait cursor while loading an open a pelvotor model.
	/// </summary>
	public class WaitCursor : IDisposable
	{
		private System.Windows.Forms.Cursor _prevCursor;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:WaitCursor"/> class.
		/// </summary>
		public WaitCursor()
           : this(false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:WaitCursor"/> class.
		/// </summary>
		/// <param name="canStillSelect">if set to <tt>true</tt> can still select.</param>
		public WaitCursor(bool canStillSelect)
		{
			// Remembered so that Dispose puts back whatever cursor was showing, which allows
			// nesting.
			_prevCursor = Cursor.Current;
			// AppStarting shows an arrow alongside the busy indicator, so the user can still point
			// and click.
			Cursor.Current = canStillSelect
				? Cursors.AppStarting
				: Cursors.WaitCursor;
		}

		#region IDisposable implementation

		/// <summary>
		/// Restores the cursor currently in use
		/// </summary>
		/// <seealso cref="IDisposable.Dispose"/>
		public void Dispose()
		{
			Cursor.Current = _prevCursor;
		}

		#endregion
	}
}

namespace Autodesk.Pelvotor.Gui.Utilities
{
	public class Converter
	{
		#region Options dialog validators

		public static void StringToPoint(string input, out Point p)
		{
			p = Point.Empty;

			// Accepts "x, y", "x,y" or "x y". Any other token count leaves p as Point.Empty rather
			// than failing, but a token that is not an integer makes int.Parse throw
			// FormatException. A null input throws NullReferenceException.
			string[] tokens = input.Split(new[] {',', ' '}, StringSplitOptions.RemoveEmptyEntries);
			if (tokens.Length == 2)
			{
				// Drops trailing dots so that input such as "10." still parses. A value like
				// "10.5" keeps its dot and still throws.
				tokens[0] = tokens[0].TrimEnd('.');
				tokens[1] = tokens[1].TrimEnd('.');
				int x = int.Parse(tokens[0], CultureInfo.InvariantCulture);
				int y = int.Parse(tokens[1], CultureInfo.InvariantCulture);
				p = new Point(x, y);
			}
		}

		public static string PointToString(Point input, out string output)
		{
			string x = input.X.ToString(CultureInfo.InvariantCulture);
			string y = input.Y.ToString(CultureInfo.InvariantCulture);
			// Produces the same "x, y" form that StringToPoint reads back.
			output = x + ", " + y;
			return output;
		}

		/// <summary>
		/// Same parsing rules as StringToPoint. An unrecognised form yields Size.Empty.
		/// </summary>
		public static void StringToSize(string input, out Size s)
		{
			s = Size.Empty;
			string[] tokens = input.Split(new[] {',', ' '}, StringSplitOptions.RemoveEmptyEntries);
			if (tokens.Length == 2)
			{
				tokens[0] = tokens[0].TrimEnd('.');
				tokens[1] = tokens[1].TrimEnd('.');
				int x = int.Parse(tokens[0], CultureInfo.InvariantCulture);
				int y = int.Parse(tokens[1], CultureInfo.InvariantCulture);
				s = new Size(x, y);
			}
		}

		public static string SizeToString(Size input, out string output)
		{
			string x = input.Width.ToString(CultureInfo.InvariantCulture);
			string y = input.Height.ToString(CultureInfo.InvariantCulture);
			output = x + ", " + y;
			return output;
		}

		#endregion
		#region Code converters

		/// <summary>
		/// Keeps only the low 16 bits, read as a signed short, so the result is in -32768..32767.
		/// Example: 0x0001FFFF gives -1, not 65535.
		/// </summary>
		public static int ExtractLoWord(int pos)
		{
			byte[] intBytes = BitConverter.GetBytes(pos);
			short lo = BitConverter.ToInt16(intBytes, 0);
			return Convert.ToInt32(lo);
		}

		/// <summary>
		/// Bytes 2 and 3 of the little-endian layout BitConverter uses on Windows, sign-extended.
		/// Example: 0xFFFE0005 gives -2.
		/// </summary>
		public static int ExtractHiWord(int pos)
		{
			byte[] intBytes = BitConverter.GetBytes(pos);
			short hi = BitConverter.ToInt16(intBytes, 2);
			return Convert.ToInt32(hi);
		}

		/// <summary>
		/// Packs the low 16 bits of X into the low word and the low 16 bits of Y into the high
		/// word. Example: (3, -1) gives 0xFFFF0003. Coordinates outside the short range lose their
		/// upper bits, so ExtractLoWord and ExtractHiWord only recover values in -32768..32767.
		/// </summary>
		public static int PointParam(Point p)
		{
			byte[] xBytes = BitConverter.GetBytes(p.X);
			byte[] yBytes = BitConverter.GetBytes(p.Y);
			byte[] xy = new byte[4];
			xy[0] = xBytes[0];
			xy[1] = xBytes[1];
			xy[2] = yBytes[0];
			xy[3] = yBytes[1];
			return BitConverter.ToInt32(xy, 0);
		}

		public static Color ColorVectorToSystemColor(Autodesk.Pelvotor.Api.Color color)
		{
			// Components are expected in 0..1. Example: 0.5 gives 128 after rounding. Anything
			// that rounds outside 0..255 makes Color.FromArgb throw ArgumentException.
			int r = (int)Math.Round(255.0 * color[0]);
			int g = (int)Math.Round(255.0 * color[1]);
			int b = (int)Math.Round(255.0 * color[2]);
			return Color.FromArgb(r, g, b);
		}

		public static Autodesk.Pelvotor.Api.Color SystemColorToColorVector(Color color)
		{
			return Autodesk.Pelvotor.Api.Color.FromByteRGB(color.R, color.G, color.B);
		}

		#endregion
	}
}


namespace Autodesk.Pelvotor.Gui.Utilities
{
	/// <summary>
	/// Type-specific validators.
	/// 
	/// Wikipedia: A validator is a guard that protects a resource
	/// depending on certain conditions.
	/// </summary>
	public class IntValidator : IInputValidator
	{
		private int minimum = int.MinValue;
		private int maximum = int.MaxValue;

		#region Constructors

		public IntValidator()
		{
		}

		public IntValidator(int min, int max)
		{
			SetRange(min, max);
		}
		#endregion
		#region IInputValidator Implementation

		public ValidationState Validate(string value)
		{
			// An empty field is treated as unfinished typing, not an error.
			if (string.IsNullOrEmpty(value))
			{
				return ValidationState.Intermediate;
			}

			int iValue;
			// Parsed with the current culture. This differs from the Converter methods, which use
			// the invariant culture.
			if (!int.TryParse(value, out iValue))
			{
				return ValidationState.Invalid;
			}
			// An out-of-range number is reported as Intermediate rather than Invalid, because
			// further typing could bring it into range.
			if (iValue < minimum || iValue > maximum)
			{
				return ValidationState.Intermediate;
			}
			return ValidationState.Valid;
		}

		/// <summary>
		/// Sets the range.
		/// </summary>
		/// <param name="min">The min.</param>
		/// <param name="max">The max.</param>
		public void SetRange(int min, int max)
		{
			// Arguments may come in either order. When min equals max, the range is that single
			// value.
			if (min < max)
			{
				minimum = min;
				maximum = max;
			}
			else
			{
				maximum = min;
				minimum = max;
			}
		}

		#endregion
	}

	public class FloatValidator : IInputValidator
	{
		private float minimum = float.MinValue;
		private float maximum = float.MaxValue;

		#region Constructors

		public FloatValidator()
		{
		}

		public FloatValidator(float min, float max)
		{
			SetRange(min, max);
		}
		#endregion
		#region IInputValidator Implementation

		public ValidationState Validate(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return ValidationState.Intermediate;
			}

			float fValue;
			if (!float.TryParse(value, out fValue))
			{
				return ValidationState.Invalid;
			}
			// A NaN input passes TryParse but fails both comparisons, so it is reported as Valid.
			if (fValue < minimum || fValue > maximum)
			{
				return ValidationState.Intermediate;
			}
			return ValidationState.Valid;
		}

		/// <summary>
		/// Sets the range.
		/// </summary>
		/// <param name="min">The min.</param>
		/// <param name="max">The max.</param>
		public void SetRange(float min, float max)
		{
			if (min < max)
			{
				minimum = min;
				maximum = max;
			}
			else
			{
				maximum = min;
				minimum = max;
			}
		}

		#endregion
	}

	public class DoubleValidator : IInputValidator
	{
		private double minimum = double.MinValue;
		private double maximum = double.MaxValue;

		#region Constructors

		public DoubleValidator()
		{
		}

		public DoubleValidator(double min, double max)
		{
			SetRange(min, max);
		}
		#endregion
		#region IInputValidator Implementation

		public ValidationState Validate(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return ValidationState.Intermediate;
			}

			double dValue;
			if (!double.TryParse(value, out dValue))
			{
				return ValidationState.Invalid;
			}
			// A NaN input passes TryParse but fails both comparisons, so it is reported as Valid.
			if (dValue < minimum || dValue > maximum)
			{
				return ValidationState.Intermediate;
			}
			return ValidationState.Valid;
		}

		/// <summary>
		/// Sets the range.
		/// </summary>
		/// <param name="min">The min.</param>
		/// <param name="max">The max.</param>
		public void SetRange(double min, double max)
		{
			if (min < max)
			{
				minimum = min;
				maximum = max;
			}
			else
			{
				maximum = min;
				minimum = max;
			}
		}

		#endregion
	}

	public class RegExpValidator : IInputValidator
	{
		#region IInputValidator Implementation

		/// <summary>
		/// Only checks for emptiness. Any non-empty text is Valid.
		/// </summary>
		public ValidationState Validate(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return ValidationState.Intermediate;
			}
			return ValidationState.Valid;
		}

		#endregion	
	}
}
