/*
 * Builds the device diagnostic page: ReadStatus polls a fixed-size binary report over Modbus into
 * the public Report struct, and Print renders it as text covering uptime, traffic counters, socket
 * states, extension devices, timing, memory, voltages and error bits. The two share Report plus
 * the ReportValid and ReportUpdate flags; Print acts only when ReportUpdate is set and clears it.
 * Reads are throttled to one per 20 ms and redraws to one per 100 ms, each guarded against a clock
 * moving backwards. RichTextBoxFormatting sets RichTextBox line spacing through a Win32 message
 * for this control and PRP.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net;

namespace NorreTo.Controls.Diagnostic
{
    public partial class Status : UserControl
    {
        /// <summary>
        /// Field order, sizes and Pack = 4 must match the device reply, since ReadStatus derives
        /// both the request length and the expected reply length from Marshal.SizeOf of this
        /// struct. As declared it comes to 244 bytes: 64 for the eight 64-bit counters, 96 for the
        /// eight 12-byte socket entries, 20 for the two 10-byte arrays and 64 for the remaining
        /// scalars, so adding or resizing a field changes the request.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct TDiagnosticReport
        {
            public UInt64 RS1Rx;
            public UInt64 RS2Rx;
            public UInt64 RS1Tx;
            public UInt64 RS2Tx;
            public UInt64 EthRx;
            public UInt64 EthTx;
            public UInt64 USBRx;
            public UInt64 USBTx;
            public UInt32 Uptime;//Время работы устройства с включения [секунды]
            public UInt32 DICount;
            public UInt32 DOCount;
            public UInt16 FiltersTime;
            public UInt16 FiltersTimeMax;
            public Single MainCycleTimeAv;
            public Single MainCycleTimeMax;
            /// <summary>
            /// Exactly eight entries are marshalled; Print labels them by index as four general
            /// sockets, two HTTP sockets and the FTP control and data sockets.
            /// </summary>
            [MarshalAs (UnmanagedType.ByValArray, SizeConst = 8)]
            public TSocketsInfo[] Clients;
            public UInt32 Errors;
            public UInt32 ErrorsReserv;
            public UInt32 Status;
            public UInt32 DspErrorCnt;
            public UInt16 AuthBlockTime;
            public Byte V12P;
            public Byte V12M;
            public UInt32 SdramUsage;
            public UInt32 LifeTime;
            public Int16 Reserv;
            public Int16 ExtCount;
            /// <summary>
            /// Print reads only the first ExtCount entries of ExtTypes and ExtStatus; each byte
            /// indexes extTypes or extStatus.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public Byte[] ExtTypes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public Byte[] ExtStatus;
            public Int64 ExtPollCycleTime;
        }
        /// <summary>
        /// Indexed by bit number of Report.Errors: entry i is printed when bit i is set, so the 32
        /// entries cover every bit of the field and their order must follow the device bit layout;
        /// bits 11 to 13 are labelled Reserv.
        /// </summary>
        public static string[] Errors ={
            Locale.Diagnostic.ErrMRAM,
            Locale.Diagnostic.ErrEth,
            Locale.Diagnostic.ErrRTC,
            Locale.Diagnostic.ErrVBat,
            Locale.Diagnostic.ErrPass,
            Locale.Diagnostic.ErrSDCard,
            Locale.Diagnostic.ErrSync,
            Locale.Diagnostic.ErrExtDev,
            Locale.Diagnostic.ErrExtTU,
            Locale.Diagnostic.ErrNtp1,
            Locale.Diagnostic.ErrNtp2,
            "Reserv",
            "Reserv",
            "Reserv",
            Locale.Diagnostic.ErrQrWrite,
            Locale.Diagnostic.ErrSVInvalid,
            Locale.Diagnostic.ErrDSP,
            Locale.Diagnostic.ErrADC,
            Locale.Diagnostic.ErrSVEth,
            Locale.Diagnostic.ErrSVMissing,
            Locale.Diagnostic.ErrSVSync,
            Locale.Diagnostic.ErrSVUseReserv,
            Locale.Diagnostic.ErrMagneticFieldSensor,
            Locale.Diagnostic.ErrMagneticFieldDetected,
            Locale.Diagnostic.ErrEtAdcPower,
            Locale.Diagnostic.ErrEt12vp,
            Locale.Diagnostic.ErrEt12vm,
            Locale.Diagnostic.ErrDSPID,
            Locale.Diagnostic.ErrDspPrpLinkA,
            Locale.Diagnostic.ErrDspPrpLinkB,
            Locale.Diagnostic.ErrDspPrpSwapAB,
            Locale.Diagnostic.ErrDspPrpSwapBA,
        };
        /// <summary>
        /// Indexed by an ExtStatus byte; values past the end print as ?.
        /// </summary>
        readonly String[] extStatus ={ "OK", Locale.Diagnostic.ExtNoAnswer, Locale.Diagnostic.ExtErrCRC, Locale.Diagnostic.ExtWrongAnswer, Locale.Diagnostic.ExtErrIdMismatch };
        /// <summary>
        /// Indexed by an ExtTypes byte, so the order must follow the device type codes; codes past
        /// the end print as ?.
        /// </summary>
        public static readonly string[] extTypes = 
        {
            Locale.Brand.DeviceNameEnmv + "1-0-3",
            Locale.Brand.DeviceNameEnmv + "1-4-3",
            Locale.Brand.DeviceNameEnmv + "2",
            Locale.Brand.DeviceNameEnmv + "1-16-3",
            Locale.Brand.DeviceNameEnmv + "1-16-6",
            Locale.Brand.DeviceNameEnmv + "1-24-0",
            Locale.Brand.DeviceNameEnmv + "1-0-22",
            Locale.Brand.DeviceNameEnmv + "1-6-3",
            Locale.Brand.DeviceNameEnmv + "1-8x8",
            Locale.Brand.DeviceNameEnmv + "1-8P-2T",
            "ITS",
            "ZNOI",
            Locale.Brand.DeviceNameEnmv + "1-16P0",
            Locale.Brand.DeviceNameEnmv + "1-8-3",
            Locale.Brand.DeviceNameEnmv + "1-16-0",
            Locale.Brand.DeviceNameEnmv + "1-0-18",
            Locale.Brand.DeviceNameEnmv + "1-8x0",
            Locale.Brand.DeviceNameEnmv + "1-8P-0",
            Locale.Brand.DeviceNameEnmv + "1-32-0",
            Locale.Brand.DeviceNameEnmv + "1-0-36",
            Locale.Brand.DeviceNameEnmv + "1-16-12",
            Locale.Brand.DeviceNameEnmv + "1-8-24",
            Locale.Brand.DeviceNameEnmv + "1-16-18",
            Locale.Brand.DeviceNameEnmv + "1-24-6",
        };
        /// <summary>
        /// Each entry is 12 bytes: the 4-byte IP, two single bytes and three 16-bit fields; Status
        /// indexes Print's Statuses table and Protocol its Protocols table, with 253 shown as FTP.
        /// </summary>
        public struct TSocketsInfo
        {
            public UInt32 IP;
            public Byte Status;
            public Byte Protocol;
            public UInt16 Timeout;
            public UInt16 LocalPort;
            public UInt16 RemotePort;
        }
        public TDiagnosticReport Report = new TDiagnosticReport();
        /// <summary>
        /// ReportValid says whether the last read decoded; ReportUpdate marks a result Print has
        /// not shown yet.
        /// </summary>
        public bool ReportValid = false, ReportUpdate = false;
        /// <summary>
        /// Both start at DateTime's minimum value, so neither the first read nor the first print is
        /// throttled.
        /// </summary>
        DateTime ReportTimestamp = new DateTime(), ReportPrintTimestamp = new DateTime();
        public Status()
        {
            InitializeComponent();
            RichTextBoxFormatting.SetLineFormat(rtbDiagnostic, 220);
            // Setting both flags on a zeroed Report lets the constructor's Print draw a
            // placeholder page: the default struct has null arrays, so Clients is allocated for
            // Print's loop, and protocol 200 lies past the Protocols table, making every socket
            // row show - as protocol and, with status 0, Closed with no client address.
            ReportUpdate = true;
            ReportValid = true;
            Report.Clients = new TSocketsInfo[8];
            for (int i = 0; i < Report.Clients.Length; i++)
            {
                Report.Clients[i].Protocol = 200;
            }
            Print();
        }
        public void ReadStatus()
        {
            int len = Marshal.SizeOf(typeof(TDiagnosticReport));
            // The last byte is the struct size in 16-bit words, 244 / 2 = 122 with the current
            // layout.
            byte[] RequestDiagnostic = { 0x01, 0x64, 0x01, 0x00, 0x00, (byte)(len / 2) };
            // A negative elapsed time means the clock went back; resetting the stamp keeps the 20
            // ms throttle from blocking reads until the clock catches up.
            if (DateTime.Now.Subtract(ReportTimestamp).TotalMilliseconds < 0)
                ReportTimestamp = DateTime.Now;
            if (DateTime.Now.Subtract(ReportTimestamp).TotalMilliseconds < 20) return;
            ReportTimestamp = DateTime.Now;
            int ln = Modbus.Request(RequestDiagnostic);
            // A good reply is the struct plus 5 extra bytes, 249 with the current layout; anything
            // else marks the report invalid but still sets ReportUpdate so Print shows the
            // unsupported message.
            if (ln != len + 5)
            {
                ReportUpdate = true;
                ReportValid = false;
                return;
            }
            // Report keeps its previous contents unless the reply length matched.
            Transform.CreateStruct(3, ref Report);
            ReportUpdate = true;
            ReportValid = true;
        }
        public void Print()
        {
            if (!ReportUpdate) return;
            if (DateTime.Now.Subtract(ReportPrintTimestamp).TotalMilliseconds < 0)
                ReportPrintTimestamp = DateTime.Now;
            // When throttled, ReportUpdate stays set, so a later call still prints the pending
            // result.
            if (DateTime.Now.Subtract(ReportPrintTimestamp).TotalMilliseconds < 100) return;
            ReportPrintTimestamp = DateTime.Now;
            ReportUpdate = false;
            if (!ReportValid)
            {
                rtbDiagnostic.Text = Locale.Diagnostic.DiagnosticUnsupported;
                return;
            }
            StringBuilder sb = new StringBuilder();
            // LifeTime and Uptime hold seconds; multiplying by 10,000,000 gives TimeSpan ticks of
            // 100 ns, so 90061 seconds prints as 1 day 01 h 01 m 01 s, with days not zero-padded.
            TimeSpan LifeTime = new TimeSpan((Int64)Report.LifeTime*10000000);
            sb.Append(Locale.Diagnostic.StatusLifeTime + ":\t");
            sb.Append(String.Format("{0}{1} ", LifeTime.Days, Locale.Units.Day));
            sb.Append(String.Format("{0:00}{1} ", LifeTime.Hours, Locale.Units.Hour));
            sb.Append(String.Format("{0:00}{1} ", LifeTime.Minutes, Locale.Units.Minute));
            sb.Append(String.Format("{0:00}{1}", LifeTime.Seconds, Locale.Units.Second));
            sb.AppendLine();
            TimeSpan Uptime = new TimeSpan((Int64)Report.Uptime*10000000);
            sb.Append(Locale.Diagnostic.StatusUptime + ":\t");
            sb.Append(String.Format("{0}{1} ", Uptime.Days, Locale.Units.Day));
            sb.Append(String.Format("{0:00}{1} ", Uptime.Hours, Locale.Units.Hour));
            sb.Append(String.Format("{0:00}{1} ", Uptime.Minutes, Locale.Units.Minute));
            sb.Append(String.Format("{0:00}{1}\r\n", Uptime.Seconds, Locale.Units.Second));
            sb.AppendLine();
            sb.AppendLine(String.Format("          \t {0,22} \t {1,22}",Locale.Diagnostic.StatusCntRx,Locale.Diagnostic.StatusCntTx));
            sb.AppendLine(String.Format("RS-485-1: \t {0,22:n0} \t {1,22:n0}", Report.RS1Rx, Report.RS1Tx));
            sb.AppendLine(String.Format("RS-485-2: \t {0,22:n0} \t {1,22:n0}", Report.RS2Rx, Report.RS2Tx));
            sb.AppendLine(String.Format("Ethernet: \t {0,22:n0} \t {1,22:n0}", Report.EthRx, Report.EthTx));
            sb.AppendLine(String.Format("USB:      \t {0,22:n0} \t {1,22:n0}", Report.USBRx, Report.USBTx));
            sb.AppendLine();
            sb.Append("           \t ");
            sb.Append(String.Format("{0,-9}\t ", Locale.Diagnostic.SocketProtocol));
            sb.Append(String.Format("{0,-9}\t ", Locale.Diagnostic.SocketPort));
            sb.Append(String.Format("{0,-12}\t ", Locale.Diagnostic.SocketState));
            sb.Append(Locale.Diagnostic.SocketClient + "\r\n");
            sb.AppendLine();
            String[] Protocols = {
                "HTTP",
                "IEC-104",
                "ModbusTCP",
                "ModbusRTU",
                "IEC-61850",
                "RS-TCP",
                "IEC-101",
                "SET-4TM",
                Locale.Diagnostic.ProtocolSpodes,
                "C37",
            };
            String[] Statuses = { 
                "Closed",
                "Listening",
                "SynSent",
                "SynRecd",
                "Established",
                "FinWait1",
                "FinWait2",
                "CloseWait",
                "Closing",
                "LashAck",
                "TimeWait",
            };
            // Rows are labelled by slot index: 0 to 3 as numbered sockets, 4 and 5 as HTTP 1 and
            // 2, 6 and 7 as FTP control and data.
            for (int i = 0; i < Report.Clients.Length; i++)
            {
                String Pos = "?";
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        Pos = String.Format("{0} {1}   \t", Locale.Diagnostic.Socket, i + 1);
                        break;
                    case 4:
                    case 5:
                        Pos = String.Format("HTTP {0}     \t", i - 3);
                        break;
                    case 6:
                        Pos = "FTP Ctrl \t";
                        break;
                    case 7:
                        Pos = "FTP Data \t";
                        break;
                }
                // Protocol codes past the table print as -, except 253, which is shown as FTP; the
                // port is labelled UDP only for IEC-101.
                String ProtocolName = Report.Clients[i].Protocol < Protocols.Length ? Protocols[Report.Clients[i].Protocol] : "-";
                if (Report.Clients[i].Protocol == 253) ProtocolName = "FTP";
                String Port = String.Format("{0} {1}", ProtocolName == "IEC-101" ? "UDP" : "TCP", Report.Clients[i].LocalPort);
                // A status past the Statuses table falls back to entry 0, Closed.
                String State = Statuses[Report.Clients[i].Status < Statuses.Length ? Report.Clients[i].Status : 0];
                String IP = String.Format("{0}:{1}", new IPAddress(Report.Clients[i].IP), Report.Clients[i].RemotePort);
                if (Report.Clients[i].Status < 4) IP = "-";
                // For IEC-101 a nonzero Timeout is appended to the state text.
                if (ProtocolName == "IEC-101" && Report.Clients[i].Timeout != 0) State += " " + Report.Clients[i].Timeout;
                sb.AppendLine(String.Format("{0} {1,-9}\t {2,-9} \t {3,-12}\t {4}", Pos, ProtocolName, Port, State, IP));
            }
            sb.AppendLine();
            // The block is printed only when extension devices are reported, one numbered row per
            // device up to ExtCount.
            if (Report.ExtCount != 0)
            {
                sb.AppendLine(Locale.Diagnostic.ExtDevices);
                sb.AppendLine(String.Format("\t #{0,20}{1,20}", Locale.Diagnostic.ExtType, Locale.Diagnostic.ExtStatus));
                for (int i = 0; i < Report.ExtCount; i++)
                {
                    String type = Report.ExtTypes[i] < extTypes.Length ? extTypes[Report.ExtTypes[i]] : "?";
                    String status = Report.ExtStatus[i] < extStatus.Length ? extStatus[Report.ExtStatus[i]] : "?";
                    sb.AppendLine(String.Format("\t{0,2}{1,20}{2,20}", i + 1, type, status));
                }
                // Integer division by 200 truncates, so 1999 prints as 9.
                sb.AppendLine(String.Format("\t{0}: {1} {2}", Locale.Diagnostic.ExtPollingTime, Report.ExtPollCycleTime / 200, Locale.Units.Millisecond));
                sb.AppendLine();
            }
            sb.AppendLine(String.Format("{0,-40}\t {1,6}  {2}", Locale.Diagnostic.TimeFilters + ":", Report.FiltersTime, Locale.Units.Microsecond));
            sb.AppendLine(String.Format("{0,-40}\t {1,6}  {2}", Locale.Diagnostic.TimeFiltersMax + ":", Report.FiltersTimeMax,Locale.Units.Microsecond));
            sb.AppendLine(String.Format("{0,-40}\t {1,6:0.0}  {2}", Locale.Diagnostic.TimeMainAverage + ":", Report.MainCycleTimeAv,Locale.Units.Microsecond));
            sb.AppendLine(String.Format("{0,-40}\t {1,6:0.0}  {2}", Locale.Diagnostic.TimeMainMax + ":", Report.MainCycleTimeMax,Locale.Units.Microsecond));
            sb.AppendLine();
            // Usage is shown in kB against a fixed 32768; 1048576 bytes prints as 1024.0.
            sb.AppendLine(String.Format("{0}: {1:0.0} / 32768 {2}",Locale.Diagnostic.MemUsage, (Report.SdramUsage / 1024.0),Locale.Units.kbyte));
            sb.AppendLine();
            sb.AppendLine(String.Format("Vbat: \t {0:0.000} V", MetersID.Meter(MetersID.ID.Vbat)));
            sb.AppendLine(String.Format("T:    \t {0:0.00} °C", MetersID.Meter(MetersID.ID.T)));
            // The supply voltages appear only when Device.info.dsp is 2; each byte is scaled by 3
            // × 4 / 256, so 128 prints as 6.0 V.
            if (Device.info.dsp == 2)
            {
                sb.AppendLine(String.Format("+12V: \t {0:0.0} V", Report.V12P / 256.0 * 3 * 4));
                // Readings of 0 or 1 scale to 0.0 and get a space instead of the minus sign.
                sb.AppendLine(String.Format("-12V: \t{0}{1:0.0} V", Report.V12M < 2 ? " " : "-", Report.V12M / 256.0 * 3 * 4));
            }
            sb.AppendLine();
            sb.AppendLine(Locale.Diagnostic.DeviceErrors + ":");
            for (int i = 0; i < Errors.Length; i++)
            {
                // Bit i selects Errors[i]; for i = 31 the shift yields a negative int, but both
                // operands widen to long and the test still picks out the top bit.
                if ((Report.Errors & (0x01 << i)) != 0)
                {
                    // With the password error bit set and AuthBlockTime nonzero, the remaining
                    // block time is shown as AuthBlockTime × 262 / 1000 in integer arithmetic, so
                    // 100 prints as 26 seconds.
                    if (i == 4 && Report.AuthBlockTime != 0)
                    {
                        sb.AppendLine(String.Format("\t{0}. {1}: {2} {3}\r\n", Errors[i],
                            Locale.IO.AuthBlockElasped,
                            Report.AuthBlockTime * 262 / 1000,
                            Locale.Units.Second));
                    }
                    else
                    {
                        sb.AppendLine("\t" + Errors[i]);
                    }
                }
            }
            // The no-errors line tests the whole field, so a set reserved bit also suppresses it
            // and prints Reserv instead.
            if (Report.Errors == 0) sb.AppendLine("\t" + Locale.Diagnostic.NoErrors);
            rtbDiagnostic.Text = sb.ToString();
            // The new text is deselected, and focus moves to tbFocus if the box held it.
            rtbDiagnostic.DeselectAll();
            if (rtbDiagnostic.Focused) tbFocus.Focus();
        }
    }

    /// <summary>
    /// Sends the Win32 paragraph-format message to a RichTextBox to set its line spacing; used by
    /// the Status and PRP constructors.
    /// </summary>
    public class RichTextBoxFormatting
    {
        [DllImport("user32", CharSet = CharSet.Auto)]
        private extern static IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, ref PARAFORMAT lParam);

        /// <summary>
        /// Fields follow the Win32 PARAFORMAT2 layout, and cbSize tells the control which structure
        /// it receives, so fields must not be reordered or removed.
        /// </summary>
        private struct PARAFORMAT
        {
            public int cbSize;
            public uint dwMask;
            public Int16 wNumbering;
            public Int16 wReserved;
            public int dxStartIndent;
            public int dxRightIndent;
            public int dxOffset;
            public Int16 wAlignment;
            public Int16 cTabCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] rgxTabs;
            public int dySpaceBefore;
            public int dySpaceAfter;
            public int dyLineSpacing;// used when bLineSpacingRule == 3,4,5
            public Int16 sStyle;
            public byte bLineSpacingRule;// values 0-5
            public byte bOutlineLevel;
            public Int16 wShadingWeight;
            public Int16 wShadingStyle;
            public Int16 wNumberingStart;
            public Int16 wNumberingStyle;
            public Int16 wNumberingTab;
            public Int16 wBorderSpace;
            public Int16 wBorderWidth;
            public Int16 wBorders;
        }

        public static void SetLineFormat(RichTextBox textbox, int space)
        {
            PARAFORMAT fmt = new PARAFORMAT();
            // Marshal.SizeOf gives the unmanaged size, including the 32-entry tab array, as cbSize
            // requires.
            fmt.cbSize = Marshal.SizeOf(fmt);
            // space is passed unchanged; both callers use 220, and rule 4 is one of the values the
            // field comment lists as using dyLineSpacing.
            fmt.dyLineSpacing = space;
            fmt.bLineSpacingRule = 4;
            fmt.dwMask = 384u;
            // Reading textbox.Handle creates the window handle if it does not exist yet, so this
            // works from a constructor.
            SendMessage(new HandleRef(textbox, textbox.Handle), 1095, 4, ref fmt);
            typeof(System.Windows.Forms.DataGridView).InvokeMember(
                    "DoubleBuffered",
                    System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                    null,
                    textbox,
                    new object[] { true }
                );
        }
    }
}
