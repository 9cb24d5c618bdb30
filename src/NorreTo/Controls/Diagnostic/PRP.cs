/*
 * Shows redundancy-protocol counters read from the device over Modbus in a text box and lets the
 * user clear them. ReadStatus and Print share the Status object: ReadStatus polls at most once per
 * 100 ms, stores the decoded reply and raises its Update flag. Print redraws only when that flag
 * is set and then clears it, so a Print shows a result only after a ReadStatus has produced one.
 * The Clear counters button does not call ResetCounters directly but hands it to Modbus.RunProcess
 * as a delegate.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace NorreTo.Controls.Diagnostic
{
    public partial class PRP : UserControl
    {

        /// <summary>
        /// Layout must match the device reply byte for byte: one enable byte and three padding
        /// bytes put the ten counters on 4-byte boundaries, giving 4 + 10 × 4 = 44 bytes, the size
        /// ReadStatus checks before each request.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct PrpStatusRaw
        {
            /// <summary>
            /// Zero makes Print show the disabled message instead of the counters.
            /// </summary>
            public Byte PrpEnabled;
            public Byte Padding1;
            public Byte Padding2;
            public Byte Padding3;
            public uint DiscardUsedCount;
            public uint DiscardMaxCount;
            public uint TotalTxA;
            public uint TotalTxB;
            public uint TotalRxA;
            public uint TotalRxB;
            public uint TotalErrorsA;
            public uint TotalErrorsB;
            public uint TotalLostA;
            public uint TotalLostB;
        }

        /// <summary>
        /// Holds the last read result shared between ReadStatus and Print; Update marks a result
        /// not yet printed, Valid says whether that result decoded.
        /// </summary>
        class PrpStatus
        {
            public PrpStatusRaw Raw;
            public bool Update = false;
            public bool Valid = false;
            /// <summary>
            /// Starting at construction time means a ReadStatus within the first 100 ms returns
            /// without polling.
            /// </summary>
            public DateTime Timestamp = DateTime.Now;
        }

        PrpStatus Status = new PrpStatus();

        private string IdFromInt(UInt64 id)
        {
            string idStr;
            byte[] b = BitConverter.GetBytes(id);
            idStr = (b[0] * 256 + b[1]).ToString() + "/";
            for (int i = 2; i < 8; i++ ) idStr += b[i].ToString("X2") + (i != 7 ? ":" : "");
            return idStr;
        }

        String[] PortStates = { "Discarding", "Learning", "Forwarding", "Unknown" };
        String[] PortRoles = { "UnknownPort", "AltBackupPort", "RootPort", "DesignatedPort", "AlternatePort", "BackupPort", "DisabledPort", "UnknownPort" };
        String[] PortEdge = { "False", "True", "-" };
        String[] PortP2P = { "Shared", "Point-to-Point", "-" };

        public PRP()
        {
            InitializeComponent();
            btResetCounters.Text = Locale.Diagnostic.BtPRPClearCounters;
            // Gives the status box the same 220 line spacing as the Status control.
            RichTextBoxFormatting.SetLineFormat(rtbStatus, 220);
        }
        public void ReadStatus()
        {
            byte[] PRPStatusRequest = { 0x01, 0x64, 0x02, 0x44, 0x00, 22 };
            // If the clock moved backwards the elapsed time is negative and would block polling
            // until the clock caught up; resetting the stamp restarts the 100 ms throttle instead.
            if (DateTime.Now.Subtract(Status.Timestamp).TotalMilliseconds < 0)
                Status.Timestamp = DateTime.Now;
            if (DateTime.Now.Subtract(Status.Timestamp).TotalMilliseconds < 100) return;
            Status.Timestamp = DateTime.Now;
            // Any change to PrpStatusRaw that alters its marshalled size fails here instead of
            // decoding a misaligned reply.
            if (Marshal.SizeOf(typeof(PrpStatusRaw)) != 44) throw new Exception("PRP Status wrong size!");
            int ln = Modbus.Request(PRPStatusRequest);
            // Any reply length other than 49, the 44 struct bytes plus the same 5 extra bytes
            // Status.ReadStatus allows for, counts as a failed read; Update is still set so Print
            // shows the failure text.
            if (ln != 49)
            {
                Status.Update = true;
                Status.Valid = false;
                return;
            }
            // Raw is overwritten only after a reply of the expected length.
            Transform.CreateStruct(3, ref Status.Raw);
            Status.Update = true;
            Status.Valid = true;
        }
        public void Print()
        {
            // Returning on a cleared flag keeps repeated calls from rewriting the box when nothing
            // new was read.
            if (!Status.Update) return;
            Status.Update = false;
            if (!Status.Valid)
            {
                rtbStatus.Text = Locale.Diagnostic.StatusReadFiled + " PRP";
                return;
            }
            if (Status.Raw.PrpEnabled == 0)
            {
                rtbStatus.Text = "PRP " + Locale.Diagnostic.StatusDisabled;
                return;
            }
            // The n0 format adds culture group separators, so 1234567 prints as 1,234,567 under an
            // English culture; the two discarding counts below are appended without it.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(String.Format("Tx LAN A: {0:n0}", Status.Raw.TotalTxA));
            sb.AppendLine(String.Format("Tx LAN B: {0:n0}", Status.Raw.TotalTxB));
            sb.AppendLine();
            sb.AppendLine(String.Format("Rx LAN A: {0:n0}", Status.Raw.TotalRxA));
            sb.AppendLine(String.Format("Rx LAN B: {0:n0}", Status.Raw.TotalRxB));
            sb.AppendLine();
            sb.AppendLine(String.Format("Errors LAN A: {0:n0}", Status.Raw.TotalErrorsA));
            sb.AppendLine(String.Format("Errors LAN B: {0:n0}", Status.Raw.TotalErrorsB));
            sb.AppendLine();
            sb.AppendLine(String.Format("Lost LAN A: {0:n0}", Status.Raw.TotalLostA));
            sb.AppendLine(String.Format("Lost LAN B: {0:n0}", Status.Raw.TotalLostB));
            sb.AppendLine();
            sb.AppendLine("Discarding used: " + Status.Raw.DiscardUsedCount);
            sb.AppendLine("Discarding max:  " + Status.Raw.DiscardMaxCount);
            sb.AppendLine();

            rtbStatus.Text = sb.ToString();
            // If the status box holds focus after the rewrite, focus moves to tbFocus.
            if (rtbStatus.Focused) tbFocus.Focus();
        }

        private String ResetCounters() 
        {
            byte[] Resetstr = { 0x01, 0x65, 0x02, 0x43, 0x00, 0x01, 0x02, 0x53, 0x45 };
            // A reply length other than 8 raises IOException with the localized failure text; the
            // empty string is returned on success.
            if (Modbus.Request(Resetstr) != 8) throw new System.IO.IOException(Locale.Diagnostic.PRPClearCountersFiled);
            return "";
        }

        private void btResetCounters_Click(object sender, EventArgs e)
        {
            Modbus.RunProcess(ResetCounters);
        }
    }
}
