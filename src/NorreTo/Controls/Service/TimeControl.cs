/*
 * Shows the device clock and its synchronisation counters. ReadTime requests the 24-byte report at
 * most every 100 ms and records whether the reply was complete. UpdateTime, called afterwards,
 * consumes that result: it fills the value labels, or resets them to "-" and shows the error
 * label. The clock value is converted from UTC milliseconds into the configured time zone before
 * display.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NorreTo.Controls.Service
{
    public partial class TimeControl : UserControl
    {
        /// <summary>
        /// Device clock report: 24 bytes, the 12 registers requested.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct TTimeReport
        {
            public Int64 time;          // ms since 1970-01-01 UTC
            public Int32 shift;         // ms, last correction
            public UInt16 syncCount;    // synchronisations since local midnight
            public UInt16 reserved;
            public Int64 shiftTotal;    // ms, accumulated correction
        }

        TTimeReport Report;
        /// <summary>
        /// Every request sets ReportUpdate, valid or not, and UpdateTime clears it, so the labels
        /// are rewritten once per request.
        /// </summary>
        bool ReportUpdate;
        bool ReportValid;
        DateTime ReportTimestamp = DateTime.Now;

        public TimeControl()
        {
            InitializeComponent();
            // The designer's English texts are replaced with the Locale strings.
            gbTimeCurrent.Text = Locale.Service.GbTimeCurrent;
            lbNowDate.Text = Locale.Service.LbNowDate;
            lbNowTime.Text = Locale.Service.LbNowTime;
            lbNowShift.Text = Locale.Service.LbNowShift;
            lbNowSyncCount.Text = Locale.Service.LbNowSyncCount;
            lbNowShiftTotal.Text = Locale.Service.LbNowShiftTotal;
            lbTimeErr.Text = Locale.Service.TimeReadErr;
        }

        public void ReadTime()
        {
            // At most one request per 100 ms; a clock set backwards restarts the interval.
            if (DateTime.Now.Subtract(ReportTimestamp).TotalMilliseconds < 0)
                ReportTimestamp = DateTime.Now;
            if (DateTime.Now.Subtract(ReportTimestamp).TotalMilliseconds < 100) return;
            ReportTimestamp = DateTime.Now;
            int ln = Modbus.Request(new byte[] { 0x01, 0x64, 0x03, 0x00, 0x00, 12 });
            // 24 data bytes plus 5 framing bytes.
            ReportUpdate = true;
            // On any other length, Report keeps its previous values, which UpdateTime then
            // ignores.
            ReportValid = ln == 29;
            if (ReportValid)
                Transform.CreateStruct(3, ref Report);
        }

        public void UpdateTime()
        {
            if (!ReportUpdate) return;
            ReportUpdate = false;
            lbTimeErr.Visible = !ReportValid;
            if (!ReportValid)
            {
                // The error label replaces all stale values.
                lbNowDateValue.Text = lbNowTimeValue.Text = lbNowShiftValue.Text = lbNowSyncCountValue.Text = lbNowShiftTotalValue.Text = "-";
                return;
            }
            DateTime t = TimeZoneInfo.ConvertTimeFromUtc(DateTimeOffset.FromUnixTimeMilliseconds(Report.time).UtcDateTime, Config.cfg.tzInfo);
            lbNowDateValue.Text = t.ToShortDateString();
            lbNowTimeValue.Text = t.ToString("HH:mm:ss");
            // Milliseconds are shown as seconds with three decimals. For example, a shift of 1500
            // prints 1.500, with the current culture's decimal separator.
            lbNowShiftValue.Text = (Report.shift / 1000.0).ToString("0.000");
            lbNowSyncCountValue.Text = Report.syncCount.ToString();
            lbNowShiftTotalValue.Text = (Report.shiftTotal / 1000.0).ToString("0.000");
        }
    }
}
