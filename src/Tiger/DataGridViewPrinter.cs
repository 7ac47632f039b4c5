/*
 * Lays a DataGridView out on paper once, then prints one page per call. Measure runs on the first
 * page: it takes the visible columns in display order and the visible rows, and sizes each column
 * to its widest text. It then cuts the columns into groups that fit the printable width and
 * records where each group starts. DrawDataGridView keeps _group, _row and _page between calls.
 * Each call draws the title, the page number, the header row and as many rows of the current group
 * as fit. It moves on to the next group once every row is printed, and resets after the last
 * group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Tiger
{
    /// <summary>
    /// Prints a DataGridView page by page: the visible columns in display order, split into groups
    /// that fit the page width; each group is printed down all rows before the next one starts.
    /// Call DrawDataGridView from each PrintPage; it returns true while pages remain.
    /// </summary>
    public class DataGridViewPrinter
    {
        /// <summary>
        /// Padding added on each side of cell and header text, in the Graphics page units.
        /// </summary>
        private const float Pad = 3;

        private DataGridView _grid;
        private PrintDocument _document;
        private bool _centerOnPage;
        private bool _withTitle;
        private string _title;
        private Font _titleFont;
        private Color _titleColor;
        private bool _withPaging;
        private string _pageLabel;

        /// <summary>
        /// Visible columns sorted by DisplayIndex; _widths holds the printed width of each column
        /// at the same position.
        /// </summary>
        private List<DataGridViewColumn> _columns;
        private List<float> _widths;
        private List<int> _groupStart;     // first column of each group, then _columns.Count
        /// <summary>
        /// Rows to print, captured when the first page is drawn.
        /// </summary>
        private List<DataGridViewRow> _rows;
        private float _headerHeight;
        private float _rowHeight;
        /// <summary>
        /// _group and _row mark where the next page starts; _page is the number of the page last
        /// drawn.
        /// </summary>
        private int _group;
        private int _row;
        private int _page;

        public DataGridViewPrinter(DataGridView grid, PrintDocument document, bool centerOnPage, bool withTitle, string title, Font titleFont, Color titleColor, bool withPaging, string pageLabel)
        {
            _grid = grid;
            _document = document;
            _centerOnPage = centerOnPage;
            _withTitle = withTitle;
            _title = title;
            _titleFont = titleFont;
            _titleColor = titleColor;
            _withPaging = withPaging;
            _pageLabel = pageLabel;
        }

        /// <summary>
        /// Fonts come from the grid's default styles, falling back to the grid's own font when a
        /// style sets none.
        /// </summary>
        private Font CellFont { get { return _grid.DefaultCellStyle.Font ?? _grid.Font; } }
        private Font HeaderFont { get { return _grid.ColumnHeadersDefaultCellStyle.Font ?? _grid.Font; } }

        /// <summary>
        /// Column widths fit the widest header or cell text, at most the printable width.
        /// </summary>
        private void Measure(Graphics g, float pageWidth)
        {
            _columns = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn column in _grid.Columns)
            {
                if (column.Visible)
                    _columns.Add(column);
            }
            // Sorting by DisplayIndex prints columns in the order the user sees, not their order
            // in the Columns collection.
            _columns.Sort(delegate(DataGridViewColumn a, DataGridViewColumn b) { return a.DisplayIndex.CompareTo(b.DisplayIndex); });

            _rows = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in _grid.Rows)
            {
                // IsNewRow leaves out the empty row kept for entering new data.
                if (row.Visible && !row.IsNewRow)
                    _rows.Add(row);
            }

            _widths = new List<float>();
            _groupStart = new List<int>();
            _headerHeight = 0;
            _groupStart.Add(0);
            float groupWidth = 0;
            for (int c = 0; c < _columns.Count; c++)
            {
                float width = g.MeasureString(_columns[c].HeaderText, HeaderFont).Width;
                foreach (DataGridViewRow row in _rows)
                    width = Math.Max(width, g.MeasureString(CellText(row.Cells[_columns[c].Index]), CellFont).Width);
                // Example: text 120 wide becomes 126 with Pad 3. A column wider than the page is
                // cut to the page width, and its cell text is trimmed when drawn.
                width = Math.Min(width + 2 * Pad, pageWidth);
                _widths.Add(width);
                // The header is measured wrapped at the column width, so a long header grows
                // taller instead of widening the column.
                _headerHeight = Math.Max(_headerHeight, g.MeasureString(_columns[c].HeaderText, HeaderFont, (int)width).Height + 2 * Pad);

                // Example with page width 700 and widths 300, 300, 200: the third column makes
                // 800, so a group starts at column 2 and _groupStart becomes 0, 2, 3. The c > 0
                // test keeps the first group from being empty. Since no width exceeds the page,
                // every group holds at least one column.
                if (c > 0 && groupWidth + width > pageWidth)
                {
                    _groupStart.Add(c);
                    groupWidth = 0;
                }
                groupWidth += width;
            }
            _groupStart.Add(_columns.Count);
            // Cell text is drawn on a single line, so every row shares this height.
            _rowHeight = CellFont.GetHeight(g) + 2 * Pad;
        }

        private static string CellText(DataGridViewCell cell)
        {
            // FormattedValue is the text as the grid shows it; Convert.ToString turns null into an
            // empty string.
            return Convert.ToString(cell.FormattedValue);
        }

        public bool DrawDataGridView(Graphics g)
        {
            // from the paper size, not Bounds: Mono's Bounds already leaves out the margins
            PageSettings settings = _document.DefaultPageSettings;
            Margins margins = settings.Margins;
            // Landscape swaps the paper's width and height.
            float width = settings.Landscape ? settings.PaperSize.Height : settings.PaperSize.Width;
            float height = settings.Landscape ? settings.PaperSize.Width : settings.PaperSize.Height;
            RectangleF area = new RectangleF(margins.Left, margins.Top, width - margins.Left - margins.Right, height - margins.Top - margins.Bottom);
            // Measurement happens once and is kept, even for a later print of the same document.
            // Grid changes made after the first page are therefore not picked up by this instance.
            if (_columns == null)
                Measure(g, area.Width);
            // Pages are numbered from 1; _page is reset to 0 only when the last group finishes.
            _page++;

            StringFormat centred = new StringFormat();
            centred.Alignment = StringAlignment.Center;
            float top = area.Top;
            float bottom = area.Bottom;
            if (_withTitle)
            {
                using (Brush brush = new SolidBrush(_titleColor))
                    g.DrawString(_title, _titleFont, brush, new RectangleF(area.Left, top, area.Width, area.Height), centred);
                // Content starts below the title, whose height is measured wrapped to the area
                // width.
                top += g.MeasureString(_title, _titleFont, (int)area.Width).Height + Pad;
            }
            if (_withPaging)
            {
                string page = _pageLabel + " " + _page;
                // A one-line strip at the bottom is kept for the page label, and rows stop above
                // it.
                bottom -= CellFont.GetHeight(g) + Pad;
                g.DrawString(page, CellFont, Brushes.Black, new RectangleF(area.Left, bottom + Pad, area.Width, area.Bottom - bottom), centred);
            }

            // _groupStart[_group + 1] is the first column after this group. The final
            // _columns.Count entry makes this lookup work for the last group as well.
            int first = _groupStart[_group];
            int end = _groupStart[_group + 1];
            float groupWidth = 0;
            for (int c = first; c < end; c++)
                groupWidth += _widths[c];
            // Centring uses only this group's width, so different groups can start at different
            // left edges.
            float left = _centerOnPage ? area.Left + (area.Width - groupWidth) / 2 : area.Left;

            // Cells are single-line and cut with an ellipsis, whereas header text wraps inside its
            // taller row.
            StringFormat cellFormat = new StringFormat(StringFormatFlags.NoWrap);
            cellFormat.LineAlignment = StringAlignment.Center;
            cellFormat.Trimming = StringTrimming.EllipsisCharacter;
            float x = left;
            for (int c = first; c < end; c++)
            {
                RectangleF cell = new RectangleF(x, top, _widths[c], _headerHeight);
                g.FillRectangle(Brushes.LightGray, cell);
                g.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
                g.DrawString(_columns[c].HeaderText, HeaderFont, Brushes.Black, RectangleF.Inflate(cell, -Pad, -Pad), centred);
                x += _widths[c];
            }
            float y = top + _headerHeight;

            int printed = 0;
            // At least one row is drawn on every page, even if it overflows. This way a page too
            // short for any row still makes progress and printing ends.
            while (_row < _rows.Count && (printed == 0 || y + _rowHeight <= bottom))
            {
                x = left;
                for (int c = first; c < end; c++)
                {
                    RectangleF cell = new RectangleF(x, y, _widths[c], _rowHeight);
                    g.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
                    g.DrawString(CellText(_rows[_row].Cells[_columns[c].Index]), CellFont, Brushes.Black, RectangleF.Inflate(cell, -Pad, 0), cellFormat);
                    x += _widths[c];
                }
                y += _rowHeight;
                _row++;
                printed++;
            }

            // When a group's rows are all printed, the next page starts the next group from the
            // first row. A part-filled page is never shared between two groups.
            if (_row >= _rows.Count)
            {
                _row = 0;
                _group++;
            }
            // _groupStart has one more entry than there are groups. Example: 0, 2, 3 is two
            // groups, so the call returns true after group 0 and false after group 1.
            if (_group < _groupStart.Count - 1)
                return true;

            // done: start again from the first page if the document is printed once more
            _group = 0;
            _page = 0;
            return false;
        }
    }
}
