/*
 * Holds the shared scale state for a chart axis (value range, interval count, tick length, legend
 * font, offset and grid flag) and leaves drawing and layout to derived classes through three
 * abstract methods. SetScale is the entry point for ranging. It stores the requested bounds and
 * count, then AutoScale rounds them outward to a step of 1, 2 or 5 times a power of ten and
 * rewrites the interval count to match. The finalizer disposes the legend font only while
 * ownsLegendFont is true, and any assignment through LegendFont clears that flag.
 */
using System;
using System.Drawing;

namespace ctlChart
{
    public abstract class Axis
    {
        #region// ----- FIELDS -----
        private string units = "";
        private Rectangle location;
        private double minimum = -10.0;
        private double maximum = 100.0;
        private int intervals = 10;
        private double intervalstep;
        private int tickLength = 5;
        /// <summary>
        /// Tolerance, in units of one step, within which a bound that already lies on a step
        /// multiple stays there instead of being pushed out a whole step by floating-point error.
        /// </summary>
        private static double GATE = 0.0002;
        private Font legendFont;
        protected bool ownsLegendFont;    // LayoutAxis made legendFont; a caller's font is left to the caller
        protected int offset;
        bool lined = false;
        #endregion

        #region// ----- ABSTRACT METHODS ----

        public abstract void DrawAxis(Graphics g, int offset, Rectangle plotArea);

        public abstract Size LayoutAxis(Graphics g, Rectangle r, int zoom);

        public abstract void drawGrid(Graphics g, Rectangle clip);

        #endregion

        #region//Constructors and Destructors

        public Axis()
        {
        }
        ~Axis()
        {
            // Because the LegendFont setter clears ownsLegendFont, a derived class that creates
            // its own font must set the flag after assigning it, or the font is never disposed
            // here.
            if (legendFont != null && ownsLegendFont)
            {
                legendFont.Dispose();
            }
        }
        #endregion

        #region// ----- PROPERTIES ----

        public string Units
        {
            get
            {
                return units;
            }
            set
            {
                units = value;
            }
        }
        public Rectangle Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }
        public double Minimum
        {
            get
            {
                return minimum;
            }
            set
            {
                minimum = value;
            }
        }
        public double Maximum
        {
            get
            {
                return maximum;
            }
            set
            {
                maximum = value;
            }
        }
        public int Intervals
        {
            get
            {
                return intervals;
            }
            set
            {
                intervals = value;
            }
        }
        #endregion

        #region// ----- AUTOSCALE ----

        public void SetScale(double minimum, double maximum, int intervals)
        {
            // Equal bounds would give a zero step and take Log10 of zero in AutoScale, so the
            // range is widened by 0.1.
            if (maximum == minimum)
            {
                maximum = minimum + .1;
            }
            Minimum = minimum;
            Maximum = maximum;
            Intervals = intervals;
            // AutoScale may widen Minimum and Maximum and replaces Intervals, so callers should
            // read them back after this call.
            AutoScale();
        }

        private double GeomMean(double x1, double x2)
        {
            // The arguments here are always neighbouring standard steps, all positive, and the
            // result is their midpoint on a log scale.
            return Math.Sqrt(x1) * Math.Sqrt(x2);
        }






        private void AutoScale()
        {
            double[] d = { 1.0, 2.0, 5.0, 10.0 };
            double k, temp;
            int i, j;
            int s1;
            double r;
            double testA, testB;

            if (maximum < minimum)                  // make sure max is larger
            {
                temp = maximum;
                maximum = minimum;
                minimum = temp;
            }
            if (intervals < 2) intervals = 2;       // want at least 2 intervals

            // Worked example: minimum -10, maximum 100 and 10 intervals give temp 11, then lg 1
            // and k 1.1.
            temp = (maximum - minimum) / intervals; // attempted interval step

            int lg;                                 // lg is log10
            lg = (int)Math.Log10(temp);
            // The cast truncates toward zero, so for temp 0.5 Log10 gives -0.301, the cast gives
            // 0, and this decrement makes it -1.
            if (temp < 1.0) lg--;                   // correct for floor function neg vals

            k = temp;                               // k is normalised interval step
            if (lg > 0)
            {
                for (i = 0; i < lg; i++)
                {
                    k = k * 0.1;
                }
            }
            if (lg < 0)
            {
                for (i = lg; i < 0; i++)
                {
                    k = k * 10.0;
                }
            }

            // k below sqrt(2) picks 1, below sqrt(10) picks 2 and below sqrt(50) picks 5. With no
            // break, j ends at 4 and picks 10. In the example, 1.1 picks 1, which is scaled back
            // to a step of 10.
            for (j = 1; j < 4; j++)                // locate k amongst standard interval
            {                                       // steps choose next larger
                if (k < GeomMean(d[j - 1], d[j])) break;
            }

            intervalstep = d[j - 1];                  // back to true scale
            if (lg > 0)
            {
                for (i = 0; i < lg; i++)
                {
                    intervalstep = intervalstep * 10.0;
                }
            }
            if (lg < 0)
            {
                for (i = lg; i < 0; i++)
                {
                    intervalstep = intervalstep * 0.1;
                }
            }

            // s1 is the floor of minimum/step, raised by one when r sits within GATE of the next
            // integer. For -10 with step 10, r is -1, the cast and decrement give -2, and the GATE
            // check restores -1, so testA is -10.
            r = minimum / intervalstep;            // now find new max and min
            s1 = (int)r;
            if (r < 0.0) s1--;
            if (Math.Abs(s1 + 1.0 - r) < GATE) s1++;

            testA = intervalstep * s1;

            // s2 is the matching ceiling. For 100 with step 10, r is 10, s2 starts at 11, and the
            // GATE check lowers it to 10, so testB is 100.
            r = maximum / intervalstep;
            int s2 = (int)(r + 1.0);
            if (r < -1.0) s2--;
            if (Math.Abs(r + 1.0 - s2) < GATE) s2--;

            testB = intervalstep * s2;
            // The bounds only move outward. In the example the range stays -10 to 100 and
            // intervals becomes 11.
            if (testA <= minimum) minimum = testA;
            if (testB >= maximum) maximum = testB;
            intervals = (int)((maximum - minimum) / intervalstep);
        }
        #endregion

        #region// ----- MORE PROPERTIES ----

        public int TickLength
        {
            get
            {
                return tickLength;
            }
            set
            {
                tickLength = value;
            }
        }

        public Font LegendFont
        {
            get
            {
                return legendFont;
            }
            set
            {
                legendFont = value;
                // A font supplied here belongs to the caller, so the finalizer will not dispose
                // it.
                ownsLegendFont = false;
            }
        }

        public int Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        public bool Lined
        {
            get
            {
                return lined;
            }
            set
            {
                lined = value;
            }
        }
        #endregion
    }
}
