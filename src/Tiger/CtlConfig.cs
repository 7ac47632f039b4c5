/*
 * Lets the user edit an instrument's configuration on a WinForms page and send it back to the
 * instrument. Init binds the page to an instrument and its Config. ApplyConfigToGUI copies that
 * Config into the controls. ApplyGUIToConfig copies the controls back and adds a set of fixed
 * values that have no control here. GetConfigBin and SetConfigBin move the same Config to and from
 * its binary form through ApplyGUIToConfig and ApplyConfigToGUI. SendToInstrument writes the
 * controls into config, checks the SPAN1/response-factor limit, starts an asynchronous write and
 * locks the main window until the instrument's completion event arrives. The soft-menu lists for
 * button A, button B and the parked items are rearranged by drag and drop, and the licence filters
 * which entries they show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Configuration;
using log4net;
using System.Threading;




namespace Tiger
{
    public partial class CtlConfig : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CtlConfig));
        /// <summary>
        /// The configuration being edited. Init takes it from the instrument, and every Apply,
        /// SetConfigBin and GetConfigBin call reads or writes it, so Init has to run before any of
        /// them.
        /// </summary>
        private Config config;
        private string _SerialNo;
        private bool _Online;
        private Instrument _Instrument;
        private Gastable _Gastable;
        /// <summary>
        /// Hovered item during a drag, one slot per list group: slot 0 is list A, and slot 1 is
        /// shared by list B and the parked list (see SoftMenu_DragOver).
        /// </summary>
        private ListViewItem[] hoverItem = new ListViewItem[2];
        /// <summary>
        /// Index last highlighted in each hover slot, kept so the highlight is repainted only when
        /// the pointer moves to a different row; both slots start at 0.
        /// </summary>
        private int[] savedHoverIndex = new int[2];
        private const bool NOSPAN2 = true;
        /// <summary>
        /// Gas name cache: ApplyGUIToConfig sets it to Isobutylene, and ApplyConfigToGUI sets it
        /// from config or falls back to Benzene.
        /// </summary>
        private string _TigerSelectGas;

        /// <summary>
        /// Builds the controls and the fixed zone rows only; no instrument or config is bound yet,
        /// so Init must follow before the page shows data.
        /// </summary>
        public CtlConfig()
        {
            InitializeComponent();

            // Replaces the designer's fixed captions with the localized strings; label6 and label2
            // are the two "Response Factor" captions in the Gas and Calibration groups.
            label6.Text = Language.Response_Factor;
            label2.Text = Language.Response_Factor;
            gbBacklight.Text = Language.Backlight;
            gbSoftMenu.Text = Language.Soft_Menu;
            columnHeader1.Text = Language.Neither;
            columnHeaderB.Text = Language.Button_B;
            columnHeaderA.Text = Language.Button_A;
            gbSpeaker.Text = Language.Sound;
            cbAlarmLatch.Text = Language.Alarm_Latch;
            label14.Text = Language.volume;
            lblSpeakerThresholdMax.Text = Language.Max;
            lblSpeakerThresholdMin.Text = Language.Min;
            gbLock.Text = Language.Sleep_during_PC_connect;
            gbClock.Text = Language.Clock;
            gbZones.Text = Language.Zones;
            Column1.HeaderText = Language.ID;
            Column2.HeaderText = Language.Name;
            gbCalibration.Text = Language.Calibration;
            cbZeroOnCanister.Text = Language.Zero_on_Carbon_Canister;
            label3.Text = Language.SPAN_1;
            gbZeroing.Text = Language.Zeroing;
            gbLogFull.Text = Language.Log_Full;
            gbVibrate.Text = Language.Vibrate;
            gbStartupText.Text = Language.Startup_Text;
            buttonSend.Text = Language.Send_to_Instrument;
            menuToolStripMenuItem.Text = Language.Menu;
            sendStripMenuItem.Text = Language.Send_to_Instrument;
            


            // Creates the fixed set of 128 zone rows: i = 0 gives ID "001" and name "ROOM 1", and
            // i = 127 gives "128" and "ROOM 128". This row count is what both Apply methods walk
            // when they copy zone names.
            for (int i = 0; i < 128; i++)
            {
                string[] name = { (i + 1).ToString("000"), "ROOM " + (i + 1).ToString() };
                gvZones.Rows.Add(name);

            }

            _Gastable = new Gastable();
            // Stays false until SetSnapShot; UpdateCalibrationControls reads it to keep the
            // calibration inputs disabled for a snapshot.
            _isSnaphot = false;
            // ***temporary*** code for SPAN2
            cbCalibrationSPAN2Enabled.Visible = false;
            udCalibrationSpan2.Visible = false;
            label9.Visible = false;
            label10.Visible = false;
        }


        /// <summary>
        /// Binds the page to an instrument and fills it. The calibration range is set first, then
        /// the controls are loaded, then everything is enabled or disabled from the instrument's
        /// status.
        /// </summary>
        public void Init(Instrument instrument)
        {

            _Instrument = instrument;
            _Online = _Instrument.online;
            _SerialNo = _Instrument.SerialNo;
            config = _Instrument.Config;

            // Sets SPAN1's range to 90–1100 before ApplyConfigToGUI assigns its value; the
            // designer range is 8–1100.
            UpdateCalibrationDetails();

            ctlHeader.Init(Language.Configuration, _Instrument.SerialNo);
            ApplyConfigToGUI();
            // When the instrument reports InhibitSetup, every editable control and the send button
            // are disabled; otherwise they are all enabled again.
            if (instrument.Status.InhibitSetup)
            {
                EnableControls(false);
            }
            else
            {
                EnableControls(true);
            }
        }

        private void CtlConfig_Load(object sender, EventArgs e)
        {
           
            // Only the backlight icon gets a tooltip.
            toolTip1.SetToolTip(pbBacklight, Language.Backlight);
            
         
        }

        /// <summary>
        /// Copies every control into config and then writes fixed values for settings that have no
        /// control on this page, so a send always overwrites those. It returns true on every path,
        /// but a failing cast or setter outside the try blocks would still throw.
        /// </summary>
        private bool ApplyGUIToConfig()
        {

            // Fixed on every send, whatever was read from the instrument.
            config.TigerSelectSTELSetting = Config.TigerSelectSTEL.Enable;

            // The first checked radio button wins. Unknown results only when none is checked,
            // which happens after ApplyConfigToGUI has cleared all four for an Unknown backlight
            // setting.
            if (rbBacklightOff.Checked == true)
            {
                config.Backlight = Config.BacklightSetting.Off;
            }
            else if (rbBacklightOn.Checked == true)
            {
                config.Backlight = Config.BacklightSetting.On;
            }
            else if (rbBacklightTimed.Checked == true)
            {
                config.Backlight = Config.BacklightSetting.Timed;
            }
            else if (rbBacklightAmbient.Checked == true)
            {
                config.Backlight = Config.BacklightSetting.Ambient;
            }
            else
            {
                config.Backlight = Config.BacklightSetting.Unknown;  // they have all been unchecked
            }
            // An exception from the setter is discarded and the method carries on with the
            // remaining settings.
            try
            {
                config.BacklightTimer = (int)udBacklightTimer.Value;
            }
            catch
            {
            }

            // Always sent as 0; no control on this page edits it.
            config.ElectrodeStack = 0;

            // Each sound checkbox maps to On when checked and Off otherwise; there is no Unknown
            // state for these three.
            if (cbSoundOnKey.Checked)
            {
                config.SoundOnKey = Config.SoundOnKeySetting.On;
            }
            else
            {
                config.SoundOnKey = Config.SoundOnKeySetting.Off;
            }

            if (cbSoundOnAlarm.Checked)
            {
                config.SoundOnAlarm = Config.SoundOnAlarmSetting.On;
            }
            else
            {
                config.SoundOnAlarm = Config.SoundOnAlarmSetting.Off;
            }

            if (cbSoundOnThreshold.Checked)
            {
                config.SoundOnThreshold = Config.SoundOnThresholdSetting.On;
            }
            else
            {
                config.SoundOnThreshold = Config.SoundOnThresholdSetting.Off;
            }

            // change 0-100 (as entered by user) to 0-255
            config.SoundVolume = (int)Math.Round(trackBarSoundVolume.Value * 255 / 100.0);
            // The slider's 0-100 becomes 0-255 rounded to the nearest, so slider 1 gives 3, slider
            // 0 stays 0 and slider 100 gives 255. Rounding both ways brings a volume shown on the
            // slider back to the same value, so a read followed by Send keeps it (232 -> 91 -> 232).
            if ((config.SoundVolume > 0) && (config.SoundVolume < 3))
            {
                config.SoundVolume = 3;
            }
            // The slider maximum of 100 already gives exactly 255, so this cap only matters if the
            // slider range is ever raised.
            if (config.SoundVolume > 255)
            {
                config.SoundVolume = 255;
            }
            // Units, lock and select mode have no controls here and are forced to these values on
            // every send.
            config.Units = Config.UnitsSetting.PPM;


            config.Lock = Config.LockSetting.Disable;


            // Sleep-on-comms reuses the LockSetting enum for its enable flag.
            if (cbSleepOnComms.Checked)
            {
                config.SleepOnComms = Config.LockSetting.Enable;
            }
            else
            {
                config.SleepOnComms = Config.LockSetting.Disable;
            }

            config.SelectMode = Config.LockSetting.Disable; // SelectMode is replaced with TigerSelect

            // Unknown results when neither format radio is checked, mirroring the Unknown case in
            // ApplyConfigToGUI.
            if (rbTimeFormat24h.Checked == true)
            {
                config.TimeFormat = Config.TimeFormatSetting.h24;
            }
            else if (rbTimeFormat12h.Checked == true)
            {
                config.TimeFormat = Config.TimeFormatSetting.h12;
            }
            else
            {
                config.TimeFormat = Config.TimeFormatSetting.Unknown;
            }

            // Both picker values are copied even when GMT sync has disabled the pickers, so config
            // always carries the last time and date shown.
            config.TimeValue = dtpTime.Value;
            config.DateValue = dtpDate.Value;

            // note:
            // Firmware sits the clock to 00:00 at midnight GMT, then sets the time according to the time zone (rather
            // than start with local time and move to to the zone time).  This is done to make sure the correct daily 
            // logs are created.  
            if (cbClockSync.Checked)
            {
                config.ClockSync = Config.ClockSyncSetting.SyncGMT;
            }
            else if (cbClockSyncUser.Checked)
            {
                config.ClockSync = Config.ClockSyncSetting.SyncUser;
            }
            else
            {
                // With neither sync box checked the clock sync is SyncLocal. GMT is tested first,
                // though the two CheckedChanged handlers keep at most one box checked.
                config.ClockSync = Config.ClockSyncSetting.SyncLocal;
            }


            // Reading interval, sleep between readings, auto-log start and temperature units are
            // all forced to fixed values on every send.
            config.ReadingIntervalValue = 1;


            config.SleepBetweenReadings = Config.SleepBetweenReadingsSetting.Off;


            config.AutoLogStart = Config.AutoLogStartSetting.Data;



            config.TemperatureUnits = Config.TemperatureUnitsSetting.Celsius;


            // Walks the 128 grid rows, so config.ZoneName must have at least as many entries. An
            // empty or never-edited cell has a null value and is stored as an empty string.
            for (int i = 0; i < gvZones.Rows.Count; i++)
            {
                if (gvZones.Rows[i].Cells[1].Value == null)
                {
                    config.ZoneName[i] = "";
                }
                else
                {
                    config.ZoneName[i] = gvZones.Rows[i].Cells[1].Value.ToString();
                }
            }



            // The calibration gas is always sent as Isobutylene, whatever config held before.
            config.CalibrationGasId = "Isobutylene";
            try
            {
                if (config.FileVersion < 8)
                {
                    config.FileVersion = 8; // calibration SPAN1 only has a resolution of 100ppb so the readback calibration value needs scaling                 
                }
                // The shown value in ppm becomes the stored tenths: for example 250.0 becomes
                // 2500, the inverse of the division by 10 in ApplyConfigToGUI.
                config.CalibrationSPAN1 = (int)((double)udCalibrationSPAN1.Value * 10); // this is the updn value in the GUI, may have changed the gas from initial value read from instrument.
            }
            catch
            {
            }

            // SPAN2 is now hidden, and enables use of galaxy II tester. Send SPAN2 = 5000 and only 1 cal in calibration
            config.CalibrationSPAN2Enabled = Config.CalibrationSPAN2EnabledSetting.Enable;

            config.CalibrationSPAN2 = 5000; 


            // The canister checkbox maps to Enable when checked and Disable otherwise.
            if (cbZeroOnCanister.Checked)
            {
                config.ZeroOnCarbonCanister = Config.ZeroOnCarbonCanisterSetting.Enable;
            }
            else
            {
                config.ZeroOnCarbonCanister = Config.ZeroOnCarbonCanisterSetting.Disable;
            }

            // IsoprenePID disabled humidity and temperature
            try
            {
                // Calibration humidity and temperature are fixed. Each setter sits in its own try
                // so that a rejected value does not stop the rest of the copy.
                config.CalibrationRH = 100; //constant
            } catch { }

            try
            {
                config.CalibrationTEMP = 20; //constant
            } catch { }

            try
            {
                // The calibration response factor comes from its own control, separate from the
                // Gas group's udResponseFactor that is copied to ResponseFactor further down.
                config.CalibrationResponseFactor = (double)udCalResponseFactor.Value;
            } catch { }

            // Reads the enum stored in each item's Tag, in list order, and pads the remaining
            // slots with Unknown. For example, five items in list A fill slots 0–4 and set slots
            // 5–11 to Unknown. Every Tag comes from SoftMenuAdd, and the parked list is not
            // written back.
            for (int x = 0; x < 12; x++)
            {
                if (x < lvSoftMenuA.Items.Count)
                {
                    config.SoftMenuA[x] = (Config.SoftMenuItemSetting)lvSoftMenuA.Items[x].Tag;
                }
                else
                {
                    config.SoftMenuA[x] = Config.SoftMenuItemSetting.Unknown;
                }
            }

            for (int x = 0; x < 12; x++)
            {
                if (x < lvSoftMenuB.Items.Count)
                {
                    config.SoftMenuB[x] = (Config.SoftMenuItemSetting)lvSoftMenuB.Items[x].Tag;
                }
                else
                {
                    config.SoftMenuB[x] = Config.SoftMenuItemSetting.Unknown;
                }
            }

            // Zero-on-power has only Enable or Disable here; an unchecked box sends Disable.
            if (cbZeroOnPower.Checked)
            {
                config.ZeroOnPower = Config.ZeroOnPowerSetting.Enable;
            }
            else
            {
                config.ZeroOnPower = Config.ZeroOnPowerSetting.Disable;
            }

            // Off is tested before Track. Unknown is sent only when neither radio has ever been
            // checked.
            if (rbZeroOff.Checked)
            {
                config.Zero = Config.ZeroSetting.Off;
            }

            else if (rbZeroTracking.Checked)
            {
                config.Zero = Config.ZeroSetting.Track;
            }

            else
            {
                config.Zero = Config.ZeroSetting.Unknown; // none of the radio boxes have been checked
            }

            // The zero-tracking value has no control and is always sent as 0.5.
            config.ZeroTrackingValue = 0.5m;
            


            config.Lamp = Config.LampSetting.Unknown; // unused here now

            // Alarm is tested before Overwrite; with neither radio checked the setting is sent as
            // Unknown.
            if (rbLogFullAlarm.Checked)
            {
                config.Logfull = Config.LogfullSetting.Alarm;
            }
            else if (rbLogFullOverwrite.Checked)
            {
                config.Logfull = Config.LogfullSetting.Overwrite;
            }
            else
            {
                config.Logfull = Config.LogfullSetting.Unknown;
            }

            // The vibrate radios follow the same order: Off, then On, and Unknown if neither is
            // checked.
            if (rbVibrateOff.Checked)
            {
                config.Vibrate = Config.VibrateSetting.Off;
            }
            else if (rbVibrateOn.Checked)
            {
                config.Vibrate = Config.VibrateSetting.On;
            }
            else
            {
                config.Vibrate = Config.VibrateSetting.Unknown;
            }


            // The text box's MaxLength of 20 limits only what the user types, not text set from
            // config.
            config.StartupText = tbStartupText.Text;
             
            // STEL/TWA and the normal log mode are forced on every send.
            config.TwaStel = Config.TWASTELSetting.Enable;

            config.LogMode = Config.LogModeSetting.Normal;


            config.EventThreshold = 100000; // 1ppm event log disabled

            // The alarm latch is copied as a plain bool, with no Unknown state.
            config.AlarmLatchEnable = cbAlarmLatch.Checked;

            // config.TigerSelectGasId is the name of the gas that user requested, not necessarily what the instrument has applied as the gas
            try
            {
                // The TigerSelect gas is always written as Isobutylene, and the cached name is
                // updated to match.
                config.TigerSelectGasId = "Isobutylene";
                _TigerSelectGas = "Isobutylene";
            }
            catch
            {
            }

            try
            {
                config.TigerSelectSPAN1 = 1000; //temporary. needed for software starting the GT, see ConfigReadout.SetState


            }
            catch
            {
            }

            // this combination is: 15 min STEL 8 hour TWA
            config.STELTime = 15;
            config.TWATime = 8;

            // These three values go to config as doubles. The ValueChanged handlers keep the upper
            // alarm at least 0.1 above the lower alarm while the user edits.
            config.ResponseFactor = (double)udResponseFactor.Value;
            config.LowerAlarm = (double)udLowerAlarm.Value;
            config.UpperAlarm = (double)udUpperAlarm.Value;


            return true;
        }



        /// <summary>
        /// Returns the serialized config after the controls have been copied into it; the null
        /// branch is not reached, because ApplyGUIToConfig returns true on every path.
        /// </summary>
        public byte[] GetConfigBin()
        {


            if (ApplyGUIToConfig() == false) // only copies to GUI to configClass 
            {
                return null;
            }

            return config.GetBin();
        }

        /// <summary>
        /// Loads every control from config, then rebuilds the soft menus and applies the licence.
        /// Several steps assign NumericUpDown, TrackBar and DateTimePicker values directly, so
        /// config values outside a control's range throw here.
        /// </summary>
        public void ApplyConfigToGUI()
        {
     
            // One decimal place lets SPAN1 show the tenths that come from dividing the stored
            // value by 10.
            udCalibrationSPAN1.DecimalPlaces = 1;        
            
   
            // The backlight radios share one group box, so checking one clears the others. Only an
            // Unknown setting clears all four; any other value leaves the current choice
            // unchanged.
            switch(config.Backlight)
            {
                case Config.BacklightSetting.Off:
                    rbBacklightOff.Checked = true;
                    break;
                case Config.BacklightSetting.On:
                    rbBacklightOn.Checked = true;
                    break;
                case Config.BacklightSetting.Timed:
                    rbBacklightTimed.Checked = true;
                    break;
                case Config.BacklightSetting.Ambient:
                    rbBacklightAmbient.Checked = true;
                    break;
                case Config.BacklightSetting.Unknown:
                    rbBacklightOff.Checked = false;
                    rbBacklightOn.Checked = false;
                    rbBacklightAmbient.Checked = false;
                    rbBacklightTimed.Checked = false;
                    break;
                default:
                    break;
            }

            // The designer limits this control to 1–30, so a stored timer outside that range
            // throws when it is assigned.
            udBacklightTimer.Value = config.BacklightTimer;

            cbSoundOnKey.Checked = (config.SoundOnKey == Config.SoundOnKeySetting.On);
            cbSoundOnAlarm.Checked = (config.SoundOnAlarm == Config.SoundOnAlarmSetting.On);
            cbSoundOnThreshold.Checked = (config.SoundOnThreshold == Config.SoundOnThresholdSetting.On);
            // The inverse also rounds to the nearest, so a slider set to 50 is sent as 128 and
            // shows 50 again after a reload. A stored volume above 255 would give more than 100,
            // and the TrackBar would throw.
            trackBarSoundVolume.Value = (int)Math.Round(config.SoundVolume * 100 / 255.0); // currently 28 & 232 ;
            // The checkbox is ticked only for Enable; any other stored value shows as unchecked.
            cbSleepOnComms.Checked = ( config.SleepOnComms == Config.LockSetting.Enable);
          
            // As with the backlight, only Unknown clears both radios; any other value leaves them
            // as they were.
            switch(config.TimeFormat)
            {
                case Config.TimeFormatSetting.h24:
                    rbTimeFormat24h.Checked = true;
                    break;
                case Config.TimeFormatSetting.h12:
                    rbTimeFormat12h.Checked = true;
                    break;
                case Config.TimeFormatSetting.Unknown:
                    rbTimeFormat24h.Checked = false;
                    rbTimeFormat12h.Checked = false;
                    break;
                default:
                    break;
            }

            // A DateTimePicker throws for values outside its MinDate–MaxDate range, so config must
            // hold a real date and time.
            dtpTime.Value = config.TimeValue;
            dtpDate.Value = config.DateValue;
            // Neither sync box checked is SyncLocal, as ApplyGUIToConfig reads them back.
            cbClockSync.Checked = (config.ClockSync == Config.ClockSyncSetting.SyncGMT);
            cbClockSyncUser.Checked = (config.ClockSync == Config.ClockSyncSetting.SyncUser);
            // Runs after the sync checkboxes are set, so both pickers end up enabled whatever the
            // cbClockSync handler just did.
            dtpDate.Enabled = true;
            dtpTime.Enabled = true;

            // Overwrites the "ROOM n" defaults with the stored names, one row per ZoneName entry;
            // a null name shows as an empty cell.
            for (int i = 0; i < gvZones.Rows.Count; i++)
            {
                gvZones.Rows[i].Cells[1].Value = config.ZoneName[i]; ;
            }


            // Needs _Instrument for the licence checks in SoftMenuAdd, so Init must have set it
            // first.
            PopulateSoftMenus();

            // Anything other than Enable, including unknown values, shows as unchecked.
            switch(config.ZeroOnPower)
            {
                case Config.ZeroOnPowerSetting.Disable:
                    cbZeroOnPower.Checked = false;
                    break;
                case Config.ZeroOnPowerSetting.Enable:
                    cbZeroOnPower.Checked = true;
                    break;
                default:
                    cbZeroOnPower.Checked = false;
                    break;
            }

            // An unrecognised zero mode leaves both radios as they were, unlike the backlight's
            // Unknown case, which clears them.
            switch(config.Zero)
            {
                case Config.ZeroSetting.Off:
                    rbZeroOff.Checked = true;
                    break;
                case Config.ZeroSetting.Track:
                    rbZeroTracking.Checked = true;
                    break;
                default:
                    break;
            }

            SetLampConfig();

            // The log-full and vibrate switches below also leave their radios untouched for any
            // other value.
            switch(config.Logfull)
            {
                case Config.LogfullSetting.Alarm:
                    rbLogFullAlarm.Checked = true;
                    break;
                case Config.LogfullSetting.Overwrite:
                    rbLogFullOverwrite.Checked = true;
                    break;
                default:
                    break;
            }

            switch(config.Vibrate)
            {
                case Config.VibrateSetting.Off:
                    rbVibrateOff.Checked = true;
                    break;
                case Config.VibrateSetting.On:
                    rbVibrateOn.Checked = true;
                    break;
                default:
                    break;
            }

            tbStartupText.Text = config.StartupText;
            SetLogModeControls();

            // CalibrationSPAN1 is stored by instrument as ppb x 10. i.e. SPAN1 = 250ppb is 2500 here.
            udCalibrationSPAN1.Value = (decimal)(config.CalibrationSPAN1 / 10.0);

            // SPAN2 now hidden
            udCalibrationSpan2.DecimalPlaces = 0;
            // The hidden SPAN2 control accepts 950–5250, so a stored SPAN2 outside that range
            // throws here even though it is not shown.
            udCalibrationSpan2.Value = config.CalibrationSPAN2;
            cbCalibrationSPAN2Enabled.Checked = false;
            cbCalibrationSPAN2Enabled.Visible = false;

            // Unlike zero-on-power, an unrecognised canister value leaves the checkbox as it was.
            switch(config.ZeroOnCarbonCanister)
            {
                case Config.ZeroOnCarbonCanisterSetting.Disable:
                    cbZeroOnCanister.Checked = false;
                    break;
                case Config.ZeroOnCarbonCanisterSetting.Enable:
                    cbZeroOnCanister.Checked = true;
                    break;
                default:
                    break;
            }

            cbAlarmLatch.Checked = config.AlarmLatchEnable;

            if (config.TigerSelectGasId != null)
            {
                // Software caches the gas name requested by user, as the instrument may have applied a different gas name
                _TigerSelectGas = config.TigerSelectGasId.ToString();

               
                if (config.TigerSelectGasId.Length == 0)
                {
                    _TigerSelectGas = "Benzene"; // default value used in T2 control
                }
            }
            else
            {
                _TigerSelectGas = "Benzene"; // default value used in T2 control
            }



      

            try
            {
                // The calibration response factor must lie within 0.1–10. An out-of-range value is
                // swallowed here and the control keeps its previous value.
                udCalResponseFactor.Value = (decimal)config.CalibrationResponseFactor;
            }
            catch {
            }


            // This assignment has no try, so a stored ResponseFactor outside 0.1–10 throws out of
            // ApplyConfigToGUI.
            udResponseFactor.Value = (decimal)config.ResponseFactor;

            // Validate alarm values and update GUI controls

           
           
            if (config.UpperAlarm <= config.LowerAlarm)
            {
                // Repairs crossed alarms before they reach the controls. For example, upper 2 and
                // lower 5 become upper 5.1. An upper of 6000.1 is then capped to 5000, and the
                // lower alarm is pulled down to 4999.9.
                config.UpperAlarm = config.LowerAlarm + 0.1;
            }
            if (config.UpperAlarm > 5000.0)
            {
                config.UpperAlarm = 5000.0;
            }
            if (config.UpperAlarm <= config.LowerAlarm)
            {
                config.LowerAlarm = config.UpperAlarm - 0.1;
            }

            // Opens both controls to 0–5000 before assigning values, so the new value cannot fall
            // outside the limits left by an earlier load. Only after that are the cross limits
            // narrowed to keep 0.1 between the two alarms.
            udUpperAlarm.Maximum = 5000;
            udUpperAlarm.Minimum = 0;
            udUpperAlarm.Value = (decimal)config.UpperAlarm;
            udUpperAlarm.Minimum = (decimal)(config.LowerAlarm + 0.1);


            udLowerAlarm.Maximum = 5000;
            udLowerAlarm.Minimum = 0;
            udLowerAlarm.Value = (decimal)config.LowerAlarm;
            udLowerAlarm.Maximum = (decimal)(config.UpperAlarm - 0.1);


            // Rebuilds the soft menus a second time; PopulateSoftMenus was already called above.
            ApplyFeatureMask();





        }

        private void SetLampConfig()
        {

        }

        /// <summary>
        /// Clears and refills all three lists from config. List A and list B each read 12 slots.
        /// The parked list reads 16 slots after BuildParkedMenu fills SoftMenuPark. Entries that
        /// SoftMenuAdd skips leave their list shorter than the slot count.
        /// </summary>
        private void PopulateSoftMenus()
        {
            lvSoftMenuA.Items.Clear();
            for (int button = 0; button < 12; button++)
            {
                SoftMenuAdd(lvSoftMenuA, config.SoftMenuA[button]);
            }

            lvSoftMenuB.Items.Clear();
            for (int button = 0; button < 12; button++)
            {
                SoftMenuAdd(lvSoftMenuB, config.SoftMenuB[button]);
            }

            lvSoftMenyPark.Items.Clear();
            config.BuildParkedMenu();
            for (int button = 0; button < 16; button++)
            {
                SoftMenuAdd(lvSoftMenyPark, config.SoftMenuPark[button]);
            }
        }

        // This is called when user opens config from snapshot
        public void SetConfigBin(string serialNo, bool online, byte[] settings)
        {

            // Snapshot path: the serial number and online flag passed in replace those from Init,
            // and the send controls follow the online flag.
            _Online = online;
            _SerialNo = serialNo;
            ctlHeader.Init(Language.Configuration, _SerialNo);
            sendStripMenuItem.Enabled = _Online;
            buttonSend.Enabled = _Online;
            
            // Replaces the contents of the already bound config with the given bytes and
            // redisplays them, so Init must have run first.
            config.SetBin(settings);
            ApplyConfigToGUI();

        }

        // this updates the downloaded config from the instrument (which starts off empty)
        public void SetConfigBin( byte[] settings)
        {
            // Keeps the serial number and online flag from Init and only reloads the settings
            // bytes.
            ctlHeader.Init(Language.Configuration, _SerialNo);
            sendStripMenuItem.Enabled = _Online;
            buttonSend.Enabled = _Online;

            config.SetBin(settings);
            ApplyConfigToGUI();
        }

        /// <summary>
        /// Appends one list item for a menu setting, with its caption, an image key from the small
        /// icon list, and the enum value in Tag so that ApplyGUIToConfig can read it back. Unknown
        /// adds nothing, and so do items that the licence does not permit; a skipped entry is
        /// missing from the next send, and the items after it move up one slot.
        /// </summary>
        private void SoftMenuAdd(ListView lv, Config.SoftMenuItemSetting val)
        {
            switch (val)
            {
                case Config.SoftMenuItemSetting.OnOff:
                    {
                        ListViewItem item = lv.Items.Add("On/Off", "OnOff.png");
                        item.Tag = Config.SoftMenuItemSetting.OnOff;
                        break;
                    }
                case Config.SoftMenuItemSetting.Information:
                    {
                        ListViewItem item = lv.Items.Add(Language.SK_Information, "Info.png");
                        item.Tag = Config.SoftMenuItemSetting.Information;
                        break;
                    }
                case Config.SoftMenuItemSetting.ZONEVISIBLE:
                    {
                        ListViewItem item = lv.Items.Add(Language.SK_Zone, "Zones.png");
                        item.Tag = Config.SoftMenuItemSetting.ZONEVISIBLE;
                        break;
                    }
                case Config.SoftMenuItemSetting.HSSAFETY:
                    {
                        // This group of entries appears only when at least one of the Sample,
                        // Industrial or Retail licence features is enabled.
                        if ((_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Sample) == true) ||
                         (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Industrial) == true) ||
                         (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Retail) == true))
                        {
                            ListViewItem item = lv.Items.Add(Language.SK_Health_Safety, "App.png");
                            item.Tag = Config.SoftMenuItemSetting.HSSAFETY;
                        }
                        break;
                    }
                case Config.SoftMenuItemSetting.GAS:
                    {
                        if ((_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Sample) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Industrial) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Retail) == true))
                        {
                            ListViewItem item = lv.Items.Add(Language.SK_Gas, "Gas.png");
                            item.Tag = Config.SoftMenuItemSetting.GAS;
                        }
                        break;
                    }
                case Config.SoftMenuItemSetting.SLEEP:
                    {
                        if ((_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Sample) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Industrial) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Retail) == true))
                        {
                            ListViewItem item = lv.Items.Add(Language.SK_Sleep, "Sleep.png");
                            item.Tag = Config.SoftMenuItemSetting.SLEEP;
                        }
                        break;
                    }
                case Config.SoftMenuItemSetting.ZERO:
                    {
                        ListViewItem item = lv.Items.Add(Language.SK_Zero, "Zero.png");
                        item.Tag = Config.SoftMenuItemSetting.ZERO;
                        break;
                    }
                case Config.SoftMenuItemSetting.DATALOG:
                    {
                        ListViewItem item = lv.Items.Add(Language.SK_Datalog, "Datalog.png");
                        item.Tag = Config.SoftMenuItemSetting.DATALOG;
                        break;
                    }
                case Config.SoftMenuItemSetting.OPTIONS:
                    {
                        ListViewItem item = lv.Items.Add(Language.SK_Options, "Adjust.png");
                        item.Tag = Config.SoftMenuItemSetting.OPTIONS;
                        break;
                    }
                case Config.SoftMenuItemSetting.MULTILOG:
                    {
                        if ((_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Sample) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Industrial) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Retail) == true))
                        {
                            ListViewItem item = lv.Items.Add(Language.SK_Multilog, "Multilog.png");
                            item.Tag = Config.SoftMenuItemSetting.MULTILOG;
                        }
                        break;
                    }

                case Config.SoftMenuItemSetting.PeakHold:
                    {
                        if ((_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Sample) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Industrial) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Retail) == true))
                        {
                            ListViewItem item = lv.Items.Add(Language.SK_Peak_Hold, "PeakHold.png");
                            item.Tag = Config.SoftMenuItemSetting.PeakHold;
                        }
                        break;
                    }

                case Config.SoftMenuItemSetting.Average:
                    {
                        if ((_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Sample) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Industrial) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Retail) == true))
                        {
                            ListViewItem item = lv.Items.Add(Language.SK_Average, "Average.png");
                            item.Tag = Config.SoftMenuItemSetting.Average;
                        }
                        break;
                    }

                case Config.SoftMenuItemSetting.TigerSelect:
                    {
                        if ((_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Sample) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Industrial) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Retail) == true))
                        {
                            ListViewItem item = lv.Items.Add(Language.SK_Tiger_Select, "Small_draeger.png");
                            item.Tag = Config.SoftMenuItemSetting.TigerSelect;
                        }
                        break;
                    }

                case Config.SoftMenuItemSetting.StealthMode:
                    {
                        if ((_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Sample) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Industrial) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Retail) == true))
                        {
                            ListViewItem item = lv.Items.Add(Language.SK_Stealth_Mode, "stealth.png");
                            item.Tag = Config.SoftMenuItemSetting.StealthMode;
                        }
                        break;
                    }

                case Config.SoftMenuItemSetting.TACMode:
                    {
                        if ((_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Sample) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Industrial) == true) ||
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Retail) == true))
                        {
                            // TAC mode also needs the Tactical feature on top of one of the three
                            // base features.
                            if (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Tactical) == true)
                            {
                                ListViewItem item = lv.Items.Add(Language.SK_TAC_Mode, "Small_TAC.png");
                                item.Tag = Config.SoftMenuItemSetting.TACMode;
                            }
                        }
                        break;
                    }
                case Config.SoftMenuItemSetting.ResponseFactor:
                    {
                        // The response-factor entry is the reverse: it appears only when none of
                        // the three base features is enabled.
                        if ((_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Sample) == false) &&
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Industrial) == false) &&
                          (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.Retail) == false))
                        {
                            ListViewItem item = lv.Items.Add(Language.Response_Factor, "Small_RF.png");
                            item.Tag = Config.SoftMenuItemSetting.ResponseFactor;
                        }
                        break;
                    }

                case Config.SoftMenuItemSetting.Unknown:
                default:
                    break;
            }
        }


        /// <summary>
        /// Starts a drag from any of the three lists and records the source list, which
        /// SoftMenu_DragDrop compares with the drop target.
        /// </summary>
        private void SoftMenu_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ListView lv = (ListView)sender;

            lvDDSource = lv;
            // DoDragDrop does not return until the drop ends. The data is the source's
            // selected-items collection, and with MultiSelect off that holds at most one item.
            lv.DoDragDrop(lv.SelectedItems, DragDropEffects.Move);
        }

        /// <summary>
        /// Accepts the drop only if the data offers the ListView selected-items format; otherwise
        /// the effect stays None and the drop is refused.
        /// </summary>
        private void SoftMenu_DragEnter(object sender, DragEventArgs e)
        {
            for (int i = 0; i < e.Data.GetFormats().Length; i++)
            {
                if (e.Data.GetFormats()[i].Equals("System.Windows.Forms.ListView+SelectedListViewItemCollection"))
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Set by SoftMenu_ItemDrag; it tells a drop within one list apart from a move between
        /// lists.
        /// </summary>
        private ListView lvDDSource;

        /// <summary>
        /// Moves the dragged item either between lists or within one list. Drop coordinates arrive
        /// in screen space and are converted to the target's client space before the item under the
        /// pointer is found.
        /// </summary>
        private void SoftMenu_DragDrop(object sender, DragEventArgs e)
        {
            if (((ListView)sender) != lvDDSource)
            {
                // add item to the destination

                if ((((ListView)sender).Items.Count >= 12) && (((ListView)sender) != lvSoftMenyPark))
                {
                    // Button lists A and B hold at most 12 entries, matching the 12 slots
                    // ApplyGUIToConfig writes. A full button list refuses the drop, but the parked
                    // list has no limit.
                    return;
                }

                ListViewItem nearestItem;
                int index;
                Point _itemLocation = new Point(e.X, e.Y);
                ListView tempLV = (ListView)sender;
                _itemLocation = tempLV.PointToClient(_itemLocation);
                nearestItem = tempLV.GetItemAt(_itemLocation.X, _itemLocation.Y);

                // Dropping below the last item appends the dragged item at the end of the target.
                if (nearestItem == null)  // user may have dropped on the area with no items in it!!
                {
                    for (int j = 0; j < lvDDSource.SelectedItems.Count; j++)
                    {
                        // A clone is inserted, because a ListViewItem can belong to only one
                        // ListView at a time; the original is then removed from the source.
                        ListViewItem item = (ListViewItem)lvDDSource.SelectedItems[j].Clone();
                        ((ListView)sender).Items.Insert(((ListView)sender).Items.Count, item);
                        lvDDSource.Items.Remove(lvDDSource.SelectedItems[j]);
                    }

                    ClearLVHighlight((ListView)sender);

                    return;

                }

                index = nearestItem.Index;


                // The selection is copied to an array first, because removing items from the
                // source changes its SelectedItems collection.
                ListViewItem[] selectedItems = new ListViewItem[lvDDSource.SelectedItems.Count];



                for (int i = 0; i < lvDDSource.SelectedItems.Count; i++)
                {
                    selectedItems[i] = lvDDSource.SelectedItems[i];
                }

                for (int j = 0; j < lvDDSource.SelectedItems.Count; j++)
                {
                    // The dragged item takes the dropped-on item's index, so the item it was
                    // dropped on and those after it move down one place.
                    ListViewItem item = selectedItems[j];

                    // The item's own index counts in the source list, not here: it goes in at the
                    // place of the item it was dropped on.
                    ((ListView)sender).Items.Insert(index, (ListViewItem)item.Clone());
                    lvDDSource.Items.Remove(item);
                }

                ClearLVHighlight((ListView)sender);

            }
            else
            {

                // Someone dropped on the same control they started from
                if (((ListView)sender).SelectedItems.Count == 0)
                {
                    // A reorder with nothing selected has nothing to move.
                    return;
                }


                ListViewItem nearestItem;
                int index;
                Point _itemLocation = new Point(e.X, e.Y);
                ListView tempLV = (ListView)sender;
                _itemLocation = tempLV.PointToClient(_itemLocation);
                nearestItem = tempLV.GetItemAt(_itemLocation.X, _itemLocation.Y);

                if (nearestItem == null)  // user may have dropped on the area with no items in it!!
                {
                    for (int j = 0; j < lvDDSource.SelectedItems.Count; j++)
                    {
                        ListViewItem item = (ListViewItem)lvDDSource.SelectedItems[j].Clone();
                        ((ListView)sender).Items.Insert(((ListView)sender).Items.Count, item);
                        lvDDSource.Items.Remove(lvDDSource.SelectedItems[j]);
                    }

                    ClearLVHighlight((ListView)sender);
                    return;

                }

                index = nearestItem.Index;


                ListViewItem[] selectedItems = new ListViewItem[((ListView)sender).SelectedItems.Count];
                for (int i = 0; i < ((ListView)sender).SelectedItems.Count; i++)
                {
                    selectedItems[i] = ((ListView)sender).SelectedItems[i];
                }


                for (int j = 0; j < ((ListView)sender).SelectedItems.Count; j++)
                {
                    ListViewItem item = selectedItems[j];

                    int idx = index;
                    // Dropping an item on itself leaves the list unchanged and also skips the
                    // highlight reset.
                    if (idx == item.Index)
                    {
                        return;
                    }

                    // Moving down, the clone goes in one place further along, because the original
                    // is removed afterwards and everything after it shifts up. For example, in
                    // [a,b,c,d], dropping a on c inserts at index 3, giving [a,b,c,a',d], and
                    // removing a leaves [b,c,a',d].
                    if (item.Index < idx)
                    {
                        idx++;
                    }
                    else
                    {
                        // Moving up, the dropped-on index is used as it is. For example, dropping
                        // d on b gives [a,d',b,c,d], and removing d leaves [a,d',b,c].
                        idx = index;
                    }


                    ((ListView)sender).Items.Insert(idx, (ListViewItem)item.Clone());
                    ((ListView)sender).Items.Remove(item);

                }

                ClearLVHighlight((ListView)sender);

            }
        }

        /// <summary>
        /// Highlights the row under the pointer during a drag, in dark blue with white text, and
        /// sets the effect to Move.
        /// </summary>
        private void SoftMenu_DragOver(object sender, DragEventArgs e)
        {
            ListView Lvlist = (ListView)sender;
            int index = 0;
            // The list is told apart by its Name, so renaming lvSoftMenuA would move it into slot
            // 1.
            if (Lvlist.Name != "lvSoftMenuA")
            {
                index = 1;
            }

            Point _loc = new Point(0, 0);
            _loc.X = e.X;
            _loc.Y = e.Y;
            _loc = Lvlist.PointToClient(_loc);


            hoverItem[index] = Lvlist.GetItemAt(_loc.X, _loc.Y);


            e.Effect = DragDropEffects.Move;

            _loc.X = e.X;
            _loc.Y = e.Y;
            _loc = Lvlist.PointToClient(_loc);
            hoverItem[index] = Lvlist.GetItemAt(_loc.X, _loc.Y);

            if (hoverItem[index] == null)
            {
                return;
            }

            // Skips the repaint when the pointer is still over the row highlighted last time;
            // empty space leaves the old highlight in place.
            if (savedHoverIndex[index] == hoverItem[index].Index)
            {
                return;
            }

            // BeginUpdate and EndUpdate batch the colour changes so that the list repaints once.
            Lvlist.BeginUpdate();
            ClearLVHighlight(Lvlist);
            hoverItem[index].BackColor = Color.DarkBlue;
            hoverItem[index].ForeColor = Color.White;

            Lvlist.EndUpdate();

            savedHoverIndex[index] = hoverItem[index].Index;
        }


        /// <summary>
        /// Resets every item to black on white; it is called after each drop and before each new
        /// hover highlight.
        /// </summary>
        private void ClearLVHighlight(ListView lv)
        {
            for (int i = 0; i < lv.Items.Count; ++i)
            {
                lv.Items[i].ForeColor = Color.Black;
                lv.Items[i].BackColor = Color.White;

            }

        }

        private void sendStripMenuItem_Click(object sender, EventArgs e)
        {
            SendToInstrument();
        }


        /// <summary>
        /// GMT sync unchecks user sync and locks both pickers. Unchecking it re-enables them.
        /// </summary>
        private void cbClockSync_CheckedChanged(object sender, EventArgs e)
        {
            if (cbClockSync.Checked)
            {
                dtpDate.Enabled = false;
                dtpTime.Enabled = false;
                cbClockSyncUser.Checked = false;
            }
            else
            {
                dtpDate.Enabled = true;
                dtpTime.Enabled = true;
            }
        }

        private void ValidateReadingInterval()
        {

        
        }

        private void udReadingIntervalSeconds_ValueChanged(object sender, EventArgs e)
        {
            ValidateReadingInterval();
        }

        private void udReadingIntervalMinutes_ValueChanged(object sender, EventArgs e)
        {
            ValidateReadingInterval();
        }

        



       
        /// <summary>
        /// Lets the user pick a gas table file, starting in the instrument's own folder under the
        /// instruments root, and passes the file chosen to LoadGastable.
        /// </summary>
        private void SpecifyAndLoadGastable()
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.InitialDirectory = Path.Combine(Folders._InstrumentsRoot, _Instrument.SerialNo);
            // The filter pairs each caption with its pattern, separated by '|': first *.isg files,
            // then all files.
            dlg.Filter = Language.Gas_Table_Files + " (*.isg)|*.isg| " + Language.All_Files + " (*.*)|*.*";
            dlg.Title = Language.Open_File;
            dlg.CheckFileExists = true;
            dlg.Multiselect = false;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                LoadGastable(dlg.FileName);
            }
        }

        public void LoadGastable()
        {
           // Loads the gas table from the default file path for this instrument's serial number.
           LoadGastable(Configuration.Folders.GasTableFile(_Instrument.SerialNo));
        }

        public void LoadGastable(string fname)
        {

        }

        private void buttonGasBrowse_Click(object sender, EventArgs e)
        {
            SpecifyAndLoadGastable();
        }

        private bool _isSnaphot;

        /// <summary>
        /// Enables or disables the calibration inputs together; a snapshot always forces them off,
        /// whatever the caller asked for.
        /// </summary>
        private void UpdateCalibrationControls(bool enable)
        {
            if (_isSnaphot)
            {
                enable = false;
            }

            udCalibrationSPAN1.Enabled = enable;
            cbZeroOnCanister.Enabled =  enable;

            // The SPAN2 value is editable only when its enable checkbox is also ticked.
            udCalibrationSpan2.Enabled = enable && cbCalibrationSPAN2Enabled.Checked;
            cbCalibrationSPAN2Enabled.Enabled = enable;
        }

        // yet another helper function, as value could be either a string or double
        private double GetObjectAsDouble(object val)
        {
            // Converts a boxed double, float, int or numeric string to double. Any other type,
            // including a boxed long or decimal, and any string that does not parse, gives 0.
            double doubleVal=0;

            if (val is double)
            {
                doubleVal = (double)val;
            }
            else if (val is float)
            {
                doubleVal = (float)val;
            }
            else if (val is int)
            {
                doubleVal = (int)val;
            }
            else if (val is string)
            {
                if (double.TryParse((string)val, out doubleVal) == false)
                {
                    doubleVal = 0;
                }
            }
            else
            {
                doubleVal = 0;
            }

            return doubleVal;
        }

        private double GetResponseFactor()
        {
            // Reads the calibration RF control, whose designer range is 0.1–10, so the result is
            // never zero.
            return (double)udCalResponseFactor.Value;
        }


        private void UpdateCalibrationDetails()
        {
  
            // The stablished state for controls is:
            // SPAN 1, SPAN 2 check boxes, and the zero on canister check box. The rest set according to boxes.
            // most cases Response Factor = 1.0. all of these boxes will then be disabled.
            // for other cases, SPAN 2 will be locked. Everything else enabled

            bool isMeasureable = GetResponseFactor() > 0; // in range? Yes if RF not zero.


            // Sets the range SPAN1 must lie in before any value is assigned from config; with one
            // decimal place this is 90.0–1100.0 ppm.
            udCalibrationSPAN1.Maximum = 1100;
            udCalibrationSPAN1.Minimum = 90;

            UpdateCalibrationControls(isMeasureable); // this is the enable flag for the controls           
        }

    

        private void cbCalibrationGasId_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateCalibrationDetails();       
        }

        /// <summary>
        /// Asks for confirmation when SPAN1 divided by the calibration RF exceeds 10000. For
        /// example, 1100 at RF 0.1 gives 11000 and raises the warning, while 1000 at RF 0.1 gives
        /// exactly 10000 and does not.
        /// </summary>
        private bool CheckCalibrationLimit()
        {
            bool ok = true;
 
            double ResponseFactor = GetResponseFactor();

            // if unknown, response factor will be zero
            if (ResponseFactor != 0)
            {
                if ( (double)udCalibrationSPAN1.Value / ResponseFactor > 10000)
                {
                    ok = false;
                }
                

                //  But it's different if using SPAN2
                if (cbCalibrationSPAN2Enabled.Checked == true)
                {
              
                }
            }

            if (ok == false)
            {
                 // OK continues the send and Cancel stops it. Either way config already holds the
                 // edited values from ApplyGUIToConfig.
                 ok = (DialogResult.OK == CubMessageBox.Show("This may result in the PID sensor over ranging within the custom calibration resulting in an invalid calibration",

                        "WARNING: The gas concentration entered in SPAN 1 is too high",
                        MessageBoxButtons.OKCancel));
            }

            return ok;
        }




        /// <summary>
        /// Copies the controls into config, checks the calibration limit, then starts the
        /// asynchronous write and locks the main window. The window is unlocked only by
        /// _Instrument_ConfigWriteCompleted.
        /// </summary>
        private void SendToInstrument()
        {
    
            if (ApplyGUIToConfig() == false)
            {
                return;
            }

            if (CheckCalibrationLimit() == false)
            {
                return;
            }

            // The handler is attached before the write begins, so a completion raised at once is
            // not missed.
            _Instrument.ConfigWriteCompleted += _Instrument_ConfigWriteCompleted;

            _Instrument.ConfigWriteBegin();

            Global.FormMain.LockGUI();
        }


       
        /// <summary>
        /// Runs when the write finishes, possibly on a worker thread. It unlocks the main window,
        /// detaches itself and reports a failure.
        /// </summary>
        void _Instrument_ConfigWriteCompleted(object sender, CommandCompletedArgs args)
        {
            if (this.InvokeRequired)
            {
                // Re-invokes itself on the UI thread, because controls and the message box must be
                // used from that thread.
                this.Invoke(new CommandCompletedHandler(_Instrument_ConfigWriteCompleted), new object[] { sender, args });
                return;
            }

            Global.FormMain.UnlockGUI();

            // Detaching here means each send has exactly one handler attached; otherwise repeated
            // sends would stack handlers and repeat the unlock and message.
            _Instrument.ConfigWriteCompleted -= _Instrument_ConfigWriteCompleted;

            // A negative result code is the only case reported to the user; success is silent.
            if (args.ResultCode < 0)
            {
                CubMessageBox.Show(Language.Failed_to_send_config_to_instrument);
            }
        }


        private void buttonSend_Click(object sender, EventArgs e)
        {
            SendToInstrument();
        }



        private void rbLamp8p4_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCalibrationDetails();
        }

        private void rbLamp10p2_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCalibrationDetails();
        }

        private void rbLamp10p6_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCalibrationDetails();
        }
 
        private void rbLamp11p7_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCalibrationDetails();
        }

      
        private void cbCalibrationSPAN2Enabled_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking or clearing the SPAN2 box recomputes which calibration inputs are enabled.
            UpdateCalibrationDetails();
        }


        private void rbNormalLog_CheckedChanged(object sender, EventArgs e)
        {
            SetLogModeControls();
        }

        private void rbEventLog_CheckedChanged(object sender, EventArgs e)
        {
            SetLogModeControls();
        }



        private void SetLogModeControls()
        {

        }


        private void rbUnitsPPM_CheckedChanged(object sender, EventArgs e)
        {
            SetUnitsLabels();
        }

        private void rbUnitsPPB_CheckedChanged(object sender, EventArgs e)
        {
            SetUnitsLabels();
        }

        private void rbUnitsMGPM3_CheckedChanged(object sender, EventArgs e)
        {
            SetUnitsLabels();
        }

        private void SetUnitsLabels()
        {
        }

        /// <summary>
        /// User sync unchecks GMT sync and re-enables the pickers; unchecking it changes nothing
        /// else.
        /// </summary>
        private void cbClockSyncUser_CheckedChanged(object sender, EventArgs e)
        {
            if (cbClockSyncUser.Checked)
            {
                cbClockSync.Checked = false;
                dtpDate.Enabled = true;
                dtpTime.Enabled = true;
            }
        }

        // This can be called multiple times with increasing features
        // but must make sure the GUI does not loose any old settings.
        public void ApplyFeatureMask()
        {
            // Rebuilds the three soft-menu lists from config under the current licence, so list
            // edits not yet copied back by ApplyGUIToConfig are replaced.
            PopulateSoftMenus();


            if (_Instrument.InstrumentLicence.FeatureEnabled(InstrumentLicence.FeatureId.STEL))
            {
               
            }
            
        }

        /// <summary>
        /// The flag is set before the controls are disabled, so later UpdateCalibrationDetails
        /// calls keep the calibration inputs off.
        /// </summary>
        internal void SetSnapShot()
        {
            _isSnaphot = true;
            EnableControls(false);
        }


        /// <summary>
        /// Enables or disables every editable control in one pass. It is used by Init when the
        /// instrument inhibits setup and by SetSnapShot.
        /// </summary>
        private void EnableControls(bool enable)
        {

            dtpDate.Enabled = enable;
            dtpTime.Enabled = enable;
            cbZeroOnCanister.Enabled = enable;
 
     
            cbClockSync.Enabled = enable;
            cbSleepOnComms.Enabled = enable;
            cbSoundOnAlarm.Enabled = enable;
            cbSoundOnKey.Enabled = enable;
            cbSoundOnThreshold.Enabled = enable;
            cbZeroOnPower.Enabled = enable;
            buttonSend.Enabled = enable;
            // When disabled, the send button is also hidden, while the menu item is only disabled.
            buttonSend.Visible = enable;
        
       
            // The grid stays enabled so it can be scrolled; only editing is switched off.
            gvZones.Enabled = true;
            gvZones.ReadOnly = (enable == false); // we can still review them.
            lvSoftMenuA.Enabled = enable;
            lvSoftMenuB.Enabled = enable;
            lvSoftMenyPark.Enabled = enable;
     
            rbBacklightAmbient.Enabled = enable;
            rbBacklightOff.Enabled = enable;
            rbBacklightOn.Enabled = enable;
            rbBacklightTimed.Enabled = enable;
            rbLogFullAlarm.Enabled = enable;
            rbLogFullOverwrite.Enabled = enable;
            rbTimeFormat12h.Enabled = enable;
            rbTimeFormat24h.Enabled = enable;
           
            rbVibrateOff.Enabled = enable;
            rbVibrateOn.Enabled = enable;
            rbZeroOff.Enabled = enable;
            rbZeroTracking.Enabled = enable;
            sendStripMenuItem.Enabled = enable;
            udBacklightTimer.Enabled = enable;

            tbStartupText.Enabled = enable;
            trackBarSoundVolume.Enabled = enable;
        
            udCalibrationSPAN1.Enabled = enable;
            cbAlarmLatch.Enabled = enable;
            udResponseFactor.Enabled = enable;
            udUpperAlarm.Enabled = enable;
            udLowerAlarm.Enabled = enable;

            udCalResponseFactor.Enabled = enable;

        
            cbCalibrationSPAN2Enabled.Enabled = enable;
            udCalibrationSPAN1.Enabled = enable;
            udCalibrationSpan2.Enabled = enable;

        }

        private void gbTWASTEL_Enter(object sender, EventArgs e)
        {

        }

        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rbGeneral_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rbStackppm_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rbStackppb_CheckedChanged(object sender, EventArgs e)
        {

        }

   

        private void gbCalibration_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps the lower alarm at least 0.1 below the upper one. For example, an upper of 12.0
        /// caps the lower at 11.9.
        /// </summary>
        private void udUpperAlarm_ValueChanged(object sender, EventArgs e)
        {
            udLowerAlarm.Maximum = udUpperAlarm.Value - (decimal)0.1;
        }

        private void udLowerAlarm_ValueChanged(object sender, EventArgs e)
        {
            // The other direction of the same rule: a lower of 3.0 raises the upper alarm's
            // minimum to 3.1.
            udUpperAlarm.Minimum = udLowerAlarm.Value + (decimal)0.1;
        }
    }


}
