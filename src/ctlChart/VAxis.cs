/*
 * Lays out and draws a vertical value axis, and maps values between Minimum and Maximum to pixels
 * and back. LayoutAxis sets plotIntervals, LegendFont and Location, and DrawAxis, drawGrid and
 * GetPixel rely on all three. The offset is a percentage of the axis height and moves ticks, grid
 * and the mapping down.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace ctlChart
{
	/// <summary>
	/// Summary description for VAxis.
	/// </summary>
	public class VAxis : Axis
	{
		public int	plotIntervals; // number of Nice intervals to be 'drawn' on axis

		public VAxis()
		{}

      // spit out some axis lines
      public override void drawGrid(Graphics g, Rectangle clip)
      {
         if (Lined)
            {
            // do axis
            Pen pen = new Pen(Color.Black, 1);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            for (int n = 0; n <= plotIntervals; n++)
               {
               int y = Location.Bottom + (offset * Location.Height/100) - (n * Location.Height/plotIntervals);
               if (y <= clip.Bottom)
                  {
                  g.DrawLine(pen, clip.Left, y, clip.Right, y);
                  }
               }
            pen.Dispose();
            }
          }

		public override Size LayoutAxis(Graphics g, Rectangle r, int zoom)
		{
			// calculate number of 'nice' axis intervals based on zoom.
			plotIntervals = Intervals;
			// A zoom of 1 or less gives one tick per unit of Maximum. Smaller zooms multiply
			// Intervals more; for example, 5 becomes 20 at zoom 20.
			if (zoom <= 1)
				plotIntervals = (int)Maximum;
			else if (zoom < 2)
				plotIntervals *= 32;
			else if (zoom < 5)
				plotIntervals *= 16;
			else if (zoom < 10)
				plotIntervals *= 8;
			else if (zoom < 25)
				plotIntervals *= 4;
			else if (zoom < 50)
				plotIntervals *= 2;

			if (plotIntervals < 1)
				plotIntervals = 1;

			int w;
			int h = r.Height;

			Font ff=null;
			float	font_size = 10;

			// Shrinks the font from 10 toward 6 points until the widest label plus the tick fits
			// r.Width.
			do 
			{
				if (ff != null)
				{
					ff.Dispose();
					font_size--;
				}

				ff = new Font("Arial", font_size);
            w = GetWidestLabel(g, ff);
				w = (int)(w+0.5) + TickLength; // number of characters + length of tick.

			} while ((w > r.Width) && (font_size > 6));

			if (LegendFont != null && ownsLegendFont)
				LegendFont.Dispose();
			LegendFont = ff;
			ownsLegendFont = true;
			Location = new Rectangle(r.Left, r.Top, r.Width, h);

			return new Size(w, h);
		}

		private string FormatValue(double v)
		{
			// The number of decimals falls as Maximum grows: 3 below 10, 2 below 100, 1 below
			// 1000, otherwise none. With Maximum 250, the value 12.5 prints as "12.5".
			int	df = 3; // decimal format
			if (Maximum >= 10) df--;
			if (Maximum >= 100) df--;
			if (Maximum >=1000) df--;
			switch (df)
			{
				case 0:
					return string.Format("{0:#0}", v);
				case 1:
					return string.Format("{0:#0.0}", v);
				case 2:
					return string.Format("{0:#0.00}", v);
				case 3:
					return string.Format("{0:#0.000}", v);
			}
			return string.Format("{0:#0}", v);
		}


		public override void DrawAxis(Graphics g, int offset, Rectangle plotArea)
		{
         // The clip leaves out one text line at the top. The Units text is drawn there after
         // Restore, outside the clip.
         Rectangle ClipRect = Rectangle.FromLTRB(plotArea.Left, plotArea.Top + (int)g.MeasureString("0", LegendFont).Height, plotArea.Right, plotArea.Bottom);
         System.Drawing.Drawing2D.GraphicsState s = g.Save();
         g.SetClip(ClipRect);

         this.offset = offset;
			// lasty starts 100 pixels below the axis, which favours a label on the first tick.
			int y, lasty = Location.Bottom + 100;
			string label = "0";
			for (int n=0; n <= plotIntervals; n++)
			{
				y = Location.Bottom + (offset * Location.Height/100) - (n * Location.Height/plotIntervals);
				if (y >= 0)
					{
					g.DrawLine(Pens.Black, Location.Right, y, Location.Right-TickLength, y);
					y -= (int)(g.MeasureString(label, LegendFont).Height/2);
					if ((lasty-y) > g.MeasureString(label, LegendFont).Height)
						{
						double value = Minimum  + n * (Maximum - Minimum) / plotIntervals;
						label = FormatValue(value);
						PointF z = new PointF(Location.Left, y);
						g.DrawString(label, LegendFont, Brushes.Black, z);
						lasty = y;
						}
					}
			}
			g.DrawLine(Pens.Black, Location.Right, Location.Top, Location.Right, Location.Bottom);
         g.Restore(s);
         g.DrawString(Units, LegendFont, Brushes.Black, plotArea.X, plotArea.Y);
		}

		public int GetPixel(double value)
		{
			// Example: Bottom 400, Height 300, offset 10 and range 0 to 100 give 400 + 30 - 150 =
			// 280 for the value 50. GetValue(280) returns 50.
			return Location.Bottom + (offset * Location.Height/100) - (int)(Location.Height * (value-Minimum)/(Maximum-Minimum));
		}

		public double GetValue(int pixel)
		{
			return Minimum + ((Location.Bottom + (offset * Location.Height/100) - pixel)*(Maximum - Minimum))/Location.Height;
		}

		/// <summary>
		/// Changes only the range. plotIntervals and the font stay as LayoutAxis last set them.
		/// </summary>
		public void AdjustScale(double min, double max)
		{
			Minimum = min;
			Maximum = max;
		}

		private int GetWidestLabel(Graphics g, Font ff)
		{
			int lw;
			int w=0;
			double value;
			for (int n=0; n <= plotIntervals; n++)
				{
				value = Minimum  + n * (Maximum - Minimum) / plotIntervals;
				string label = FormatValue(value);
				lw = (int)(g.MeasureString(label, ff).Width);
				w = (w>lw)?w:lw;
				}
			return w;
		}
	}
}
