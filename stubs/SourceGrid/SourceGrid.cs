// Stand-in for the SourceGrid grid library, which no package registry serves. It has only the
// members Tiger calls (CtlConnect, UCSnapShots), written from those callers, and hands the real
// work to a Windows Forms DataGridView hosted inside SourceGrid.Grid: each DataGridView cell's Tag
// holds its SourceGrid cell, and each column's and row's Tag its ColumnInfo or RowInfo. There are
// no header rows. EnableSort, OptimizeMode and ToolTipText are only stored.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SourceGrid
{
    [Flags]
    public enum AutoSizeMode { None = 0, EnableAutoSize = 1, EnableStretch = 2, Default = EnableAutoSize | EnableStretch }
    public enum CellOptimizeMode { ForRows, ForColumn }
    public enum GridSelectionMode { Cell, Row }

    /// <summary>A cell address; Row and Column are -1 for no cell.</summary>
    public struct Position
    {
        public Position(int row, int column) { Row = row; Column = column; }
        public int Row { get; }
        public int Column { get; }
    }

    /// <summary>The cell a controller is called for.</summary>
    public class CellContext
    {
        public CellContext(Grid grid, Position position, Cells.ICell cell) { Grid = grid; Position = position; Cell = cell; }
        public Grid Grid { get; }
        public Position Position { get; }
        public Cells.ICell Cell { get; }
    }

    public class Grid : Control
    {
        internal readonly DataGridView Inner = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false, RowHeadersVisible = false, ColumnHeadersVisible = false,
            BackgroundColor = SystemColors.Window
        };
        private Point _mouse = new Point(-1, -1);
        private bool _inController;

        public Grid()
        {
            Columns = new ColumnInfoCollection(this);
            Rows = new RowInfoCollection(this);
            Selection = new SelectionInfo(this);
            SelectionMode = GridSelectionMode.Cell;
            Inner.CellFormatting += ViewCellFormatting;
            Inner.CellMouseClick += ViewCellMouseClick;
            // Callers handle the grid's own MouseClick, at the same coordinates (the view fills the grid).
            Inner.MouseClick += delegate (object s, MouseEventArgs e) { OnMouseClick(e); };
            Inner.MouseDown += delegate (object s, MouseEventArgs e) { _mouse = e.Location; };
            Inner.MouseMove += delegate (object s, MouseEventArgs e) { _mouse = e.Location; };
            // The DataGridView selects its first cell when shown; the grid starts with no selection.
            Inner.HandleCreated += delegate { Inner.BeginInvoke(new MethodInvoker(Inner.ClearSelection)); };
            Inner.SizeChanged += delegate { if (AutoStretchColumnsToFitWidth) Columns.StretchToFit(); };
            Controls.Add(Inner);
        }

        public ColumnInfoCollection Columns { get; }
        public RowInfoCollection Rows { get; }
        public SelectionInfo Selection { get; }
        public int RowsCount { get { return Inner.Rows.Count; } }

        /// <summary>The least row height and column width that AutoSizeCells gives.</summary>
        public int MinimumHeight { get; set; } = 20;
        public int MinimumWidth { get; set; } = 40;

        /// <summary>When set, the columns are stretched again each time the grid is resized.</summary>
        public bool AutoStretchColumnsToFitWidth { get; set; }
        public bool EnableSort { get; set; }
        public CellOptimizeMode OptimizeMode { get; set; }
        public string ToolTipText { get; set; } = "";

        public GridSelectionMode SelectionMode
        {
            get { return Inner.SelectionMode == DataGridViewSelectionMode.FullRowSelect ? GridSelectionMode.Row : GridSelectionMode.Cell; }
            set { Inner.SelectionMode = value == GridSelectionMode.Row ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect; }
        }

        /// <summary>The cell under the mouse, or Row -1 when there is none.</summary>
        public Position MouseCellPosition
        {
            get { DataGridView.HitTestInfo hit = Inner.HitTest(_mouse.X, _mouse.Y); return new Position(hit.RowIndex, hit.ColumnIndex); }
        }

        /// <summary>Sets the row and column counts; cells inside both the old and the new size are kept.</summary>
        public void Redim(int rows, int cols)
        {
            Inner.ColumnCount = cols;
            foreach (DataGridViewColumn column in Inner.Columns)
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            while (Inner.Rows.Count > rows)
                Inner.Rows.RemoveAt(Inner.Rows.Count - 1);
            if (Inner.Rows.Count < rows && cols > 0)
                Inner.Rows.Add(rows - Inner.Rows.Count);
            Inner.ClearSelection();
        }

        /// <summary>A cell whose View is a Views.Button is shown as a push button.</summary>
        public Cells.ICell this[int row, int col]
        {
            get { return (Cells.ICell)Inner[col, row].Tag; }
            set
            {
                DataGridViewCell cell = value != null && value.View is Cells.Views.Button
                    ? (DataGridViewCell)new DataGridViewButtonCell() : new DataGridViewTextBoxCell();
                cell.Tag = value;
                Inner[col, row] = cell;
            }
        }

        /// <summary>Sizes the visible EnableAutoSize columns and the EnableAutoSize rows to their contents.</summary>
        public void AutoSizeCells()
        {
            for (int c = 0; c < Columns.Count; c++)
            {
                ColumnInfo info = Columns[c];
                if ((info.AutoSizeMode & AutoSizeMode.EnableAutoSize) == 0 || !info.Column.Visible)
                    continue;
                int width = info.Column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true) + 8;
                info.BaseWidth = Math.Min(info.MaximalWidth, Math.Max(MinimumWidth, width));
                info.SetWidth(info.BaseWidth);
            }
            for (int r = 0; r < Rows.Count; r++)
                if ((Rows[r].AutoSizeMode & AutoSizeMode.EnableAutoSize) != 0)
                    Inner.Rows[r].Height = Math.Max(MinimumHeight, Inner.Rows[r].GetPreferredHeight(r, DataGridViewAutoSizeRowMode.AllCells, true));
        }

        public override void Refresh() { base.Refresh(); Inner.Refresh(); }

        /// <summary>Shows each cell's Value in its View's ForeColor, read afresh at every paint.</summary>
        private void ViewCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            Cells.ICell cell = e.RowIndex < 0 || e.ColumnIndex < 0 ? null : this[e.RowIndex, e.ColumnIndex];
            if (cell == null)
                return;
            e.Value = Convert.ToString(cell.Value);
            e.FormattingApplied = true;
            if (cell.View != null)
                e.CellStyle.ForeColor = cell.View.ForeColor;
            if (cell.View is Cells.Views.Button)
            {
                // A button keeps its own look, greyed text included, when its row is selected.
                e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
                e.CellStyle.SelectionBackColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// A left click on a cell calls its controllers' OnClick. The call is posted to run after the
        /// DataGridView has finished with the click, because a controller may Redim the grid or remove
        /// rows (the DataGridView throws if rows change inside its own mouse handling). When it runs, a
        /// click is dropped if controllers are still running (e.g. a dialog they show pumps messages) or
        /// if its cell has meanwhile left the grid (a second quick click on a rebuilt grid).
        /// </summary>
        private void ViewCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            Cells.ICell cell = e.Button != MouseButtons.Left || e.RowIndex < 0 || e.ColumnIndex < 0 ? null : this[e.RowIndex, e.ColumnIndex];
            if (cell == null)
                return;
            int row = e.RowIndex, col = e.ColumnIndex;
            BeginInvoke(new MethodInvoker(delegate
            {
                if (_inController || IsDisposed || row >= RowsCount || col >= Columns.Count || this[row, col] != cell)
                    return;
                CellContext context = new CellContext(this, new Position(row, col), cell);
                _inController = true;
                try { foreach (Cells.Controllers.IController c in cell.Controller.ToArray()) c.OnClick(context, EventArgs.Empty); }
                finally { _inController = false; }
            }));
        }
    }

    public class ColumnInfo
    {
        internal readonly DataGridViewColumn Column;
        internal int BaseWidth;   // the width AutoSizeCells gave, before any stretching
        internal ColumnInfo(DataGridViewColumn column) { Column = column; BaseWidth = column.Width; }
        public AutoSizeMode AutoSizeMode { get; set; } = AutoSizeMode.Default;
        public int MaximalWidth { get; set; } = int.MaxValue;
        public bool Visible { get { return Column.Visible; } set { Column.Visible = value; } }
        internal void SetWidth(int width) { Column.Width = Math.Max(Column.MinimumWidth, Math.Min(65535, width)); }
    }

    public class ColumnInfoCollection
    {
        private readonly Grid _grid;
        internal ColumnInfoCollection(Grid grid) { _grid = grid; }
        public int Count { get { return _grid.Inner.Columns.Count; } }
        public ColumnInfo this[int index] { get { DataGridViewColumn c = _grid.Inner.Columns[index]; return (ColumnInfo)(c.Tag ?? (c.Tag = new ColumnInfo(c))); } }

        /// <summary>Shares the free width out among the visible EnableStretch columns; none gets narrower.</summary>
        public void StretchToFit()
        {
            DataGridView view = _grid.Inner;
            int free = view.ClientSize.Width - 2;
            if (view.Rows.GetRowsHeight(DataGridViewElementStates.Visible) > view.ClientSize.Height - 2)
                free -= SystemInformation.VerticalScrollBarWidth;
            List<ColumnInfo> shown = Enumerable.Range(0, Count).Select(c => this[c]).Where(c => c.Visible).ToList();
            List<ColumnInfo> stretch = shown.Where(c => (c.AutoSizeMode & AutoSizeMode.EnableStretch) != 0).ToList();
            free = Math.Max(0, free - shown.Sum(c => c.BaseWidth));
            for (int i = 0; i < stretch.Count; i++)
            {
                int extra = free / stretch.Count + (i == stretch.Count - 1 ? free % stretch.Count : 0);
                stretch[i].SetWidth(Math.Min(stretch[i].MaximalWidth, stretch[i].BaseWidth + extra));
            }
        }
    }

    public class RowInfo { public AutoSizeMode AutoSizeMode { get; set; } = AutoSizeMode.Default; }

    public class RowInfoCollection
    {
        private readonly Grid _grid;
        internal RowInfoCollection(Grid grid) { _grid = grid; }
        public int Count { get { return _grid.Inner.Rows.Count; } }
        public RowInfo this[int index] { get { DataGridViewRow r = _grid.Inner.Rows[index]; return (RowInfo)(r.Tag ?? (r.Tag = new RowInfo())); } }
        public void Remove(int index) { _grid.Inner.Rows.RemoveAt(index); }
    }

    /// <summary>The selected cells, shown highlighted by the DataGridView.</summary>
    public class SelectionInfo
    {
        private readonly Grid _grid;
        internal SelectionInfo(Grid grid) { _grid = grid; }
        public void ResetSelection(bool includeFocusedCell) { _grid.Inner.ClearSelection(); }

        /// <summary>Adds the row to (or takes it out of) the selection; a row outside the grid is ignored.</summary>
        public void SelectRow(int row, bool select)
        {
            if (row < 0 || row >= _grid.RowsCount)
                return;
            if (_grid.SelectionMode == GridSelectionMode.Row)
                _grid.Inner.Rows[row].Selected = select;
            else
                foreach (DataGridViewCell cell in _grid.Inner.Rows[row].Cells)
                    cell.Selected = select && cell.Visible;
        }

        /// <summary>True when the row, or every visible cell of it, is selected.</summary>
        public bool IsSelectedRow(int row)
        {
            List<DataGridViewCell> shown = _grid.Inner.Rows[row].Cells.Cast<DataGridViewCell>().Where(c => c.Visible).ToList();
            return _grid.Inner.Rows[row].Selected || shown.Count > 0 && shown.All(c => c.Selected);
        }
    }
}

