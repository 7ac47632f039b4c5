/*
 * Shows one instrument's status as a header plus a two-column name/value list. SetSummary clears
 * the control first, then adds one row per status field in a fixed order. AddRow drops any empty
 * value, so missing items simply leave no row. The lamp, datalog and file-system rows are built
 * only when their first part is non-empty. Clear and the constructor set the header with no serial
 * number.
 */
using System.Windows.Forms;

namespace Tiger
{
    /// <summary>
    /// Read-only summary of an instrument's status (name, serial, firmware, run time, battery,
    /// lamp, memory use, clock and calibration dates), one name/value row per item. Items the
    /// status did not report are left out.
    /// </summary>
    public class CtlSummary : UserControl
    {
        private T1ControlLib.CtlHeader ctlHeader;
        private ListView listViewSummary;
        private ColumnHeader chName;
        private ColumnHeader chValue;

        public CtlSummary()
        {
            InitializeComponent();
            ctlHeader.Init(Language.Instrument_Summary, "");
        }

        public void Clear()
        {
            ctlHeader.Init(Language.Instrument_Summary, "");
            listViewSummary.Items.Clear();
        }

        public void SetSummary(Instrument instrument)
        {
            Clear();
            // The header names the serial number from the Instrument itself, while the
            // Instrument_number row uses the one reported in its Status.
            ctlHeader.Init(Language.Instrument_Summary, instrument.SerialNo);

            Status status = instrument.Status;
            AddRow(Language.Instrument_Name, status.InstrumentName);
            AddRow(Language.Instrument_number, status.SerialNo);
            AddRow(Language.Firmware_Version, status.FirmwareVersion);
            AddRow(Language.Run_Time, status.RunTime);
            AddRow(Language.Battery, status.BatteryStatus);
            AddRow(Language.Type_Of_Lamp_Selected, status.LampType);
            // This test is needed because the combined text is never empty, so AddRow alone would
            // keep the row. Example: LampStatus "" gives no Lamp row at all rather than a row
            // reading " hours".
            if (status.LampStatus != "")
                AddRow(Language.Lamp, status.LampStatus + " " + Language.hours);
            if (status.DatalogSize != "")
                AddRow(Language.Datalog_Used, status.DatalogSize + " / " + status.DatalogCapacity);
            if (status.FileSystemFree != "")
                AddRow(Language.File_System_Remaining, status.FileSystemFree + " / " + status.FileSystemCapacity);
            AddRow(Language.Clock, status.Clock);
            AddRow(Language.Factory_Calibration, status.FactCalDate);
            AddRow(Language.Custom_Calibration, status.UserCalDate);
            // Calibrated_for appears twice, and each instance sits directly under the calibration
            // date it belongs to.
            AddRow(Language.Calibrated_for, status.UserCalGas);
            AddRow(Language.TigerSelect_Calibration, status.SelectCalDate);
            AddRow(Language.Calibrated_for, status.SelectCalGas);
        }

        /// <summary>
        /// The summary offers nothing to edit or send, so a snapshot's summary looks the same as a
        /// live one.
        /// </summary>
        public void SetSnapShot()
        {
        }

        private void AddRow(string name, string value)
        {
            // Only the empty string is filtered out; any other value, even a single space, gets a
            // row.
            if (value != "")
            {
                listViewSummary.Items.Add(name).SubItems.Add(value);
            }
        }

        private void InitializeComponent()
        {
            this.ctlHeader = new T1ControlLib.CtlHeader();
            this.listViewSummary = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chValue = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // ctlHeader
            // 
            this.ctlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlHeader.Location = new System.Drawing.Point(0, 0);
            this.ctlHeader.Name = "ctlHeader";
            this.ctlHeader.Size = new System.Drawing.Size(475, 48);
            this.ctlHeader.TabIndex = 0;
            // 
            // listViewSummary
            // 
            this.listViewSummary.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chValue});
            this.listViewSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewSummary.FullRowSelect = true;
            this.listViewSummary.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewSummary.Name = "listViewSummary";
            this.listViewSummary.TabIndex = 1;
            this.listViewSummary.UseCompatibleStateImageBehavior = false;
            this.listViewSummary.View = System.Windows.Forms.View.Details;
            // 
            // chName
            // 
            this.chName.Width = 200;
            // 
            // chValue
            // 
            this.chValue.Width = 250;
            // 
            // CtlSummary
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.listViewSummary);
            this.Controls.Add(this.ctlHeader);
            this.Name = "CtlSummary";
            this.Size = new System.Drawing.Size(475, 400);
            this.ResumeLayout(false);
        }
    }
}
