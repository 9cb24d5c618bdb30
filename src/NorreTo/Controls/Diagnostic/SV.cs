/*
 * Shows the status of up to four sampled-value streams as a text table in a read-only rich text
 * box. ReadStatus queries the device, at most once per 100 ms, checks the reply size and fills the
 * Report struct from it. It also sets two flags that Print reads. Print turns the report into rows
 * padded to per-stream column widths and colours key status words. Callers should invoke
 * ReadStatus before Print, because Print leaves the current text unchanged unless a query happened
 * since the last redraw.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NorreTo.Controls.Diagnostic
{
    public partial class SV : UserControl
    {
        /// <summary>
        /// Sequential layout with Pack 4 makes this struct match the byte image the report is read
        /// from: four header bytes, then four 44-byte StreamInfo records, 180 bytes in all.
        /// ReadStatus uses this size both to build the request and to check the reply.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct SVReport
        {
            /// <summary>
            /// Number of filled records. ReadStatus caps it at 4 because StreamsInfo has only four
            /// entries.
            /// </summary>
            public byte StreamCount;
            public byte UseReservStream;
            public byte NoValidStreams;
            public byte Reserv3;

            /// <summary>
            /// Always four inline records whatever StreamCount says; Print reads only the first
            /// StreamCount of them.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public StreamInfo[] StreamsInfo;
        }

        /// <summary>
        /// Each record is 44 bytes: a 4-byte counter, 34 ID bytes and six single bytes. That total
        /// is a multiple of 4, so Pack 4 adds no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct StreamInfo
        {
            public uint PacketCntError;

            /// <summary>
            /// Fixed 34 bytes. Print decodes them with the system default encoding and strips NUL
            /// characters, so shorter IDs come out trimmed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 34)]
            public byte[] MsvId;

            public byte IsAlive;
            public byte IsSynced;
            public byte IngressPort;
            /// <summary>
            /// Bit field decoded by Print: bit 0 chooses reserve or primary, bits 1–2 give the
            /// validity code, and bit 3 is the test flag.
            /// </summary>
            public byte Status;

            /// <summary>
            /// Filler bytes that keep the record at 44 bytes, so each following record stays at its
            /// offset.
            /// </summary>
            public byte Reserv2;
            public byte Reserv3;
        }

        /// <summary>
        /// Last parsed report. A failed read leaves it unchanged and only clears ReportValid.
        /// </summary>
        private SVReport Report;
        /// <summary>
        /// Tells Print whether the latest query produced a report; when false, Print shows the
        /// old-firmware message.
        /// </summary>
        private bool ReportValid;
        /// <summary>
        /// Set by every ReadStatus call that reaches the device and cleared by Print, so each query
        /// causes at most one redraw.
        /// </summary>
        private bool ReportUpdate;

        public SV()
        {
            InitializeComponent();

            RichTextBoxFormatting.SetLineFormat(rtbSVStatus, 220);

            // Placeholder table with "-" in the value column until the first report is printed. It
            // uses the same 20-character label column and row order as Print.
            StringBuilder str = new StringBuilder();
            str.AppendLine(string.Format("{0,-20}{1}", "№", "-"));
            str.AppendLine();
            str.AppendLine(string.Format("{0,-20}{1}", Locale.Diagnostic.SvStreamID, "-"));
            str.AppendLine(string.Format("{0,-20}{1}", Locale.Diagnostic.SvStreamOnline, "-"));
            str.AppendLine(string.Format("{0,-20}{1}", Locale.Diagnostic.SvStreamSync, "-"));
            str.AppendLine(string.Format("{0,-20}{1}", Locale.Diagnostic.SvStreamLost, "-"));
            str.AppendLine(string.Format("{0,-20}{1}", Locale.Diagnostic.SvStreamPort, "-"));
            str.AppendLine(string.Format("{0,-20}{1}", Locale.Diagnostic.SvStreamProirity, "-"));
            str.AppendLine(string.Format("{0,-20}{1}", Locale.Diagnostic.SvStreamValidity, "-"));
            str.AppendLine(string.Format("{0,-20}{1}", Locale.Diagnostic.SvStreamTest, "-"));
            rtbSVStatus.Text = str.ToString();
        }

        /// <summary>
        /// Time of the last device query. It starts at the default value, so the first call is not
        /// throttled.
        /// </summary>
        private DateTime ReportTimestamp;
        public void ReadStatus()
        {
            // For the 180-byte report the request ends with 90, half the byte size.
            int reportSize = Marshal.SizeOf(typeof(SVReport));
            byte[] rq = new byte[] { 1, 100, 2, 92, 0, (byte)(reportSize / 2) };

            // If the clock went backwards, elapsed time is negative; resetting the stamp stops
            // queries from stalling until the clock catches up.
            if (DateTime.Now.Subtract(ReportTimestamp).TotalMilliseconds < 0)
                ReportTimestamp = DateTime.Now;
            // Throttle: calls within 100 ms of the last query return without touching the flags.
            if (DateTime.Now.Subtract(ReportTimestamp).TotalMilliseconds < 100) return;
            ReportTimestamp = DateTime.Now;

            int responseSize = Modbus.Request(rq);

            // A good reply is the report plus 5 bytes, 185 for 180. Any other size marks the
            // report invalid but still requests a redraw.
            if (responseSize != 5 + reportSize)
            {
                ReportUpdate = true;
                ReportValid = false;
                return;
            }
            Transform.CreateStruct<SVReport>(3, ref Report);
            // Keeps Print's loops inside the four StreamsInfo entries.
            if (Report.StreamCount >= 4)
                Report.StreamCount = 4;
            ReportUpdate = true;
            ReportValid = true;
        }

        /// <summary>
        /// Colours every occurrence of word, including matches inside longer words or IDs.
        /// Searching from pos + 1 moves past each match, and deselecting afterwards leaves no
        /// visible selection.
        /// </summary>
        private void HighlightWord(string word, Color color)
        {
            if (rtbSVStatus.Text.Contains(word))
            {
                int pos = -1;
                while ((pos = rtbSVStatus.Text.IndexOf(word, pos + 1)) != -1)
                {
                    rtbSVStatus.Select(pos, word.Length);
                    rtbSVStatus.SelectionColor = color;
                    rtbSVStatus.DeselectAll();
                }
            }
        }

        /// <summary>
        /// Checks run in order: device type, then report validity, then stream count. Each of these
        /// ends with a one-line message instead of the table.
        /// </summary>
        public void Print()
        {
            if (!ReportUpdate)
                return;
            ReportUpdate = false;

            if (Device.info.dsp != 3)
            {
                rtbSVStatus.Text = Locale.Diagnostic.SvTalbezoWrongType + " " + Locale.Brand.DeviceName + "-SV";
                return;
            }

            if (!ReportValid)
            {
                rtbSVStatus.Text = Locale.Diagnostic.SvOldFirmware;
                return;
            }

            if (Report.StreamCount == 0)
            {
                rtbSVStatus.Text = Locale.Diagnostic.SvNoStreams;
                return;
            }

            StringBuilder str = new StringBuilder();
            // Each stream column is its ID length plus 4, but at least 20 wide. An ID "SV1" gives
            // 20; a 30-character ID gives 34. Every row pads stream i to this width so values line
            // up under their ID in the monospaced font.
            string[] MsvId = new string[Report.StreamCount];
            int[] MsvLength = new int[Report.StreamCount];
            for (int i = 0; i < Report.StreamCount; i++)
            {
                MsvId[i] = System.Text.Encoding.Default.GetString(Report.StreamsInfo[i].MsvId).Replace("\0", "");
                MsvLength[i] = MsvId[i].Length + 4;
                if (MsvLength[i] < 20)
                    MsvLength[i] = 20;
                MsvId[i] = MsvId[i].PadRight(MsvLength[i]);
            }

            // заголовки
            string strNum           = string.Format("{0,-20}", "№");
            // Each row begins with a 20-character label; the loop below appends one padded cell
            // per stream.
            string strStreamId      = string.Format("{0,-20}", Locale.Diagnostic.SvStreamID);
            string strStreamOnline  = string.Format("{0,-20}", Locale.Diagnostic.SvStreamOnline);
            string strStreamSync    = string.Format("{0,-20}", Locale.Diagnostic.SvStreamSync);
            string strStreamLost    = string.Format("{0,-20}", Locale.Diagnostic.SvStreamLost);
            string strStreamPort    = string.Format("{0,-20}", Locale.Diagnostic.SvStreamPort);
            string strStreamPriority= string.Format("{0,-20}", Locale.Diagnostic.SvStreamProirity);
            string strStreamValidity= string.Format("{0,-20}", Locale.Diagnostic.SvStreamValidity);
            string strStreamTest    = string.Format("{0,-20}", Locale.Diagnostic.SvStreamTest);

            for (int i = 0; i < Report.StreamCount; i++)
            {
                // s is a copy of the struct element, so the IsSynced change below does not alter
                // Report.
                StreamInfo s = Report.StreamsInfo[i];

                // номер
                strNum              += (i + 1).ToString().PadRight(MsvLength[i]);

                // идентификатор
                strStreamId         += MsvId[i];

                // состояние
                strStreamOnline     += (s.IsAlive == 0 ? "Error" : "OK").PadRight(MsvLength[i]);

                // синхронизация
                s.IsSynced -= 2;
                // After subtracting 2, raw 2, 3 and 4 map to None, Local and Global. Other values
                // show as "ID" plus the shifted number: raw 7 gives ID5, and raw 0 wraps as a byte
                // to ID254.
                switch (s.IsSynced)
                {
                    case 0:
                        strStreamSync += "None".PadRight(MsvLength[i]);
                        break;
                    case 1:
                        strStreamSync += "Local".PadRight(MsvLength[i]);
                        break;
                    case 2:
                        strStreamSync += "Global".PadRight(MsvLength[i]);
                        break;
                    default:
                        strStreamSync += string.Format("ID{0}", s.IsSynced).PadRight(MsvLength[i]);
                        break;
                }

                // пропажи
                strStreamLost       += s.PacketCntError.ToString().PadRight(MsvLength[i]);

                // порт
                if(s.IngressPort == 0)
                    strStreamPort   += ("-").PadRight(MsvLength[i]);
                else
                    strStreamPort   += ("LAN" + (s.IngressPort == 255 ? "5-6 (PRP)" : s.IngressPort.ToString())).PadRight(MsvLength[i]);

                // приоритет
                strStreamPriority   += (Convert.ToBoolean(s.Status&1) == true ? Locale.Diagnostic.SvStreamReserv : Locale.Diagnostic.SvStreamPrimary).PadRight(MsvLength[i]);

                // достоверность
                switch ((s.Status>>1) & 0x3)
                {
                    // Bits 1–2 of Status give only 0 to 3, so these four cases cover every value.
                    case 0: strStreamValidity += "Good".PadRight(MsvLength[i]);
                        break;
                    case 1: strStreamValidity += "Invalid".PadRight(MsvLength[i]);
                        break;
                    case 2: strStreamValidity += "Reserved".PadRight(MsvLength[i]);
                        break;
                    case 3: strStreamValidity += "Questionable".PadRight(MsvLength[i]);
                        break;
                }

                // тест
                strStreamTest += Convert.ToBoolean((s.Status >> 3) & 0x1) == false ? "OFF".PadRight(MsvLength[i]) : "ON".PadRight(MsvLength[i]);
            }

            // Same row order as the placeholder built in the constructor.
            str.AppendLine(strNum);
            str.AppendLine();
            str.AppendLine(strStreamId);
            str.AppendLine(strStreamOnline);
            str.AppendLine(strStreamSync);
            str.AppendLine(strStreamLost);
            str.AppendLine(strStreamPort);
            str.AppendLine(strStreamPriority);
            str.AppendLine(strStreamValidity);
            str.AppendLine(strStreamTest);
            str.AppendLine();

            // The no-valid-streams warning takes precedence. The reserve-stream warning appears
            // only when NoValidStreams is zero.
            if (Report.NoValidStreams != 0)
                str.AppendLine(Locale.Diagnostic.SvWarningNoStreams);
            else
                if (Report.UseReservStream != 0)
                    str.AppendLine(Locale.Diagnostic.SvWarningUseReserv);

            // Colouring must come after this assignment because it searches the new text.
            rtbSVStatus.Text = str.ToString();

            // Words are found by plain text search, so the same word inside a stream ID or label
            // is coloured too.
            HighlightWord("Error", Color.Red);
            HighlightWord("None", Color.Red);
            HighlightWord("Local", Color.DarkGray);
            HighlightWord("OK", Color.LimeGreen);
            HighlightWord("Global", Color.LimeGreen);

            // If the read-only status box has focus, focus moves to tbFocus.
            if (rtbSVStatus.Focused) tbFocus.Focus();
        }
    }
}
