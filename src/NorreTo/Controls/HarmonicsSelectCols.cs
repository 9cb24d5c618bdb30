/*
 * Dialog that lets the user switch a list of Row items on or off in a three-column grid; only the
 * check column can be edited. Each grid row keeps its Row object in Tag. On OK the checkbox states
 * are written into the caller's own Row objects and the dialog closes with OK. Cancel or closing
 * the window leaves them unchanged and returns Cancel. The all-on and all-off buttons and the
 * Space key change only grid cells until OK.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace NorreTo.Controls
{
    public partial class HarmonicsSelectCols : Form
    {
        public HarmonicsSelectCols(Row[] rows, string text)
        {
            InitializeComponent();
            Icon = Properties.Resources.icon24;
            btCancel.Text = Locale.Settings.Cancel;
            btEnableAll.Text = Locale.Tables.BtOnAll;
            btDisableAll.Text = Locale.Tables.BtOffAll;

            // DoubleBuffered is not public on DataGridView, so it is set through reflection.
            typeof(DataGridView).InvokeMember("DoubleBuffered",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty,
                null, grid, new object[] { true });

            this.Text = text;
            // Default result, so any close other than OK reports Cancel.
            DialogResult = DialogResult.Cancel;
            this.rows = rows;

            grid.Rows.Clear();
            grid.Columns.Clear();

            // Column 0 holds the enabled flags. OK, both buttons and Space address it by index,
            // which stays fixed even if the user reorders columns on screen.
            DataGridViewCheckBoxColumn enabledColumn = new DataGridViewCheckBoxColumn();
            enabledColumn.Width = 80;
            enabledColumn.Name = Locale.Tables.OnOff;
            enabledColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            grid.Columns.Add(enabledColumn);

            grid.Columns.Add("clID", Locale.Tables.Name);
            grid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            grid.Columns[1].Width = 80;
            grid.Columns[1].ReadOnly = true;

            grid.Columns.Add("clDescription", Locale.Tables.Description);
            grid.Columns[2].ReadOnly = true;

            foreach (Row row in rows)
            {
                object[] values = new object[3];
                values[0] = row.enabled;
                values[1] = row.name;
                values[2] = row.description;
                int index = grid.Rows.Add(values);
                // Tag ties the grid row to its Row, so OK writes to the right object even after
                // the rows are sorted.
                grid.Rows[index].Tag = row;
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                // Falls back to the Row at the same index when Tag holds none. The bool cast
                // relies on column 0 always holding a bool value.
                Row row = grid.Rows[i].Tag as Row ?? rows[i];
                row.enabled = (bool)grid.Rows[i].Cells[0].Value;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btEnableAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                grid.Rows[i].Cells[0].Value = true;
            }
        }

        private void btDisableAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                grid.Rows[i].Cells[0].Value = false;
            }
        }

        /// <summary>
        /// Space inverts the check box of every selected cell in column 0, so several rows can be
        /// toggled at once; selected cells in other columns are ignored.
        /// </summary>
        private void grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                for (int i = 0; i < grid.SelectedCells.Count; i++)
                {
                    int rowIndex = grid.SelectedCells[i].RowIndex;
                    if (grid.SelectedCells[i].ColumnIndex == 0)
                    {
                        grid.Rows[rowIndex].Cells[0].Value = !(bool)grid.Rows[rowIndex].Cells[0].Value;
                    }
                }
            }
        }
    }
}
