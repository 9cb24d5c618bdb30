/*
 * Hosts the main window. It picks a Modbus transport from Config.cfg, fills the device list, opens
 * the selected device and runs a polling loop on a background thread, while a 10 ms UI timer
 * redraws the page shown in menu1. BTStartTest_Click opens the device on the UI thread and starts
 * RunTest, which reads meters and the current page's data until started is cleared, then signals
 * its end by clearing stop; Timer_Tick and the stop handlers wait for that. SetStatus,
 * SetProgress, SetControlState and UpdateDeviceInfo marshal their control updates to the UI thread
 * and skip them once closed is set. Instances share a registered broadcast message so that opening
 * a device makes any other instance holding it stop.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Windows.Forms;
using NorreTo.Properties;
using IDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace NorreTo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Accepts a drag only when the first dropped path ends in .mhx, compared
        /// case-insensitively. It passes the chosen effect and the cursor's screen position to the
        /// shell drop-target helper, which draws the drag image. A drag that carries no file list
        /// returns early, without calling the base class or the helper.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs e)
        {
            var files = (string[])e.Data.GetData(DataFormats.FileDrop, true);
            if (files == null || files.Length == 0)
                return;

            var file = files[0];

            e.Effect = Path.GetExtension(file).ToLower() == ".mhx" ? DragDropEffects.Copy : DragDropEffects.None;
            
            var mouse = Cursor.Position;
            var dropPoint = new Win32Point { x = mouse.X, y = mouse.Y };
            base.OnDragEnter(e);
            ddHelper.DragEnter(Handle, e.Data as IDataObject, ref dropPoint, (int)e.Effect);

        }

        /// <summary>
        /// The helper must be told the drag left so that it removes its drag image.
        /// </summary>
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            ddHelper.DragLeave();
        }

        /// <summary>
        /// Keeps the helper's drag image following the cursor, using the effect set in OnDragEnter.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            var mouse = Cursor.Position;
            var dropPoint = new Win32Point {x = mouse.X, y = mouse.Y};
            base.OnDragOver(e);
            ddHelper.DragOver(ref dropPoint, (int) e.Effect);
        }

        /// <summary>
        /// Only the first dropped file is used. For an .mhx file the firmware page is activated,
        /// the path is stored in Config.cfg.firmware and the file is handed to that page's
        /// TestFile. The helper's Drop is called for any file so that it clears its drag image.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            
            var file = ((string[])e.Data.GetData(DataFormats.FileDrop, true))[0];
            if (Path.GetExtension(file).ToLower() == ".mhx")
            {
                menu1.ActivateNode(menu1.Firmware);
                Config.cfg.firmware = file;
                menu1.Firmware.TestFile(file);
            }            
            var mouse = Cursor.Position;
            var dropPoint = new Win32Point {x = mouse.X, y = mouse.Y};
            ddHelper.Drop(e.Data as IDataObject, ref dropPoint, (int)e.Effect);
        }
      
        /// <summary>
        /// Shell drag-image helper shared by the four drag overrides; its calls follow the enter,
        /// over, leave or drop order of the WinForms events.
        /// </summary>
        private IDropTargetHelper ddHelper = (IDropTargetHelper)new DragDropHelper();

        /// <summary>
        /// Static and set only in Form1_FormClosing; the marshalling helpers check it so that
        /// worker-thread calls stop touching controls once the form is closing.
        /// </summary>
        public static bool closed = false;
        /// <summary>
        /// Windows sends WM_DEVICECHANGE when devices are added or removed; WndProc uses it to
        /// rescan USB devices.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x219;
        /// <summary>
        /// Registering the same string yields the same message id in every process, so all running
        /// instances share it. OpenDevice broadcasts it and WndProc handles it.
        /// </summary>
        private static readonly int WM_ES_FREE_CONNECTION = RegisterWindowMessage("WM_ES_FREE_CONNECTION");
        /// <summary>
        /// Sent as wParam of the broadcast so that an instance can ignore its own message.
        /// </summary>
        private static readonly int PROCESS_ID = Process.GetCurrentProcess().Id;
        private readonly IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);
        /// <summary>
        /// started keeps RunTest's loop going. stop is set by whoever ends the loop and cleared by
        /// RunTest as its last step, so a caller spinning on stop knows the worker has finished.
        /// </summary>
        private bool started, stop;
        public bool loaded;
        public int errorCount;
        /// <summary>
        /// Index into Device.Paths, Device.InfoTables and Device.Infos. It follows
        /// cbDevice.SelectedIndex, except in manual TCP mode, where it is 0.
        /// </summary>
        private int selectedDevice;

        /// <summary>
        /// Program.form1 is set before InitializeComponent, and loaded only after it, so
        /// Form1_Resize ignores the Resize and Move events raised while the designer code runs.
        /// </summary>
        public Form1()
        {
            Program.form1 = this;
            MetersID.Init();
            InitializeComponent();
            bindingSource1.DataSource = Locale.Form1;
            Icon = Resources.icon24;
            btStartTest.Text = Locale.Form1.BtStart;
            loaded = true;
            Text = Program.Version();

            if (Config.cfg.maximized) WindowState = FormWindowState.Maximized;

            var t = Config.cfg.top;
            var l = Config.cfg.left;
            var w = Config.cfg.width;
            var h = Config.cfg.height;

            // Saved sizes below the limits fall back to defaults: a width of 0 becomes 700 and a
            // height of 50 becomes 550. Top and left are applied unchanged, which StartPosition
            // Manual honours.
            if (w < 200) w = 700;
            if (h < 100) h = 550;

            Top = t;
            Left = l;
            Width = w;
            Height = h;
        }

        [DllImport("user32", EntryPoint = "RegisterWindowMessage")]
        private static extern int RegisterWindowMessage(string message);

        [DllImport("user32", EntryPoint = "PostMessage")]
        private static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        /// <summary>
        /// In manual TCP mode (TCP without autoscan) this only asks the TCP transport to update its
        /// single device at the configured IP and shows that IP as text. Otherwise it lists what
        /// the current transport finds. If nothing is found, one explanatory item is added (COM
        /// error, COM settings, USB lock status or a not-found text) and both the combo and Start
        /// are disabled. Setting SelectedIndex to 0 raises SelectedIndexChanged, which refreshes
        /// the info table.
        /// </summary>
        public void ScanDevices()
        {
            Cursor = Cursors.WaitCursor;
            cbDevice.Items.Clear();
            cbDevice.Refresh();
            string[] list = null;
            btUpdate.Enabled = true;
            if (Config.cfg.connect == ConnectType.TCP && !Config.cfg.autoscan)
            {
                Modbus.tcpTransport.UpdateSingleDevice(Config.cfg.ip);
                cbDevice.Text = Config.cfg.ip;
                selectedDevice = 0;
                cbDevice.Enabled = true;
                btStartTest.Enabled = true;
            }
            else
            {
                // Outside these conditions list stays null and the empty-list branch runs.
                if (loaded || Config.cfg.connect == ConnectType.USB || Config.cfg.connect == ConnectType.COM)
                    list = Modbus.transport.UpdateDeviceList();
                if (list != null && list.Length != 0)
                    try
                    {
                        cbDevice.Items.AddRange(list);
                    }
                    catch (Exception e)
                    {
                        cbDevice.Items.Add(e.Message);
                    }
                if (cbDevice.Items.Count == 0)
                {
                    if (Config.cfg.connect == ConnectType.COM)
                    {
                        if (Modbus.comTransport.error != "")
                            cbDevice.Items.Add(Modbus.comTransport.error);
                        else
                            cbDevice.Items.Add(Config.cfg.com + "-" + Config.cfg.comSpeed + "-" + Config.cfg.comAddr + " " +
                                               Locale.Form1.DevicesNotFount);
                    }
                    else if (Device.UsbLockStatus == "")
                        cbDevice.Items.Add(Locale.Form1.DevicesNotFount);
                    else
                        cbDevice.Items.Add(Device.UsbLockStatus);
                    cbDevice.Enabled = false;
                    btStartTest.Enabled = false;
                }
                else
                {
                    // In COM mode the combo stays disabled as SetTransport left it; only Start is
                    // enabled.
                    if (Config.cfg.connect != ConnectType.COM)
                        cbDevice.Enabled = true;
                    btStartTest.Enabled = true;
                }
                cbDevice.SelectedIndex = 0;
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Shows the info table of selectedDevice in the Info page grid and makes Device.info that
        /// device's record, raising the diagnostics warning when its flags carry BAD_LOGIC. With no
        /// tables, it shows a one-column Error table with the no-info text and zeroes the serial.
        /// It is called from both threads, so the grid assignment goes through a blocking Invoke,
        /// which is skipped when closed is set or loaded is not.
        /// </summary>
        public void UpdateDeviceInfo()
        {
            var table = new DataTable();
            if (Device.InfoTables == null || Device.InfoTables.Length == 0)
            {
                table.Columns.Clear();
                table.Columns.Add("Error");
                table.Rows.Add(Locale.Form1.NoInfo);
                Device.info.serial = 0;
            }
            else
            {
                table = Device.InfoTables[selectedDevice];
                Device.info = Device.Infos[selectedDevice];
                menu1.DiagWarning((Device.info.flags & (byte)DeviceFlag.BAD_LOGIC) != 0);
            }
            if (!closed && loaded)
                Invoke(new MethodInvoker(() => { menu1.Info.dgInfo.DataSource = table; }));
        }

        /// <summary>
        /// Can be called from the worker. It posts with BeginInvoke, so the caller does not wait,
        /// and it returns early before the window handle exists or once the form is closing.
        /// </summary>
        public void SetProgress(double value)
        {
            if (closed) return;
            if (!Created) return;

            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(() => showProgress(value)));
            else
                showProgress(value);
        }

        /// <summary>
        /// The value is truncated to int. The bar is visible only strictly between 0 and 100, so
        /// reporting 0 or 100 hides it. DoEvents lets the bar repaint when this runs on the UI
        /// thread during long work.
        /// </summary>
        private void showProgress(double value)
        {
            if (!closed) { 
                progressBar.Value = (int)value;
                progressBar.Visible = (progressBar.Value != 0) && (progressBar.Value != 100);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Posts asynchronously from other threads, as SetProgress does. Only the direct branch
        /// sets the label Visible; the posted branch changes the text alone.
        /// </summary>
        public void SetStatus(string text)
        {
            if (closed) return;
            if (!Created) return;

            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (!closed) { lStatus.Text = text; }
                    Application.DoEvents();
                }));
            else
            {
                lStatus.Visible = true;
                lStatus.Text = text;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Enables or disables the whole bottom panel with a blocking Invoke, so the caller waits
        /// until the UI thread runs it. closed is checked again inside because the form may start
        /// closing in between.
        /// </summary>
        public void SetControlState(bool state)
        {
            if (closed) return;
            if (!Created) return;
            Invoke(new MethodInvoker(() => { if (!closed) panelCfg.Enabled = state; }));
        }

        /// <summary>
        /// Applies Config.cfg.connect by choosing Modbus.transport, setting cbDevice's style and
        /// enabled state, and rescanning. COM shows the combo as disabled text; with CSD on, it
        /// shows the CSD button with an on or off image and locks settings while CSD is connected.
        /// Manual TCP turns the combo into an editable field holding the IP. USB and any other type
        /// use a drop-down list, and the other types take the TCP transport on the configured
        /// network interface.
        /// </summary>
        public void SetTransport()
        {
            btCSDCfg.Visible = (Config.cfg.connect == ConnectType.COM) && Config.cfg.comCsd;
            if (Config.cfg.connect == ConnectType.COM)
            {
                cbDevice.DropDownStyle = ComboBoxStyle.Simple;
                cbDevice.Enabled = false;
                if (Config.cfg.comCsd)
                {
                    btCfg.Enabled = !CSD.Connected;
                    btCSDCfg.Image = CSD.Connected ? Resources.csdOn : Resources.csdOff;
                }
                else
                {
                    btCfg.Enabled = true;
                }
                Modbus.transport = Modbus.comTransport;
                ScanDevices();
            }
            else if (Config.cfg.connect == ConnectType.TCP && !Config.cfg.autoscan)
            {
                cbDevice.DropDownStyle = ComboBoxStyle.Simple;
                cbDevice.Text = Config.cfg.ip;
                cbDevice.Enabled = true;
                btStartTest.Enabled = true;
                Modbus.transport = Modbus.tcpTransport;
                Modbus.tcpTransport.currentIf = Config.cfg.ethInterface;
                ScanDevices();
                // In manual TCP mode ScanDevices selects no item, so the info table is refreshed
                // here directly.
                UpdateDeviceInfo();
            }
            else
            {
                cbDevice.DropDownStyle = ComboBoxStyle.DropDownList;

                if (Config.cfg.connect == ConnectType.USB)
                {
                    Modbus.transport = Modbus.usbTransport;
                }
                else
                {
                    Modbus.transport = Modbus.tcpTransport;
                    Modbus.tcpTransport.currentIf = Config.cfg.ethInterface;
                }
                ScanDevices();
            }
        }

        /// <summary>
        /// Resets Device.info and closes any earlier connection, ignoring failures, then opens
        /// Device.Paths[selectedDevice] on the current transport. It throws IOException with the
        /// connect-failed text when no path is known or opening fails; for COM it appends the
        /// transport's error on a new line. On success it records OpenHash, refreshes info,
        /// authorizes and reports Connected. It runs on the UI thread from the Start button and on
        /// the worker from RunTest.
        /// </summary>
        public void OpenDevice()
        {
            SetStatus(Locale.IO.StatusConnectProcess + "...");
            try
            {
                Device.info = new Device.TALBEZOInfo();
                Device.Close(Modbus.transport);
            }
            catch { }
            if (Device.Paths != null && Device.Paths.Length != 0)
            {
                // This hash must match OpenHash in the receiving instance, which is computed
                // from the lowercased path.
                var hash = Device.Paths[selectedDevice].ToLower().GetHashCode32();
                // Tells every other instance to drop this device before it is opened here; WndProc
                // in those instances compares the hash with their OpenHash and stops their loop.
                // The 100 ms pause gives them time to release it.
                PostMessage(HWND_BROADCAST, WM_ES_FREE_CONNECTION, new IntPtr(PROCESS_ID), new IntPtr(hash));
                Thread.Sleep(100);
            }
                
            if (Config.cfg.connect == ConnectType.TCP && !Config.cfg.autoscan)
            {
                // CBDevice_TextChanged clears Device.Paths when the IP is edited, so one rescan is
                // tried before giving up.
                if (Device.Paths == null || Device.Paths.Length == 0)
                    ScanDevices();
                if (Device.Paths == null || Device.Paths.Length == 0)
                {                    
                    throw new IOException(Locale.Form1.ConnectFiled);
                }
            }
            else if (Device.Paths == null || Device.Paths.Length == 0)
            {
                throw new IOException(Locale.Form1.ConnectFiled);
            }
            var s = Device.Paths[selectedDevice];
            if (!Device.Open(Modbus.transport, s))
            {
                Device.Close(Modbus.transport);
                var m = Locale.Form1.ConnectFiled;
                if ((Config.cfg.connect == ConnectType.COM) && (Modbus.comTransport.error != ""))
                {
                    m = m + "\r\n" + Modbus.comTransport.error;
                }
                throw new IOException(m);
            }
            // Recorded so that this instance stops when another instance broadcasts the same hash.
            Device.OpenHash = Device.Paths[selectedDevice].ToLower().GetHashCode32();
            UpdateDeviceInfo();
            Modbus.Authorize();
            SetStatus(Locale.Form1.LbStatus + ": " + Locale.Form1.StatusConnected);
        }

        public void CloseDevice()
        {
            Device.Close(Modbus.transport);
            SetStatus(Locale.Form1.LbStatus + ": " + Locale.Form1.StatusDisconnected);
        }

        /// <summary>
        /// Reads the meter block in three requests and merges their payloads into one buffer of 151
        /// four-byte values: 61, 61 and 29 values at byte offsets 0, 244 and 488. Each request's
        /// fourth byte is 61 above the one before, so the ranges follow on. A reply is good only if
        /// size equals count*4 + 5, for example 249 for 61 values. Any bad reply turns all 151
        /// values into NaN, so no partial mix reaches MetersID.
        /// </summary>
        private void ReadMeters()
        {
            var outData = new byte[256];
            var inData = new byte[1024];
            byte[] q1 = {0x01, 0x66, 0x00, 0x80, 0x00, 61};
            byte[] q2 = {0x01, 0x66, 0x00, 0xBD, 0x00, 61};
            byte[] q3 = {0x01, 0x66, 0x00, 0xFA, 0x00, 29};
            q1.CopyTo(outData, 0);
            var size = 6;
            Modbus.Transaction(outData, ref size);

            // The payload is copied from offset 3 before the size is checked; after a bad reply
            // the NaN fill below overwrites it.
            Array.Copy(outData, 3, inData, 0, 61 * 4);
            var error = size != 61 * 4 + 5;
            q2.CopyTo(outData, 0);
            size = 6;
            Modbus.Transaction(outData, ref size);
            Array.Copy(outData, 3, inData, 61 * 4, 61 * 4);
            error = error || size != 61 * 4 + 5;
            q3.CopyTo(outData, 0);
            size = 6;
            Modbus.Transaction(outData, ref size);
            Array.Copy(outData, 3, inData, 61 * 8, 29 * 4);
            error = error || size != 29 * 4 + 5;
            if (error)
            {
                for (var j = 0; j < 151; j++)
                {
                    BitConverter.GetBytes(float.NaN).CopyTo(inData, j * 4);
                }
            }
            MetersID.UpdateMeters(inData);
            // From revision 429 on, the 8 bytes at value index 140 (byte 560) are read as a
            // logic-error word: nonzero sets BAD_LOGIC in Device.info.flags and raises the
            // diagnostics warning, and zero clears both. After a failed read the NaN bytes make
            // that word nonzero, so the flag is set then as well.
            if (Device.info.revision >= 429)
            {
                var logicError = BitConverter.ToUInt64(inData, 140 * 4) != 0;
                menu1.DiagWarning(logicError);
                if (logicError)
                {
                    Device.info.flags |= (byte)DeviceFlag.BAD_LOGIC;
                }
                else
                {
                    Device.info.flags &= (byte)(~DeviceFlag.BAD_LOGIC);
                }
            }
            MetersID.UpdateMult();
            // triangle is true when the Ua, Ub and Uc meters sum to zero while Uab, Ubc and Uca do
            // not, for example all three at 0 with Uab at 400. A NaN sum never equals 0, so after
            // a failed read triangle is false.
            Device.info.triangle = (MetersID.Meter(MetersID.ID.Ua) + MetersID.Meter(MetersID.ID.Ub) + MetersID.Meter(MetersID.ID.Uc) == 0) &&
                                   !((MetersID.Meter(MetersID.ID.Uab) + MetersID.Meter(MetersID.ID.Ubc) + MetersID.Meter(MetersID.ID.Uca) == 0));
            if (menu1.Meters.refresh == false)
                menu1.Meters.refresh = true;
        }

        /// <summary>
        /// Requests count entries starting at index + shift and expects a reply of 4 + 48*count + 2
        /// bytes, which is 246 for count 5. Each entry holds 6 channels of 8 bytes, an amplitude
        /// float then a phase float, so channel p of entry j is read at 4 + 48*j + 8*p. Results go
        /// to columns index to index+count-1 whatever the shift. On a wrong length those columns
        /// become NaN for all six channels and false is returned.
        /// </summary>
        private bool ReadHarmonicsData(float[,] amplitudes, float[,] phases, int index, int shift, int count)
        {
            if (Modbus.Request(new byte[] {1, 0x6A, 0x00, (byte) (index + shift), 0, (byte) count}) !=
                4 + 48*count + 2)
            {
                for (var p = 0; p < 6; p++)
                {
                    for (var j = index; j < index + count; j++)
                    {
                        amplitudes[p, j] = float.NaN;
                        phases[p, j] = float.NaN;
                    }
                }
                return false;
            }

            for (var p = 0; p < 6; p++)
            {
                for (var j = 0; j < count; j++)
                {
                    amplitudes[p, j + index] = BitConverter.ToSingle(Modbus.data, 4 + (j*6*8) + (p*8));
                    phases[p, j + index] = BitConverter.ToSingle(Modbus.data, 4 + (j*6*8) + (p*8) + 4);
                }
            }
            return true;
        }

        private DateTime lastHarmonicUpdate = DateTime.Now;

        /// <summary>
        /// Called from the worker; wait set to true skips the update. Otherwise it runs at most
        /// once per 200 ms. If the clock has gone backwards the difference is negative and the
        /// timestamp is reset, so the wait starts again instead of lasting until the old time is
        /// reached.
        /// </summary>
        public void UpdateHarmonics(bool wait)
        {
            if (wait == true) return;
            if (DateTime.Now.Subtract(lastHarmonicUpdate).TotalMilliseconds < 0)
                lastHarmonicUpdate = DateTime.Now;
            if (DateTime.Now.Subtract(lastHarmonicUpdate).TotalMilliseconds < 200) return;
            lastHarmonicUpdate = DateTime.Now;

            var amplitudes = new float[6, 50];
            var phases = new float[6, 50];
            var intAmplitudes = new float[6, 50];
            var intPhases = new float[6, 50];

            // Ten requests of 5 entries, at indexes 0, 5, ..., 45, fill harmonics 0 to 49, and a
            // failure just leaves NaN. Interharmonics use shift 50; the first failure clears
            // Device.IHarmonicsEnabled so later calls skip them.
            for (var i = 0; i < 10*5; i += 5)
            {
                ReadHarmonicsData(amplitudes, phases, i, 0, 5);
            }
            if (Device.IHarmonicsEnabled)
            {
                for (var i = 0; i < 10*5; i += 5)
                {
                    if (!ReadHarmonicsData(intAmplitudes, intPhases, i, 50, 5))
                    {
                        Device.IHarmonicsEnabled = false;
                        break;
                    }
                }
            }
            menu1.Harmonics.showIntergarmonics = Device.IHarmonicsEnabled;
            menu1.HarmonicBars.showIntergarmonics = Device.IHarmonicsEnabled;
            for (var m = 0; m < 6; m++)
            {
                float maxh = 0;
                for (var h = 0; h < 50; h++)
                {
                    amplitudes[m, h] *= (m < 3) ? (float) MetersID.multU : (float) MetersID.multI;
                    intAmplitudes[m, h] *= (m < 3) ? (float) MetersID.multU : (float) MetersID.multI;
                    if (amplitudes[m, h] > maxh)
                        maxh = amplitudes[m, h];
                    if (intAmplitudes[m, h] > maxh)
                        maxh = intAmplitudes[m, h];
                    if (m < 3)
                    {
                        menu1.Harmonics.U[m][h] = amplitudes[m, h];
                        menu1.Harmonics.fiU[m][h] = phases[m, h];
                        menu1.Harmonics.U[m][h + 50] = intAmplitudes[m, h];
                        menu1.Harmonics.fiU[m][h + 50] = intPhases[m, h];
                    }
                    else
                    {
                        menu1.Harmonics.I[m - 3][h] = amplitudes[m, h];
                        menu1.Harmonics.fiI[m - 3][h] = phases[m, h];
                        menu1.Harmonics.I[m - 3][h + 50] = intAmplitudes[m, h];
                        menu1.Harmonics.fiI[m - 3][h + 50] = intPhases[m, h];
                    }
                }
                if (maxh == 0)
                    maxh = 1;
                menu1.HarmonicBars.ampmax[m] = maxh;
                // The bar arrays get amplitudes as a percent of maxh: with maxh 230, 115 becomes
                // 50. The Harmonics arrays already hold absolute values, so this in-place division
                // has to come after them. A phase whose amplitude is under 0.1 percent is zeroed,
                // then wrapped into -180 to 180. The % operator keeps the sign, so 370 becomes 10,
                // 190 becomes -170 and -200 becomes 160.
                for (var h = 0; h < 50; h++)
                {
                    amplitudes[m, h] /= (maxh/100);
                    menu1.HarmonicBars.amplitudes[m][h] = amplitudes[m, h];
                    intAmplitudes[m, h] /= (maxh/100);
                    menu1.HarmonicBars.iamplitudes[m][h] = intAmplitudes[m, h];
                    if (amplitudes[m, h] < 0.1)
                        phases[m, h] = 0;
                    if (intAmplitudes[m, h] < 0.1)
                        intPhases[m, h] = 0;

                    phases[m, h] = phases[m, h]%360;
                    intPhases[m, h] = intPhases[m, h]%360;

                    if (phases[m, h] < -180)
                        phases[m, h] += 360;
                    if (phases[m, h] > 180)
                        phases[m, h] -= 360;
                    if (intPhases[m, h] < -180)
                        intPhases[m, h] += 360;
                    if (intPhases[m, h] > 180)
                        intPhases[m, h] -= 360;

                    menu1.HarmonicBars.phases[m][h] = phases[m, h];
                    menu1.HarmonicBars.iphases[m][h] = intPhases[m, h];
                }
            }
            menu1.Harmonics.Calc();
        }

        /// <summary>
        /// Worker body started by BTStartTest_Click. It first tries to connect and read units,
        /// graph factors and DIO info; a failure there is ignored and init stays true, so the loop
        /// tries again. Each pass reads meters, then graph data for the graph mode, then the data
        /// of the page shown in menu1, and sleeps 10 ms. Timer_Tick draws the results on the UI
        /// thread.
        /// </summary>
        private void RunTest()
        {
            var init = true;
            errorCount = 0;
            stop = false;
            menu1.Graphs.started = true;
            menu1.Graphs.SetStartPoint();
            try
            {
                if (!Device.connected)
                    OpenDevice();
                Modbus.ReadUnits();
                menu1.Graphs.UpdateKUI();
                menu1.Dio.ReadInfo();
                SetStatus(Locale.Form1.LbStatus + ": " + Locale.Form1.StatusConnected);
                init = false;
            }
            catch
            {
            } //ignore first error
            while (started)
            {
                try
                {
                    // A reconnect follows any IOException, because the handler clears
                    // Device.connected.
                    if (!Device.connected || init)
                    {
                        init = false;
                        OpenDevice();
                        Modbus.ReadUnits();
                        menu1.Graphs.UpdateKUI();
                        menu1.Dio.ReadInfo();
                        SetStatus(Locale.Form1.LbStatus + ": " + Locale.Form1.StatusConnected);
                    }
                    ReadMeters();
                    // errorCount counts consecutive failures. A successful ReadMeters resets it,
                    // and the third IOException in a row stops the loop with a connection-lost
                    // message; earlier failures only show their message in the status.
                    errorCount = 0;
                    if ((menu1.Graphs != null))
                    {
                        var mode = menu1.Graphs.graphMode;
                        if (mode.type == NorreTo.Controls.MetersGraph.GraphModeType.MetersData) menu1.Graphs.UpdateMetersData();
                        if (mode.type == NorreTo.Controls.MetersGraph.GraphModeType.NetUsage)
                        {
                            menu1.DiagStatus.ReadStatus();
                            menu1.Graphs.UpdateNetData(menu1.DiagStatus.Report);
                        }
                    }

                    if (menu1.content == menu1.LazyMetersExt) menu1.MetersExt.Read();
                    else if (menu1.content == menu1.LazyGraphs) menu1.Graphs.SamplesUpdate();
                    else if (menu1.content == menu1.LazyVectors) menu1.Vectors.Draw();
                    else if (menu1.content == menu1.LazyHarmonics) UpdateHarmonics(menu1.Harmonics.refresh);
                    else if (menu1.content == menu1.LazyHarmonicBars) UpdateHarmonics(false);
                    else if (menu1.content == menu1.LazyEnergy) menu1.Energy.ReadEnergy();
                    else if (menu1.content == menu1.LazyDio) menu1.Dio.ReadState();
                    else if (menu1.content == menu1.LazyTime) menu1.Time.ReadTime();
                    else if (menu1.content == menu1.LazyDiagStatus) menu1.DiagStatus.ReadStatus();
                    else if (menu1.content == menu1.LazyDiagRstp) menu1.DiagRstp.ReadStatus();
                    else if (menu1.content == menu1.LazyDiagPrp) menu1.DiagPrp.ReadStatus();
                    else if (menu1.content == menu1.LazyDiagSv) menu1.DiagSv.ReadStatus();
                    Thread.Sleep(10);
                }
                catch (IOException e)
                {
                    errorCount++;
                    Device.connected = false;
                    if (errorCount >= 3)
                    {
                        stop = true;
                        started = false;
                        Program.ErrorMessage(Locale.Form1.ConnectionLost);
                    }
                    else
                    {
                        SetStatus(Locale.Form1.LbStatus + ": " + e.Message);
                    }
                }
            }
            // stop is true here when the loop ended through errors or a requester set it. The
            // device is closed before stop is cleared, and clearing stop releases StopTest, the
            // Stop button and Timer_Tick's idle branch.
            if (stop)
                CloseDevice();
            stop = false;
            menu1.Graphs.started = false;
        }

        /// <summary>
        /// Ends the worker from outside, blocks until RunTest clears stop, then closes the device.
        /// </summary>
        public void StopTest()
        {
            if (started)
            {
                stop = true;
                started = false;
                while (stop)
                    Thread.Sleep(10);
                CloseDevice();
            }
        }

        /// <summary>
        /// On a device change it rescans, but only while idle and in USB mode. Clearing
        /// scanWndProcEnabled during the scan keeps device-change messages that arrive meanwhile
        /// from starting another scan. A free-connection broadcast from another process whose
        /// lParam equals this instance's OpenHash ends a running loop with stop set, so RunTest
        /// closes the device.
        /// </summary>
        protected override void WndProc(ref Message msg)
        {
            if ((msg.Msg == WM_DEVICECHANGE) && (started == false) && (Config.cfg.connect == ConnectType.USB) && Modbus.scanWndProcEnabled)
            {
                Modbus.scanWndProcEnabled = false;
                ScanDevices();
                Modbus.scanWndProcEnabled = true;
            }
            if ((msg.Msg == WM_ES_FREE_CONNECTION) && (msg.WParam != new IntPtr(PROCESS_ID)) 
                && (msg.LParam == new IntPtr(Device.OpenHash)) && started)
            {
                started = false;
                stop = true;
            }
            base.WndProc(ref msg);
        }

        /// <summary>
        /// The transport is set up only once the window is shown, and device-change rescans are
        /// enabled after that, so none run before the first scan.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            Refresh();
            SetTransport();
            Modbus.scanWndProcEnabled = true;
        }

        /// <summary>
        /// Wired to both Move and Resize. When the window is maximized only the flag is saved, so
        /// the stored bounds keep the last normal position and size for the next start.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            // InitializeComponent's events would overwrite the saved bounds before they are read.
            if (!loaded) return;
            if (WindowState == FormWindowState.Maximized)
            {
                Config.cfg.maximized = true;
            }
            else
            {
                Config.cfg.maximized = false;
                Config.cfg.top = Top;
                Config.cfg.left = Left;
                Config.cfg.width = Width;
                Config.cfg.height = Height;
            }
        }

        /// <summary>
        /// Setting closed first stops the marshalling helpers, and clearing started ends the
        /// worker's loop. BTCfg_Click also calls this with null arguments before relaunching, so it
        /// must not use them.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            closed = true;
            started = false;
            if ((Config.cfg.connect == ConnectType.COM) && Config.cfg.comCsd && CSD.Connected)
                CSD.Disconnect();
            Config.Save();
        }

        /// <summary>
        /// Runs only while idle. After rescanning, it reselects the entry shown before if it is
        /// found past index 0, and setting SelectedIndex refreshes the info table through
        /// SelectedIndexChanged. When that entry is at index 0 or gone, the table is refreshed
        /// directly.
        /// </summary>
        private void BTUpdate_Click(object sender, EventArgs e)
        {
            if (started == false)
            {
                Modbus.tcpTransport.currentIf = Config.cfg.ethInterface;
                var s = cbDevice.Text;
                ScanDevices();
                if (cbDevice.Items.IndexOf(s) > 0)
                    cbDevice.SelectedIndex = cbDevice.Items.IndexOf(s);
                else
                    UpdateDeviceInfo();
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// On Start, the device is opened and units are read on the UI thread first, so a
        /// connection error is shown here and no worker starts. The settings, device list, rescan
        /// and CSD controls are then locked and the counters reset before the worker is launched.
        /// On Stop, it clears started and waits for RunTest to clear stop, pumping messages so that
        /// Invoke calls made by the worker can complete; Timer_Tick restores the controls later.
        /// </summary>
        private void BTStartTest_Click(object sender, EventArgs e)
        {
            if (started == false)
            {
                try
                {
                    OpenDevice();
                    Modbus.ReadUnits();
                }
                catch (Exception ex)
                {
                    CloseDevice();
                    UpdateDeviceInfo();
                    Program.ErrorMessage(ex.Message);
                    return;
                }
                btStartTest.Text = Locale.Form1.BtStop;
                btCfg.Enabled = false;
                cbDevice.Enabled = false;
                btUpdate.Enabled = false;
                btCSDCfg.Enabled = false;
                Modbus.bytesSent = 0;
                Modbus.bytesRead = 0;
                errorCount = 0;
                started = true;
                var thread = new Thread(RunTest);
                thread.Start();
            }
            else
            {
                btStartTest.Enabled = false;
                stop = true;
                started = false;
                while (stop)
                {
                    Thread.Sleep(10);
                    Application.DoEvents();
                }
                btStartTest.Enabled = true;
            }
        }

        private void BTToggleFullscreen_Click(object sender, EventArgs e)
        {
            menu1.FullscreenToggle();
            if (menu1.fullscreen)
            {
                btToggleFullscreen.Image = Resources.exitFullscreen;
            }
            else
            {
                btToggleFullscreen.Image = Resources.enterFullscreen;
            }
        }

        /// <summary>
        /// Config.cfg is passed to the dialog by reference through a local and replaced only when
        /// the dialog returns OK. A language change saves settings through Form1_FormClosing,
        /// starts a new instance and closes this one. Otherwise the transport is reapplied and the
        /// device shown before is reselected by its text, falling back to the first item.
        /// </summary>
        private void BTCfg_Click(object sender, EventArgs e)
        {
            var c = Config.cfg;
            var currentLanguage = Config.cfg.language;
            var sf = new SettingsForm(ref c);
            if (sf.ShowDialog() != DialogResult.OK)
                return;
            Config.cfg = c;
            if (currentLanguage != Config.cfg.language)
            {
                //Relaunch app
                Form1_FormClosing(null, null);
                Process.Start(Application.ExecutablePath);
                Close();
                return;
            }
            var select = cbDevice.Text;
            SetTransport();
            if (Config.cfg.connect == ConnectType.TCP && !Config.cfg.autoscan)
            {
                selectedDevice = 0;
            }
            else
            {
                var index = cbDevice.Items.IndexOf(select);
                if (index < 0)
                    cbDevice.SelectedIndex = 0;
                else
                    cbDevice.SelectedIndex = index;
                selectedDevice = cbDevice.SelectedIndex;
            }
            // Only pages already created are told about the time zone, so this does not force the
            // lazy pages into existence.
            if (menu1.LazyGraphs.IsValueCreated) menu1.Graphs.UpdateTimeZone();
            if (menu1.LazyProfiles.IsValueCreated) menu1.Profiles.UpdateTimeZone();
        }

        private void BtCSDCfg_Click(object sender, EventArgs e)
        {
            var cf = new CSD();
            cf.ShowDialog();
            SetTransport();
        }

        /// <summary>
        /// In manual TCP mode the typed text is the device address. It is saved to the config, and
        /// Device.Paths is cleared so that the next OpenDevice rescans with it.
        /// </summary>
        private void CBDevice_TextChanged(object sender, EventArgs e)
        {
            if (Config.cfg.connect == ConnectType.TCP && !Config.cfg.autoscan)
            {
                Config.cfg.ip = cbDevice.Text;
                Device.Paths = null;
            }
        }

        /// <summary>
        /// Every selection change, including the index 0 that ScanDevices sets, moves
        /// selectedDevice and refreshes the info table.
        /// </summary>
        private void CBDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedDevice = cbDevice.SelectedIndex;
            UpdateDeviceInfo();
        }

        /// <summary>
        /// Runs every 10 ms on the UI thread. While idle with no stop pending, a Start button whose
        /// text is not the Start text means a test has just ended, so the controls locked by
        /// BTStartTest_Click are restored once. Settings stay as they are in COM mode with CSD, and
        /// the combo stays disabled in COM mode. While a test runs or a stop is pending, the
        /// current page is redrawn from the data the worker read.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (started == false && stop == false)
            {
                if (btStartTest.Text != Locale.Form1.BtStart)
                {
                    btStartTest.Text = Locale.Form1.BtStart;
                    if (Config.cfg.connect != ConnectType.COM || Config.cfg.comCsd == false)
                        btCfg.Enabled = true;
                    if (Config.cfg.connect != ConnectType.COM)
                        cbDevice.Enabled = true;
                    btUpdate.Enabled = true;
                    btCSDCfg.Enabled = true;
                }
                if (menu1.content == menu1.LazyGraphs) menu1.Graphs.AnimationCheck();
                if (menu1.content == menu1.LazyProfiles) menu1.Profiles.AnimationCheck();
                if (menu1.content == menu1.LazyHarmonicBars) menu1.HarmonicBars.AnimationCheck();
            }
            else
            {
                if (menu1.content == menu1.LazyMeters) menu1.Meters.Print();
                if (menu1.content == menu1.LazyMetersExt) menu1.MetersExt.Print();
                if (menu1.content == menu1.LazyGraphs) menu1.Graphs.GraphDraw();
                if (menu1.content == menu1.LazyHarmonics) menu1.Harmonics.Print();
                if (menu1.content == menu1.LazyHarmonicBars) menu1.HarmonicBars.DrawHarmonics();
                if (menu1.content == menu1.LazyEnergy) menu1.Energy.UpdateEnergy();
                if (menu1.content == menu1.LazyDio) menu1.Dio.Print();
                if (menu1.content == menu1.LazyTime) menu1.Time.UpdateTime();
                if (menu1.content == menu1.LazyDiagStatus) menu1.DiagStatus.Print();
                if (menu1.content == menu1.LazyDiagRstp) menu1.DiagRstp.Print();
                if (menu1.content == menu1.LazyDiagPrp) menu1.DiagPrp.Print();
                if (menu1.content == menu1.LazyDiagSv) menu1.DiagSv.Print();
                if (menu1.content == menu1.LazyProfiles) menu1.Profiles.AnimationCheck();
            }
        }
    }
}
