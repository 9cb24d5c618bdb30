/*
 * Dials a remote modem over a serial port with Hayes AT commands to set up a CSD data link, and
 * lets the user edit port, address, phone and timeout settings. Everything runs on the UI thread:
 * Connect and Disconnect wait in short Delay steps that pump Windows messages, so a Cancel click
 * or form closing can set the static stop and close flags mid-call. Replies arrive through
 * DataReceived, which keeps only the latest non-empty line in PortMsg; PortWrite clears it before
 * each command and WaitMsg polls it. Link state, port and log are static, so a reopened form
 * replays the log and shows the current state.
 */
using System;
using System.IO.Ports;
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Text.RegularExpressions;

namespace NorreTo
{
    public partial class CSD : Form
    {
        /// <summary>
        /// Steps of the Connect state machine; stop is both the idle value and the restart point
        /// ResetStatus returns to, and reset is the step waiting for the ATH answer.
        /// </summary>
        private enum ConnectStatus { stop, find, reset, call, clean, finish };

        /// <summary>
        /// Log lines of every form instance, kept for the process lifetime; the constructor replays
        /// them and Clear log empties them.
        /// </summary>
        static private readonly List<string> log = new List<string>();
        /// <summary>
        /// Set true only when the modem answers CONNECT and false by the Disconnect button; the
        /// constructor and FormClosing read it.
        /// </summary>
        public static bool Connected = false;
        public static SerialPort port;
        static private ConnectStatus status;
        static private string phone;
        /// <summary>
        /// Last non-empty line from DataReceived, written on the serial event thread and polled by
        /// WaitMsg; an empty string means no reply since the last PortWrite.
        /// </summary>
        static private string PortMsg;
        /// <summary>
        /// Log box of the current form; null once the user confirms closing during a call, after
        /// which LogMsg only stores lines in the list.
        /// </summary>
        static private TextBox LogRef;
        /// <summary>
        /// Cancel request, checked by the Connect loop and by the wait loops in WaitMsg and
        /// ResetStatus.
        /// </summary>
        static private bool  stop;
        /// <summary>
        /// Set when closing cancels a call; it makes Delay return at once so the remaining cleanup
        /// steps don't wait, and makes BtConnect_Click close the form afterwards.
        /// </summary>
        static private bool close;

        public CSD()
        {
            InitializeComponent();
            LogRef = tbLog;
            // Replays lines logged by earlier instances so the log survives reopening the form.
            foreach (string s in log)
                LogRef.Text += s + "\r\n";
            close = false;
            stop = false;
            if(Connected)
                Text = "CSD - " + Locale.IO.StatusConnected;
            else
                Text = "CSD - " + Locale.IO.StatusDisconnected;
            lbCOM.Text = Locale.Settings.LbCOMName;
            lbCOMSpeed.Text = Locale.Settings.LbCOMSpeed;
            lbCOMParity.Text = Locale.Settings.LbCOMParity;
            lbCOMAddr.Text = Locale.Settings.LbAddress;
            lbRxTimeout.Text = Locale.Settings.LbRxTimeout;
            lbModbusTimeout.Text = Locale.Settings.LbModbusTimeout;
            lbPhone.Text = Locale.Settings.LbPhone;
            btConnect.Text = Locale.Settings.BtConnect;
            btDisconnect.Text = Locale.Settings.BtDisconnect;
            btClearLog.Text = Locale.Settings.BtClearLog;
            udCOMAddr.Value = Config.cfg.comAddr;
            tbRxTimeout.Text = Config.cfg.addTimeout.ToString();
            tbModbusTimeout.Text = Config.cfg.modbusTimeout.ToString();
            tbPhone.Text = Config.cfg.CsdPhone;
            udCOM.Text = Config.cfg.com;
            // A configured speed missing from the list gives index -1, so 19200 is selected
            // instead.
            cbCOMSpeed.SelectedIndex = cbCOMSpeed.Items.IndexOf(Config.cfg.comSpeed.ToString());
            if (cbCOMSpeed.SelectedIndex < 0)
                cbCOMSpeed.SelectedIndex = cbCOMSpeed.Items.IndexOf("19200");
            // List index is the stored parity value minus one (ApplyCfg adds it back, so "Odd" at
            // index 2 is stored as 3); a stored 0 is shown as Even.
            cbCOMParity.SelectedIndex = ((int)Config.cfg.comParity==0 ? (int)ComParity.Even : (int)Config.cfg.comParity)-1;

            // While a link is up the port and phone settings stay locked and only Disconnect is
            // usable.
            if (Connected)
            {
                ControlsStateSet(false);
                btDisconnect.Enabled = true;
            }
            udCOM.MouseWheel += new MouseEventHandler(this.UdCOM_MouseWheel);
            udCOMAddr.MouseWheel += new MouseEventHandler(this.UdCOMAddr_MouseWheel);
            // Builds the up/down list and the error colouring for the loaded port name.
            UdCOM_TextChanged(null, null);
        }

