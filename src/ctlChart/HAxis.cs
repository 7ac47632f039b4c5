/*
 * Lays out and draws a horizontal time axis for a chart, and maps DateTime values to pixels and
 * back. SetScale records the trace's time range. SetAxisDates then picks a tick interval and an
 * axis range for the zoom. LayoutAxis chooses the font and sets Location, and DrawAxis uses all of
 * these to place ticks, time labels and date labels. A scroll offset, scaled by rowcount into the
 * pixel shift doffset, is shared by DrawAxis, drawGrid, GetPixel and GetTime.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Xml.Serialization;

namespace ctlChart
{
	/// <summary>
	/// Summary description for HAxis.
	/// </summary>
	public class HAxis : Axis
	{
      /// <summary>
      /// Pixel shift used for scrolling, equal to offset * Location.Width / rowcount. DrawAxis,
      /// GetPixel and GetTime recompute it, and drawGrid reads whatever the last of them left.
      /// </summary>
      public double doffset;
		private DateTime	minimumAxisDate;	// on left of axis
		private DateTime	minimumDate;		// of trace
		private DateTime	maximumAxisDate;	// on right of axis
		private DateTime	maximumDate;		// of trace
		private TimeSpan	intervalDate;		// time delta between ticks
      /// <summary>
      /// Number of records the full width stands for. With the default 1000 and a width of 600, an
      /// offset of 100 shifts everything 60 pixels left.
      /// </summary>
      private int rowcount = 1000;
      /// <summary>
      /// Starts at -1, so the first DrawAxis never matches Zoom and always builds Days.
      /// </summary>
      private int LastZoom = -1;
      private int Zoom = 100; // default
      /// <summary>
      /// Short date strings of the days picked for a date label. The full-redraw pass of DrawAxis
      /// fills it and ReDate clears it.
      /// </summary>
      private ArrayList Days = new ArrayList();
      private Rectangle lastPlotArea = new Rectangle(0, 0, 0, 0); // not null

		public HAxis()
		{
		}

      // spit out some axis lines
     public override void drawGrid(Graphics g, Rectangle clip)
         {
         int x;

         if (Lined)
            {
            // do axis
            for (int n = 0; n <= Intervals; n++)
               {
               // Grid lines are spaced Width/Intervals apart and moved left by doffset. Lines
               // scrolled left of the clip are skipped.
               x = Location.Left + (int)(n * (double)Location.Width / Intervals - doffset);
               if (x >= clip.Left)
                  {
                  Pen pen = new Pen(Color.Black, 1);
                  pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                  g.DrawLine(pen, x, clip.Top, x, clip.Bottom);
                  pen.Dispose();
                  }
               }
            }
         }
      // re calculate axis labels if record count changed -- happens after first snap shot 
      public void ReDate(int count)
         {
         // Emptying Days forces the next DrawAxis to rebuild the date list. The new count also
         // changes how offset scales into doffset.
         Days.Clear();
         rowcount = count;
         }

		public override void DrawAxis(Graphics g, int offset, Rectangle plotArea)
		{
			bool	full_redraw =false;

         // The date list is rebuilt only when the zoom or the plot area has changed since the last
         // draw, or when the list is empty.
         if ((LastZoom != Zoom) || (lastPlotArea != plotArea) || (Days.Count == 0))
            {
            LastZoom = Zoom;
            lastPlotArea = plotArea;
            Days.Clear();
            full_redraw = true;
            }

         // remind us of dates that are worth putting onto the axis
         int x = 0;
         string lastlabel = "";
         int lastx = -1;
         int n = 0;

         if (full_redraw)
         {
         DateTime dd= minimumDate;
         // Walks the trace from minimumDate in interval steps, where x is the step's unscrolled
         // pixel. A day is recorded only when its step lies further from the last recorded one
         // than that label is wide, and only if the day is not listed yet.
         while (dd < maximumDate)
            {
            if ((x - lastx) > g.MeasureString(lastlabel, LegendFont).Width)
               {
                if (!Days.Contains(dd.Date.ToShortDateString()))
                  {
                  Days.Add(dd.Date.ToShortDateString());
                  lastlabel = dd.ToShortDateString();
                  lastx = x;
                  }
               }
            dd += intervalDate;
            n++;
            x = (int)(n*(double)Location.Width / Intervals);
            }
         }

			// Keeps the scroll offset for GetPixel, GetTime and drawGrid.
			this.offset = offset;
         doffset = offset * (double)Location.Width / rowcount;

         // now do it.
			lastx = 0;
			string	label = "";
         lastlabel ="";
			DateTime	time, dateLastLabel;
			// Starting one day before the axis start lets the first tick that falls on a listed
			// day get its date.
			dateLastLabel = minimumAxisDate-new TimeSpan(1, 0, 0, 0, 0) ;
			time = minimumAxisDate;
			for (n=0; n<Intervals; n++)
			{
				x = 0;
				x = GetPixel(time);

				g.DrawLine(Pens.Black, x, Location.Top, x, Location.Top+TickLength);

				// A tick is labelled only when it lies further from the last labelled tick than
				// the previous label is wide, so ticks that are too close stay bare.
				if ((x-lastx) > g.MeasureString(label, LegendFont).Width)
				{
					// Intervals under a minute use the long time format, which shows seconds.
					// Longer intervals use the short format.
					if (intervalDate.TotalSeconds < 60)
						label = time.ToLongTimeString();
					else
						label = time.ToShortTimeString();

               lastx = x;

					// Centres the label on its tick.
					x -= (int)(g.MeasureString(label, LegendFont).Width/2);
					x = x < 0 ? 0 : x;  // don't label on offstart pane
					PointF z = new PointF(x, Location.Top+TickLength);
					g.DrawString(label, LegendFont, Brushes.Black, z);

               // See if we should put up date with the time label
               if (Days.Contains(time.Date.ToShortDateString()) && (time.Day != dateLastLabel.Day))
                  {
                  // Reached when the tick's day is in Days and its day of month differs from that
                  // of the last dated tick. The date is drawn on a second line under the time.
                  lastlabel = time.ToShortDateString();
                  z = new PointF(x, Location.Top + TickLength + g.MeasureString(label, LegendFont).Height);
                  g.DrawString(lastlabel, LegendFont, Brushes.Black, z);
                  dateLastLabel = time;
                  }
				}

				time += intervalDate;
			}
			g.DrawLine(Pens.Black, Location.Left, Location.Top, Location.Right, Location.Top);
		}

		/*
		**	SetAxisDate
		**      non-zoomed mode - sets the axis dates to exactly the same as the trace
		**      zoomed mode - sets the axis dates to 'nice' intervals (10s/1min/5mins/30mins/1hr/day/week
		*/
		public void SetAxisDates(int zoom)
		{
         // A zero interval makes the first pass pick 10 seconds. Each later pass moves to the next
         // coarser step: 1, 5, 10 or 30 minutes, 1, 3, 6 or 12 hours, 1 day, then one more day per
         // pass.
         IntervalDate = new TimeSpan(0,0,0,0,0);
         Zoom = zoom;

			do 
			{
				if (intervalDate.TotalSeconds < 10)
				{
					IntervalDate	= new TimeSpan(0, 0, 0, 10, 0);
               // Only at zoom 10000 is minimumAxisDate snapped down to the interval boundary. At
               // other zooms the current axis start is kept.
               if (zoom == 10000)
						minimumAxisDate = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, minimumDate.Hour, minimumDate.Minute, ((minimumDate.Second / 10) * 10));
				}
				else if (intervalDate.TotalSeconds < 60)
				{
					IntervalDate	= new TimeSpan(0, 0, 1, 0, 0);
               if (zoom == 10000)
						minimumAxisDate = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, minimumDate.Hour, minimumDate.Minute,0);
				}
				else if (intervalDate.TotalSeconds < 300)
				{
					IntervalDate = new TimeSpan(0, 0, 5, 0, 0);
               if (zoom == 10000)
                  minimumAxisDate = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, minimumDate.Hour,  ((minimumDate.Minute/5) * 5),0);
				}
				else if (intervalDate.TotalSeconds < 600)
				{
					IntervalDate = new TimeSpan(0, 0, 10, 0, 0);
               if (zoom == 10000)
                  minimumAxisDate = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, minimumDate.Hour,  ((minimumDate.Minute/10) * 10),0);
				}
				else if (intervalDate.TotalSeconds < 1800)
				{
					IntervalDate = new TimeSpan(0, 0, 30, 0, 0);
               if (zoom == 10000)
						minimumAxisDate = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, minimumDate.Hour, 0, 0);
				}
				else if (intervalDate.TotalSeconds < 3600)
				{
					IntervalDate = new TimeSpan(0, 1, 0, 0, 0);
               if (zoom == 10000)
						minimumAxisDate = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, minimumDate.Hour, 0, 0);
				}
				else if (intervalDate.TotalSeconds < 3600*3) // 3 hours
				{
					IntervalDate = new TimeSpan(0, 3, 0, 0, 0);
               if (zoom == 10000)
						minimumAxisDate = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, minimumDate.Hour, 0, 0);
				}
				else if (intervalDate.TotalSeconds < 3600*6) // 6 hours
				{
					IntervalDate = new TimeSpan(0, 6, 0, 0, 0);
               if (zoom == 10000)
						minimumAxisDate = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, ((minimumDate.Hour/6) * 6), 0, 0);
				}
				else if (intervalDate.TotalSeconds < 3600*12) // 12 hours
				{
					IntervalDate = new TimeSpan(0, 12, 0, 0, 0);
               if (zoom == 10000)
						minimumAxisDate = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, ((minimumDate.Hour/12) * 12), 0, 0);
				}
				else if (intervalDate.TotalSeconds < 3600*24) // 1 day
				{
					IntervalDate = new TimeSpan(1, 0, 0, 0, 0);
               if (zoom == 10000)
						minimumAxisDate = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, 0, 0, 0);
				}
				else
				{
					intervalDate += new TimeSpan(1, 0, 0, 0, 0);
				}
				TimeSpan ts = maximumDate-minimumAxisDate;
            // Intervals becomes ceiling(ratio + 0.5) unless that sum is whole. Example for
            // 10:03:27 to 11:03:27 at zoom 10000: 10 s gives 362 and 1 min gives 61. At 5 min the
            // start snaps to 10:00:00, the ratio is 12.69, and Intervals is 14.
            Intervals = (int)(0.5+(ts.TotalSeconds/intervalDate.TotalSeconds));
            if (System.Math.Ceiling(0.5 + (ts.TotalSeconds / intervalDate.TotalSeconds)) != Intervals)
					Intervals++;

			} while ((Intervals*zoom)/10000 > 15);

         // The loop stops once the integer (Intervals*zoom)/10000 is 15 or less, which means 15
         // ticks at zoom 10000 or 7 at zoom 20000. In the example the axis end becomes 10:00 + 14
         // × 5 min = 11:10.
         if (zoom == 10000)
           maximumAxisDate = minimumAxisDate.Add(new TimeSpan(intervalDate.Ticks*Intervals));
		}
		/// <summary>
		/// Sets only the axis range. The interval and Intervals are unchanged.
		/// </summary>
		public void AdjustScale(DateTime min, DateTime max)
		{
			minimumAxisDate = min;
			maximumAxisDate = max;
		}
		public void AdjustScale(DateTime minimum, DateTime maximum, TimeSpan interval)
		{
			minimumAxisDate = minimum;
			maximumAxisDate = maximum;
			IntervalDate = interval;

			TimeSpan ts = maximum-minimum;
			// The count is truncated, so 1 hour at 5 minutes gives 12.
			Intervals = (int)(ts.TotalSeconds/intervalDate.TotalSeconds);
		}

		public override Size LayoutAxis(Graphics g, Rectangle r, int zoom)
		{
			int w = r.Width, h;

			Font ff=null;
			float	font_size = 10;
			// Shrinks the font one point at a time from 10 until the height fits r.Height or the
			// size reaches 6, so the axis can end up taller than r.
			do 
			{
				if (ff != null)
				{
					ff.Dispose();
					font_size--;
				}

				ff = new Font("Arial", font_size);
				SizeF sf = g.MeasureString("1000", ff);
				// The cast happens before doubling, so a line height of 13.4 gives 13 * 2 +
				// TickLength.
				h = (int)(sf.Height+0.5)*2 + TickLength; // number of lines + height of tick.

			} while ((h > r.Height) && (font_size > 6));

			// Rejected trial fonts are disposed in the loop, and the replaced font here if the axis
			// made it.
			if (LegendFont != null && ownsLegendFont)
				LegendFont.Dispose();
			LegendFont = ff;
			ownsLegendFont = true;
			Location = new Rectangle(r.Left, r.Top, w, h);

			return new Size(w, h);
		}

		/// <summary>
		/// Sets the trace range, not the axis range, using a 10-second interval and a truncated
		/// count. For example, 2 minutes gives 12.
		/// </summary>
		public void SetScale(DateTime minimum, DateTime maximum)
		{
			MinimumDate = minimum;
			MaximumDate = maximum;
			IntervalDate = new TimeSpan(0, 0, 0, 10, 0);

			TimeSpan ts = maximum-minimum;
			Intervals = (int)(ts.TotalSeconds/intervalDate.TotalSeconds);
		}

		public void SetScale(DateTime minimum, DateTime maximum, TimeSpan interval)
		{
			MinimumDate = minimum;
			MaximumDate = maximum;
			IntervalDate = interval;

			TimeSpan ts = maximum-minimum;
			Intervals = (int)(ts.TotalSeconds/intervalDate.TotalSeconds);
		}

		public DateTime MinimumDate
		{
			get { return this.minimumDate; }
			set { this.minimumDate = value; }
		}
		public DateTime MinimumAxisDate
		{
			get { return this.minimumAxisDate; }
			set { this.minimumAxisDate = value; }
		}
		public DateTime MaximumAxisDate
		{
			get { return this.maximumAxisDate; }
			set { this.maximumAxisDate = value; }
		}
		public DateTime MaximumDate
		{
			get { return this.maximumDate; }
			set { this.maximumDate = value; }
		}
		public TimeSpan IntervalDate
		{
			get { return this.intervalDate; }
			set { this.intervalDate = value; }
		}
		/// <summary>
		/// Maps time linearly from the axis start to the axis end across Location, then subtracts
		/// doffset. Example: with Left 50, Width 600, an axis from 10:00 to 11:00, offset 100 and
		/// rowcount 1000, 10:30 maps to 50 + 300 - 60 = 290.
		/// </summary>
		public int GetPixel(DateTime time)
		{
			TimeSpan dif = time - minimumAxisDate;
			TimeSpan dif2 = maximumAxisDate - minimumAxisDate;

         doffset = offset * (double)Location.Width / rowcount;

         return Location.Left + (int)((Location.Width * dif.TotalSeconds / dif2.TotalSeconds) - doffset);
			}

		/// <summary>
		/// Inverse of GetPixel. With the same numbers, pixel 290 gives (290 - 50 + 60) × 3600 / 600
		/// = 1800 s, which is 10:30.
		/// </summary>
		public DateTime GetTime(int pixel)
		{
			TimeSpan dif2 = maximumAxisDate - minimumAxisDate;

         doffset = offset * (double)Location.Width / rowcount;

         TimeSpan dif = TimeSpan.FromSeconds(((pixel - Location.Left + doffset) * dif2.TotalSeconds)/ Location.Width);
    			return minimumAxisDate + dif;
		}
	}
}
