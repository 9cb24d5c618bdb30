/*
 * A WinForms control that loads a firmware file of Motorola S-record style lines into a 1 MB
 * memory image, checks it against a checksum carried in the file, shows its version, size and
 * date, and sends it to a device. TestFile calls Parse, which fills mem, kbytes, crc, version,
 * revision and verified; the Update button re-runs TestFile and goes on only when verified is
 * true. UpdateFirmware sends a start request, then calls WriteBlock for each 128-byte block of
 * every used kilobyte between fwStart and fwEnd, then sends the computed checksum. The Cancel
 * button sets updateCancel, which both the block loop and the retry loop check.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace NorreTo.Controls.Service
{
    public class Firmware : UserControl
    {
        /// <summary>
        /// Version text from the S0 header, or an error message that Parse leaves in place of it
        /// when parsing stops early.
        /// </summary>
        private string version;
        private string revision;
        /// <summary>
        /// Set to true only at the very end of Parse, after the checksum matches; it decides
        /// whether btUpdate is enabled.
        /// </summary>
        private bool verified;
        /// <summary>
        /// These are kilobyte indices, not byte addresses: 0x040 is byte 65536 and 0x400 is the 1
        /// MB end, so only pages in that range are summed and sent.
        /// </summary>
        const int fwStart = 0x040;
        const int fwEnd = 0x400;
        /// <summary>
        /// Byte image indexed directly by record address; it is pre-filled with 0xFF, so gaps
        /// inside a used page are summed and sent as 0xFF.
        /// </summary>
        private byte[] mem;
        /// <summary>
        /// One flag per 1 KB page of mem, set when any data record writes into that page.
        /// </summary>
        private bool[] kbytes;
        /// <summary>
        /// Weighted sum computed in Parse and sent to the device after the last block.
        /// </summary>
        private ulong crc;
        bool updateCancel = false;

        #region Инициализация
        public Firmware()
        {
            InitializeComponent();
            bindingSource1.DataSource = Locale.Service;
            // Checks the remembered firmware path at startup, so the labels and the Update button
            // match it.
            TestFile(Config.cfg.firmware);
        }
        #endregion

        /// <summary>
        /// Sends the 128 bytes of mem starting at adr, addressed by block number: adr 0x10080 gives
        /// adr8 0x201, so crq[2]=0x02 and crq[3]=0x01. An IOException is retried without limit
        /// until the request succeeds or the update is cancelled.
        /// </summary>
        private void WriteBlock(int adr)
        {
            int adr8 = adr >> 7;
            byte[] crq = new byte[256];
            int err = 0;
            bool needReconnect = false;
            bool need;
            int n;
            n = 0;
            do
            {
                need = false;
                // Cancelling returns quietly without an exception, so the caller must test
                // updateCancel itself after each block.
                if (updateCancel || Form1.closed) return;
                try
                {
                    if (needReconnect)
                    {
                        // CSD.Connect runs only for a COM connection with comCsd set; OpenDevice
                        // runs on every reconnect.
                        if ((Config.cfg.connect == ConnectType.COM) && Config.cfg.comCsd)
                        {
                            Program.form1.SetStatus("CSD - " + Locale.IO.StatusConnectProcess + "...");
                            CSD.Connect();
                        }
                        needReconnect = false;
                        Program.form1.OpenDevice();
                    }
                    crq[0] = 0x01;
                    crq[1] = 0x68;
                    crq[2] = (byte)(adr8 >> 8);
                    crq[3] = (byte)adr8;
                    crq[4] = 0x0b;
                    crq[5] = 0x80;
                    Array.Copy(mem, adr, crq, 6, 128);
                    n = 128 + 6;
                    Modbus.Transaction(crq, ref n);
                    need = false;
                }
                catch (IOException exception)
                {
                    // err counts failures since the last reconnect; on the fifth failure the next
                    // attempt reconnects first and the count starts again from zero.
                    Program.form1.SetStatus(string.Format("{0} ({1})", exception.Message, err));
                    err += 1;
                    if (err >= 5)
                    {
                        needReconnect = true; err = 0;
                    }
                    need = true;
                }
            }
            while (need);
            // The reply is read from crq after the transaction: a set high bit in the function
            // byte means the device refused the block, and crq[2] holds its error code.
            if ((crq[1] & 0x80) != 0) throw new IOException(string.Format("{0}\r\n{1}: {2}", Locale.Service.FWSendErr, Locale.IO.ErrorCode, crq[2]));
        }

        /// <summary>
        /// Returns the text to show when the update finishes, or an empty string when it is
        /// cancelled. Failures are thrown as IOException with a localized message.
        /// </summary>
        private string UpdateFirmware()
        {
            // restartCode is also reused after the blocks with function byte 0x0C. Bytes 6 to 13
            // of crc16Check are zero until the checksum is copied in.
            byte[] restartCode = new byte[] { 0x01, 0x68, 0x00, 0x00, 0x0A, 0x00 };
            byte[] crc16Check = new byte[] { 0x01, 0x68, 0x00, 0x00, 0x0D, 0x08, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            // avTime is a ring of the last 32 block times. Each estimate averages the four middle
            // values of a sorted copy (indices 14 to 17), so a few slow retries barely move it.
            long[] avTime = new long[32];
            long[] avTime2 = new long[32];
            int avPos = 0;

            if (Config.cfg.accessLevel < 2) throw new IOException(Locale.IO.NeedAccessLevel2);
            // A reply length of 8 counts as success; otherwise Modbus.data[2] is reported as the
            // error code.
            if (Modbus.Request(restartCode) != 8)
                throw new IOException(string.Format("{0}\r\n{1}: {2}", Locale.Service.FWUpdateStartErr, Locale.IO.ErrorCode, Modbus.data[2]));
            // Each used kilobyte is 8 blocks of 128 bytes, so 3 used pages give count 24.
            int count = 0;
            for (int i = fwStart; i < fwEnd; i++)
            {
                if (!kbytes[i]) continue;
                count += 8;
            }
            updateCancel = false;
            Stopwatch stopWatch = new Stopwatch();
            int sentBlocks = 0;
            for (int k = fwStart; k < fwEnd; k++)
            {
                if (!kbytes[k]) continue;
                for (int l = 0; l < 1024; l += 128)
                {
                    stopWatch.Stop();
                    stopWatch.Reset();
                    stopWatch.Start();
                    WriteBlock(k * 1024 + l);
                    stopWatch.Stop();
                    // The first timing fills every slot, so the sorted middle is meaningful from
                    // the first block.
                    if (sentBlocks == 0)
                    {
                        for (int i = 0; i < avTime.Length; i++) avTime[i] = stopWatch.ElapsedTicks;
                    }
                    else
                        avTime[avPos++] = stopWatch.ElapsedTicks;
                    if (avPos >= avTime.Length) avPos = 0;
                    avTime.CopyTo(avTime2, 0);
                    Array.Sort(avTime2);
                    double avg = 0;
                    for (int i = 0; i < 4; i++) avg += avTime2[avTime2.Length / 2 - 2 + i];
                    avg /= 4;

                    // Seconds left = blocks not yet counted × average ticks ÷ Stopwatch.Frequency,
                    // rounded. With count 24, sentBlocks 4 and avg one tenth of Frequency, that is
                    // 20 × 0.1 = 2 seconds.
                    TimeSpan timeLeft = new TimeSpan(0, 0, (int)((count - sentBlocks) * avg / Stopwatch.Frequency + 0.5));
                    // Checked after a block has been written, so a cancel leaves the device with
                    // part of the image.
                    if (updateCancel || Form1.closed) return "";

                    sentBlocks++;
                    Program.form1.SetStatus(string.Format("{0}... {1:0.0}% {2}: {3}", Locale.Service.FWSendStatus, sentBlocks * 100.0 / count, Locale.Service.FWSendElasped, timeLeft));
                    Program.form1.SetProgress(sentBlocks * 100.0 / count);
                }
            }

            // Copies the 8 bytes of crc, in BitConverter byte order, into bytes 6 to 13 of the
            // request.
            BitConverter.GetBytes(crc).CopyTo(crc16Check, 6);
            if (Modbus.Request(crc16Check) != 8)
            {
                // Error 8 gets its own message, and error 7 reports a bad file. Error 2 leads to a
                // 0x0C request instead; if that succeeds the method still returns the success
                // text.
                if (Modbus.data[2] == 8)
                    throw new IOException(Locale.Service.FWUpdateStartErr + "\r\n" + Locale.Service.FWEmulatorUpdate);
                else if (Modbus.data[2] == 2)
                {
                    restartCode[4] = 0x0c;
                    if (Modbus.Request(restartCode) != 8)
                        throw new IOException(string.Format("{0}\r\n{1}: {2}", Locale.Service.FWUpdateStartErr, Locale.IO.ErrorCode, Modbus.data[2]));
                }
                else
                {
                    string err = string.Format("{0}: {1}", Locale.IO.ErrorCode, Modbus.data[2]);
                    if (Modbus.data[2] == 7) err = Locale.Service.FWHexBad;
                    throw new IOException(Locale.Service.FWUpdateStartErr + "\r\n" + err);
                }
            }
            return Locale.Service.FWSendOK;
        }

        /// <summary>
        /// Assumes both characters are hex digits: values from 'a' up count as lowercase, from 'A'
        /// up as uppercase, anything lower as a digit. For 'b','7' the result is 11 × 16 + 7 = 183.
        /// </summary>
        private byte HexToByte(char c1, char c2)
        {
            byte b1;
            byte b2;
            if (c1 >= 'a')
                b1 = (byte)(c1 - 'a' + 10);
            else if (c1 >= 'A')
                b1 = (byte)(c1 - 'A' + 10);
            else
                b1 = (byte)(c1 - '0');

            if (c2 >= 'a')
                b2 = (byte)(c2 - 'a' + 10);
            else if (c2 >= 'A')
                b2 = (byte)(c2 - 'A' + 10);
            else
                b2 = (byte)(c2 - '0');
            return (byte)(b1 * 16 + b2);
        }
        /// <summary>
        /// Rebuilds mem, kbytes, version, revision and crc from the file. Any parse error writes a
        /// message into version and returns early, leaving verified false.
        /// </summary>
        private void Parse(string file)
        {
            int lineN = 0;
            string mhxCrc = "";
            mem = new byte[1024 * 1024];
            kbytes = new bool[0x400];
            for (int i = 0; i < mem.Length; i++)
                mem[i] = 0xFF;
            version = "";
            revision = "";
            using (StreamReader stream = File.OpenText(file))
            {
                string line = string.Empty;
                while ((line = stream.ReadLine()) != null)
                {
                    lineN++;
                    if (line.Length < 4) continue;
                    if (line[0] != 'S') continue;
                    if (line[1] == '0')
                    {
                        if ((line.Substring(2, 2) == "0F") && (line.Length == 0x1A) && (lineN == 1))
                        {
                            if (line.Substring(0, 16).ToUpper() != "S00F455301014553")
                            {
                                version = Locale.Service.FWHexOtherDevice;
                                return;
                            }
                            int val;
                            if (int.TryParse(line.Substring(0x10, 8), NumberStyles.HexNumber, null, out val) == false)
                            {
                                version = string.Format("{0} ({1} {2})", Locale.Service.FWParseError, Locale.Service.FWParseLine, lineN);
                                return;
                            }
                            version = string.Join(".", BitConverter.GetBytes(val).Select(x => x.ToString()).Reverse().ToArray());
                        }
                        // A 16-character S0 record holds 5 bytes: the first four form an Int32 and
                        // a nonzero fifth adds "+". For example, bytes 2A 00 00 00 01 give "
                        // rev.42+".
                        if (line.Substring(2, 2) == "10" && line.Length == 0x10)
                        {
                            byte[] s = new byte[5];
                            for (int i = 0; i < s.Length; i++)
                            {
                                if (byte.TryParse(line.Substring(4 + i * 2, 2), NumberStyles.HexNumber, null, out s[i]) == false)
                                {
                                    s = null;
                                    break;
                                }
                            }
                            if (s != null)
                                revision = string.Format(" rev.{0}{1}", BitConverter.ToInt32(s, 0), (s[4] == 0) ? "" : "+");
                        }
                        // The "08" S0 record carries the expected checksum as 16 hex characters,
                        // kept as text for the comparison below.
                        if (line.Substring(2, 2) == "08")
                            mhxCrc = line.Substring(4, 16);
                        continue;
                    }
                    int numberOfBytes;
                    // S2 records carry 3-byte addresses and S3 records 4-byte ones; S1 and other
                    // types are skipped.
                    if (line[1] == '2') numberOfBytes = 3;
                    else
                    {
                        if (line[1] == '3') numberOfBytes = 4;
                        else continue;
                    }

                    int len;
                    if (int.TryParse(line.Substring(2, 2), NumberStyles.HexNumber, null, out len) == false)
                    {
                        version = string.Format("{0} ({1} {2})", Locale.Service.FWParseError, Locale.Service.FWParseLine, lineN);
                        return;
                    }
                    // The length field counts address, data and the trailing byte. An S2 line with
                    // 0x14 must be 44 characters long and holds 20 − 3 − 1 = 16 data bytes.
                    if (line.Length != len * 2 + 4)
                    {
                        version = string.Format("{0} ({1} {2})", Locale.Service.FWParseError, Locale.Service.FWParseLine, lineN);
                        return;
                    }
                    int adr;
                    if (int.TryParse(line.Substring(4, numberOfBytes * 2), NumberStyles.HexNumber, null, out adr) == false)
                    {
                        version = string.Format("{0} ({1} {2})", Locale.Service.FWParseError, Locale.Service.FWParseLine, lineN);
                        return;
                    }
                    // Data must start at or above 65536 and end within the 1 MB image, which also
                    // keeps every index into mem in range.
                    if (adr < 65536 || (adr + len - numberOfBytes - 1 > 1048576))
                    {
                        version = string.Format("{0} ({1} {2})", Locale.Service.FWParseError, Locale.Service.FWParseLine, lineN);
                        return;
                    }

                    int i1 = 4 + numberOfBytes * 2;
                    for (int i = 0; i < (len - numberOfBytes - 1); i++)
                    {
                        // adr >> 10 is the kilobyte page being written, and its kbytes flag is
                        // set.
                        int t = adr >> 10;
                        mem[adr] = HexToByte(line[i1], line[i1 + 1]);
                        kbytes[t] = true;
                        adr++; i1 += 2;
                    }
                }
            }
            // A file with no checksum record is never verified.
            if (mhxCrc == "")
            {
                version = Locale.Service.FWParseNoCrc;
                return;
            }
            // crc sums each byte of the used pages times 7^k, where k counts bytes across used
            // pages only, and wraps modulo 2^64. If the first two bytes are 0x12 and 0x34, that
            // gives 18 + 52 × 7 = 382.
            crc = 0;
            ulong n = 1;
            for (int i = fwStart; i < fwEnd; i++)
            {
                if (kbytes[i] == false) continue;
                for (int j = 0; j < 1024; j++)
                {
                    crc += mem[i * 1024 + j] * n; n = n * 7;
                }
            }
            // The comparison is exact text, so the file's checksum digits must be uppercase and in
            // BitConverter byte order.
            string mhxCalcCrc = string.Join("", BitConverter.GetBytes(crc).Select(x => x.ToString("X2")).ToArray());
            if (mhxCrc != mhxCalcCrc)
            {
                version = Locale.Service.FWFileCorrupt;
                return;
            }

            verified = true;
            return;
        }

        /// <summary>
        /// verified is cleared first, so a missing or bad file always leaves btUpdate disabled. The
        /// version label turns red when checking fails, and size is whole kilobytes (1500 bytes
        /// shows "1 kb").
        /// </summary>
        public void TestFile(string name)
        {
            verified = false;
            if (File.Exists(name))
            {
                Parse(name);
                lbVersion.Text = version + revision;
                lbVersion.ForeColor = verified ? SystemColors.ControlText : Color.Red;
                lbFile.Text = name; lbFile.ForeColor = SystemColors.ControlText;
                FileInfo fi = new FileInfo(name);
                lbSize.Text = (fi.Length / 1024).ToString() + " kb";
                lbDate.Text = fi.LastWriteTime.ToString();
            }
            else
            {
                // An empty path means no file was chosen; a non-empty path that does not exist is
                // shown in red.
                if ((name == null) || (name == ""))
                {
                    lbFile.Text = Locale.Service.FWFileNotSelected; lbFile.ForeColor = SystemColors.ControlText;
                }
                else
                {
                    lbFile.Text = name + " - " + Locale.Service.FWFileNotExist + "!"; lbFile.ForeColor = Color.Red;
                }
                lbVersion.Text = ""; lbVersion.ForeColor = SystemColors.ControlText;
                lbSize.Text = ""; lbDate.Text = "";
            }
            btUpdate.Enabled = verified;
        }

        private void BtOpenFirmware_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() != DialogResult.OK) return;
            string file = openFileDialog1.FileName;
            // The path is saved before checking, so a file that fails is still remembered.
            Config.cfg.firmware = file; TestFile(file);
        }

        private IContainer components;
        private Button btOpenFirmware;
        private Label lbFileHead;
        private OpenFileDialog openFileDialog1;
        private Label lbVersionHead;
        private Label lbDateHead;
        private Label lbSizeHead;
        private TableLayoutPanel tableLayoutPanel2;
        private Label lbDate;
        private Label lbSize;
        private Label lbVersion;
        private Label lbFile;
        private Button btUpdate;
        private Button btCancel;
        private BindingSource bindingSource1;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btOpenFirmware = new System.Windows.Forms.Button();
            this.lbFileHead = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.lbVersionHead = new System.Windows.Forms.Label();
            this.lbDateHead = new System.Windows.Forms.Label();
            this.lbSizeHead = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lbDate = new System.Windows.Forms.Label();
            this.lbSize = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.Label();
            this.lbFile = new System.Windows.Forms.Label();
            this.btUpdate = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // btOpenFirmware
            // 
            this.btOpenFirmware.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "BtOpenFile", true));
            this.btOpenFirmware.Location = new System.Drawing.Point(11, 103);
            this.btOpenFirmware.Name = "btOpenFirmware";
            this.btOpenFirmware.Size = new System.Drawing.Size(159, 23);
            this.btOpenFirmware.TabIndex = 2;
            this.btOpenFirmware.Text = "Open firmware";
            this.btOpenFirmware.UseVisualStyleBackColor = true;
            this.btOpenFirmware.Click += new System.EventHandler(this.BtOpenFirmware_Click);
            // 
            // lbFileHead
            // 
            this.lbFileHead.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lbFileHead.AutoSize = true;
            this.lbFileHead.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "LbFileHead", true));
            this.lbFileHead.Location = new System.Drawing.Point(3, 5);
            this.lbFileHead.Name = "lbFileHead";
            this.lbFileHead.Size = new System.Drawing.Size(26, 13);
            this.lbFileHead.TabIndex = 1;
            this.lbFileHead.Text = "File:";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "MHX|*.mhx";
            // 
            // lbVersionHead
            // 
            this.lbVersionHead.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lbVersionHead.AutoSize = true;
            this.lbVersionHead.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "LbVersionHead", true));
            this.lbVersionHead.Location = new System.Drawing.Point(3, 28);
            this.lbVersionHead.Name = "lbVersionHead";
            this.lbVersionHead.Size = new System.Drawing.Size(45, 13);
            this.lbVersionHead.TabIndex = 3;
            this.lbVersionHead.Text = "Version:";
            // 
            // lbDateHead
            // 
            this.lbDateHead.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lbDateHead.AutoSize = true;
            this.lbDateHead.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "LbDateHead", true));
            this.lbDateHead.Location = new System.Drawing.Point(3, 74);
            this.lbDateHead.Name = "lbDateHead";
            this.lbDateHead.Size = new System.Drawing.Size(33, 13);
            this.lbDateHead.TabIndex = 4;
            this.lbDateHead.Text = "Date:";
            // 
            // lbSizeHead
            // 
            this.lbSizeHead.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lbSizeHead.AutoSize = true;
            this.lbSizeHead.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "LbSizeHead", true));
            this.lbSizeHead.Location = new System.Drawing.Point(3, 51);
            this.lbSizeHead.Name = "lbSizeHead";
            this.lbSizeHead.Size = new System.Drawing.Size(30, 13);
            this.lbSizeHead.TabIndex = 5;
            this.lbSizeHead.Text = "Size:";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 68F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.lbDate, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.lbSize, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.lbVersion, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.lbFile, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.lbDateHead, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.lbSizeHead, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.lbVersionHead, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lbFileHead, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(432, 92);
            this.tableLayoutPanel2.TabIndex = 24;
            // 
            // lbDate
            // 
            this.lbDate.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lbDate.AutoSize = true;
            this.lbDate.Location = new System.Drawing.Point(71, 74);
            this.lbDate.Name = "lbDate";
            this.lbDate.Size = new System.Drawing.Size(10, 13);
            this.lbDate.TabIndex = 25;
            this.lbDate.Text = "-";
            // 
            // lbSize
            // 
            this.lbSize.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lbSize.AutoSize = true;
            this.lbSize.Location = new System.Drawing.Point(71, 51);
            this.lbSize.Name = "lbSize";
            this.lbSize.Size = new System.Drawing.Size(10, 13);
            this.lbSize.TabIndex = 25;
            this.lbSize.Text = "-";
            // 
            // lbVersion
            // 
            this.lbVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lbVersion.AutoSize = true;
            this.lbVersion.Location = new System.Drawing.Point(71, 28);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(10, 13);
            this.lbVersion.TabIndex = 25;
            this.lbVersion.Text = "-";
            // 
            // lbFile
            // 
            this.lbFile.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lbFile.AutoSize = true;
            this.lbFile.Location = new System.Drawing.Point(71, 5);
            this.lbFile.Name = "lbFile";
            this.lbFile.Size = new System.Drawing.Size(81, 13);
            this.lbFile.TabIndex = 25;
            this.lbFile.Text = "file not selected";
            // 
            // btUpdate
            // 
            this.btUpdate.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "BtUpdateFirmware", true));
            this.btUpdate.Location = new System.Drawing.Point(11, 132);
            this.btUpdate.Name = "btUpdate";
            this.btUpdate.Size = new System.Drawing.Size(159, 23);
            this.btUpdate.TabIndex = 25;
            this.btUpdate.Text = "Update firmware";
            this.btUpdate.UseVisualStyleBackColor = true;
            this.btUpdate.Click += new System.EventHandler(this.BtUpdate_Click);
            // 
            // btCancel
            // 
            this.btCancel.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "BtUpdateFirmwareCancel", true));
            this.btCancel.Location = new System.Drawing.Point(176, 132);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(159, 23);
            this.btCancel.TabIndex = 26;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Visible = false;
            this.btCancel.Click += new System.EventHandler(this.BtCancel_Click);
            // 
            // bindingSource1
            // 
            this.bindingSource1.DataSource = typeof(LocaleService);
            // 
            // Firmware
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btUpdate);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.btOpenFirmware);
            this.Name = "Firmware";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(442, 329);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Re-tests the file because it may have changed since it was chosen. The Cancel button is
        /// laid over the Update button while RunProcess works, and the buttons are restored once it
        /// returns.
        /// </summary>
        private void BtUpdate_Click(object sender, EventArgs e)
        {
            TestFile(Config.cfg.firmware);
            if (!verified) return;
            btOpenFirmware.Enabled = false; btUpdate.Enabled = false;
            btCancel.Left = btUpdate.Left; btCancel.Top = btUpdate.Top;
            btCancel.Width = btUpdate.Width; btCancel.Height = btUpdate.Height;
            btCancel.Visible = true; btCancel.Enabled = true;
            Modbus.RunProcess(UpdateFirmware);
            Program.form1.SetProgress(0);
            btCancel.Visible = false;
            btOpenFirmware.Enabled = true; btUpdate.Enabled = true;
        }

        private void BtCancel_Click(object sender, EventArgs e)
        {
            // Disables itself so repeated clicks do nothing; the flag is read before each block
            // and each retry.
            btCancel.Enabled = false; updateCancel = true;
        }
    }
}
