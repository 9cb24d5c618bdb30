/*
 * Provides a user control holding one public, read-only grid, dgInfo, without column or row
 * headers and docked to fill. Callers set the grid's data source.
 */
using System.Drawing;
using System.Windows.Forms;

namespace NorreTo.Controls
{
    /// <summary>
    /// "About" page: Form1 binds the device info table to dgInfo.
    /// </summary>
    public class Info : UserControl
    {
        public DataGridView dgInfo;

        public Info()
        {
            dgInfo = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)dgInfo).BeginInit();
            SuspendLayout();
            dgInfo.AllowUserToAddRows = false;
            dgInfo.AllowUserToDeleteRows = false;
            dgInfo.AllowUserToResizeRows = false;
            dgInfo.BackgroundColor = SystemColors.Control;
            dgInfo.BorderStyle = BorderStyle.None;
            dgInfo.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dgInfo.ColumnHeadersVisible = false;
            dgInfo.Dock = DockStyle.Fill;
            dgInfo.Name = "dgInfo";
            dgInfo.ReadOnly = true;
            dgInfo.RowHeadersVisible = false;
            dgInfo.RowTemplate.Height = 17;
            dgInfo.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Fires after each rebind, once rows exist, so column widths follow the newly bound
            // values. Columns only grow and never shrink back.
            dgInfo.DataBindingComplete += (s, e) => Profiles.FastAutoSizeColumns(dgInfo);
            Controls.Add(dgInfo);
            Name = "Info";
            Padding = new Padding(5);
            ((System.ComponentModel.ISupportInitialize)dgInfo).EndInit();
            ResumeLayout(false);
        }
    }
}
