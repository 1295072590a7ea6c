/*
 * Converts Point and Size to and from invariant "x, y" text, and splits or packs 32-bit values
 * into signed 16-bit halves; PointParam reverses ExtractLoWord and ExtractHiWord for coordinates
 * in Int16 range.
 */
using System;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace PelvoTor.Gui.Utilities
{
	public class Converter
	{

		public static void StringToPoint(string input, out System.Drawing.Point p)
		{
			p = System.Drawing.Point.Empty;
			// Commas and spaces both separate, so "10, 20" and "10 20" give (10, 20); any count
			// other than two parts leaves Point.Empty, and a trailing dot as in "20." is trimmed
			// before int.Parse.
			string[] values = input.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (values.Length == 2)
			{
				values[0] = values[0].TrimEnd(new char[] { '.' });
				values[1] = values[1].TrimEnd(new char[] { '.' });
				int x = (int)int.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture);
				int y = (int)int.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
				p = new System.Drawing.Point(x, y);
			}
		}

		public static string PointToString(System.Drawing.Point input, out string output)
		{
			string x, y;
			x = input.X.ToString(System.Globalization.CultureInfo.InvariantCulture);
			y = input.Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
			// The same string is returned and written to output, in the form StringToPoint reads
			// back.
			output = x + ", " + y; // implicit invariant culture
			return output;
		}
		public static void StringToSize(string input, out System.Drawing.Size s)
		{
            s = System.Drawing.Size.Empty;
			string[] values = input.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (values.Length == 2)
			{
				values[0] = values[0].TrimEnd(new char[] { '.' });
				values[1] = values[1].TrimEnd(new char[] { '.' });
				int w = (int)int.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture);
				int h = (int)int.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
				s = new System.Drawing.Size(w, h);
			}
		}

		public static string SizeToString(System.Drawing.Size input, out string output)
		{
			string w, h;
			w = input.Width.ToString(System.Globalization.CultureInfo.InvariantCulture);
			h = input.Height.ToString(System.Globalization.CultureInfo.InvariantCulture);
			output = w + ", " + h; // implicit invariant culture
			return output;
		}
		public static int ExtractLoWord(int pos)
		{
			// Byte order follows BitConverter, so on a little-endian machine bytes 0-1 are the low
			// 16 bits; the value is sign-extended, so 0x0001FFFF gives -1 here and 1 from
			// ExtractHiWord.
			byte[] temp = System.BitConverter.GetBytes(pos);
			Int16 val = System.BitConverter.ToInt16(temp, 0);
			int ret = System.Convert.ToInt32(val);
			return ret;
		}

		public static int ExtractHiWord(int pos)
		{
			byte[] temp = System.BitConverter.GetBytes(pos);
			Int16 val = System.BitConverter.ToInt16(temp, 2);
			int ret = System.Convert.ToInt32(val);
			return ret;
		}
		public static int PointParam(System.Drawing.Point p)
		{
			byte[] x = System.BitConverter.GetBytes(p.X);
			byte[] y = System.BitConverter.GetBytes(p.Y);
			// Low 16 bits of X form the low word and of Y the high word: (5, 7) gives 0x00070005 =
			// 458757.
			int result = BitConverter.ToInt32(new byte[] { x[0], x[1], y[0], y[1] }, 0);
			return result;
		}

	}
}
