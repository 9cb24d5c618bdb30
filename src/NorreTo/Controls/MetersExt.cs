/*
 * Polls up to 64 external-device register records over Modbus and shows them in a read-only grid.
 * Read is throttled to one pass per 100 ms and fills regTable page by page until an empty marker
 * or the 64-entry cap. It then records the count, an error text and two flags. Print uses those
 * flags: newTable rebuilds columns and rows, refresh rewrites cell values. Read and Print share
 * regTable, usedRegsCount, infoError and the flags, so a caller is expected to run Read before
 * Print.
 */
namespace NorreTo.Controls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class MetersExt : UserControl
    {
        /// <summary>
        /// Sequential layout with Pack 4 gives 16 bytes: six bytes, ms at offset 6, sec at 8 and
        /// value at 12. This matches the 16-byte record stride in Read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct TExtRegReport
        {
            public Byte empty;          // non-zero = this and next regs are unused
            public Byte index;          // index on whole table
            public Byte quality;
            public Byte extDevIndex;
            public Byte extDevID;
            public Byte extReg;
            public UInt16 ms;
            public UInt32 sec;
            public Single value;
        };

        /// <summary>
        /// Caps how many records Read collects and sizes regTable.
        /// </summary>
        private static readonly int regsCount = 64;

        private readonly TExtRegReport[] regTable = new TExtRegReport[regsCount];
        /// <summary>
        /// newTable asks Print to rebuild columns and rows. refresh asks it to rewrite the cell
        /// values of the rows that already exist.
        /// </summary>
        private bool newTable, refresh;
        /// <summary>
        /// When non-empty, Print shows this text as the only column header instead of the table.
        /// </summary>
        private string infoError;
        private int usedRegsCount;
        private readonly Stopwatch updateTimer = new Stopwatch();

        public MetersExt()
        {
            this.InitializeComponent();

            // DoubleBuffered is not public on DataGridView, so it is set through reflection to
            // reduce flicker on frequent refreshes.
            typeof(DataGridView).InvokeMember("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.SetProperty | BindingFlags.Instance, null, this.dgMeasExt, new object[] { true });

            // The timer starts here, so a Read within 100 ms of construction returns without
            // polling.
            this.updateTimer.Start();
            this.refresh  = true;
            // Both flags are set so that the first Print shows the no-configured message as a
            // header.
            this.newTable = true;
            this.infoError = Locale.Meters.NoConfiguredExt;
            this.Print();
        }

        /// <summary>
        /// Zeroes the count and forces a rebuild, so Print replaces the table with msg.
        /// </summary>
        private void ReadError(string msg)
        {
            this.infoError = msg;
            this.usedRegsCount = 0;
            this.newTable = true;
        }

        public void Read()
        {
            // Calls less than 100 ms after the last accepted one leave all state untouched.
            if (this.updateTimer.ElapsedMilliseconds < 100)
            {
                return;
            }
            this.updateTimer.Restart();
            // Set even when the read fails below, so Print still runs its refresh pass, over zero
            // rows in that case.
            this.refresh = true;

            // Firmware below this version gets an error message instead of a Modbus poll.
            if (Device.info.software < 0x0101_0200u)
            {
                this.ReadError(Locale.Meters.ExtOldFw);
                return;
            }

            byte[] req = new byte[] { 1, 110, 0 };
            int iRegsCount = 0;

            while (iRegsCount < regsCount)
            {
                // Each request asks for records starting at the next unfilled table index.
                req[2] = (byte)iRegsCount;
                int n = Modbus.Request(req);
                // A valid reply is 3 header bytes, whole 16-byte records and 2 trailing bytes,
                // with at least one record. For example, 4 records give 3+64+2 = 69, and 69 % 16 =
                // 5.
                if (n < 1 + 2 + 16 + 2 || n % 16 != 1 + 2 + 2)
                {
                    this.ReadError(Locale.Meters.ExtReadError);
                    return;
                }

                TExtRegReport r = default(TExtRegReport);
                // Walks the record offsets 3, 19, 35 and so on, stopping before the 2 trailing
                // bytes.
                for (int i = 1 + 2; i < n - 2; i += 16)
                {
                    Transform.CreateStruct(i, ref r);
                    if (r.empty != 0)
                    {
                        break;
                    }
                    this.regTable[iRegsCount] = r;
                    iRegsCount++;
                }
                // An empty marker ends the whole scan. A page without one leads to a new request
                // from the current count.
                if (r.empty != 0)
                {
                    break;
                }
            }

            // Rows are only created on rebuild, so a changed count must force one. The same count
            // with new values only needs the refresh.
            if (iRegsCount != this.usedRegsCount)
            {
                this.newTable = true;
            }
            this.usedRegsCount = iRegsCount;
            this.infoError = "";
            // Zero records counts as a configuration message rather than an empty table.
            if (this.usedRegsCount == 0)
            {
                this.ReadError(Locale.Meters.NoConfiguredExt);
            }
        }

        public void Print()
        {
            if (this.newTable)
            {
                this.newTable = false;
                this.dgMeasExt.Columns.Clear();

                if (this.infoError != "")
                {
                    this.dgMeasExt.Columns.Add("clNone", this.infoError);
                    this.dgMeasExt.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    return;
                }

                // fill header
                this.dgMeasExt.Columns.Add("clNr",      "№");
                this.dgMeasExt.Columns.Add("clID",      "ID");
                this.dgMeasExt.Columns.Add("clDevice",  Locale.Meters.Device);
                this.dgMeasExt.Columns.Add("clQuality", Locale.Meters.Quality);
                this.dgMeasExt.Columns.Add("clValue",   Locale.Meters.Value);
                this.dgMeasExt.Columns.Add("clTime",    Locale.Meters.Time);
                this.dgMeasExt.Columns[ 0].Width = 30;
                this.dgMeasExt.Columns[ 1].Width = 100;
                this.dgMeasExt.Columns[ 2].Width = 100;
                this.dgMeasExt.Columns[ 3].Width = 100;
                this.dgMeasExt.Columns[ 4].Width = 100;
                this.dgMeasExt.Columns[ 5].Width = 180;

                Profiles.FastAutoSizeColumns(this.dgMeasExt);

                foreach (DataGridViewColumn c in this.dgMeasExt.Columns)
                {
                    c.SortMode = DataGridViewColumnSortMode.NotSortable;
                    // After the initial sizing, the columns keep fixed widths and ignore header
                    // clicks.
                    c.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                }

                for (int i = 0; i < this.usedRegsCount; i++)
                {
                    this.dgMeasExt.Rows.Add();
                }
            }

            if (this.refresh)
            {
                for (int i = 0; i < this.usedRegsCount; i++)
                {
                    // Time is seconds since 1970 UTC shifted to the configured zone with the offset
                    // of that moment; ms is appended after a colon, e.g. sec 60 gives 00:01:00 UTC
                    // plus the offset.
                    DateTime t = DateTime.SpecifyKind(new DateTime(1970, 1, 1), DateTimeKind.Utc).AddSeconds(regTable[i].sec);
                    t = TimeZoneInfo.ConvertTime(t, Config.cfg.tzInfo);
                    // fill data
                    this.dgMeasExt.Rows[i].Cells[0].Value = (this.regTable[i].index + 1);
                    this.dgMeasExt.Rows[i].Cells[1].Value = string.Format(
                            "Ext {0} Reg {1}", regTable[i].extDevIndex + 1, regTable[i].extReg + 1);
                    // Device IDs past the end of the known type list show "?".
                    this.dgMeasExt.Rows[i].Cells[2].Value = regTable[i].extDevID >= Diagnostic.Status.extTypes.Length ? "?" : Diagnostic.Status.extTypes[regTable[i].extDevID];
                    this.dgMeasExt.Rows[i].Cells[3].Value = this.regTable[i].quality == 0 ? "INVALID" : "OK";
                    this.dgMeasExt.Rows[i].Cells[4].Value = this.regTable[i].value;
                    this.dgMeasExt.Rows[i].Cells[5].Value = string.Format("{0}:{1:N0}",
                            t, regTable[i].ms);
                    // Quality 0 shows INVALID in red. Any other value shows OK in green.
                    Color clr = this.regTable[i].quality == 0 ? Color.FromArgb(255, 16, 16) : Color.FromArgb(16, 255, 16);
                    this.dgMeasExt.Rows[i].Cells[3].Style.BackColor          = clr;
                    // Matching the selection colour keeps the quality colour visible under
                    // full-row selection.
                    this.dgMeasExt.Rows[i].Cells[3].Style.SelectionBackColor = clr;
                }
                this.refresh = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private DataGridView dgMeasExt;

        /// <summary>
        /// Builds the grid: read-only, no user edits or resizing, full-row single selection and
        /// alternating row styles. BeginInit and SuspendLayout are paired with EndInit and
        /// ResumeLayout at the end.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle gridStyleHdr   = new DataGridViewCellStyle();
            DataGridViewCellStyle gridStyleEven  = new DataGridViewCellStyle();
            DataGridViewCellStyle gridStyleOdd   = new DataGridViewCellStyle();
            DataGridViewCellStyle gridStyleSel   = new DataGridViewCellStyle();

            this.dgMeasExt = new DataGridView();

            ((System.ComponentModel.ISupportInitialize) this.dgMeasExt).BeginInit();
            this.SuspendLayout();

            // dgMeasExt - свойства
            {
                this.dgMeasExt.AllowUserToAddRows         = false;
                this.dgMeasExt.AllowUserToDeleteRows      = false;
                this.dgMeasExt.AllowUserToResizeColumns   = false;
                this.dgMeasExt.AllowUserToResizeRows      = false;
                gridStyleEven.BackColor               = Color.LightCyan;
                gridStyleEven.SelectionBackColor      = Color.LightCyan;
                gridStyleEven.SelectionForeColor      = Color.Black;
                this.dgMeasExt.AlternatingRowsDefaultCellStyle
                                                      = gridStyleEven;
                this.dgMeasExt.BorderStyle            = BorderStyle.None;
                this.dgMeasExt.CellBorderStyle        = DataGridViewCellBorderStyle.None;
                this.dgMeasExt.ColumnHeadersBorderStyle
                                                      = DataGridViewHeaderBorderStyle.None;
                gridStyleHdr.Alignment                = DataGridViewContentAlignment.MiddleLeft;
                gridStyleHdr.BackColor                = Color.Khaki;
                gridStyleHdr.Font                     = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0xCC);
                gridStyleHdr.ForeColor                = SystemColors.WindowText;
                gridStyleHdr.SelectionBackColor       = SystemColors.Highlight;
                gridStyleHdr.SelectionForeColor       = SystemColors.HighlightText;
                gridStyleHdr.WrapMode                 = DataGridViewTriState.True;
                this.dgMeasExt.ColumnHeadersDefaultCellStyle
                                                      = gridStyleHdr;
                this.dgMeasExt.ColumnHeadersHeight    = 21;
                this.dgMeasExt.ColumnHeadersHeightSizeMode
                                                      = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                gridStyleOdd.Alignment                = DataGridViewContentAlignment.MiddleLeft;
                gridStyleOdd.BackColor                = SystemColors.Window;
                gridStyleOdd.Font                     = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0xCC);
                gridStyleOdd.ForeColor                = SystemColors.ControlText;
                gridStyleOdd.SelectionBackColor       = SystemColors.Highlight;
                gridStyleOdd.SelectionForeColor       = SystemColors.HighlightText;
                gridStyleOdd.WrapMode                 = DataGridViewTriState.False;
                this.dgMeasExt.DefaultCellStyle       = gridStyleOdd;
                this.dgMeasExt.Dock                   = DockStyle.Fill;
                this.dgMeasExt.EnableHeadersVisualStyles
                                                      = false;
                this.dgMeasExt.Location               = new Point(0, 0);
                this.dgMeasExt.MultiSelect            = false;
                this.dgMeasExt.Name                   = "dgMeasExt";
                this.dgMeasExt.ReadOnly               = true;
                this.dgMeasExt.RowHeadersVisible      = false;
                gridStyleSel.BackColor                = Color.LightBlue;
                gridStyleSel.SelectionBackColor       = Color.LightBlue;
                gridStyleSel.SelectionForeColor       = Color.Black;
                this.dgMeasExt.RowsDefaultCellStyle   = gridStyleSel;
                this.dgMeasExt.RowTemplate.Height     = 17;
                this.dgMeasExt.SelectionMode          = DataGridViewSelectionMode.FullRowSelect;
                this.dgMeasExt.ShowCellToolTips       = false;
                this.dgMeasExt.Size                   = new Size(150, 150);
                this.dgMeasExt.TabIndex = 11;
            }

            // MetersExt - свойства
            {
                this.AutoScaleDimensions = new SizeF(6f, 13f);
                this.AutoScaleMode       = AutoScaleMode.Font;
                this.Controls.Add(this.dgMeasExt);
                this.Name                = "MetersExt";
            }

            ((System.ComponentModel.ISupportInitialize) this.dgMeasExt).EndInit();
            this.ResumeLayout(false);
        }
    }
}
