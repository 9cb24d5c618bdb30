using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorreTo.Controls
{
    public class Profiles : UserControl
    {
        /// <summary>
        /// Widens each visible column to its header and cell texts, measured with TextRenderer, in
        /// place of the grid's own AutoSizeColumnsMode, which is slow on large tables. A column
        /// only grows: widths the caller set beforehand stay as the minimum.
        /// </summary>
        public static void FastAutoSizeColumns(DataGridView grid)
        {
            Font headerFont = grid.ColumnHeadersDefaultCellStyle.Font ?? grid.Font;
            Font cellFont = grid.DefaultCellStyle.Font ?? grid.Font;
            foreach (DataGridViewColumn col in grid.Columns)
            {
                if (!col.Visible)
                    continue;
                int width = TextRenderer.MeasureText(col.HeaderText, headerFont).Width;
                foreach (DataGridViewRow row in grid.Rows)
                {
                    string text = Convert.ToString(row.Cells[col.Index].Value);
                    if (text != "")
                        width = Math.Max(width, TextRenderer.MeasureText(text, cellFont).Width);
                }
                // Room for the cell padding and borders.
                width += 8;
                if (width > col.Width)
                    col.Width = width;
            }
        }

        /// <summary>
        /// The page has no chart in this version, so there is no animation to advance.
        /// </summary>
        public void AnimationCheck()
        {
        }

        /// <summary>
        /// Nothing on the page shows times yet, so a time zone change has nothing to redraw.
        /// </summary>
        public void UpdateTimeZone()
        {
        }
    }
}
