/*
 * Shows measurement readings in a grid: one row per meter group, with phase A, B and C, total and
 * unit columns. The user can hide groups, copy the grid and highlight the row under the mouse.
 * Print does the work. When newTable is set it rebuilds the DataTable from LinesID, leaving out
 * the groups in Config.cfg.meters.disabledRows, and then it refills every visible row through
 * PrintLine, which advances a shared row counter. Menu handlers change the hidden set and force a
 * rebuild by setting both flags and moving updateTime back.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;


namespace NorreTo.Controls
{
	public partial class MetersTable : UserControl
	{
		/// <summary>
		/// Print does nothing while this is false, and clears it after each fill, so a caller must
		/// set it again for every refresh.
		/// </summary>
		public bool refresh;
		/// <summary>
		/// When true, the next Print that passes its checks rebuilds the columns, rows and
		/// LineIndexes before filling values.
		/// </summary>
		public bool newTable;
		/// <summary>
		/// Index of the grid row that currently carries the mouse highlight; -1 means none.
		/// </summary>
		int highlightY = -1;
		DataTable metersTable;

		/// <summary>
		/// Starting a minute in the past lets the first Print pass the 100 ms throttle at once.
		/// </summary>
		DateTime updateTime = DateTime.Now.AddMinutes(-1);	// Время последней отрисовки

		// Список отображаемых строк
		readonly MetersID.ID[] LinesID = {
			MetersID.ID.I, MetersID.ID.U, MetersID.ID.Ul, MetersID.ID.P, MetersID.ID.Q, MetersID.ID.S, MetersID.ID.F,
			MetersID.ID.I1, MetersID.ID.U1, MetersID.ID.Ul1, MetersID.ID.P1, MetersID.ID.Q1, MetersID.ID.S1,
			MetersID.ID.φU1a, MetersID.ID.φI1a, MetersID.ID.φUab, MetersID.ID.φIa, MetersID.ID.φSa, MetersID.ID.φIz,
			MetersID.ID.cos, MetersID.ID.tg,
			MetersID.ID.Uz, MetersID.ID.Iz, MetersID.ID.Pz, MetersID.ID.Qz, MetersID.ID.Sz,
			MetersID.ID.KuUz, MetersID.ID.KuIz, MetersID.ID.KdU, MetersID.ID.KdI,
			MetersID.ID.THDp, MetersID.ID.THDq, MetersID.ID.THDs,
			MetersID.ID.Uzr, MetersID.ID.Izr, MetersID.ID.Pzr, MetersID.ID.Qzr, MetersID.ID.Szr,
			MetersID.ID.DF, MetersID.ID.Pst, MetersID.ID.Plt, MetersID.ID.B, MetersID.ID.T, MetersID.ID.Vbat };

		/// <summary>
		/// Maps grid row index to the meter ID shown on that row. It is rebuilt with the rows, so
		/// entry n describes row n.
		/// </summary>
		readonly List<MetersID.ID> LineIndexes = new List<MetersID.ID>();


		// Вывод строки
		public void PrintLine(ref int rowIndex, string format, params MetersID.ID[] ids)
		{
			// The whole line is skipped when the group of its first ID is hidden. rowIndex then
			// stays put, matching the row that the rebuild left out for that group.
			string group = MetersID.Meters[ids[0]].Group;
			if (Config.cfg.meters.disabledRows.Contains(group))
				return;

			// Rows line up only if the Print calls follow the LinesID order, with each call's
			// first ID in the same group as the LinesID entry at that position.
			var row = metersTable.Rows[rowIndex];
			row[0] = group;
			row[5] = MetersID.Meters[ids[0]].Unit;

			// Выводим содержимое таблицы
			for (int i = 0; i < 4; i++)
			{
				// Lines with fewer than four IDs, such as the φ rows with three or Uzr with one,
				// leave the remaining value cells null.
				if (i < ids.Length)
				{
					var value = MetersID.Meter(ids[i]);
					if (float.IsPositiveInfinity(value))  row[1 + i] = "+Inf";
					else
						if (float.IsNegativeInfinity(value))  row[1 + i] = "-Inf";
					else
						if (float.IsNaN(value))  row[1 + i] = "NaN";
					else
					{
						string frmt;
						// Values of magnitude 10000 or more switch to exponent form: 12345.6
						// prints as "1.23e+4", while 3.14159 with "0.000" prints as "3.142".
						if (value < 10000 && value > -10000) frmt = "{0:" + format + "}";
						else								 frmt = "{0:0.00e+0}";
						row[1 + i] = string.Format(frmt, value);
					}
				}
				else
					row[1 + i] = null;
			}

			// Only a line that was actually written moves the counter to the next row.
			rowIndex++;
		}

		// Заполнение таблицы
		public void Print()
		{
			// Two guards: nothing new was requested, or the last fill was under 100 ms ago.
			if (!refresh)
				return;

			if (DateTime.Now.Subtract(updateTime).TotalMilliseconds < 100)
				return;

			updateTime = DateTime.Now;

			int rowIndex;

			if (newTable)
			{
				metersTable = new DataTable();
				// Создаём столбцы
				metersTable.Columns.Clear();
				metersTable.Columns.Add(Locale.Tables.ClName);
				metersTable.Columns.Add(Locale.Tables.ClPhaseA);
				metersTable.Columns.Add(Locale.Tables.ClPhaseB);
				metersTable.Columns.Add(Locale.Tables.ClPhaseC);
				metersTable.Columns.Add(Locale.Tables.ClSumm);
				metersTable.Columns.Add(Locale.Tables.ClUnits);
				// Clearing the grid's columns before rebinding makes it generate columns again
				// from the new table.
				dgMeters.Columns.Clear();

				LineIndexes.Clear();

				// Создаём строки
				foreach (var id in LinesID)
				{
					var meter = MetersID.Meters[id];
					if (!Config.cfg.meters.disabledRows.Contains(meter.Group))
					{
						// Only the name cell is filled here; values and units come from PrintLine
						// below.
						object[] row = new object[metersTable.Columns.Count];
						row[0] = meter.Group;
						metersTable.Rows.Add(row);

						LineIndexes.Add(id);
					}
				}

				dgMeters.DataSource = metersTable;

				Profiles.FastAutoSizeColumns(dgMeters);

				// Sorting is turned off because reordered rows would no longer match LineIndexes
				// by index.
				foreach (var col in dgMeters.Columns)
					((DataGridViewColumn)col).SortMode = DataGridViewColumnSortMode.NotSortable;

				newTable = false;
			}

			rowIndex = 0;

			// Each call fills one row, in the same order as LinesID, with the number format used
			// for values below 10000 in magnitude.
			PrintLine(ref rowIndex, "0.0000", MetersID.ID.Ia, MetersID.ID.Ib, MetersID.ID.Ic, MetersID.ID.I);
			PrintLine(ref rowIndex, "0.000", MetersID.ID.Ua, MetersID.ID.Ub, MetersID.ID.Uc, MetersID.ID.U);
			PrintLine(ref rowIndex, "0.000", MetersID.ID.Uab, MetersID.ID.Ubc, MetersID.ID.Uca, MetersID.ID.Ul);

			PrintLine(ref rowIndex, "0.00", MetersID.ID.Pa, MetersID.ID.Pb, MetersID.ID.Pc, MetersID.ID.P);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.Qa, MetersID.ID.Qb, MetersID.ID.Qc, MetersID.ID.Q);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.Sa, MetersID.ID.Sb, MetersID.ID.Sc, MetersID.ID.S);
			PrintLine(ref rowIndex, "0.0000", MetersID.ID.Fa, MetersID.ID.Fb, MetersID.ID.Fc, MetersID.ID.F);

			PrintLine(ref rowIndex, "0.0000", MetersID.ID.I1a, MetersID.ID.I1b, MetersID.ID.I1c, MetersID.ID.I1);
			PrintLine(ref rowIndex, "0.000", MetersID.ID.U1a, MetersID.ID.U1b, MetersID.ID.U1c, MetersID.ID.U1);
			PrintLine(ref rowIndex, "0.000", MetersID.ID.U1ab, MetersID.ID.U1bc, MetersID.ID.U1ca, MetersID.ID.Ul1);

			PrintLine(ref rowIndex, "0.00", MetersID.ID.P1a, MetersID.ID.P1b, MetersID.ID.P1c, MetersID.ID.P1);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.Q1a, MetersID.ID.Q1b, MetersID.ID.Q1c, MetersID.ID.Q1);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.S1a, MetersID.ID.S1b, MetersID.ID.S1c, MetersID.ID.S1);

			// The angle rows have no total, so their fourth column stays empty.
			PrintLine(ref rowIndex, "0.00", MetersID.ID.φU1a, MetersID.ID.φU1b, MetersID.ID.φU1c);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.φI1a, MetersID.ID.φI1b, MetersID.ID.φI1c);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.φUab, MetersID.ID.φUbc, MetersID.ID.φUca);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.φIa, MetersID.ID.φIb, MetersID.ID.φIc);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.φSa, MetersID.ID.φSb, MetersID.ID.φSc);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.φIz, MetersID.ID.φIp, MetersID.ID.φIn);

			PrintLine(ref rowIndex, "0.0000", MetersID.ID.cosA, MetersID.ID.cosB, MetersID.ID.cosC, MetersID.ID.cos);
			PrintLine(ref rowIndex, "0.0000", MetersID.ID.tgA, MetersID.ID.tgB, MetersID.ID.tgC, MetersID.ID.tg);

			PrintLine(ref rowIndex, "0.000", MetersID.ID.Uz, MetersID.ID.Up, MetersID.ID.Un);
			PrintLine(ref rowIndex, "0.0000", MetersID.ID.Iz, MetersID.ID.Ip, MetersID.ID.In);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.Pz, MetersID.ID.Pp, MetersID.ID.Pn);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.Qz, MetersID.ID.Qp, MetersID.ID.Qn);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.Sz, MetersID.ID.Sp, MetersID.ID.Sn);

			PrintLine(ref rowIndex, "0.0000", MetersID.ID.KuUz, MetersID.ID.KuUn);
			PrintLine(ref rowIndex, "0.0000", MetersID.ID.KuIz, MetersID.ID.KuIn);
			PrintLine(ref rowIndex, "0.0000", MetersID.ID.KdUa, MetersID.ID.KdUb, MetersID.ID.KdUc, MetersID.ID.KdU);
			PrintLine(ref rowIndex, "0.0000", MetersID.ID.KdIa, MetersID.ID.KdIb, MetersID.ID.KdIc, MetersID.ID.KdI);

			PrintLine(ref rowIndex, "0.000", MetersID.ID.THDpa, MetersID.ID.THDpb, MetersID.ID.THDpc, MetersID.ID.THDp);
			PrintLine(ref rowIndex, "0.000", MetersID.ID.THDqa, MetersID.ID.THDqb, MetersID.ID.THDqc, MetersID.ID.THDq);
			PrintLine(ref rowIndex, "0.000", MetersID.ID.THDsa, MetersID.ID.THDsb, MetersID.ID.THDsc, MetersID.ID.THDs);

			PrintLine(ref rowIndex, "0.000", MetersID.ID.Uzr);
			PrintLine(ref rowIndex, "0.0000", MetersID.ID.Izr);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.Pzr);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.Qzr);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.Szr);

			PrintLine(ref rowIndex, "0.0000", MetersID.ID.DFa, MetersID.ID.DFb, MetersID.ID.DFc, MetersID.ID.DF);
			PrintLine(ref rowIndex, "0.000", MetersID.ID.Psta, MetersID.ID.Pstb, MetersID.ID.Pstc, MetersID.ID.Pst);
			PrintLine(ref rowIndex, "0.000", MetersID.ID.Plta, MetersID.ID.Pltb, MetersID.ID.Pltc, MetersID.ID.Plt);

			PrintLine(ref rowIndex, "0.000", MetersID.ID.Bx, MetersID.ID.By, MetersID.ID.Bz, MetersID.ID.B);
			PrintLine(ref rowIndex, "0.00", MetersID.ID.T);
			PrintLine(ref rowIndex, "0.000", MetersID.ID.Vbat);

			// Clearing the flag means later Print calls are ignored until refresh is set again.
			refresh = false;
		}

		/// <summary>
		/// Per-user settings for this control, reached through Config.cfg.meters.
		/// </summary>
		public class Cfg
		{
			public bool highlightRows;		// Подсвечивать ряды в таблице
			public List<string> disabledRows;

			public Cfg()
			{
				highlightRows = true;
				// Group names hidden by default; names are compared with each meter's Group.
				disabledRows = new List<string>()
					{ "I1", "U1", "UL1", "P1", "Q1", "S1", "φ(U)", "φ(I)", "φ(PQ)", "φ(UIz/p/n)",
					"THDq", "THDs", "Uzr", "Izr", "Pzr", "Qzr", "Szr", "dF/dt", "Pst", "Plt", "B", "Vbat" };
			}
		}


		public MetersTable()
		{
			InitializeComponent();

			lbInfo.Text = Locale.Tables.Description + ": ";
			miHighlightRows.Text = Locale.Tables.MenuHighligthRows;
			miSelectRows.Text = Locale.Tables.MenuSelectRows;
			miDefaultRows.Text = Locale.Tables.MenuDefaultSet;
			miCopyTable.Text = Locale.Tables.MenuCopyTable;

			miHighlightRows.Checked = Config.cfg.meters.highlightRows;

			// DoubleBuffered is not public on DataGridView, so it is set through reflection to cut
			// flicker while the grid repaints.
			typeof(DataGridView).InvokeMember("DoubleBuffered", BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.NonPublic, null, dgMeters, new object[] { true });

			refresh = true;
			newTable = true;
			// MetersID.Init comes before the first Print, which reads MetersID.Meters.
			MetersID.Init();
			Print();
		}

		private void MiSelectRows_Click(object sender, EventArgs e)
		{
			// Выбор отображаемых строк
			var rows = new HarmonicsSelectCols.Row[LinesID.Length];
			// rows[i] corresponds to LinesID[i], so the same index can be used to read back the
			// result.
			for (int i = 0; i < LinesID.Length; i++)
			{
				var meter = MetersID.Meters[LinesID[i]];
				rows[i] = new HarmonicsSelectCols.Row();
				rows[i].name = meter.Group;
				rows[i].description = meter.Description;
				rows[i].enabled = !Config.cfg.meters.disabledRows.Contains(rows[i].name);
			}

			var frm = new HarmonicsSelectCols(rows, Locale.Tables.ColumnsSelection);

			if (frm.ShowDialog() != DialogResult.OK)
				return;

			// Отображаем выбранные строки
			Config.cfg.meters.disabledRows.Clear();
			for (int i = 0; i < LinesID.Length; i++)
			{
				// The hidden list is rebuilt from the enabled flags in the same array given to the
				// dialog.
				if (!rows[i].enabled)
					Config.cfg.meters.disabledRows.Add(rows[i].name);
			}

			newTable = true;
			refresh = true;
			// Moving the last update one second back gets past the 100 ms throttle so the change
			// shows at once.
			updateTime = DateTime.Now.Subtract(new TimeSpan(0, 0, 1));
			Print();
		}

		private void MiHighlightRows_Click(object sender, EventArgs e)
		{
			Config.cfg.meters.highlightRows = miHighlightRows.Checked;

			// Removing before adding keeps a single subscription and restores tracking after a
			// double-click turned it off.
			dgMeters.CellMouseEnter -= DgMeters_CellMouseEnter;
			dgMeters.CellMouseEnter += DgMeters_CellMouseEnter;

			if (!Config.cfg.meters.highlightRows && highlightY >= 0  &&  highlightY < dgMeters.Rows.Count)
				foreach (DataGridViewCell cell in dgMeters.Rows[highlightY].Cells)
				{
					// An empty Color lets the cell fall back to the grid's row and alternating-row
					// colors.
					cell.Style.BackColor = new System.Drawing.Color();
					cell.Style.SelectionBackColor = new System.Drawing.Color();
				}
		}

		private void MiCopyTable_Click(object sender, EventArgs e)
		{
			// Builds tab-separated text: a header line of column titles, then one line per row,
			// each ending in CRLF.
			string str = "";

			foreach (DataGridViewColumn col in dgMeters.Columns)
				str += col.HeaderText + "\t";
			str += "\r\n";

			foreach (DataGridViewRow row in dgMeters.Rows)
			{
				foreach (DataGridViewCell cell in row.Cells)
					str += cell.Value.ToString() + "\t";
				str += "\r\n";
			}

			Clipboard.SetText(str);
		}

		private void MiDefaultRows_Click(object sender, EventArgs e)
		{
			// The default list of a new Cfg replaces the old one.
			Config.cfg.meters.disabledRows = new Cfg().disabledRows;
			// Same rebuild-and-force sequence as after the row selection dialog.
			newTable = true;
			refresh = true;
			updateTime = DateTime.Now.Subtract(new TimeSpan(0, 0, 1));
			Print();
		}

		void DgMeters_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			// RowIndex is -1 over the column header, which just resets the description.
			if (e.RowIndex < 0)
			{
				lbInfo.Text = Locale.Tables.Description + ": ";
				return;
			}

			// The previous highlight is cleared first, so at most one row is green.
			if (highlightY >= 0  &&  highlightY < dgMeters.Rows.Count)
				foreach (DataGridViewCell cell in dgMeters.Rows[highlightY].Cells)
				{
					cell.Style.BackColor = new System.Drawing.Color();
					cell.Style.SelectionBackColor = new System.Drawing.Color();
				}

			if (Config.cfg.meters.highlightRows)
				foreach (DataGridViewCell cell in dgMeters.Rows[e.RowIndex].Cells)
				{
					cell.Style.BackColor = System.Drawing.Color.LightGreen;
					cell.Style.SelectionBackColor = System.Drawing.Color.LightGreen;
				}

			highlightY = e.RowIndex;

			// LineIndexes turns the row index into the meter whose description is shown.
			lbInfo.Text = Locale.Tables.Description + ": " + MetersID.Meters[LineIndexes[e.RowIndex]].Description;
		}

		void DgMeters_DoubleClick(object sender, EventArgs e)
		{
			// Unsubscribing freezes the current highlight and description until a cell click or
			// the highlight menu subscribes again.
			dgMeters.CellMouseEnter -= DgMeters_CellMouseEnter;
		}

		void DgMeters_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			dgMeters.CellMouseEnter -= DgMeters_CellMouseEnter;

			// Subscribes again without doubling up, then calls the handler directly so the clicked
			// row is highlighted and described at once.
			dgMeters.CellMouseEnter += DgMeters_CellMouseEnter;
			DgMeters_CellMouseEnter(sender, e);
		}
	}
}
