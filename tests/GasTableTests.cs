/*
 * Exercises the gas-table view after a Read: column setup, opening a file that is not a gas table,
 * and adding, deleting and capping values. It also covers select all and none, and the rewrite of
 * an older device's table. ShowGasTable reads the device, selects the GasTable node and stores the
 * view and grid in fields that Menu and Table use, so it must run first.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tiger.Tests
{
    /// <summary>The gas-table view as FormMain joins it, after a Read of the stand-in instrument.</summary>
    public class GasTableTests : ProgramTests
    {
        /// <summary>
        /// Set by ShowGasTable and used by Menu and Table, so every test calls ShowGasTable before
        /// either.
        /// </summary>
        CtlGasTable view;
        DataGridView grid;

        /// <summary>The program finds its reference tables beside the exe: here, beside the tests.</summary>
        protected override TreeView Start()
        {
            TreeView navigator = base.Start();
            // LogRoot is set after base.Start so it overrides the fixture's value; the 8.4
            // reference table checked in the last test is found there.
            Configuration.Folders.LogRoot = AppDomain.CurrentDomain.BaseDirectory;
            return navigator;
        }

        TreeNode ShowGasTable()
        {
            TreeNode instrument = Read().Nodes["Connect"].Nodes["Instrument,12-3456"];
            instrument.TreeView.SelectedNode = instrument.Nodes["GasTable"];
            Application.DoEvents();
            view = Field<CtlGasTable>(form, "gasTableControl");
            grid = Field<DataGridView>(view, "dgvGasTable");
            return instrument;
        }

        void Menu(string item)
        {
            // Menu items are private fields of the view, clicked by name; DoEvents lets work
            // queued by the click run.
            Field<ToolStripMenuItem>(view, item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// The grid is bound to a DataTable, so edits made through the grid are checked on the rows
        /// underneath.
        /// </summary>
        DataTable Table { get { return (DataTable)grid.DataSource; } }

        [Fact]
        public void FirstDisplayKeepsTheColumnSetup()
        {
            TreeNode instrument = ShowGasTable();
            // GROU and the French name are hidden, and the ISL column is headed User Gas.
            Assert.False(grid.Columns["GROU"].Visible);
            Assert.False(grid.Columns[Language.GC_COL_FRENCH_NAME].Visible);
            Assert.Equal("10.0 Lamp Factor", grid.Columns[Language.GT_COL_8_4_lamp].HeaderText);
            Assert.Equal("User Gas", grid.Columns["ISL"].HeaderText);
            Assert.True(grid.Columns[Language.GT_COL_Gas_name].ReadOnly);

            // Switching to a datalog session afterwards checks that the datalog view's hidden
            // columns are also set on its first display.
            instrument.TreeView.SelectedNode = instrument.Nodes["Datalog"].Nodes[0];
            Application.DoEvents();
            DataGridView datalog = Field<DataGridView>(Field<CtlDatalog>(form, "datalogControl"), "dgvDatalog");
            Assert.False(datalog.Columns["DateTime"].Visible);
            Assert.False(datalog.Columns["Reading"].Visible);
        }

        [Fact]
        public void OpenOfAFileThatIsNoGasTableShowsTheMessageAndKeepsTheTable()
        {
            ShowGasTable();
            DataTable shown = Table;
            string csv = Path.Combine(fx.Root, "gases.csv");
            // The instrument's own table, saved as CSV, serves as a file that is not an .isg gas
            // table.
            Global.MyInstrument.Gastable.SaveCSV(csv);

            // Told collects the messages shown during the call. The table object must stay the
            // same, with its five rows.
            Assert.Contains(Told(() => view.LoadFromFile(csv)), m => m.Contains(Language.Invalid_Gas_Table_For_this_Instrument));
            Assert.Same(shown, Table);
            Assert.Equal(5, Table.Rows.Count);
        }

        [Fact]
        public void AUserGasInsertedThenSentReachesTheInstrument()
        {
            ShowGasTable();
            Menu("editToolStripMenuItem");
            // NewRowIndex is the grid's blank last row, which exists in edit mode.
            int row = grid.NewRowIndex;
            grid.CurrentCell = grid[Language.GT_COL_Gas_name, row];
            // Entering the new row and leaving it untouched must not add a table row, so the count
            // stays at five.
            grid.CurrentCell = grid[Language.GT_COL_Gas_name, 0];
            Assert.Equal(5, Table.Rows.Count);
            grid.CurrentCell = grid[Language.GT_COL_Gas_name, row];
            Assert.True(grid.BeginEdit(true));
            grid.EditingControl.Text = "Mygas";
            grid[Language.GT_COL_Select, row].Value = true;
            // Leaving the row commits the typed name and the Select tick before Send.
            grid.CurrentCell = grid[Language.GT_COL_Gas_name, 0];
            Menu("sendStripMenuItem");

            string sent = Path.Combine(fx.Device, "gastable.isg");
            // The device's gastable.isg is reloaded until the send has written a row named Mygas.
            // ISL is expected to be 1, marking a gas the user added.
            Func<DataRow> mygas = () => new Gastable().LoadISG(sent).Select("[" + Language.GT_COL_Gas_name + "] = 'Mygas'").FirstOrDefault();
            WaitFor(() => mygas() != null);
            Assert.Equal(1, mygas()["ISL"]);
            // After the send the grid shows exactly the table's rows, with no extra one.
            Assert.Equal(Table.Rows.Count, grid.Rows.Count);
        }

        [Fact]
        public void TheDeleteKeyRefusesALibraryRowAndDeletesAUserRow()
        {
            ShowGasTable();
            Menu("editToolStripMenuItem");
            DataRow user = Table.NewRow();
            user[Language.GT_COL_Gas_name] = "Mygas";
            // ISL 1 marks this row as a user gas, unlike the five rows read from the instrument.
            user["ISL"] = 1;
            Table.Rows.Add(user);
            Application.DoEvents();

            // Row 1 (Acetone, from the library) and row 5 (Mygas) are selected together. OnKeyDown
            // is protected, so the Delete key is raised through reflection.
            grid.Rows[1].Selected = true;
            grid.Rows[5].Selected = true;
            typeof(DataGridView).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });

            // Only Mygas goes; all five library gases stay, in their order.
            Assert.Equal(new[] { "Acetaldehyde", "Acetone", "Benzene", "Isobutylene", "Toluene" },
                Table.Rows.Cast<DataRow>().Select(r => (string)r[Language.GT_COL_Gas_name]));
        }

        [Fact]
        public void AnExposureLimitOfALibraryGasIsCappedByItsOwnReferenceInASortedGrid()
        {
            ShowGasTable();
            Menu("editToolStripMenuItem");
            // Sorting by name descending puts Toluene at grid row 0 while its table row stays
            // last. The edit therefore checks that the grid row maps to Toluene's own table row.
            grid.Sort(grid.Columns[Language.GT_COL_Gas_name], System.ComponentModel.ListSortDirection.Descending);
            Func<string, object> edit = text =>
            {
                grid.CurrentCell = grid[Language.GT_COL_EH40_STEL_ppm, 0];
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = text;
                grid.EndEdit();
                return grid[Language.GT_COL_EH40_STEL_ppm, 0].Value;
            };
            Assert.Equal("Toluene", grid[Language.GT_COL_Gas_name, 0].Value);
            // 80 is kept as typed. 200 is above Toluene's reference of 100, so the stored value
            // becomes 100.
            Assert.Equal(80f, edit("80"));
            Assert.Equal(100f, edit("200"));

            // Windows' grid keeps a cleared cell as DBNull and ends the edit; Mono's refuses the
            // empty text, so the two steps are taken here. A cleared limit goes back to the
            // reference, a cleared high alarm is raised to the low.
            Func<string, object> clear = column =>
            {
                grid[column, 0].Value = DBNull.Value;
                // OnCellEndEdit is protected, so it is raised through reflection after the cell is
                // set to DBNull.
                typeof(DataGridView).GetMethod("OnCellEndEdit", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns[column].Index, 0) });
                return grid[column, 0].Value;
            };
            Assert.Equal(100f, clear(Language.GT_COL_EH40_STEL_ppm));
            Assert.Equal(50f, clear(Language.GT_COL_high_alarm_ppm));
        }

        [Fact]
        public void SelectAllAndNoneSkipTheNewRow()
        {
            ShowGasTable();
            Menu("editToolStripMenuItem");
            // In edit mode the grid's last row is the blank new row, which has no DataRow behind
            // it.
            Assert.True(grid.Rows[grid.Rows.Count - 1].IsNewRow);

            Menu("unselectAllToolStripMenuItem");
            // Unselect all clears every row except Isobutylene, the fourth, which the test expects
            // to stay selected.
            Assert.Equal(new[] { false, false, false, true, false }, Table.Rows.Cast<DataRow>().Select(r => (bool)r[Language.GT_COL_Select]));
            Menu("selectAllToolStripMenuItem");
            Assert.All(Table.Rows.Cast<DataRow>(), r => Assert.True((bool)r[Language.GT_COL_Select]));
            // There are still five rows: selecting all did not turn the new row into a table row.
            Assert.Equal(5, Table.Rows.Count);
        }

        [Fact]
        public void ReadOfFirmwareBelow0403WritesThe84ReferenceTableBack()
        {
            string status = Path.Combine(fx.Device, "status.txt");
            // Rewriting the version in status.txt to V0.4.02 puts the firmware below 0.4.03 before
            // the Read.
            File.WriteAllText(status, File.ReadAllText(status).Replace("V0.4.10", "V0.4.02"));
            Read();
            byte[] reference = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GasTable8.4.isg"));
            // The device's table must match the reference file byte for byte, and the loaded table
            // must report itself as an 8.4 table.
            Assert.Equal(reference, File.ReadAllBytes(Path.Combine(fx.Device, "gastable.isg")));
            Assert.True(Global.MyInstrument.Gastable.is8point4Table());
        }
    }
}