        /// <summary>
        /// Waits while pumping messages so clicks are handled during dialing; the loop runs while
        /// timeout is at least 0, so Delay(10) is two 10 ms sleeps and Delay(1100) is 111, plus
        /// DoEvents time.
        /// </summary>
        static private void Delay(int timeout)
        {
            while(timeout>=0 && !close)
            {
                Application.DoEvents();
                Thread.Sleep(10);
                timeout-=10;
            }
        }

        static private void LogMsg(string msg)
        {
            // Line breaks are removed so each entry is one line, then an HH:mm:ss stamp is
            // prefixed.
            msg = msg.Replace("\r", "").Replace("\n", "");
            msg = String.Format("[{0:HH:mm:ss}] {1}", System.DateTime.Now, msg);
            if(LogRef!=null)
                LogRef.Text += msg + "\r\n";
            log.Add(msg);
        }

        // отправка сообщений в порт
        static private void PortWrite(string msg)
        {
            // Cleared first so a reply to an earlier command is not taken as the answer to this
            // one.
            PortMsg = "";
            LogMsg("> "+ msg);
            port.Write(msg);
        }
        
        // отправляет сброс в модем
        static private void ResetStatus()
        {
            // The Hayes "+++" escape only works after a pause with no data sent, which the 1.1 s
            // delay provides.
            Delay(1100);
            PortWrite("+++");
            Stopwatch watch = new Stopwatch();
            watch.Start();
            // Waits at most about 1100 ms for a reply starting with OK; the outcome is not
            // checked, and status goes back to stop either way so Connect restarts with AT.
            while (PortMsg.IndexOf("OK") != 0)
            {
                if (stop)
                    break;
                Delay(10);
                if (watch.ElapsedMilliseconds >= 1100)
                    break;
            }
            status = ConnectStatus.stop;
        }

        /// <summary>
        /// Returns true when the reply contains msg; on timeout it returns true if resetOnTimeout
        /// is false, otherwise it runs ResetStatus and returns false. The limit is timeout plus
        /// Config addTimeout, e.g. 1000 + 500 = 1500 ms.
        /// </summary>
        static private bool WaitMsg(string msg, int timeout, bool resetOnTimeout)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            while (true)
            {
                do // ждем ответа
                {
                    Delay(10);
                    if(watch.ElapsedMilliseconds >= timeout + Config.cfg.addTimeout)
                    {
                        LogMsg("Timeout...");
                        if (resetOnTimeout)
                        {
                            ResetStatus();
                            return false;
                        }
                        return true;
                    }
                }
                while (PortMsg == "" && stop == false);
                // If stop ended the wait, PortMsg can still be empty; it then matches nothing and
                // leads to ResetStatus.
                LogMsg("< " + PortMsg);

                PortMsg = PortMsg.ToUpper();
                // Dialing progress lines are dropped and the wait goes on; the stopwatch is not
                // restarted, so they count toward the same limit.
                if (!PortMsg.Contains("DIALING") && !PortMsg.Contains("RINGING"))
                    break;
                PortMsg = ""; // команда дозвона дает повторные сообщения
            }

            // Substring match on the upper-cased reply, so "CONNECT 9600" satisfies "CONNECT".
            if (PortMsg.Contains(msg))
                return true;
            else
            {
                ResetStatus();
                return false;
            }
        }

