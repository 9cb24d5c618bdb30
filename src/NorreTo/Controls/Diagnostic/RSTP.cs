using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace NorreTo.Controls.Diagnostic
{
    public partial class RSTP : UserControl
    {
        /// <summary>
        /// Reply layout from the device: 12 bytes, the 6 registers requested.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct TRstpReport
        {
            /// <summary>
            /// Ports in use, at most the 8 slots of State; ReadStatus clamps it.
            /// </summary>
            public Byte Count;
            public Byte Reserved1;
            public Byte Reserved2;
            public Byte Reserved3;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Byte[] State;
        }

        TRstpReport Report;
        bool ReportUpdate;
        bool ReportValid;
        /// <summary>
        /// Set when the device answers with an exception: it has no RSTP.
        /// </summary>
        bool ReportUnsupported;
        DateTime ReportTimestamp = DateTime.Now;

        String[] PortStates = { "Disabled", "Discarding", "Learning", "Forwarding" };

        public RSTP()
        {
            InitializeComponent();
            RichTextBoxFormatting.SetLineFormat(rtbStatus, 220);
            rtbStatus.Text = Locale.Diagnostic.RSTPPortsStatus + ":\n";
        }

        public void ReadStatus()
        {
            byte[] RSTPStatusRequest = { 0x01, 0x64, 0x04, 0x00, 0x00, 6 };
            // Requests are limited to one per 100 ms; a clock set backwards restarts the interval.
            if (DateTime.Now.Subtract(ReportTimestamp).TotalMilliseconds < 0)
                ReportTimestamp = DateTime.Now;
            if (DateTime.Now.Subtract(ReportTimestamp).TotalMilliseconds < 100) return;
            ReportTimestamp = DateTime.Now;
            int ln = Modbus.Request(RSTPStatusRequest);
            // 12 data bytes plus 5 framing bytes; a 5-byte reply is an exception.
            ReportUpdate = true;
            ReportUnsupported = ln == 5;
            ReportValid = ln == 17;
            if (!ReportValid) return;
            Transform.CreateStruct(3, ref Report);
            if (Report.Count > 8)
                Report.Count = 8;
        }

        public void Print()
        {
            if (!ReportUpdate) return;
            ReportUpdate = false;
            if (ReportUnsupported)
            {
                rtbStatus.Text = Locale.Diagnostic.DiagnosticUnsupported;
                return;
            }
            if (!ReportValid)
            {
                rtbStatus.Text = Locale.Diagnostic.StatusReadFiled + " RSTP";
                return;
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Locale.Diagnostic.RSTPPortsStatus + ":");
            sb.AppendLine();
            for (int i = 0; i < Report.Count; i++)
            {
                byte s = Report.State[i];
                sb.AppendLine(String.Format("{0,-10}{1}", Locale.Diagnostic.RSTPPort + " " + (i + 1), s < PortStates.Length ? PortStates[s] : "Unknown"));
            }

            rtbStatus.Text = sb.ToString();
            if (rtbStatus.Focused) tbFocus.Focus();
        }
    }
}
