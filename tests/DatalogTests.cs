/*
 * Drives the datalog view through the main window. Each test writes a datalog.csv into the device
 * folder, reads the instrument and selects a session node, then acts on the chart, the grid or the
 * sessions view. Show and Click are the shared steps. Click sends a left click to the pixel that
 * the chart's horizontal axis gives for a time, and returns that axis so a test can check its
 * MinimumDate.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>The datalog sessions and chart, as FormMain joins UCSessions and CtlDatalog.</summary>
    public class DatalogTests : ProgramTests
    {
        /// <summary>
        /// There are two sessions. The first, DatalogSession,0, has columns but no reading rows.
        /// The second, DatalogSession,1, is marked by the Tiger,Select line and holds nine readings
        /// ten seconds apart, so grid row n is the reading at n×10 s; rows 6 and 8 are over range.
        /// </summary>
        const string Log =
            "Session,1,1,Empty Zone,2024-03-04 08:00:00,60,Good,ppm,50,25\nColumns,Isobutylene\nUnits,ppm\n" +
            "Session,1,2,Mine,2024-03-06 10:00:00,10,Good,ppm,20,10\nTiger,Select\nColumns,Benzene\nUnits,ppm\n" +
            "0,5\n10,12.5\n20,25\n30,10\n40,20\n50,3.3\n60,> 200\n70,7.25\n80,> 200\n";

        CtlDatalog Show(TreeView navigator, int session)
        {
            // The session node's name carries its index, so 0 is the empty session and 1 the
            // second one. DoEvents lets the selection handlers swap in the datalog view before it
            // is fetched.
            navigator.SelectedNode = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"].Nodes["Datalog"].Nodes["DatalogSession," + session];
            Application.DoEvents();
            return Field<CtlDatalog>(form, "datalogControl");
        }

        static ctlChart.HAxis Click(ctlChart.CtlChart chart, DateTime at)
        {
            ctlChart.HAxis axis = Field<ctlChart.HAxis>(chart, "_haxis");
            // OnMouseClick is protected on Control, so it is raised through reflection, as the
            // chart's own handler would receive it. y is the chart's middle and x is the pixel
            // that the axis maps the time to.
            MethodInfo click = typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
            click.Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, axis.GetPixel(at), chart.Height / 2, 0) });
            return axis;
        }

        [Fact]
        public void ChartPickOfALaterReadingSelectsItsGridRow()
        {
            // The log is written before Read so the read takes this text as the instrument's
            // datalog.
            File.WriteAllText(Path.Combine(fx.Device, "datalog.csv"), Log);
            CtlDatalog datalog = Show(Read(), 1);
            // A pick 40 s after the second session's start lands on the fifth reading. The test
            // expects grid row 4 to become current and selected, and row 0 to lose its selection.
            Click(Field<ctlChart.CtlChart>(datalog, "ctlChart1"), new DateTime(2024, 3, 6, 10, 0, 40));
            DataGridView grid = Field<DataGridView>(datalog, "dgvDatalog");
            Assert.Equal(4, grid.CurrentCell.RowIndex);
            Assert.True(grid.Rows[4].Selected);
            Assert.False(grid.Rows[0].Selected);
            // A pick past the closing over-range reading selects the reading before it, labelled with its time.
            ctlChart.CtlChart chart = Field<ctlChart.CtlChart>(datalog, "ctlChart1");
            // A pick 90 s after the start lies past the last reading at 80 s, which is over range.
            // The pick is expected to land on row 7, the reading at 70 s, and the chart's current
            // reading time must equal that row's first cell.
            Click(chart, new DateTime(2024, 3, 6, 10, 1, 30));
            Assert.Equal(7, grid.CurrentCell.RowIndex);
            Assert.Equal(grid.CurrentRow.Cells[0].Value, Field<string>(chart, "_currentReadingTime"));
        }

        [Fact]
        public void ChartLeavesALegendFontItIsGivenToItsOwner()
        {
            File.WriteAllText(Path.Combine(fx.Device, "datalog.csv"), Log);
            ctlChart.CtlChart chart = Field<ctlChart.CtlChart>(Show(Read(), 1), "ctlChart1");
            using (Font shared = new Font("Arial", 9))
            {
                // The chart's next layout replaces the font, and an axis is collected while it is in use.
                Field<ctlChart.VAxis>(chart, "_vaxis").LegendFont = shared;
                chart.Refresh();
                // The axis is built and given the font inside a lambda, so no local keeps it
                // reachable and the collection below can finalize it.
                new Action(() => new ctlChart.HAxis().LegendFont = shared)();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // GetHeight throws on a disposed font, so this passes only if neither the chart's
                // relayout nor the collected axis disposed the font it was handed.
                Assert.True(shared.GetHeight() > 0);
            }
        }

        [Fact]
        public void EmptySessionOpensFirstAndAfterAnotherAndIgnoresChartClicks()
        {
            File.WriteAllText(Path.Combine(fx.Device, "datalog.csv"), Log);
            TreeView navigator = Read();
            DateTime start = new DateTime(2024, 3, 4, 8, 0, 0);
            using (CtlDatalog unloaded = new CtlDatalog())
                Assert.Equal(default(DateTime), Click(Field<ctlChart.CtlChart>(unloaded, "ctlChart1"), start).MinimumDate);
            // The empty session is opened first, then after the full one, then again, to check
            // that switching in either order leaves the view shown.
            foreach (int session in new[] { 0, 1, 0 })
            {
                CtlDatalog datalog = Show(navigator, session);
                form.Refresh();
                Assert.True(datalog.Visible);
            }
            CtlDatalog empty = Show(navigator, 0);
            DataGridView grid = Field<DataGridView>(empty, "dgvDatalog");
            Assert.Equal(0, grid.Rows.Count);
            // For the empty session the axis starts at the session's start time, and a click there
            // selects no cell because the grid has no rows.
            Assert.Equal(start, Click(Field<ctlChart.CtlChart>(empty, "ctlChart1"), start).MinimumDate);
            Assert.Null(grid.CurrentCell);
        }

        [Fact]
        public void OverRangeTextIsRedInATigerSelectSession()
        {
            File.WriteAllText(Path.Combine(fx.Device, "datalog.csv"), Log);
            CtlDatalog datalog = Show(Read(), 1);
            // Column 1, row 6 of the second session holds an over-range reading. Its text is
            // passed as the cell value, and the style's colour is checked after the handler runs.
            DataGridViewCellFormattingEventArgs cell = new DataGridViewCellFormattingEventArgs(1, 6, ">200", typeof(string), new DataGridViewCellStyle());
            // The private CellFormatting handler is called directly with a null sender. The
            // session is a Tiger Select one, so red is expected.
            datalog.GetType().GetMethod("dgvDatalog_CellFormatting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(datalog, new object[] { null, cell });
            Assert.Equal(Color.Red, cell.CellStyle.ForeColor);
        }

        [Fact]
        public void DeleteAllAfterReadingAnEmptyLog()
        {
            // With no datalog.csv the read yields an empty log, so the sessions view has nothing
            // to delete.
            File.Delete(Path.Combine(fx.Device, "datalog.csv"));
            TreeView navigator = Read();
            navigator.SelectedNode = navigator.Nodes["Connect"].Nodes["Instrument,12-3456"].Nodes["Datalog"];
            Application.DoEvents();
            UCSessions sessions = Field<UCSessions>(form, "_SessionsView");
            // The completion of the stand-in's delete, as the instrument raises it; on the UI
            // thread its failure reaches the test instead of ending a worker thread.
            sessions.GetType().GetMethod("MyInstrument_DatalogDeleteCompleted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sessions, new object[] { null, new CommandCompletedArgs(Global.MyInstrument.DatalogDelete()) });
            // The navigator must be enabled again after the delete completes, even with no
            // sessions, and the session list stays empty.
            Assert.True(navigator.Enabled);
            Assert.Empty(sessions.Sessions);
        }
    }
}
