/*
 * Shows the device's configured DIOs in a read-only grid, one row each with number, type, state,
 * quality and description. ReadInfo pages through the DIO list over Modbus into dioTable.
 * ReadState fetches one state and quality byte pair per listed DIO, so ReadInfo must succeed first
 * or the reply length ReadState expects will not match. Neither read touches the grid: each sets
 * the shared flags newTable and refresh, and Print, called afterwards, rebuilds the columns or
 * rewrites the cells to match. A failed read goes through ReadError, after which Print shows one
 * column headed by the message.
 */
namespace NorreTo.Controls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    public class DIO : UserControl
    {
        /// <summary>
        /// One 32-byte record of the DIO list reply.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct TDioInfo
        {
            public Byte empty;          // non-zero = end of the list, not a DIO
            public Byte index;
            public Byte type;           // 0 setpoint, 1 logic, 2 diagnostic
            public Byte reserved;
            /// <summary>
            /// These 28 bytes plus the four single-byte fields make up the 32-byte record that
            /// ReadInfo steps through. Print decodes them as UTF-8 with trailing NULs trimmed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
            public Byte[] description;
        };

        /// <summary>
        /// Size of all three per-DIO arrays and the upper bound of the ReadInfo paging loop.
        /// </summary>
        private static readonly int dioCount = 64;

        private readonly TDioInfo[] dioTable = new TDioInfo[dioCount];
        /// <summary>
        /// state and quality are indexed like dioTable; only the first usedDioCount entries are
        /// shown.
        /// </summary>
        private readonly byte[] state = new byte[dioCount];
        private readonly byte[] quality = new byte[dioCount];
        /// <summary>
        /// newTable asks Print to rebuild columns and rows, and refresh asks it to rewrite cell
        /// values. Print clears each flag after acting on it.
        /// </summary>
        private bool newTable, refresh;
        /// <summary>
        /// When non-empty, Print shows a single column headed by this text instead of the DIO
        /// table. ReadInfo empties it on success.
        /// </summary>
        private string infoError;
        private int usedDioCount;
        private readonly Stopwatch updateTimer = new Stopwatch();

        public DIO()
        {
            this.InitializeComponent();

            // DoubleBuffered is not public on DataGridView, so it is set through reflection to
            // reduce flicker when cells are rewritten.
            typeof(DataGridView).InvokeMember("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.SetProperty | BindingFlags.Instance, null, this.dgDio, new object[] { true });

            // Started here, so a ReadState call within the first 100 ms returns without a request.
            this.updateTimer.Start();
            this.refresh  = true;
            this.newTable = true;
            // Until ReadInfo succeeds, the grid shows only this message column.
            this.infoError = Locale.DIO.NoConfiguredDio;
            this.Print();
        }

        /// <summary>
        /// Makes Print replace the table with a single column headed by msg.
        /// </summary>
        private void ReadError(string msg)
        {
            this.infoError = msg;
            // With usedDioCount at 0, Print's row loops do nothing, and newTable makes it replace
            // the columns with the message.
            this.usedDioCount = 0;
            this.newTable = true;
            this.refresh = true;
        }

        /// <summary>
        /// Reads the list of configured DIOs with their types and descriptions, up to 7 records per
        /// request, from where the previous reply stopped, until the end-marker record.
        /// </summary>
        public void ReadInfo()
        {
            // The last byte carries the index of the first record wanted; each pass sets it from
            // iDioCount.
            byte[] req = new byte[] { 1, 109, 0, 0 };
            int iDioCount = 0;
            // Declared outside the loop so the end-marker check after the inner loop sees the last
            // record parsed.
            TDioInfo r = default(TDioInfo);

            while (iDioCount < dioCount)
            {
                req[3] = (byte)iDioCount;
                int n = Modbus.Request(req);
                // 3-byte prefix, 32-byte records, 2-byte CRC: 37, 69, ... 229.
                if (n < 1 + 2 + 32 + 2 || (n - 1 - 2 - 2) % 32 != 0)
                {
                    this.ReadError(Locale.DIO.ReadDioInfoErr);
                    // The grid is switched to the error message before the throw, so the caller
                    // must catch the exception but the display is already consistent.
                    throw new IOException(Locale.DIO.ReadDioInfoErr);
                }

                // Visits each 32-byte record between the 3-byte prefix and the 2-byte CRC. For
                // example, n = 101 gives records at offsets 3, 35 and 67.
                for (int i = 1 + 2; i < n - 2; i += 32)
                {
                    Transform.CreateStruct(i, ref r);
                    if (r.empty != 0)
                    {
                        break;
                    }
                    this.dioTable[iDioCount] = r;
                    iDioCount++;
                }
                // If the reply held only data records, the outer loop asks for the next batch from
                // iDioCount. For example, after 7 records the next request starts at 7.
                if (r.empty != 0)
                {
                    break;
                }
            }

            // ReadError leaves usedDioCount at 0, so any non-empty list differs from it and
            // replaces the message column. An unchanged count reuses the existing rows.
            if (iDioCount != this.usedDioCount)
            {
                this.newTable = true;
            }
            this.usedDioCount = iDioCount;
            // Rows show OFF and INVALID until a ReadState succeeds.
            Array.Clear(this.state, 0, dioCount);
            Array.Clear(this.quality, 0, dioCount);
            this.refresh = true;
            this.infoError = "";
            if (this.usedDioCount == 0)
            {
                this.ReadError(Locale.DIO.NoConfiguredDio);
            }
        }

        /// <summary>
        /// Reads the state and quality of every configured DIO, at most once per 100 ms.
        /// </summary>
        public void ReadState()
        {
            if (this.updateTimer.ElapsedMilliseconds < 100)
            {
                return;
            }
            this.updateTimer.Restart();

            int n = Modbus.Request(new byte[] { 1, 109, 1, 0 });
            // One (state, quality) pair per DIO of the list read by ReadInfo.
            if (n != 1 + 2 + 2 * this.usedDioCount + 2)
            {
                // usedDioCount is now 0, so the message stays until ReadInfo runs again.
                this.ReadError(Locale.Diagnostic.StatusReadFiled + " DIO");
                return;
            }
            for (int i = 0; i < this.usedDioCount; i++)
            {
                // DIO i's pair follows the 3-byte prefix. For example, DIO 2 reads bytes 7 and 8.
                this.state[i] = Modbus.data[3 + 2 * i];
                this.quality[i] = Modbus.data[3 + 2 * i + 1];
            }
            this.refresh = true;
        }

        /// <summary>
        /// Rebuilds columns and rows only when newTable is set, then rewrites cell values only when
        /// a read marked a refresh.
        /// </summary>
        public void Print()
        {
            if (this.newTable)
            {
                this.newTable = false;
                this.dgDio.Columns.Clear();

                // This early return leaves refresh set, but with usedDioCount at 0 the refresh
                // pass would write nothing anyway.
                if (this.infoError != "")
                {
                    this.dgDio.Columns.Add("clNone", this.infoError);
                    this.dgDio.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    return;
                }

                this.dgDio.Columns.Add("clNr",          "№");
                this.dgDio.Columns.Add("clType",        Locale.DIO.ClType);
                this.dgDio.Columns.Add("clState",       Locale.DIO.ClState);
                this.dgDio.Columns.Add("clQuality",     Locale.DIO.ClQuality);
                this.dgDio.Columns.Add("clDescription", Locale.DIO.ClDescription);
                this.dgDio.Columns[0].Width = 30;
                this.dgDio.Columns[1].Width = 100;
                this.dgDio.Columns[2].Width = 100;
                this.dgDio.Columns[3].Width = 100;
                this.dgDio.Columns[4].Width = 200;

                // No rows exist yet, so this only widens columns whose header text is wider than
                // the preset widths.
                Profiles.FastAutoSizeColumns(this.dgDio);

                foreach (DataGridViewColumn c in this.dgDio.Columns)
                {
                    c.SortMode = DataGridViewColumnSortMode.NotSortable;
                    c.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                }

                // Every path that sets newTable also sets refresh, so these empty rows are filled
                // below in the same call.
                for (int i = 0; i < this.usedDioCount; i++)
                {
                    this.dgDio.Rows.Add();
                }
            }

            if (this.refresh)
            {
                string[] types = { Locale.DIO.DioSetpoint, Locale.DIO.DioLogic, Locale.DIO.DioDiagnostic };
                for (int i = 0; i < this.usedDioCount; i++)
                {
                    TDioInfo d = this.dioTable[i];
                    // The device index counts from 0, so index 0 is shown as 1.
                    this.dgDio.Rows[i].Cells[0].Value = d.index + 1;
                    // Type bytes outside 0 to 2 show "?".
                    this.dgDio.Rows[i].Cells[1].Value = d.type >= types.Length ? "?" : types[d.type];
                    this.dgDio.Rows[i].Cells[2].Value = this.state[i] == 0 ? "OFF" : "ON";
                    this.dgDio.Rows[i].Cells[3].Value = this.quality[i] == 0 ? "INVALID" : "OK";
                    this.dgDio.Rows[i].Cells[4].Value = Encoding.UTF8.GetString(d.description).TrimEnd('\0');
                    // SelectionBackColor gets the same colour so that a selected row does not hide
                    // the quality colour.
                    Color clr = this.quality[i] == 0 ? Color.FromArgb(255, 16, 16) : Color.FromArgb(16, 255, 16);
                    this.dgDio.Rows[i].Cells[3].Style.BackColor          = clr;
                    this.dgDio.Rows[i].Cells[3].Style.SelectionBackColor = clr;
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
        private DataGridView dgDio;

        /// <summary>
        /// Configures the grid as read-only, full-row select and docked to fill, with fixed row and
        /// header heights and alternating row colours. Print adds the columns later.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle gridStyleHdr   = new DataGridViewCellStyle();
            DataGridViewCellStyle gridStyleEven  = new DataGridViewCellStyle();
            DataGridViewCellStyle gridStyleOdd   = new DataGridViewCellStyle();
            DataGridViewCellStyle gridStyleSel   = new DataGridViewCellStyle();

            this.dgDio = new DataGridView();

            ((System.ComponentModel.ISupportInitialize) this.dgDio).BeginInit();
            this.SuspendLayout();

            // dgDio - свойства
            {
                this.dgDio.AllowUserToAddRows         = false;
                this.dgDio.AllowUserToDeleteRows      = false;
                this.dgDio.AllowUserToResizeColumns   = false;
                this.dgDio.AllowUserToResizeRows      = false;
                gridStyleEven.BackColor               = Color.LightCyan;
                gridStyleEven.SelectionBackColor      = Color.LightCyan;
                gridStyleEven.SelectionForeColor      = Color.Black;
                this.dgDio.AlternatingRowsDefaultCellStyle
                                                      = gridStyleEven;
                this.dgDio.BorderStyle                = BorderStyle.None;
                this.dgDio.CellBorderStyle            = DataGridViewCellBorderStyle.None;
                this.dgDio.ColumnHeadersBorderStyle   = DataGridViewHeaderBorderStyle.None;
                gridStyleHdr.Alignment                = DataGridViewContentAlignment.MiddleLeft;
                gridStyleHdr.BackColor                = Color.Khaki;
                gridStyleHdr.Font                     = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0xCC);
                gridStyleHdr.ForeColor                = SystemColors.WindowText;
                gridStyleHdr.SelectionBackColor       = SystemColors.Highlight;
                gridStyleHdr.SelectionForeColor       = SystemColors.HighlightText;
                gridStyleHdr.WrapMode                 = DataGridViewTriState.True;
                this.dgDio.ColumnHeadersDefaultCellStyle
                                                      = gridStyleHdr;
                this.dgDio.ColumnHeadersHeight        = 21;
                this.dgDio.ColumnHeadersHeightSizeMode
                                                      = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                gridStyleOdd.Alignment                = DataGridViewContentAlignment.MiddleLeft;
                gridStyleOdd.BackColor                = SystemColors.Window;
                gridStyleOdd.Font                     = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0xCC);
                gridStyleOdd.ForeColor                = SystemColors.ControlText;
                gridStyleOdd.SelectionBackColor       = SystemColors.Highlight;
                gridStyleOdd.SelectionForeColor       = SystemColors.HighlightText;
                gridStyleOdd.WrapMode                 = DataGridViewTriState.False;
                this.dgDio.DefaultCellStyle           = gridStyleOdd;
                this.dgDio.Dock                       = DockStyle.Fill;
                this.dgDio.EnableHeadersVisualStyles  = false;
                this.dgDio.Location                   = new Point(0, 0);
                this.dgDio.MultiSelect                = false;
                this.dgDio.Name                       = "dgDio";
                this.dgDio.ReadOnly                   = true;
                this.dgDio.RowHeadersVisible          = false;
                gridStyleSel.BackColor                = Color.LightBlue;
                gridStyleSel.SelectionBackColor       = Color.LightBlue;
                gridStyleSel.SelectionForeColor       = Color.Black;
                this.dgDio.RowsDefaultCellStyle       = gridStyleSel;
                this.dgDio.RowTemplate.Height         = 17;
                this.dgDio.SelectionMode              = DataGridViewSelectionMode.FullRowSelect;
                this.dgDio.ShowCellToolTips           = false;
                this.dgDio.Size                       = new Size(150, 150);
                this.dgDio.TabIndex                   = 0;
            }

            // DIO - свойства
            {
                this.AutoScaleDimensions = new SizeF(6f, 13f);
                this.AutoScaleMode       = AutoScaleMode.Font;
                this.Controls.Add(this.dgDio);
                this.Name                = "DIO";
            }

            ((System.ComponentModel.ISupportInitialize) this.dgDio).EndInit();
            this.ResumeLayout(false);
        }
    }
}