namespace SourceGrid.Cells
{
    public interface ICell { object Value { get; set; } Views.IView View { get; set; } Controllers.ControllerContainer Controller { get; } }

    /// <summary>A text cell.</summary>
    public class Cell : ICell
    {
        public Cell(object value) { Value = value; View = new Views.ViewBase(); }
        public object Value { get; set; }
        public Views.IView View { get; set; }
        public Controllers.ControllerContainer Controller { get; } = new Controllers.ControllerContainer();
        public void AddController(Controllers.IController controller) { Controller.Add(controller); }
    }

    /// <summary>A cell shown as a push button; a click on it calls its controllers.</summary>
    public class Button : Cell { public Button(object text) : base(text) { View = new Views.Button(); } }
}

namespace SourceGrid.Cells.Views
{
    public interface IView { Color ForeColor { get; set; } }

    /// <summary>How a cell is drawn: its text colour. Each cell gets its own instance.</summary>
    public class ViewBase : IView { public Color ForeColor { get; set; } = Color.Black; }

    /// <summary>Draws the cell as a push button; a grey ForeColor greys its text.</summary>
    public class Button : ViewBase { }
}

namespace SourceGrid.Cells.Controllers
{
    public interface IController { void OnClick(CellContext sender, EventArgs e); }

    /// <summary>A cell's controllers, in the order added.</summary>
    public class ControllerContainer : List<IController>
    {
        /// <summary>The first controller that is an instance of type, or null.</summary>
        public IController FindController(Type type) { return Find(c => type.IsInstanceOfType(c)); }
    }

    /// <summary>Button behaviour: the base OnClick calls OnExecuted; subclasses override either.</summary>
    public class Button : IController
    {
        public virtual void OnClick(CellContext sender, EventArgs e) { OnExecuted(sender, e); }
        public virtual void OnExecuted(CellContext sender, EventArgs e) { }
    }
}

namespace SourceGrid.Cells.Editors { }
