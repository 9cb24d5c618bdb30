/*
 * Polls the device for socket records and shows them as a colored fixed-width table. ReadStatus
 * requests the records page by page with Modbus.Request, stores them in the shared Status object
 * and sets its Update and Valid flags. Print consumes Update, rebuilds the text from Status and
 * recolors it line by line. Column widths in PrintHead and in Print's row format must stay equal
 * for the columns to line up.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Net;

namespace NorreTo.Controls.Diagnostic
{
	public partial class DiagSockets : System.Windows.Forms.UserControl
	{
		const int maxInfo = 30;
		/// <summary>
		/// With Pack = 4 a record marshals to 40 bytes. ReadStatus uses that size both to check
		/// reply lengths and to step between records, so changing a field changes the expected
		/// reply.
		/// </summary>
		[StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
		struct RawSocketInfo
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
			public byte[] name;
			public byte protocolLans;
			public byte clientIndex;
			public UInt16 state;
			public UInt32 remoteIP;
			public UInt16 localPort;
			public UInt16 remotePort;
			public UInt32 tx;
			public UInt32 rx;
			public UInt32 retransmit;
			public UInt32 open;
		};
		readonly string[] TCPStates = { "Closed", "Listening", "SynSent", "SynRecd", "Established", "FinWait1", "FinWait2", "CloseWait", "Closing", "LastAck", "TimeWait" };
		readonly string[] LANID = {"-", "LAN1", "LAN2"};
		/// <summary>
		/// Update tells Print that a read finished and there is something to render; Valid says
		/// whether info and infoCount hold a complete read.
		/// </summary>
		class SocketsStatus
		{
			public RawSocketInfo[] info = new RawSocketInfo[maxInfo];
			public int infoCount = 0;
			public long Timestamp = 0;
			public Boolean Update = false;
			public Boolean Valid = false;
		};
		readonly SocketsStatus Status = new SocketsStatus();

		public DiagSockets()
		{
			InitializeComponent();
			btResetCounters.Text = Locale.Diagnostic.BtClearCounters;
			rtbSockets.Text = PrintHead().ToString();
			RichTextBoxFormatting.SetLineFormat(rtbSockets, 220);
		}

		public void ReadStatus()
		{
			byte[] req = {1, 0x6F, 0, 0};
			int offs, i;

			if (Program.updateTimer.ElapsedMilliseconds - Status.Timestamp < 50) return;
			Status.Timestamp = Program.updateTimer.ElapsedMilliseconds;

			if((Device.info.software < 0x0105_0000))
			{
				Status.Update = true;
				Status.Valid = false;
				return;
			}
			i = 0;
			// Pages are requested until byte 3 of a reply equals 1 or maxInfo records are stored;
			// only then is the read marked valid.
			do
			{
				// Byte 3 of the request is the number of records already stored, which selects the
				// next page.
				req[3] = (byte)i;
				int replyLength = Modbus.Request(req);
				int cnt = Modbus.data[2];
				// Exactly cnt records plus 6 bytes are required, with at least one record: cnt 3
				// needs 126 bytes, and cnt 0 always fails.
				if (replyLength < Marshal.SizeOf(typeof(RawSocketInfo)) + 6 || replyLength != cnt * Marshal.SizeOf(typeof(RawSocketInfo)) + 6)
				{
					Status.Update = true;
					Status.Valid = false;
					return;
				}
				for(offs = 0;offs < cnt;++offs)
				{
					RawSocketInfo socketInfo = new RawSocketInfo();
					// Record offs of a page starts at 4 + offs × 40, so the third record starts at
					// 84.
					Transform.CreateStruct(4 + offs * Marshal.SizeOf(typeof(RawSocketInfo)), ref socketInfo);
					Status.info[i] = socketInfo;
					++i;
				}
			}
			while(Modbus.data[3] != 1 && i < maxInfo);
			Status.infoCount = i;
			Status.Update = true;
			Status.Valid = true;
		}

		private void RtbColorString(int index, System.Drawing.Color color)
		{
			int start = rtbSockets.GetFirstCharIndexFromLine(index);
			int length = rtbSockets.Lines[index].Length;
			rtbSockets.Select(start, length);
			rtbSockets.SelectionColor = color;
		}

		private static StringBuilder PrintHead(StringBuilder sb = null)
		{
			if(sb == null) sb = new StringBuilder();
			sb.Append(String.Format("{0,-12}", ""));
			sb.Append(String.Format("{0,-7}", "LAN"));
			sb.Append(String.Format("{0,-10}", Locale.Diagnostic.SocketPort));
			sb.Append(String.Format("{0,-14}", Locale.Diagnostic.SocketState));
			sb.Append(String.Format("{0,-24}", Locale.Diagnostic.SocketClient));
			sb.Append(String.Format("{0,-16}", "TX"));
			sb.Append(String.Format("{0,-16}", "RX"));
			sb.Append(String.Format("{0,-10}", "Retry"));
			sb.Append(String.Format("{0,-10}", "Open"));	
			sb.AppendLine();
			sb.AppendLine();
			
			return sb;
		}

		public void Print()
        {
            if ((Device.info.software < 0x0105_0000))
            {
				rtbSockets.Text = Locale.Diagnostic.DiagSocketsUnsupported;
				return;
            }

            if (!Status.Update) return;
			Status.Update = false;
			if (!Status.Valid)
			{
				rtbSockets.Text = Locale.Diagnostic.StatusReadFiled + " TCP/UDP";
				return;
			}

			StringBuilder result = PrintHead();
			Color[] color = new Color[Status.infoCount + 3];
			color[0] = rtbSockets.ForeColor;
			int ccnt = 2;
			for(int i = 0;i < Status.infoCount; ++i)
			{
				RawSocketInfo info = Status.info[i];

				// Example: protocolLans 0x29 gives PROTOCOL 1, LANCFG 2 and LANOPEN 1.
				int PROTOCOL = info.protocolLans & 0x03;
				int LANCFG = (info.protocolLans >> 2) & 0x07;
				int LANOPEN = (info.protocolLans >> 5) & 0x7;

				// A true argument reads the LANCFG mask, testing bit 0x04 before 0x02; otherwise
				// LANOPEN indexes LANID, and a value of 3 or more gives "?".
				string lanid(bool socketOpen)
				{
					if(socketOpen)
					{
						if((LANCFG & 0x04) != 0)
							return "LAN2";
						if((LANCFG &0x02) != 0)
							return "LAN1";
						return "-";
					}
					if(LANOPEN < LANID.Length)
						return LANID[LANOPEN];
					return "?";
				}
				
				string name =  Encoding.ASCII.GetString(info.name).TrimEnd('\0');
				string lan = lanid(info.state < 4);
				string sport = String.Format("{0} {1}", 
					PROTOCOL == 0 ? "TCP" : "UDP",
					info.localPort);
				string state = info.state < TCPStates.Length ? TCPStates[info.state] : "Unknown";
				// IPAddress(long) takes the lowest byte as the first octet, so 0x0100A8C0 prints
				// as 192.168.0.1.
				string client = info.state < 4 ? "-" :
					String.Format("{0}:{1}",
					new IPAddress(info.remoteIP).ToString(),
					info.remotePort);

				string retransmit = String.Format("{0}", info.retransmit);
				string open = String.Format("{0}", info.open);

				if(info.clientIndex > 0)
					name = String.Format("#{0} {1}", info.clientIndex, name);

				Color trColor = info.state < 4 ? Color.Silver : rtbSockets.ForeColor;

				// For UDP, clientIndex 0 shows no state or open count; otherwise state 0 is Closed
				// in silver, and state 12 shows as "Open 12s".
				if(PROTOCOL == 0x01)	// udp
				{
					lan = lanid(info.clientIndex != 0 && info.state == 0);
					state = info.clientIndex == 0 ? "-" : info.state == 0 ? "Closed" :
						String.Format("Open {0}s", info.state);
					client = info.state == 0 ? "-" : String.Format("{0}:{1}",
					new IPAddress(info.remoteIP).ToString(),
					info.remotePort);
					retransmit = "-";
					if(info.clientIndex == 0)
						open = "-";
					trColor = info.clientIndex == 0 || info.state > 0 ? rtbSockets.ForeColor : Color.Silver;
				}
				color[ccnt] = trColor;

				result.Append(String.Format("{0,-12}{1,-7}{2,-10}{3,-14}{4,-24}{5,-16:n0}{6,-16:n0}{7,-10:n0}{8,-10:n0}",
					name,
					lan,
					sport,
					state,
					client, 
					info.tx,
					info.rx,
					retransmit,
					open
					));
				result.AppendLine();
				++ccnt;
				// A blank line separates a TCP record from a following non-TCP one; it is counted
				// in ccnt so the colors stay on their lines.
				if(PROTOCOL == 0x00 && i + 1 < Status.infoCount
					&& (Status.info[i+1].protocolLans & 0x03) != 0x00)
				{
					result.AppendLine();
					++ccnt;
				}
			}
			// Redraw is suspended while the text is replaced and recolored through selections,
			// then resumed and repainted.
			NativeMethods.SendMessage(this.Handle, (int)NativeMethods.WM_SETREDRAW, (IntPtr)0, IntPtr.Zero);
			rtbSockets.Text = result.ToString();
			for(int c = 0;c < ccnt; ++c)
			{
				RtbColorString(c, color[c]);
			}
			NativeMethods.SendMessage(this.Handle, (int)NativeMethods.WM_SETREDRAW, (IntPtr)1, IntPtr.Zero);
			Refresh();

			// Do not change selection
			if(rtbSockets.Focused) tbFocus.Focus();
		}

		private string ResetCounters()
		{
			byte[] req = { 1, 0x65, 4, 152, 0, 1, 2, 83, 69 };
			int replyLength = Modbus.Request(req);
			// Any reply length other than 8 raises IOException with the localized failure text.
			if (replyLength != 8) throw new System.IO.IOException(Locale.Diagnostic.DiagSocketsClearCountersFiled);
			return "";
		}

        private void BtResetCounters_Click(object sender, EventArgs e)
        {
			Modbus.RunProcess(ResetCounters);
        }
    }
}