        /// <summary>
        /// Runs AT, ATH, ATD in order and returns once CONNECT arrives or stop is set; any failed
        /// step resets status to stop, so the loop starts over from AT until it succeeds or is
        /// cancelled.
        /// </summary>
        static public void Connect()
        {
            status = ConnectStatus.stop;
            // The reply handler is attached only while the dialog with the modem lasts.
            port.DataReceived += new SerialDataReceivedEventHandler(DataReceived);
            while (status != ConnectStatus.finish && !stop )
            {
                switch (status)
                {
                    case ConnectStatus.stop:
                        PortWrite("AT\r\n");
                        status = ConnectStatus.find;
                        break;

                    case ConnectStatus.find:
                        if (WaitMsg("OK", 1000, true))
                        {
                            PortWrite("ATH\r\n"); // сброс подключения
                            status = ConnectStatus.reset;
                        }
                        break;

                    case ConnectStatus.reset:
                        // No reset on timeout here, so a modem that stays silent after ATH still
                        // goes on to dial.
                        if (WaitMsg("OK", 1000, false))
                        {
                            PortWrite("ATD" + phone + "\r\n");
                            status = ConnectStatus.call;
                        }
                        break;

                    case ConnectStatus.call:
                        // A call gets 60 s plus the extra RX timeout to answer.
                        if (WaitMsg("CONNECT", 60000, true))
                        {
                            CSD.Connected = true;
                            // Detached once connected so this handler no longer reads lines
                            // arriving over the link.
                            port.DataReceived -= new SerialDataReceivedEventHandler(DataReceived);
                            LogMsg(Locale.IO.StatusConnected);
                            return;
                        }
                        break;
                }
            }
            // Reached only when cancelled; status returns to stop for FormClosing.
            port.DataReceived -= new SerialDataReceivedEventHandler(DataReceived);
            status = ConnectStatus.stop;
        }

        /// <summary>
        /// Escapes to command mode with guard pauses around "+++", then sends AT and ATH; the
        /// replies are logged but do not change the sequence.
        /// </summary>
        static public void Disconnect()
        {
            port.DataReceived += new SerialDataReceivedEventHandler(DataReceived);
            Delay(1100);
            PortWrite("+++");
            Delay(1100);
            PortWrite("AT\r\n");
            WaitMsg("OK", 1000, true);
            PortWrite("ATH\r\n"); // сброс подключения
            WaitMsg("OK", 1000, true);
            LogMsg(Locale.IO.StatusDisconnected);

            port.DataReceived -= new SerialDataReceivedEventHandler(DataReceived);
            status = ConnectStatus.stop;
        }


        // обработка нажатия на кнопку "Подключиться"
        private void BtConnect_Click(object sender, EventArgs e)
        {
            // The button doubles as Cancel, told apart by its text; a second click arrives through
            // DoEvents while the first is still inside Connect.
            if (btConnect.Text!=Locale.Settings.Cancel)
            {
                // Settings are stored before ComInit so the port opens with the values on screen.
                ApplyCfg();
                stop = false;
                Text = "CSD - " + Locale.IO.StatusConnectProcess + "...";
                ControlsStateSet(false);
                btConnect.Text = Locale.Settings.Cancel;
                // Re-enabled after ControlsStateSet so it can serve as Cancel.
                btConnect.Enabled = true;
                // Repaints the new title and button text before the blocking call.
                Application.DoEvents();

                try
                {
                    port = ComTransport.ComInit(Config.cfg.com, Config.cfg.comSpeed, Config.cfg.comParity);
                }
                catch (Exception ex)
                {
                    ControlsStateSet(true);
                    btConnect.Text = Locale.Settings.BtConnect;
                    Text = "CSD -  " + Locale.IO.StatusDisconnected;
                    LogMsg(ex.Message);
                    return;
                }
                phone = tbPhone.Text;

                // Blocks until connected or cancelled.
                Connect();

                // stop comes from the Cancel click or from FormClosing; the modem is hung up and
                // the port closed.
                if (stop)
                {
                    Disconnect();
                    port.Close();
                    if(close)
                        Close();
                    ControlsStateSet(true);
                    Text = "CSD -  " + Locale.IO.StatusDisconnected;
                    return;
                }
                // соединение установлено
                Text = "CSD -  " + Locale.IO.StatusConnected;
                btDisconnect.Enabled = true;
                btConnect.Text = Locale.Settings.BtConnect;
                btConnect.Enabled = false;
            }
            else
            {
                // Cancel branch: only raises the flag; the click still inside Connect does the
                // cleanup.
                btConnect.Text = Locale.Settings.BtConnect;
                Text = "CSD -  " + Locale.IO.StatusConnectCancel + "...";
                btConnect.Enabled = false;
                stop = true;
            }
        }

        void BtDisconnect_Click(object sender, EventArgs e)
        {
            // Disabled first so it can't be clicked again while Disconnect waits.
            btDisconnect.Enabled = false;
            Disconnect();
            CSD.Connected = false;
            port.Close();
            ControlsStateSet(true);
        }

