/*
 * Edits a copy of the program configuration in a dialog covering connection, authorization,
 * regional and measurement settings. The constructor points the caller's Config variable at a
 * clone, fills the lists from the system (active non-loopback network interfaces, serial port
 * names, system time zones, unit prefixes) and selects the saved values, clamping or falling back
 * where a saved value is absent. UpdateControls derives visibility and enabled state from the
 * current choices and runs once at the end of construction. BtOK_Click copies every control back
 * into the clone, reversing the constructor's index mappings, and sets DialogResult to OK.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace NorreTo
{
    public partial class SettingsForm : Form
    {
        /// <summary>
        /// The copy being edited; the caller takes it over only when the dialog ends with OK.
        /// </summary>
        private readonly Config cfg;
        /// <summary>
        /// Language index selected when the dialog opened; UpdateControls and BtOK_Click compare
        /// against it to detect a change of language.
        /// </summary>
        private readonly int languageIndex;

        public SettingsForm(ref Config c)
        {
            // The caller's variable refers to the clone from here on; its fields are written only
            // in BtOK_Click, so a cancelled dialog leaves them as Clone returned them.
            c = c.Clone();
            cfg = c;
            InitializeComponent();

            Text = Locale.Settings.FormHeader;
            btCancel.Text = Locale.Settings.Cancel;
            gbConnection.Text = Locale.Settings.GbConnection;
            lbInterface.Text = Locale.Settings.LbInterface;
            rbCOM.Text = Locale.Settings.RbCOM;
            cbAutoscan.Text = Locale.Settings.LbSearchDevices;
            lbIP.Text = Locale.Settings.LbAddress;
            lbNetworkInterface.Text = Locale.Settings.LbNetworkInterface;
            lbNetworkConnectionType.Text = Locale.Settings.LbNetworkConnectionType;
            lbCOM.Text = Locale.Settings.LbCOMName;
            lbCOMSpeed.Text = Locale.Settings.LbCOMSpeed;
            lbCOMParity.Text = Locale.Settings.LbCOMParity;
            lbCOMAddr.Text = Locale.Settings.LbAddress;
            cbCsd.Text = Locale.Settings.LbCsdMode;
            lbRxTimeout.Text = Locale.Settings.LbRxTimeout;
            lbModbusTimeout.Text = Locale.Settings.LbModbusTimeout;
            gbAuthorization.Text = Locale.Settings.GbAuthorization;
            lbAccessLevel.Text = Locale.Settings.LbAccessLevel;
            lbPass.Text = Locale.Settings.LbPass;
            gbRegional.Text = Locale.Settings.GbRegionalSettings;
            lbLanguage.Text = Locale.Settings.LbLanguage;
            lbRestart.Text = Locale.Settings.RequiresRestart;
            lbTimeZone.Text = Locale.Settings.LbTimeZone;
            gbMeasurements.Text = Locale.Settings.GbMeasurements;
            cbUnitsOverride.Text = Locale.Settings.LbUnitsOverride;
            lbVoltage.Text = Locale.Settings.LbVoltage;
            lbCurrent.Text = Locale.Settings.LbCurrent;
            lbPower.Text = Locale.Settings.LbPower;
            cbAutoUnitsP.Text = Locale.Settings.CbAutoPower;

            // connection
            rbUSB.Checked = c.connect == ConnectType.USB;
            rbTCP.Checked = c.connect == ConnectType.TCP;
            rbCOM.Checked = c.connect == ConnectType.COM;
            cbAutoscan.Checked = c.autoscan;
            tbIP.Text = c.ip;
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback && ni.OperationalStatus == OperationalStatus.Up)
                    cbNetworkInterface.Items.Add(ni.Name);
            }
            // Without an active interface the list shows why and the saved name is kept.
            if (cbNetworkInterface.Items.Count == 0)
            {
                cbNetworkInterface.Items.Add(Locale.Settings.NoActiveNetworkInterfaces);
                cbNetworkInterface.Enabled = false;
            }
            // IndexOf gives -1 when the saved name is not listed, or when the list holds only the
            // placeholder, and Math.Max turns that into the first entry; e.g. saved "eth1" with
            // items "eth0", "wlan0" selects "eth0".
            cbNetworkInterface.SelectedIndex = Math.Max(0, cbNetworkInterface.Items.IndexOf(c.ethInterface ?? ""));
            cbEthConnectType.Items.AddRange(Enum.GetNames(typeof(EthConnectType)));
            // The items are the enum's names, so the saved value's ToString matches one of them.
            cbEthConnectType.SelectedItem = c.ethConnectType.ToString();
            cbCOM.Items.AddRange(SerialPort.GetPortNames());
            cbCOM.Text = c.com;
            cbCOMSpeed.SelectedIndex = cbCOMSpeed.Items.IndexOf(c.comSpeed.ToString());
            // An unlisted saved speed falls back to the 19200 entry; if the designer list lacks it
            // too, the index stays at -1.
            if (cbCOMSpeed.SelectedIndex < 0)
                cbCOMSpeed.SelectedIndex = cbCOMSpeed.Items.IndexOf("19200");
            // As in CSD: combo index is the ComParity value minus one, an unset parity shows Even.
            cbCOMParity.SelectedIndex = ((int)c.comParity == 0 ? (int)ComParity.Even : (int)c.comParity) - 1;
            udCOMAddr.Value = c.comAddr;
            cbCsd.Checked = c.comCsd;
            udRxTimeout.Value = c.addTimeout;
            udModbusTimeout.Value = c.modbusTimeout;

            // authorization
            cbAccessLevel.Items.Add("1 - " + Locale.Settings.User);
            cbAccessLevel.Items.Add("2 - " + Locale.Settings.Admin);
            cbAccessLevel.Items.Add("3 - " + Locale.Settings.Manufacturer);
            // Clamps the level into 1..3 before mapping it to an index: 0 selects "1 - User" at
            // index 0, and 5 selects index 2; BtOK_Click adds the one back.
            cbAccessLevel.SelectedIndex = Math.Min(Math.Max(c.accessLevel, 1), 3) - 1;
            tbPass.Text = c.pass;

            // regional: only "English" switches the texts (Program.ApplyLocale)
            cbLanguage.Items.Add(Locale.Settings.LanguageRU);
            cbLanguage.Items.Add("English");
            // Any value other than "English", including null, selects the first entry.
            languageIndex = c.language == "English" ? 1 : 0;
            cbLanguage.SelectedIndex = languageIndex;
            var zones = TimeZoneInfo.GetSystemTimeZones();
            // DisplayName is not unique under Mono (bare abbreviations), the Id is.
            cbTimeZone.DisplayMember = "Id";
            cbTimeZone.Items.AddRange(zones.ToArray());
            cbTimeZone.SelectedIndex = zones.ToList().FindIndex(z => z.Id == cfg.tzInfo.Id);
            // A zone that is not among the system's (e.g. Local under Mono) is offered as it is.
            if (cbTimeZone.SelectedIndex < 0)
            {
                cbTimeZone.Items.Insert(0, c.tzInfo);
                cbTimeZone.SelectedIndex = 0;
            }

            // measurements: prefix steps 0..4
            string[] prefixes = { "", Locale.Units.PrefixKilo, Locale.Units.PrefixMega, Locale.Units.PrefixGiga, Locale.Units.PrefixTera };
            // The list index is the prefix step, so index 1 reads as kilo plus the unit; UnitsU,
            // UnitsI and UnitsP must lie in 0..4, as SelectedIndex throws outside the list.
            cbUnitsU.Items.AddRange(prefixes.Select(p => p + Locale.Units.V).ToArray());
            cbUnitsI.Items.AddRange(prefixes.Select(p => p + Locale.Units.A).ToArray());
            cbUnitsP.Items.AddRange(prefixes.Select(p => p + Locale.Units.Watt).ToArray());
            cbUnitsOverride.Checked = c.KUIOverride;
            // NumericUpDown.Value throws if the saved ratio lies outside the control's
            // Minimum..Maximum.
            udKU.Value = (decimal)c.KU;
            udKI.Value = (decimal)c.KI;
            cbUnitsU.SelectedIndex = c.UnitsU;
            cbUnitsI.SelectedIndex = c.UnitsI;
            cbUnitsP.SelectedIndex = c.UnitsP;
            cbAutoUnitsP.Checked = c.AutoUnitsP;

            // The parameters are not used, so nulls are enough to apply the initial state.
            UpdateControls(null, null);
        }

        /// <summary>
        /// Shows the fields of the chosen interface and enables what the current choices use.
        /// </summary>
        private void UpdateControls(object sender, EventArgs e)
        {
            panelTCP.Visible = rbTCP.Checked;
            panelCOM.Visible = rbCOM.Checked;
            tbIP.Enabled = !cbAutoscan.Checked;
            lbRestart.Visible = cbLanguage.SelectedIndex != languageIndex;
            bool o = cbUnitsOverride.Checked;
            udKU.Enabled = udKI.Enabled = cbUnitsU.Enabled = cbUnitsI.Enabled = cbAutoUnitsP.Enabled = o;
            // The power unit can be picked by hand only while the override is on and the automatic
            // power unit is off.
            cbUnitsP.Enabled = o && !cbAutoUnitsP.Checked;
            // The automatic power unit is the sum of the voltage and current steps.
            int p = cbUnitsU.SelectedIndex + cbUnitsI.SelectedIndex;
            if (cbAutoUnitsP.Checked && p < cbUnitsP.Items.Count)
                cbUnitsP.SelectedIndex = p;
        }

        private void BtOK_Click(object sender, EventArgs e)
        {
            // Neither USB nor TCP checked means COM.
            cfg.connect = rbUSB.Checked ? ConnectType.USB : rbTCP.Checked ? ConnectType.TCP : ConnectType.COM;
            cfg.autoscan = cbAutoscan.Checked;
            cfg.ip = tbIP.Text;
            // A disabled list holds only the placeholder text, so the saved interface name is
            // kept.
            if (cbNetworkInterface.Enabled)
                cfg.ethInterface = cbNetworkInterface.Text;
            cfg.ethConnectType = (EthConnectType)Enum.Parse(typeof(EthConnectType), cbEthConnectType.Text);
            cfg.com = cbCOM.Text;
            cfg.comSpeed = int.Parse(cbCOMSpeed.Text);
            // Inverse of the constructor's mapping: index 0 becomes ComParity value 1.
            cfg.comParity = (ComParity)(cbCOMParity.SelectedIndex + 1);
            cfg.comAddr = (int)udCOMAddr.Value;
            cfg.comCsd = cbCsd.Checked;
            cfg.addTimeout = (uint)udRxTimeout.Value;
            cfg.modbusTimeout = (uint)udModbusTimeout.Value;

            cfg.accessLevel = cbAccessLevel.SelectedIndex + 1;
            cfg.pass = tbPass.Text;

            // Set only on a change, so an unchanged choice never triggers Form1's restart.
            if (cbLanguage.SelectedIndex != languageIndex)
                cfg.language = cbLanguage.SelectedIndex == 1 ? "English" : "Русский";
            cfg.tzInfo = (TimeZoneInfo)cbTimeZone.SelectedItem;

            cfg.KUIOverride = cbUnitsOverride.Checked;
            cfg.KU = (double)udKU.Value;
            cfg.KI = (double)udKI.Value;
            cfg.UnitsU = cbUnitsU.SelectedIndex;
            cfg.UnitsI = cbUnitsI.SelectedIndex;
            cfg.UnitsP = cbUnitsP.SelectedIndex;
            cfg.AutoUnitsP = cbAutoUnitsP.Checked;

            // Setting DialogResult closes a dialog opened with ShowDialog.
            DialogResult = DialogResult.OK;
        }
    }
}
