/*
 * Plots a DataTable of timed readings against a date axis (_haxis) and a value axis (_vaxis),
 * marks a picked reading and lets the user zoom and pan. Setting DataSource resets the zoom state
 * and calls ZoomToFit, which scales both axes from the Session, sizes the scroll bars and
 * refreshes. All drawing goes through DrawAll, which re-renders axes, alarm lines and the data
 * trace into the cached _screen bitmap when asked and then copies that bitmap onto the target
 * Graphics. Mouse input is routed by _mouseMode: in reading mode a left click finds the nearest
 * row, marks it and raises DataPointSelectedEvent, while the zoom modes push the previous axis
 * ranges onto _zoom_stack so a right click can pop back. The last marker is kept in the _current
 * fields so Paint and SaveImage can draw it again over the bitmap.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Data;
using Tiger;

namespace ctlChart
{
    public partial class CtlChart : UserControl
    {
        /// <summary>
        /// log4net logger; ShowSessionRow and DrawGraph write the exceptions they catch to it.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CtlChart));

        private HAxis _haxis;
        private VAxis _vaxis;
        /// <summary>
        /// Created at client size by DrawAll when null, and disposed and nulled by SetSize so that
        /// the next DrawAll creates it at the new size.
        /// </summary>
        private Bitmap _screen;              // image of whole chart area, bottom left origin
        private Session _session;
        DataTable _datasource;
        private float _xInterval = 0.1F;
        /// <summary>
        /// Pixel margin on each side of the plot: SetSize insets _rectGraph by it, and DrawAll uses
        /// it as the width of the strip for the value axis and the height of the strip for the date
        /// axis.
        /// </summary>
        private int _rectGraphBorderSize = 60;
        /// <summary>
        /// Set by SetSize; until SetSize has run it is an empty rectangle at 0,0.
        /// </summary>
        private Rectangle _rectGraph;        // chart area, bottom left origin
        private float _magX = 1.0F;          // temporary point/line magnification, X (not currently user accessible)
        private float _magY = 1.0F;          // temporary point/line magnification, Y (not currently user accessible)
        float _zoomX = 1.0F;          // overall scale, X
        float _zoomY = 1.0F;          // overall scale, Y
        float _originY = 70;          // chart area origin, Y, in absolute co-ordinates
        float _offX;                  // offset to chart area origin, X
        float _offY;                  // offset to chart area origin, Y
        float _angle;                 // rotation angle to origin
        float _extentX;               // largest X co-ord on chart

        /// <summary>
        /// The marker's x, text and value are stored by DrawCurrentReading so Paint and SaveImage
        /// can draw it again; _currentValid gates that and is cleared on every scale change, so a
        /// marker is never redrawn at a position that no longer matches the axes.
        /// </summary>
        float _currentReadingX = 0;  // path of actual data
        string _currentReadingTime;  // path of actual data
        float _currentReading = 0;  // path of actual data
        bool _currentValid;    // current position marker drawn

        /// <summary>
        /// Minimum axis date at full view, captured by SetScrollBars; horizontal scroll positions
        /// are seconds counted from this date.
        /// </summary>
        DateTime _baseAxisDate;
        /// <summary>
        /// Full-view date limits captured by SetScrollBars; AdjustScrollBars clamps the date axis
        /// back inside them and uses the length to size the horizontal bar.
        /// </summary>
        DateTime _horizontal_max;
        DateTime _horizontal_min;
        TimeSpan _horizontal_length;
        /// <summary>
        /// Full-view value limits in thousandths, captured by SetScrollBars, so a value range of 0
        /// to 2.5 is stored as 0 and 2500; the vertical scroll bar uses the same units.
        /// </summary>
        int vertical_max;
        int vertical_min;

        /// <summary>
        /// Holds ZoomData snapshots, one pushed by SaveZoom before each accepted zoom and popped by
        /// UnZoom; an empty stack means the full view, and AdjustScrollBars hides both scroll bars
        /// then.
        /// </summary>
        Stack _zoom_stack;

        /// <summary>
        /// Carries the session number and the DataSource row index of the reading picked by a left
        /// click in reading mode.
        /// </summary>
        public class DataPointSelectedEventArgs : EventArgs
        {
            public string sessionId;
            public int sessionRow;

            public DataPointSelectedEventArgs(string sessionId, int sessionRow)
            {
              this.sessionId=sessionId;
              this.sessionRow=sessionRow;
            }
        }

        public delegate void DataPointSelectedEventHandler(object sender, DataPointSelectedEventArgs e);
        /// <summary>
        /// Raised only after a click has found a row and its marker is drawn; ShowDataPoint, which
        /// selects a row from outside, does not raise it.
        /// </summary>
        public event DataPointSelectedEventHandler DataPointSelectedEvent;

        /// <summary>
        /// Setting it does not redraw; it should be set before DataSource, because the DataSource
        /// setter calls ZoomToFit, which leaves the axes unscaled when the session is null or not
        /// valid.
        /// </summary>
        public Session theSession
        {
            get { return _session; }
            set { _session = value; }
        }

        public DataTable DataSource
        {
            get { return _datasource; }
            set {
                // Every zoom, offset and magnification value goes back to its default and the
                // marker is forgotten before the table is stored, so ZoomToFit starts from a clean
                // state; 1 is the track bar's minimum.
                _currentValid = false;
                trackBarMag.Value = 1;
                _zoomX = 1.0F;
                _zoomY = 1.0F;
                _offX = 0.0f;
                _offY = 0.0f;
                _magX = 1.0f;
                _magY = 1.0f;

                _datasource = value; 
                ZoomToFit();
            }
        }

        /// <summary>
        /// Raises DataPointSelectedEvent with this control as sender; with no subscribers nothing
        /// happens.
        /// </summary>
        protected virtual void OnDataPointSelectedEvent(DataPointSelectedEventArgs e)
        {
          if(DataPointSelectedEvent!=null)
          {
            DataPointSelectedEvent(this, e);
          }
        }
        /// <summary>
        /// The wheel, move and click handlers are attached here rather than in InitializeComponent;
        /// _mouseMode starts as reading, the first and so default enum member.
        /// </summary>
        public CtlChart()
        {
            InitializeComponent();
            _currentValid = false;
            this.MouseWheel += new MouseEventHandler(CtlChart_MouseWheel);
            this.MouseMove += new MouseEventHandler(CtlChart_MouseMove);
            this.MouseClick += new MouseEventHandler(CtlChart_MouseClick);
            labelMouseInfo.Visible = false;

            _haxis = new HAxis();
            _vaxis = new VAxis();

            trackBarMag.Visible = false;
            _zoom_stack = new Stack();
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Builds a client-sized bitmap from the cached chart image plus the current marker, if
        /// any, and saves it as JPEG. _screen must already exist, which needs an earlier DrawAll
        /// with a session set.
        /// </summary>
        public void SaveImage(string filename)
        {
            Rectangle r = this.ClientRectangle;
            using (Bitmap b = new Bitmap(r.Width, r.Height))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.DrawImageUnscaled(_screen, 0, 0);
                    if (_currentValid)
                    {
                        DrawCurrentReading
                            (g, _currentReadingX, _currentReadingTime, _currentReading);
                    }
                }

                b.Save(filename, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }

        /// <summary>
        /// Stores the marker in the _current fields, then draws a red circle at the reading, a
        /// green vertical line through the plot and three text lines (value with the session unit,
        /// zone name, time) starting 20 pixels left of x at the top of the control. Needs
        /// theSession to be set.
        /// </summary>
        private void DrawCurrentReading(Graphics g, float x, string time, float reading)
        {
          _currentValid=true;
          _currentReading=reading;
          _currentReadingTime=time;
          _currentReadingX=x;

          // A Paint Graphics may arrive clipped to the invalid region; clearing the clip lets the
          // marker and its text be drawn outside the plot rectangle.
          g.ResetClip();

          DrawSymbol(g, x, _vaxis.GetPixel(reading));
          DrawXMarker(g, x);

          // Font size follows the magnification, so at _magX 1.0 the text is 8 points; each
          // following line moves down by the font height.
          Font f = new Font("Courier", 8*_magX);
          float Top = this.ClientRectangle.Top + 2;

          g.DrawString(theSession.GasUOM + ": " + reading.ToString(), f, Brushes.Black, x - 20, Top);
          Top = Top + f.Height; 
          g.DrawString(theSession.zoneName, f, Brushes.Black, x - 20, Top);
          Top = Top + f.Height; 
          g.DrawString(time, f, Brushes.Black, x - 20, Top);
          f.Dispose();
        }

        /// <summary>
        /// Acts on the click according to _mouseMode; in zoomarea mode only the right button is
        /// used here, because the left-button drag is handled by MouseDown, MouseMove and MouseUp.
        /// </summary>
        void CtlChart_MouseClick(object sender, MouseEventArgs e)
        {
            switch (_mouseMode)
            {
                case MouseModes.zoomarea:
                    if (e.Button == MouseButtons.Right)
                    {
                        ZoomOut();
                    }
                    break;

                case MouseModes.zoomcentre:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            ZoomIn(50, e.Location);
                            break;
                        case MouseButtons.Right:
                            ZoomOut();
                            break;
                    }
                    break;

                case MouseModes.reading:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // No reading can be picked before a session and its table are given.
                            if (theSession == null || DataSource == null)
                                break;
                            float x = e.X;
                            float xpos;
                            string sessionId;
                            int sessionRow;
                            float reading;
                            DateTime datetime;
                            string zone;

                            // sessionRow comes back as -1 when no row with a readable value was
                            // found or the search threw.
                            NearestReadingByX(x, out xpos, out sessionId, out sessionRow, out datetime, out reading, out zone);
                            bool moved = false;
                            if (sessionRow >= 0)
                            {
                                float ypos = _vaxis.GetPixel(reading);
                                // Pixel Y grows downward, so a ypos below Bottom means the reading
                                // lies under the visible value range and one above Top means it
                                // lies over it.
                                if (ypos > _rectGraph.Bottom)
                                {
                                    moved = true;
                                }
                                else if (ypos < _rectGraph.Top)
                                {
                                    moved = true;
                                }
                                if (moved)
                                {
                                    // The window keeps its span and its minimum snaps down to a
                                    // whole interval: with a range of 0 to 50, 10 intervals and a
                                    // reading of 62, the interval is 5 and the new range is 60 to
                                    // 110.
                                    double interval = (_vaxis.Maximum - _vaxis.Minimum) / _vaxis.Intervals;
                                    double newmin = Math.Floor(reading / interval) * interval;
                                    double newmax = newmin + (_vaxis.Maximum - _vaxis.Minimum);
                                    _vaxis.AdjustScale(newmin, newmax);
                                    AdjustScrollBars();
                                    ypos = _vaxis.GetPixel(reading);
                                }
                            }

                        // DrawAll rebuilds the bitmap only when the scale moved; otherwise it just
                        // copies the cached image, which also wipes out the previous marker before
                        // the new one is drawn.
                        Graphics g = this.CreateGraphics();
                        DrawAll(g, moved);
                            if (sessionRow >= 0)
                            {

                                DrawCurrentReading(
                                  g,
                                  xpos,
                                  datetime.ToShortDateString() + " " + datetime.ToLongTimeString(),
                                  reading);

                                OnDataPointSelectedEvent(new DataPointSelectedEventArgs(sessionId, sessionRow));
                            }
                            g.Dispose();
                            break;
                        // Right click pops one zoom level in reading mode too.
                        case MouseButtons.Right:
                            ZoomOut();
                            break;
                    }
                    break;

            }
        }

        /// <summary>
        /// Marks row sessionRow using its text columns: column 0 parsed as a date and column 1 as a
        /// float. If the point lies outside the plot, the time axis is shifted so the point's time
        /// becomes the left edge, and the value axis is snapped as in the click handler; both keep
        /// their spans. Any exception, from a bad index, unparsable text or a null DataSource, is
        /// logged and the marker is not drawn.
        /// </summary>
        private void ShowSessionRow(Graphics g, int sessionRow)
        {
            try
            {
                DataRow row = DataSource.Rows[sessionRow];
                DateTime datetime=DateTime.Parse((string)row[0]);
                float xpos=_haxis.GetPixel(datetime);
                float reading= float.Parse((string)row[1]); // "100.0" to 100.0
                float ypos=_vaxis.GetPixel((double)reading);

                bool moved_horz = false;
                bool moved_vert = false;
                if (xpos < _rectGraph.X)
                {
                    moved_horz = true;
                }
                else if (xpos > _rectGraph.X + _rectGraph.Width)
                {
                    moved_horz = true;
                }

                if (moved_horz)
                {
                    // The span is kept and the point's time becomes the new left edge of the date
                    // axis.
                    DateTime newmin = datetime;
                    DateTime newmax = newmin + (_haxis.MaximumAxisDate - _haxis.MinimumAxisDate);
                    _haxis.AdjustScale(newmin, newmax);
                    xpos = _haxis.GetPixel(datetime);
                }
                if (ypos > _rectGraph.Bottom)
                {
                    moved_vert = true;
                }
                else if (ypos < _rectGraph.Top)
                {
                    moved_vert = true;
                }
                if (moved_vert)
                {
                    double interval = (_vaxis.Maximum - _vaxis.Minimum) / _vaxis.Intervals;
                    // The new minimum is snapped to a multiple of one axis interval. For a range
                    // of 0 to 10 with 10 intervals and a reading of 13.7, the window becomes 13 to
                    // 23. It is rounded down, so -3.7 snaps to -4.
                    double newmin = Math.Floor(reading / interval) * interval;
                    double newmax = newmin + (_vaxis.Maximum - _vaxis.Minimum);
                    _vaxis.AdjustScale(newmin, newmax);
                    ypos = _vaxis.GetPixel((double)reading);
                }

                // Runs even when nothing moved, so the scroll bars always match the current axes.
                AdjustScrollBars();

                // Non-short-circuit OR; the bitmap is rebuilt if either axis was shifted.
                DrawAll(g, moved_horz | moved_vert);
                DrawCurrentReading(g, xpos, (string)row[0], reading);
            }
            catch (Exception ex)
            {
                log.Error("Exception showing data point", ex);
            }
        }


        /// <summary>
        /// Public way to mark a row from outside the control; it draws onto a Graphics created for
        /// the call, and any exception, including one from creating that Graphics, is swallowed.
        /// </summary>
        public void ShowDataPoint(string sessionId, int sessionRow)
        {

            try
            {
                using (Graphics g = this.CreateGraphics())
                    ShowSessionRow(g, sessionRow);
            }
            catch
            {
            }
        }


        /// <summary>
        /// While a zoom-area drag is active, swaps corners so the rectangle never has a negative
        /// size whichever way the mouse moves: a drag from (200,150) to (120,90) gives
        /// Rectangle(120,90,80,60).
        /// </summary>
        void CtlChart_MouseMove(object sender, MouseEventArgs e)
        {
            switch (_mouseMode)
            {
                case MouseModes.zoomarea:
                    if (_tracking)
                    {
                        int xs = _tracking_xs;
                        int ys = _tracking_ys;
                        int xe = e.X;
                        int ye = e.Y;

                        if (xs > xe)
                        {
                            int t = xe;
                            xe = xs;
                            xs = t;
                        }
                        if (ys > ye)
                        {
                            int t = ye;
                            ye = ys;
                            ys = t;
                        }
                        _tracking_rectangle = new Rectangle(xs, ys, xe - xs, ye - ys);
                        DrawTrackingRectangle();
                    }
                    break;

                case MouseModes.zoomcentre:
                case MouseModes.reading:
                    break;

            }
        }

        /// <summary>
        /// A negative wheel delta zooms in to 75% around the pointer; any other delta pops one zoom
        /// level.
        /// </summary>
        void CtlChart_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta < 0)
            {
                ZoomIn(75, e.Location);
            }
            else
            {
                ZoomOut();
            }
        }

        /// <summary>
        /// Drag state for zoomarea mode: _tracking is set by a left MouseDown and cleared by
        /// MouseUp, and the start point and rectangle are in client pixels.
        /// </summary>
        bool _tracking;
        int _tracking_xs;
        int _tracking_ys;
        Rectangle _tracking_rectangle;

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // background is covered by the chart image
        }

        /// <summary>
        /// Always rebuilds the bitmap, so a Refresh after any axis change renders the new scale;
        /// the stored marker is then drawn on top.
        /// </summary>
        void CtlChart_Paint(object sender, PaintEventArgs e)
        {
            DrawAll(e.Graphics, true);
            if (_currentValid)
            {
                DrawCurrentReading
                    (e.Graphics, _currentReadingX, _currentReadingTime, _currentReading);
            }
        }

        /// <summary>
        /// Insets the plot from r by the border on all sides, so a 553 by 302 size gives
        /// Rectangle(60,60,433,182). The scroll bars are placed along the bottom and right edges of
        /// the client area, not of r. The bitmap is dropped so DrawAll recreates it at the current
        /// client size, and the marker is forgotten.
        /// </summary>
        public void SetSize(Rectangle r)
        {
            _rectGraph = new Rectangle
                (_rectGraphBorderSize, _rectGraphBorderSize, r.Width - 2 * _rectGraphBorderSize, r.Height - 2 * _rectGraphBorderSize);

            this.hScrollBarPanX.Left = 0;
            this.hScrollBarPanX.Top = this.ClientRectangle.Height - hScrollBarPanX.Height;
            this.hScrollBarPanX.Width = this.ClientRectangle.Width;

            this.vScrollBarPanY.Top = 0;
            this.vScrollBarPanY.Left = this.ClientRectangle.Right - vScrollBarPanY.Width;
            this.vScrollBarPanY.Height = this.ClientRectangle.Height - hScrollBarPanX.Height;

            if (_screen != null)
                _screen.Dispose();
            _screen = null;
            _currentValid = false;
            using (Graphics g = this.CreateGraphics())
                DrawAll(g, true);
        }

        /// <summary>
        /// Does nothing until a session is set. When renew is true or no bitmap exists, it clears
        /// the bitmap to white, lays out the value axis in the left border strip and the date axis
        /// in the strip under the plot, then draws the axes and the graph into it; the bitmap is
        /// then copied unscaled to g.
        /// </summary>
        private void DrawAll(Graphics g, bool renew)
        {
          if(theSession==null)
            return;

            if (renew || _screen == null)
            {
                if (_screen == null)
                {
                    _screen =
                        new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
                }
                Graphics big = Graphics.FromImage(_screen);

                big.ResetClip();
                big.FillRectangle(Brushes.White, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

                Rectangle vr = new Rectangle(this.ClientRectangle.Left, _rectGraphBorderSize, _rectGraphBorderSize, _rectGraph.Height);
                _vaxis.LayoutAxis(big, vr, 100);

                Rectangle hr = new Rectangle(_rectGraph.Left, _rectGraph.Bottom, _rectGraph.Width, _rectGraphBorderSize);
                _haxis.LayoutAxis(big, hr, 10000);

                DrawAxes(big);
                DrawGraph(big);
                big.Dispose();
            }

            g.DrawImageUnscaled(_screen, 0, 0);
        }

        /// <summary>
        /// Converts x to a time with _haxis.GetTime and searches the rows, whose column 0 dates
        /// must be in ascending order, with a step that halves each pass. Each visited row whose
        /// column 1 value parses becomes the current candidate. The search stops at an exact date
        /// match, when the end of the table is still earlier or the start is still later, or when
        /// it settles between two neighbours. Any exception, such as an empty table making the
        /// index -1, is swallowed and leaves nearest_sessionRow at -1.
        /// </summary>
        private void NearestReadingByX
            (float x,
            out float nearest_xpos,
            out string nearest_sessionId,
            out int nearest_sessionRow,
            out DateTime nearest_datetime,
            out float nearest_reading,
            out string nearest_zoneName)
        {
            // parsedRow is the last row whose reading parsed. Rows with unparsable readings are
            // passed over for the result, but their dates still steer the search.
            int parsedRow = -1;

            DateTime requested_date;
            requested_date = _haxis.GetTime((int)x);

            // Fallback outputs; a row of -1 is the caller's signal that nothing was found.
            nearest_xpos = -int.MaxValue;
            nearest_sessionId = theSession.sessionNo;
            nearest_sessionRow = -1;
            nearest_datetime = requested_date;
            nearest_reading = -int.MaxValue;
            nearest_zoneName = theSession.zoneName;

            float read;

            int position = 0;
            int count = DataSource.Rows.Count;

            // Starts at the row count so the first pass steps half the table.
            int big_step = count;
            DateTime last_date = requested_date;
            int last_position = parsedRow;
            DateTime read_date = requested_date;
            int last_direction = 0;
            int read_direction=0;

            try
            {
                while (true)
                {
                    // Halves the step but never lets it reach 0, so after coarse jumps the search
                    // walks one row at a time.
                    big_step = big_step / 2;

                    if (big_step == 0)
                        big_step = 1;

                    // Keeps the index inside the table after a step overshoots either end.
                    if (position < 0)
                        position = 0;

                    if (position >= count)
                        position = count - 1;

                    DataRow row = DataSource.Rows[position];
                    read_date = DateTime.Parse((string)row[0]);
                    if (Single.TryParse((string)row[1], out read))
                    {
                        nearest_xpos = _haxis.GetPixel(read_date);
                        nearest_datetime = read_date;
                        parsedRow = position;
                        nearest_reading = read;
                    }

                    // Earlier rows send the search forward and later rows back; read_direction
                    // records the signed step taken.
                    if (read_date < requested_date)
                    {
                        if (position >= count - 1)
                        {
                            nearest_sessionRow = parsedRow;
                            return;
                        }
                        position = position + big_step;
                        read_direction = big_step;
                    }
                    else if (read_date > requested_date)
                    {
                        if (position == 0)
                        {
                          nearest_sessionRow = parsedRow;
                            return;
                        }
                        position = position - big_step;
                        read_direction = -big_step;
                    }
                    else
                    {
                        if (read_date == requested_date)
                        {
                            nearest_sessionRow = parsedRow;
                            return;
                        }
                    }

                    // Stops once single steps have crossed the requested time, landing on a later
                    // row straight after an earlier one. With 8 rows and the time between rows 5
                    // and 6 but nearer 6, positions 0, 4, 6, 5, 6 are visited, and the second
                    // arrival at 6 from 5 meets this test.
                    if (big_step == 1 &&
                        last_direction + read_direction == 0 &&
                        last_direction != 0 && last_date < requested_date && read_date > requested_date)
                    {
                        TimeSpan before = requested_date - last_date;
                        TimeSpan after = read_date - requested_date;

                        // The earlier row wins only when it is strictly closer and its value
                        // parses; otherwise the last parsed row, normally the later one, is
                        // returned.
                        if (before < after)
                        {
                            row = DataSource.Rows[last_position];
                            if (Single.TryParse((string)row[1], out read))
                            {
                                nearest_sessionRow = last_position;
                                nearest_datetime = DateTime.Parse((string)row[0]);
                                nearest_xpos = _haxis.GetPixel(nearest_datetime);
                                nearest_reading = read;
                                return;
                            }
                        }
                        row = DataSource.Rows[parsedRow];
                        nearest_sessionRow = parsedRow;
                        nearest_datetime = DateTime.Parse((string)row[0]);
                        nearest_xpos = _haxis.GetPixel(nearest_datetime);
                        return;
                    }
                    last_date = read_date;
                    last_position = parsedRow;
                    last_direction = read_direction;
                }
            }
            catch
            {
            }
        }

        private float flipY(float y)
        {
            return (float)_rectGraph.Height - y;
        }

        /// <summary>
        /// Draws a red circle of 10 pixels diameter centred on (x, y), scaled by the magnification
        /// fields; any drawing exception is swallowed.
        /// </summary>
        private void DrawSymbol(Graphics g, float x, float y)
        {
            try
            {
                GraphicsPath p = new GraphicsPath();
                p.AddEllipse
                    (
                    x - (5 * _magX),
                    y - (5 * _magY),
                    10 * _magX,
                    10.0F * _magY
                    );
                g.DrawPath(Pens.Red, p);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Vertical green line at x spanning the full height of the plot rectangle.
        /// </summary>
        private void DrawXMarker(Graphics g, float x)
        {
            PointF ps = new PointF(x, (float)_rectGraph.Top);
            PointF pe = new PointF(x, (float)_rectGraph.Bottom);

            g.DrawLine(Pens.Green, ps, pe);
        }

        private void ZoomXToFit()
        {
            if (DataSource != null)
            {
                int Rows = DataSource.Rows.Count;
            }
        }

        private void ZoomYToFit()
        {
            if (DataSource != null)
            {
                int Rows = DataSource.Rows.Count;
            }
        }

        /// <summary>
        /// Clears the plot to white and clips to it, then draws a black baseline at the axis
        /// minimum and, each only when inside the current value range, the lower alarm in orange,
        /// the upper alarm in red and, when event logging is on, the event threshold in green. Rows
        /// are then plotted from column 2 as a DateTime and column 3 as a double. A negative
        /// session interval draws a dot per point, a positive one joins points with lines, and an
        /// interval of 0 draws neither.
        /// </summary>
        private void DrawGraph(Graphics g)
        {
          if(theSession == null)
            return;

            g.ResetTransform();
            g.ResetClip();

            SolidBrush whitebrush = new SolidBrush(Color.White);
            g.FillRectangle(whitebrush, _rectGraph);

            g.SmoothingMode = SmoothingMode.None;
            GraphicsPath p = new GraphicsPath();
            g.SetClip(_rectGraph);

            float y = 0.0F;
            y = _vaxis.GetPixel(_vaxis.Minimum);

            PointF sto = new PointF((float)_rectGraph.Left, y);
            PointF eto = new PointF((float)(_rectGraph.Right - 1), y);

            g.DrawLine(Pens.Black, sto, eto);
            if (theSession.lowerAlarm >= _vaxis.Minimum && theSession.lowerAlarm <= _vaxis.Maximum)
            {
                float cur_y = (float)theSession.lowerAlarm;
                cur_y = _vaxis.GetPixel(cur_y);
                PointF cur_s = new PointF((float)_rectGraph.Left, cur_y);
                PointF cur_e = new PointF((float)(_rectGraph.Right - 1), cur_y);

                g.DrawLine(Pens.Orange, cur_s, cur_e);
            }

            if (theSession.upperAlarm >= _vaxis.Minimum && theSession.upperAlarm <= _vaxis.Maximum)
            {
                float cur_y = (float)theSession.upperAlarm;
                cur_y = _vaxis.GetPixel(cur_y);
                PointF cur_s = new PointF((float)_rectGraph.Left, cur_y);
                PointF cur_e = new PointF((float)(_rectGraph.Right - 1), cur_y);

                g.DrawLine(Pens.Red, cur_s, cur_e);
            }

            if (theSession.eventLogging && theSession.eventThreshold >= _vaxis.Minimum && theSession.eventThreshold <= _vaxis.Maximum)
            {
                float cur_y = (float)theSession.eventThreshold;
                cur_y = _vaxis.GetPixel(cur_y);
                PointF cur_s = new PointF((float)_rectGraph.Left, cur_y);
                PointF cur_e = new PointF((float)(_rectGraph.Right - 1), cur_y);

                g.DrawLine(Pens.Green, cur_s, cur_e);
            }

            if (DataSource != null)
            {
                try
                {
                    // Largest X pixel of any plotted point in this pass.
                    _extentX = 0.0F; // max X co-ord drawn
                    PointF lp = new PointF();
                    PointF cp = new PointF();
                    // True while the previous row gave a point; a NaN value clears it so no line
                    // bridges the gap, so values 1, NaN, 3 give no line from 1 to 3.
                    bool first = false;
                    int i = 0;


                    foreach (DataRow row in DataSource.Rows)
                    {
                        i = i + 1;

                        // The casts throw if a column holds another type; the catch is outside the
                        // loop, so one bad row stops the rest of the trace, and the exception is
                        // logged.
                        DateTime date = (DateTime)row[2];
                        float cs_x = _haxis.GetPixel(date);

                        float cs_y = 0.0F;


                        bool nanvalue = false;
                        double ylevel = (double)row[3];
                        if (Double.IsNaN(ylevel))
                        {
                            nanvalue = true;
                        }
                        else
                        {
                            cs_y = (float)ylevel;
                        }

                        if (nanvalue == false)
                        {
                            if (cs_x > _extentX)
                                _extentX = cs_x;

                            // Anti-aliasing applies only to the data; the baseline and alarm lines
                            // were drawn with it off.
                            g.SmoothingMode = SmoothingMode.AntiAlias;

                            cs_y = _vaxis.GetPixel(cs_y);
                            cp = new PointF(cs_x, cs_y);
                            if (theSession.interval < 0)
                            {
                                p.Reset();
                                p.AddEllipse(cs_x - (3 * _magX), cs_y - (3 * _magY), (6 * _magX), (6 * _magY));
                                g.DrawPath(Pens.Blue, p);
                            }

                            if (first)
                            {
                                if (theSession.interval > 0)
                                    g.DrawLine(Pens.Blue, lp, cp);
                            }
                            lp = cp;
                            first = true;
                        }
                        else
                        {
                            first = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Exception drawing graph",ex);
                }
            }
        }

        /// <summary>
        /// Fills the four border strips around the plot with a pale colour, each starting at -1 so
        /// no unfilled pixel line is left at the control's top or left edge, then draws both axes
        /// over them.
        /// </summary>
        private void DrawAxes(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.ResetTransform();
            g.ResetClip();

            Rectangle box;

            SolidBrush fillbrush = new SolidBrush(System.Drawing.Color.LightGoldenrodYellow);

            box = new Rectangle(-1, -1, _rectGraph.X, this.ClientSize.Height + 1);
            g.FillRectangle(fillbrush, box);

            box = new Rectangle(_rectGraph.Right, -1, this.ClientRectangle.Width - _rectGraph.Right, this.ClientSize.Height + 1);
            g.FillRectangle(fillbrush, box);

            box = new Rectangle(-1, -1, this.ClientRectangle.Width + 1, _rectGraph.Y);
            g.FillRectangle(fillbrush, box);

            box = new Rectangle(-1, _rectGraph.Bottom, this.ClientRectangle.Width + 1, this.ClientRectangle.Height - _rectGraph.Bottom);
            g.FillRectangle(fillbrush, box);


            _vaxis.DrawAxis(g, 0, this.ClientRectangle);
            _haxis.ReDate(1000);
            _haxis.DrawAxis(g, 0, this.ClientRectangle);
        }

        /// <summary>
        /// Does nothing while the bar has an empty range. The position snaps to the nearest
        /// SmallChange multiple: with SmallChange 3600 and NewValue 5000, (5000+1800)/3600 is 1, so
        /// the axis starts 3600 seconds after _baseAxisDate, keeping its span, and Refresh
        /// repaints.
        /// </summary>
        private void hScrollBarPanX_Scroll(object sender, ScrollEventArgs e)
        {
          if(hScrollBarPanX.Minimum == hScrollBarPanX.Maximum)
            return;

            _currentValid = false;
            int np = (e.NewValue + (hScrollBarPanX.SmallChange / 2)) / hScrollBarPanX.SmallChange;
            np = np * hScrollBarPanX.SmallChange;
            DateTime newmin = _baseAxisDate + new TimeSpan(np * TimeSpan.TicksPerSecond);
            DateTime newmax = newmin + (_haxis.MaximumAxisDate - _haxis.MinimumAxisDate);
            _haxis.AdjustScale(newmin, newmax);
            this.Refresh();
        }

        /// <summary>
        /// Snaps like the horizontal bar, but the bar runs inverted in thousandths, so its top
        /// shows the highest values. With full range 0 to 10 zoomed to 0 to 5 and 10 intervals,
        /// AdjustScrollBars sets Minimum 0, Maximum 6000 and LargeChange 1000; value 5000 gives a
        /// minimum of (6000+0-1000-5000)/1000 = 0, and value 0 gives 5, so the range becomes 5 to
        /// 10.
        /// </summary>
        private void vScrollBarPanY_Scroll(object sender, ScrollEventArgs e)
        {
            int np = (e.NewValue + (vScrollBarPanY.SmallChange / 2)) / vScrollBarPanY.SmallChange;
            np = np * vScrollBarPanY.SmallChange;
            double min_value = (double)
                (vScrollBarPanY.Maximum + vScrollBarPanY.Minimum - vScrollBarPanY.LargeChange - np) / 1000.0;
            double max_value = min_value + (_vaxis.Maximum - _vaxis.Minimum);
            _vaxis.AdjustScale(min_value, max_value);
            this.Refresh();
        }

        private void buttonMagUp_Click(object sender, EventArgs e)
        {

        }

        private void buttonMagDn_Click(object sender, EventArgs e)
        {

        }

        private void trackBarMag_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns to reading mode and, when a table and a valid session are set, scales the value
        /// axis to the session's reading limits with 10 intervals and the date axis to its start
        /// and end, then records full-view scroll limits. The zoom stack is cleared and the control
        /// repainted even when nothing could be scaled.
        /// </summary>
        public void ZoomToFit()
        {
            _currentValid = false;
            _mouseMode = MouseModes.reading;
            this.Cursor = Cursors.Default;

            if (_datasource != null && _session != null && _session.valid)
            {
                _vaxis.SetScale(_session.minReading, _session.maxReading, 10);
                _haxis.SetScale(_session.startTime, _session.EndTime);
                _haxis.SetAxisDates(10000);
                SetScrollBars();
            }

            _zoom_stack.Clear();
            this.Refresh();
        }

        /// <summary>
        /// Captures the full-view limits that later pans and zooms are clamped to. The vertical bar
        /// is in thousandths, with a large step of two intervals and a small step of one, and the
        /// horizontal bar counts seconds from _baseAxisDate, with steps of five and one intervals.
        /// Each Maximum is raised by LargeChange because a user can only scroll to Maximum -
        /// LargeChange + 1; a range of 0 to 10 with 10 intervals gives Maximum 12000. Both bars
        /// stay hidden until a zoom.
        /// </summary>
        private void SetScrollBars()
        {
            vertical_min = (int)(_vaxis.Minimum * 1000.0);
            vertical_max = (int)(_vaxis.Maximum * 1000.0);
            vScrollBarPanY.Minimum = vertical_min;
            vScrollBarPanY.Maximum = vertical_max;
            vScrollBarPanY.Value = vertical_max;
            vScrollBarPanY.LargeChange = (int)((_vaxis.Maximum - _vaxis.Minimum) * 2000.0 / _vaxis.Intervals);
            vScrollBarPanY.SmallChange = (int)((_vaxis.Maximum - _vaxis.Minimum) * 1000.0 / _vaxis.Intervals);
            vScrollBarPanY.Maximum = vScrollBarPanY.Maximum + vScrollBarPanY.LargeChange;
            vScrollBarPanY.Visible = false;

            _baseAxisDate = _haxis.MinimumAxisDate;
            _horizontal_min = _haxis.MinimumAxisDate;
            _horizontal_max = _haxis.MaximumAxisDate;

            hScrollBarPanX.Minimum = 0;
            TimeSpan range = _haxis.MaximumAxisDate - _haxis.MinimumAxisDate;
            _horizontal_length = range;
            hScrollBarPanX.Maximum = (int)range.TotalSeconds;
            hScrollBarPanX.Value = 0;
            hScrollBarPanX.LargeChange = 5 * (int)(_haxis.IntervalDate.TotalSeconds);
            hScrollBarPanX.SmallChange = (int)_haxis.IntervalDate.TotalSeconds;
            hScrollBarPanX.Maximum = hScrollBarPanX.Maximum + hScrollBarPanX.LargeChange;
            hScrollBarPanX.Visible = false;
        }

        /// <summary>
        /// Hides both bars at full view. Otherwise it clamps the axes into the full-view limits and
        /// resizes the bars to the visible span: with a full day of 86400 seconds, 21600 visible
        /// and a 3600 second interval, the horizontal bar gets LargeChange 18000, SmallChange 3600
        /// and Maximum 64800+18000, and an axis starting six hours after the base sits at value
        /// 21600.
        /// </summary>
        private void AdjustScrollBars()
        {
            if (_zoom_stack.Count == 0)
            {
                hScrollBarPanX.Visible = false;
                vScrollBarPanY.Visible = false;
                return;
            }

            if (_vaxis.Minimum < vertical_min / 1000.0)
            {
                _vaxis.Minimum = ((double)vertical_min / 1000.0);
            }
            if (_vaxis.Maximum > vertical_max / 1000.0)
            {
                _vaxis.Maximum = ((double)vertical_max / 1000.0);
            }

            int range = (int)(1000.0 * (_vaxis.Maximum - _vaxis.Minimum));
            if (range == 0)
                range = 1;
            vScrollBarPanY.Minimum = vertical_min;
            vScrollBarPanY.LargeChange = 2 * range / _vaxis.Intervals;
            vScrollBarPanY.SmallChange = range / _vaxis.Intervals;
            // The vertical scroll handler divides by SmallChange, so it is kept at 1 or more.
            if (vScrollBarPanY.SmallChange == 0)
            {
                vScrollBarPanY.SmallChange = 1;
            }
            vScrollBarPanY.Maximum = vertical_max - range + vScrollBarPanY.LargeChange;

            int vnp = (int)(vScrollBarPanY.Maximum + vScrollBarPanY.Minimum - vScrollBarPanY.LargeChange - (1000.0 * _vaxis.Minimum));

            // Setting Value outside Minimum to Maximum throws ArgumentOutOfRangeException, so the
            // position is clamped first.
            if (vnp < vScrollBarPanY.Minimum)
                vnp = vScrollBarPanY.Minimum;
            if (vnp > vScrollBarPanY.Maximum)
                vnp = vScrollBarPanY.Maximum;

            vScrollBarPanY.Value = vnp;

            if (_haxis.MinimumAxisDate < _horizontal_min)
            {
                _haxis.MinimumAxisDate = _horizontal_min;
            }
            if (_haxis.MaximumAxisDate > _horizontal_max)
            {
                _haxis.MaximumAxisDate = _horizontal_max;
            }
            TimeSpan hrange = _haxis.MaximumAxisDate - _haxis.MinimumAxisDate;
            hScrollBarPanX.LargeChange = 5 * (int)_haxis.IntervalDate.TotalSeconds;
            hScrollBarPanX.SmallChange = (int)_haxis.IntervalDate.TotalSeconds;
            hScrollBarPanX.Maximum = (int)(_horizontal_length.TotalSeconds - hrange.TotalSeconds) + hScrollBarPanX.LargeChange;

            // set panx
            int np = (int)((_haxis.MinimumAxisDate - _baseAxisDate).TotalSeconds);
            if (np < hScrollBarPanX.Minimum)
            {
                np = hScrollBarPanX.Minimum;
            }
            if (np > hScrollBarPanX.Maximum)
            {
                np = hScrollBarPanX.Maximum;
            }
            hScrollBarPanX.Value = np;

            hScrollBarPanX.Visible = true;
            vScrollBarPanY.Visible = true;
        }

        /// <summary>
        /// Toggles rectangle zoom mode and returns true when the mode is now on; turning it off
        /// goes back to reading mode.
        /// </summary>
        public bool ZoomArea()
        {
            if (_mouseMode == MouseModes.zoomarea)
            {
                _mouseMode = MouseModes.reading;
                this.Cursor = Cursors.Default;
                return false;
            }
            else
            {
                _mouseMode = MouseModes.zoomarea;
                this.Cursor = Cursors.Cross;
                return true;
            }
        }

        /// <summary>
        /// Toggles click-to-zoom mode the same way, with a move cursor while it is on.
        /// </summary>
        public bool ZoomCentre()
        {
            if (_mouseMode == MouseModes.zoomcentre)
            {
                _mouseMode = MouseModes.reading;
                this.Cursor = Cursors.Default;
                return false;
            }
            else
            {
                _mouseMode = MouseModes.zoomcentre;
                this.Cursor = Cursors.SizeAll;
                return true;
            }
        }

        private enum MouseModes { reading, zoomarea, zoomcentre };
        private MouseModes _mouseMode;

        /// <summary>
        /// Starts a zoom-area drag on a left press; capturing the mouse keeps MouseMove and MouseUp
        /// coming to this control even when the pointer leaves it.
        /// </summary>
        void CtlChart_MouseDown(object sender, MouseEventArgs e)
        {
            switch (_mouseMode)
            {
                case MouseModes.zoomarea:
                    if (e.Button == MouseButtons.Left)
                    {
                        _tracking = true;
                        this.Capture = true;
                        _tracking_xs = e.X;
                        _tracking_ys = e.Y;
                        _tracking_rectangle = new Rectangle(e.X, e.Y, 0, 0);
                        DrawTrackingRectangle();
                    }
                    break;

                case MouseModes.zoomcentre:
                case MouseModes.reading:
                    break;
            }

        }

        /// <summary>
        /// Copying the cached bitmap erases the previous rectangle before the new one is drawn.
        /// </summary>
        private void DrawTrackingRectangle()
        {
            Graphics g = this.CreateGraphics();
            DrawAll(g, false);
            g.DrawRectangle(Pens.Red, _tracking_rectangle);
            g.Dispose();
        }

        /// <summary>
        /// Ends the drag, releases the capture and zooms to the rectangle that was drawn.
        /// </summary>
        void CtlChart_MouseUp(object sender, MouseEventArgs e)
        {
            switch (_mouseMode)
            {
                case MouseModes.zoomarea:
                    if (_tracking)
                    {
                        _tracking = false;
                        this.Capture = false;
                        ZoomRectangle(_tracking_rectangle);
                    }
                    break;

                case MouseModes.zoomcentre:
                case MouseModes.reading:
                    break;

            }
        }

        /// <summary>
        /// Turns the rectangle into a time and value window; the bottom edge gives the minimum
        /// value because pixel Y grows downward. The zoom is refused if the value span is under
        /// 0.001 or the time span under one second, so a click without a drag does nothing but
        /// repaint. An accepted zoom saves the old view first, so the stack is non-empty and
        /// AdjustScrollBars shows the bars.
        /// </summary>
        private void ZoomRectangle(Rectangle r)
        {
            DateTime mintime = _haxis.GetTime(r.Left);
            DateTime maxtime = _haxis.GetTime(r.Right);
            double minmag = _vaxis.GetValue(r.Bottom);
            double maxmag = _vaxis.GetValue(r.Top);

            bool denied = false;

            if ((int)((maxmag - minmag) * 1000) == 0)
            {
                denied = true;
            }

            if ((maxtime - mintime).TotalSeconds < 1.0)
            {
                denied = true;
            }

            if (!denied)
            {
                _currentValid = false;
                SaveZoom();
                _haxis.SetScale(mintime, maxtime);
                _haxis.SetAxisDates(10000);
                _vaxis.SetScale(minmag, maxmag, 10);
                AdjustScrollBars();
            }
            this.Refresh();
        }

        /// <summary>
        /// Refreshes and updates the scroll bars only when ZoomPercent accepted the zoom.
        /// </summary>
        private void ZoomIn(int percent, Point centre)
        {
            if (ZoomPercent(percent, centre))
            {
                _currentValid = false;
                AdjustScrollBars();
                this.Refresh();
            }
        }

        /// <summary>
        /// Snapshot of both axis ranges and the date interval, pushed by SaveZoom and restored by
        /// UnZoom.
        /// </summary>
        private class ZoomData
        {
            public DateTime start_time;
            public DateTime end_time;
            public double min_value;
            public double max_value;
            public TimeSpan interval;
        }

        private void SaveZoom()
        {
            ZoomData z = new ZoomData();
            z.min_value = _vaxis.Minimum;
            z.max_value = _vaxis.Maximum;
            z.start_time = _haxis.MinimumAxisDate;
            z.end_time = _haxis.MaximumAxisDate;
            z.interval = _haxis.IntervalDate;
            _zoom_stack.Push(z);
        }

        /// <summary>
        /// Pops one snapshot and restores it, the date axis with its saved interval and the value
        /// axis with 10 intervals; the bars are hidden once the stack is empty. It does not
        /// repaint; ZoomOut does.
        /// </summary>
        private void UnZoom()
        {
            if (_zoom_stack.Count > 0)
            {
                _currentValid = false;
                ZoomData z = (ZoomData)_zoom_stack.Pop();

                _haxis.AdjustScale(z.start_time, z.end_time, z.interval);
                _vaxis.SetScale(z.min_value, z.max_value, 10);
                if (_zoom_stack.Count == 0)
                {
                    vScrollBarPanY.Visible = false;
                    hScrollBarPanX.Visible = false;
                }
                else
                {
                    AdjustScrollBars();
                }
            }
        }

        private void ZoomOut()
        {
            UnZoom();
            this.Refresh();
        }

        /// <summary>
        /// Builds a window that is percent of the current span on each axis, centred on the point,
        /// then clips it to the current ranges without re-centring. With values 0 to 100, percent
        /// 50 and a centre at 40, the half size is 25, giving 15 to 65; a centre at 10 gives -15
        /// clipped to 0, so 0 to 35. The same limits as ZoomRectangle refuse tiny windows; returns
        /// true only when the zoom was applied.
        /// </summary>
        private bool ZoomPercent(int percent, Point centre)
        {
            DateTime centre_time = _haxis.GetTime(centre.X);
            double centre_mag = _vaxis.GetValue(centre.Y);

            double size_mag = _vaxis.Maximum - _vaxis.Minimum;
            size_mag = size_mag * percent / 200;
            double min_mag = centre_mag - size_mag;
            double max_mag = centre_mag + size_mag;
            if (min_mag < _vaxis.Minimum)
            {
                min_mag = _vaxis.Minimum;
            }
            if (max_mag > _vaxis.Maximum)
            {
                max_mag = _vaxis.Maximum;
            }

            TimeSpan size_time = _haxis.MaximumAxisDate - _haxis.MinimumAxisDate;
            double size_sec = size_time.TotalSeconds * percent / 100;
            // The new time span is halved to get the offset on each side of the centre, matching
            // the value axis, which divides by 200.
            size_time = new TimeSpan((long)(size_sec * TimeSpan.TicksPerSecond / 2));
            DateTime min_time = centre_time - size_time;
            DateTime max_time = centre_time + size_time;
            if (min_time < _haxis.MinimumAxisDate)
            {
                min_time = _haxis.MinimumAxisDate;
            }
            if (max_time > _haxis.MaximumAxisDate)
            {
                max_time = _haxis.MaximumAxisDate;
            }

            bool denied = false;

            if ((int)((max_mag - min_mag) * 1000) == 0)
            {
                denied = true;
            }
            if ((max_time - min_time).TotalSeconds < 1.0)
            {
                denied = true;
            }

            if (!denied)
            {
                SaveZoom();
                _vaxis.SetScale(min_mag, max_mag, 10);
                _haxis.SetScale(min_time, max_time);
                _haxis.SetAxisDates(10000);
            }
            return !denied;
        }

    }
}