        private void BtClearLog_Click(object sender, EventArgs e)
        {
            tbLog.Clear();
            log.Clear();
        }

        /// <summary>
        /// SerialPort raises this on a secondary thread; ReadLine waits for a full line, failures
        /// are swallowed and the resulting empty text is ignored.
        /// </summary>
        static private void DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string msg = "";
            try
            {
                msg = port.ReadLine();
            }
            catch { }
            msg = msg.Replace("\r", "").Replace("\n", "");
            if (msg != "")
            {
                PortMsg = msg;
            }
        }

        /// <summary>
        /// Toggles the connect button and the port and phone inputs together; address and timeout
        /// fields are not affected.
        /// </summary>
        private void ControlsStateSet(bool state)
        {
            btConnect.Enabled = state;
            lbCOM.Enabled = state;
            lbCOMSpeed.Enabled = state;
            lbCOMParity.Enabled = state;
            lbPhone.Enabled = state;
            udCOM.Enabled = state;
            cbCOMSpeed.Enabled = state;
            cbCOMParity.Enabled = state;
            tbPhone.Enabled = state;
        }

        private void CSD_FormClosing(object sender, FormClosingEventArgs e)
        {
            ApplyCfg();
            // Status other than stop without a link means the Connect loop is running.
            if (status != ConnectStatus.stop && !CSD.Connected)
            {
                if (MessageBox.Show(this, Locale.IO.DisconnectConfirm, "CSD", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                {
                    // Detaches the log box and raises stop and close, letting the running loop
                    // unwind without delays; the close itself goes ahead.
                    LogRef = null;
                    stop = true;
                    close = true;
                    Text = "CSD - " + Locale.IO.StatusConnectCancel + "...";
                    return;
                }
                else
                {
                    // Answering No keeps the form open and dialing.
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void ApplyCfg()
        {
            Config.cfg.com = udCOM.Text;
            // The speed list is a drop-down list, so its text is always one of the listed numbers.
            Config.cfg.comSpeed = int.Parse(cbCOMSpeed.Text);
            Config.cfg.comParity = (ComParity)(cbCOMParity.SelectedIndex + 1);
            Config.cfg.comAddr = (int)udCOMAddr.Value;
            // Empty, negative or non-numeric text keeps the setting as it was; this also runs from
            // FormClosing.
            uint timeout;
            if (uint.TryParse(tbRxTimeout.Text, out timeout))
                Config.cfg.addTimeout = timeout;
            if (uint.TryParse(tbModbusTimeout.Text, out timeout))
                Config.cfg.modbusTimeout = timeout;
            Config.cfg.CsdPhone = tbPhone.Text;
        }

        private void UdCOM_TextChanged(object sender, EventArgs e)
        {
            // Only names matching COM followed by digits are checked, case-insensitively; "COM"
            // alone or a number outside 1..255 turns the field red and empties the list.
            Regex r = new Regex(@"^COM[0-9]*$");
            bool err = false;
            if (r.Match(udCOM.Text.ToUpper()).Success)
            {
                int n;
                if (int.TryParse(udCOM.Text.ToUpper().Replace("COM", ""), out n) == false) err = true;
                if ((n < 1) || (n > 255)) err = true;
                if (err == false)
                {
                    // Wraps around, so COM255 gives the items COM1, COM255, COM254 and COM1 gives
                    // COM2, COM1, COM255.
                    int next = n + 1;
                    int prev = n - 1;
                    if (n == 255) next = 1;
                    if (n == 1) prev = 255;
                    udCOM.Items.Clear();
                    udCOM.Items.Add("COM" + next.ToString());
                    udCOM.Items.Add("COM" + n.ToString());
                    udCOM.Items.Add("COM" + prev.ToString());
                    // The current port is the middle item; DomainUpDown's up button moves to the
                    // lower index, giving the next port, and down gives the previous one.
                    udCOM.SelectedIndex = 1;
                    udCOM.Text = udCOM.Text.ToUpper();
                }
            }
            if (err == true)
            {
                udCOM.BackColor = Color.Tomato;
                udCOM.Items.Clear();
                return;
            }
            else
                udCOM.BackColor = Color.White;
        }

        /// <summary>
        /// Marking the event handled stops default wheel handling; wheel up steps like the up
        /// button.
        /// </summary>
        private void UdCOM_MouseWheel(object sender, MouseEventArgs e)
        {
            ((HandledMouseEventArgs)e).Handled = true;
            if (((HandledMouseEventArgs)e).Delta > 0)
                udCOM.UpButton();
            else
                udCOM.DownButton();
        }

        private void UdCOMAddr_MouseWheel(object sender, MouseEventArgs e)
        {
            ((HandledMouseEventArgs)e).Handled = true;
            if (((HandledMouseEventArgs)e).Delta > 0)
                udCOMAddr.UpButton();
            else
                udCOMAddr.DownButton();
        }
    }

    /// <summary>
    /// Default Russian texts for connection status, access levels, Modbus and authorization errors,
    /// and device information labels.
    /// </summary>
    public class LocaleIO
    {
        public string NeedAccessLevel1 = "Недостаточный уровень доступа!\r\nУстановите уровень доступа не менее 1 в настройках.";
        public string NeedAccessLevel2 = "Недостаточный уровень доступа!\r\nУстановите уровень доступа не менее 2 в настройках.";
        public string NeedAccessLevel3 = "Недостаточный уровень доступа!\r\nУстановите уровень доступа не менее 3 в настройках.";
        public string ErrorCode = "Код ошибки";
        public string SNNotSet = "не задан";
        public string StatusConnectProcess = "установка соединения";
        public string StatusConnectCancel = "отмена соединения";
        public string StatusConnected = "соединение установлено";
        public string StatusDisconnected = "соединение разорвано";
        public string DisconnectConfirm = "Идет установка соединения. Прервать операцию?";
        public string UsbLocked = "Соединение USB заблокировано";
        public string ModbusErrWrite = "Не удалось отправить данные в устройство!";
        public string ModbusErrRead = "Не удалось прочитать данные из устройства!";
        public string ModbusErrCRC = "Ошибка CRC!";
        public string AuthFiled = "Авторизация не удалась!";
        public string AuthErrKeyReq = "Не удалось запросить ключ авторизации.";
        public string AuthErrPass = "Введен неправильный пароль!";
        public string AuthErrLevel = "Запрошен несуществующий уровень доступа!";
        public string AuthErrKeyTimeout = "Ключ авторизации устарел!";
        public string AuthErrTryCount = "Превышено число попыток ввода пароля, авторизация заблокирована!";
        public string AuthBlockElasped = "До окончания блокировки";
        public string SerialNumber = "Серийный номер";
        public string SerialNotFound = "не найден в базе ключей";
        public string InfoReadMsg = "Чтение информации об устройстве";
        public string InfoReadErr = "Ошибка при чтении информации об устройстве";
        public string InfoPQC = "ПКЭ класс";
        public string InfoYes = "Да";
        public string InfoNo = "Нет";
        public string InfoID = "Условное обозначение";
        public string InfoSN = "Серийный номер";
        public string InfoFW = "Версия firmware";
        public string InfoHW = "Версия hardware";
        public string InfoSupport61850 = "Поддержка IEC61850-8-1";
        public string InfoSensorI = "Датчик тока";
        public string InfoSensorU = "Датчик напряжения";
        public string InfoSensorNotSet = "Не задан";
        public string InfoNominalI = "Номинальный ток";
        public string InfoNominalU = "Номинальное напряжение";
        public string InfoNominalF = "Номинальная частота";
        public string InfoAccuracy = "Класс точности";
        public string InfoKI = "Коэффициент трансформации по току";
        public string InfoKU = "Коэффициент трансформации по напряжению";
        public string InfoWQ = "Вес кванта энергии";
        public string InfoSupplyVoltage = "Напряжение питания";
        public string InfoConnectionName = "Имя присоединения";
        public string InfoUnitI = "Единица измерения тока";
        public string InfoUnitU = "Единица измерения напряжения";
        public string InfoUnitP = "Единица измерения мощности";
    }

    /// <summary>
    /// Default Russian texts for start/stop buttons, device status and connection failures.
    /// </summary>
    public class LocaleForm1
    {
        public string BtStart = "Старт";
        public string BtStop = "Стоп";
        public string LbStatus = "Статус";
        public string StatusConnected = "устройство подключено";
        public string StatusDisconnected = "устройство отключено";
        public string DevicesNotFount = "Устройств не обнаружено";
        public string NoInfo = "Не удалось считать информацию об устройстве";
        public string ConnectFiled = "Не удалось подключиться к устройству";
        public string ConnectionLost = "Соединение разорвано";
    }
}
