/*
 * Reads a fixed block of tamper counters and timestamps from the device and shows it as a grid of
 * captions and values. ReadTampers requests the block through Modbus.Request, copies it into
 * TampersReport and sets the public TampersUpdate and TampersValid flags. Print consumes
 * TampersUpdate and writes either the values or "-" with a status message. The constructor's rows
 * and Print's writes share one fixed order, so both must change together.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace NorreTo.Controls.Diagnostic
{
	public partial class Tampers : UserControl
	{
		public Boolean TampersValid = false;
		public Boolean TampersUpdate = false;
		private long TampersTimestamp = 0;

		/// <summary>
		/// With Pack = 2 the struct is 74 bytes: eighteen 4-byte fields plus two bytes. The size is
		/// even, so ReadTampers can request exactly half of it.
		/// </summary>
		[StructLayoutAttribute(LayoutKind.Sequential, Pack = 2)]
		private struct TampersData
		{
			public UInt32 cfgCnt;
			public UInt32 cfgStamp;
			public UInt32 calStamp;
			public UInt32 calAct;
			public UInt32 timeSet;
			public UInt32 fwStamp;

			public UInt32 caseCnt;
			public UInt32 caseStamp;
			public UInt32 caseDur;
			public UInt32 caseTotal;

			public UInt32 capCnt;
			public UInt32 capStamp;
			public UInt32 capDur;
			public UInt32 capTotal;

			public UInt32 magCnt;
			public UInt32 magStamp;
			public UInt32 magDur;
			public UInt32 magTotal;

			public Byte flags;
			public Byte reserv;
		};
		private const int CapStateMask = 0x01;
		private const int CaseStateMask = 0x02;
		TampersData TampersReport;

		#region Update

		private string UtcToString(UInt32 stamp)
		{
			// Zero means no event; other values are seconds from the Unix epoch, converted from
			// UTC to the configured time zone.
			if (stamp == 0) return "-";
			DateTime dtStamp = new DateTime(1970, 1, 1);
			dtStamp = dtStamp.AddSeconds(stamp);
			dtStamp = TimeZoneInfo.ConvertTimeFromUtc(dtStamp, Config.cfg.tzInfo);
			return dtStamp.ToString("yyyy.MM.dd HH:mm:ss");
		}

		/// <summary>
		/// TimeSpan formatting: 3725 gives 01:02:05 and 90061 gives 1.01:01:01.
		/// </summary>
		private string SecToString(UInt32 sec)
		{
			return TimeSpan.FromSeconds(sec).ToString();
		}

		/// <summary>
		/// Starting at -1000 lets the first Print pass the 100 ms throttle at once.
		/// </summary>
		private long updateTime = -1000;

		public void Print()
		{
			if (!TampersUpdate) return;
			if ((Program.updateTimer.ElapsedMilliseconds - updateTime) < 100) return;
			updateTime = Program.updateTimer.ElapsedMilliseconds;

			TampersUpdate = false;

			int row = 0;
			System.Windows.Forms.DataGridViewRowCollection Rows = dgTampers.Rows;
			// On a failed read every value cell shows "-" and loses the green or coral of an
			// earlier state row. The status text tells a software value below the threshold apart
			// from a read error.
			if (!TampersValid)
			{
				foreach (DataGridViewRow r in Rows)
				{
					r.Cells[1].Value = "-";
					r.Cells[1].Style.BackColor = Color.Empty;
					r.Cells[1].Style.SelectionBackColor = Color.Empty;
				}
				if((Device.info.software < 0x0104_0000))
				{
					lbTampersUnsupported.Text = Locale.Diagnostic.TampersUnsupported;
				}
				else
				{
					lbTampersUnsupported.Text = Locale.Diagnostic.TampersReadError;
				}
				statusStrip1.Visible = true;
				return;
			}
			statusStrip1.Visible = false;
			// Each write advances row, so values land in the order the constructor added the
			// captions.
			Rows[row++].Cells[1].Value = TampersReport.cfgCnt;
			Rows[row++].Cells[1].Value = UtcToString(TampersReport.cfgStamp);
			Rows[row++].Cells[1].Value = UtcToString(TampersReport.calStamp);
			Rows[row++].Cells[1].Value = UtcToString(TampersReport.timeSet);
			Rows[row++].Cells[1].Value = UtcToString(TampersReport.fwStamp);

			// Example: flags 0x02 shows the case row as open in coral and the cap row as closed in
			// green.
			Rows[row].Cells[1].Style.BackColor = (TampersReport.flags & CaseStateMask) == 0 ? Color.LightGreen : Color.LightCoral;
			Rows[row].Cells[1].Style.SelectionBackColor = Rows[row].Cells[1].Style.BackColor;
			Rows[row++].Cells[1].Value = (TampersReport.flags & CaseStateMask) == 0 ? Locale.Diagnostic.TamperClosed : Locale.Diagnostic.TamperOpen;

			Rows[row++].Cells[1].Value = TampersReport.caseCnt;
			Rows[row++].Cells[1].Value = UtcToString(TampersReport.caseStamp);
			Rows[row++].Cells[1].Value = SecToString(TampersReport.caseDur);
			Rows[row++].Cells[1].Value = SecToString(TampersReport.caseTotal);

			Rows[row].Cells[1].Style.BackColor = (TampersReport.flags & CapStateMask) == 0 ? Color.LightGreen : Color.LightCoral;
			Rows[row].Cells[1].Style.SelectionBackColor = Rows[row].Cells[1].Style.BackColor;
			Rows[row++].Cells[1].Value = (TampersReport.flags & CapStateMask) == 0 ? Locale.Diagnostic.TamperClosed : Locale.Diagnostic.TamperOpen;
	
			Rows[row++].Cells[1].Value = TampersReport.capCnt;
			Rows[row++].Cells[1].Value = UtcToString(TampersReport.capStamp);
			Rows[row++].Cells[1].Value = SecToString(TampersReport.capDur);
			Rows[row++].Cells[1].Value = SecToString(TampersReport.capTotal);

			// A NaN reading shows as "-".
			Rows[row++].Cells[1].Value = float.IsNaN(MetersID.Meter(MetersID.ID.B)) ? "-" : String.Format("{0} {1}", MetersID.Meter(MetersID.ID.B), MetersID.Units[MetersID.UnitsType.Ts]);
			Rows[row++].Cells[1].Value = TampersReport.magCnt;
			Rows[row++].Cells[1].Value = UtcToString(TampersReport.magStamp);
			Rows[row++].Cells[1].Value = SecToString(TampersReport.magDur);
			Rows[row++].Cells[1].Value = SecToString(TampersReport.magTotal);

		}
		public Tampers()
		{
			InitializeComponent();
			// DataGridView.DoubleBuffered is protected, so it is set through reflection.
			typeof(DataGridView).InvokeMember("DoubleBuffered", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null, dgTampers, new object[] { true });
			// Forces the first Print to run, which shows "-" and the status message until a read
			// succeeds.
			TampersUpdate = true;

			dgTampers.Columns.Add("object", "");
			dgTampers.Columns.Add("value", "");
			dgTampers.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dgTampers.Columns[0].FillWeight = 60;
			dgTampers.Columns[1].FillWeight = 40;

			dgTampers.Rows.Add(Locale.Diagnostic.TampersCfgCnt);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersCfgStamp);

			dgTampers.Rows.Add(Locale.Diagnostic.TampersCalStamp);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersTimeSet);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersFwStamp);

			dgTampers.Rows.Add(Locale.Diagnostic.TampersCaseState);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersCaseCnt);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersCaseStamp);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersDur);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersTotal);

			dgTampers.Rows.Add(Locale.Diagnostic.TampersCapState);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersCapCnt);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersCapStamp);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersCapDur);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersCapTotal);

			dgTampers.Rows.Add(Locale.Diagnostic.TampersMagValue);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersMagCnt);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersMagStamp);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersMagDur);
			dgTampers.Rows.Add(Locale.Diagnostic.TampersMagTotal);
		}
		#endregion

		public void ReadTampers()
		{
			// 74 bytes here, so the request's last byte is 37 and a valid reply is 79 bytes.
			int dataLen = (byte)Marshal.SizeOf(typeof(TampersData));
			byte[] req = { 1, 0x64, 3, 0x9F, 0, (byte)(dataLen / 2)};

			// Skips the read if the last one was less than 20 ms ago.
			if ((Program.updateTimer.ElapsedMilliseconds - TampersTimestamp) < 20) return;
			TampersTimestamp = Program.updateTimer.ElapsedMilliseconds;
			int replyLength = Modbus.Request(req);
			if (replyLength != dataLen + 5)
			{
				TampersUpdate = true;
				TampersValid = false;
				return;
			}
			// The struct is filled starting at offset 3; on a bad length TampersReport keeps its
			// previous contents.
			Transform.CreateStruct(3, ref TampersReport);
			TampersUpdate = true;
			TampersValid = true;
		}
	}
}
