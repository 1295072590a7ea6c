/*
 * Previews a background style by drawing a strip 1 pixel wide and 128 pixels tall, then stretching
 * it across the picture box. Each colour or mode setter stores its value and redraws the strip at
 * once. Solid fills every row with colour 1. Gradient blends colour 1 into colour 2 over rows
 * 0–127. Quadrant blends colour 1 into 2 over rows 0–63, and colour 3 into 4 over rows 64–127.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PelvoTor.clr;

namespace PelvoTor.RoamerGUI
{
	public class BackgroundPreview : PictureBox  
	{
		private Bitmap			m_bitmap;
		private Color			m_colour_1, m_colour_2, m_colour_3, m_colour_4;
		private LcOpBackground.BackgroundStyle 		m_mode;

		public BackgroundPreview() 
		{
			this.BorderStyle = BorderStyle.FixedSingle;
			// One column is enough because every style varies only from top to bottom.
			m_bitmap = new Bitmap(1,128,System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			this.BackgroundImage = m_bitmap;
			this.BackgroundImageLayout = ImageLayout.Stretch;
			this.AutoSize = false;
			this.Size = new Size(100,100);
		}
		
		private void Regenerate() 
		{   
			Graphics g = Graphics.FromImage(m_bitmap);
			
			// A mode not matched here leaves the previous pixels in place.
			switch(m_mode)
			{
				case LcOpBackground.BackgroundStyle.SOLID:
					Gradient(0,128,m_colour_1,m_colour_1);
					break;
				case LcOpBackground.BackgroundStyle.GRADIENT:
					Gradient(0,128,m_colour_1,m_colour_2);
					break;
				case LcOpBackground.BackgroundStyle.QUADRANT:
					Gradient(0,64,m_colour_1,m_colour_2);
					Gradient(64,128,m_colour_3,m_colour_4);		 
					break;
			}
			
			// The bitmap's pixels were changed in place, so a repaint has to be requested.
			this.Invalidate();
		}
		
		public Color Colour1 {set {m_colour_1 = value; Regenerate(); }}       
		// colours 2 - 4 are only valid for certain modes
		public Color Colour2 {set {m_colour_2 = value; Regenerate(); }}                                                   
		public Color Colour3 {set {m_colour_3 = value; Regenerate(); }}    
		public Color Colour4 {set {m_colour_4 = value; Regenerate(); }}    

		public LcOpBackground.BackgroundStyle Mode {set {m_mode		= value; Regenerate(); }}

		private void Gradient(int y1,int y2,Color c1,Color c2)
		{   
			Color cc;
			for(int y = y1; y < y2; y++)
			{
				// The fraction runs from 0 to (n−1)/n and never reaches 1. For rows 0–63, row 63
				// gets 63/64, so c2 is never drawn exactly.
				cc =InterpColor(c1,c2,(float)(y-y1)/(float)(y2-y1));
				m_bitmap.SetPixel(0,y,cc);
			}
		}
		
		Color InterpColor(Color c1, Color c2, float f)
		{
			int r1,g1,b1,r2,g2,b2;
			r1 = c1.R; g1 = c1.G; b1 = c1.B;
			r2 = c2.R; g2 = c2.G; b2 = c2.B;
			// Each channel is cut to an integer, so 0 to 255 at f = 0.5 gives 127. Alpha is
			// dropped, which makes the result opaque.
			return Color.FromArgb((int)(r1 + f*(r2-r1)),(int)(g1 + f*(g2-g1)),(int)(b1 + f*(b2-b1)));
		}
	}
}
