/*
 * Shows stored meter energy as a read-only grid, with ten energy columns (WP+ through WS-) and
 * twelve rows: tariffs T1–T8 plus four rows labelled from Locale.Energy. ReadEnergy polls the
 * device over Modbus and fills the energy array. UpdateEnergy converts those raw counters into
 * each column's tariff array, at most once every 200 ms. UpdateEnergyTable then writes the arrays
 * into dgEnergy. Column visibility is kept both in energyCols and in
 * Config.cfg.energy.disabledEnergy, matched by column name, and the context-menu dialog edits it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

namespace NorreTo.Controls
{
    public partial class Energy : UserControl
	{
		/// <summary>
		/// ReadEnergy sets this to one entry per grid row. It is null until the first successful
		/// read, and UpdateEnergy converts nothing while it is null.
		/// </summary>
		public TStoredEnergy[] energy = null;
		/// <summary>
		/// Descriptions for the column-select dialog. Entry i must describe energyCols[i], because
		/// MiSelectCols_Click pairs the two arrays by position.
		/// </summary>
		public string[] energyNames = { Locale.Meters.Wpp,
			Locale.Meters.Wpm,
			Locale.Meters.Wqp,
			Locale.Meters.Wqm,
			Locale.Meters.Wq1,
			Locale.Meters.Wq2,
			Locale.Meters.Wq3,
			Locale.Meters.Wq4,
			Locale.Meters.Wsp,
			Locale.Meters.Wsm };
		/// <summary>
		/// Same order as the fields of TStoredEnergy and the header switch in UpdateEnergyTable.
		/// The index, not the name, decides which counter and unit a column gets.
		/// </summary>
		public EnergyColumn[] energyCols = new EnergyColumn[10];
        private DateTime energyUpdate = DateTime.Now;

        public Energy()
        {
            InitializeComponent();
            miSelectCols.Text = Locale.Energy.MenuColumnsSelect;
            // Set Double Buffered True
            typeof(DataGridView).InvokeMember("DoubleBuffered",
            BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetProperty,
            null, dgEnergy, new object[] { true });
			for (int i = 0; i < energyCols.Length; i++)
			{
				energyCols[i] = new EnergyColumn();
			}
			energyCols[0].name = "WP+";
			energyCols[1].name = "WP-";
			energyCols[2].name = "WQ+";
			energyCols[3].name = "WQ-";
			energyCols[4].name = "WQ1";
			energyCols[5].name = "WQ2";
			energyCols[6].name = "WQ3";
			energyCols[7].name = "WQ4";
			energyCols[8].name = "WS+";
			energyCols[9].name = "WS-";
            // A name absent from disabledEnergy means the column is shown. With the default Cfg,
            // only WP+, WP-, WQ+ and WQ- start visible.
            for (int i = 0; i < energyCols.Length; i++)
                energyCols[i].visible = Config.cfg.energy.disabledEnergy.IndexOf(energyCols[i].name) < 0;
			// Builds the columns and twelve rows before any data arrives, so every cell shows
			// 0.000.
			UpdateEnergyTable();
        }
		/// <summary>
		/// Cast to byte, the negative members equal the request codes ReadEnergy sends for rows
		/// 8–11: eTotal -1 is 0xFF, eFirstHarmonic -3 is 0xFD, eForward -4 is 0xFC, eBad -5 is
		/// 0xFB.
		/// </summary>
		public enum TTariffSelect: int
		{
			eBad = -5,
			eForward = -4,
			eFirstHarmonic = -3,
            eCurrentTariff = -2,
			eTotal = -1,
			eTariff1 = 0,
			eTariff2 = 1,
			eTariff3 = 2,
			eTariff4 = 3,
		    eTariff5 = 4,
		    eTariff6 = 5,
		    eTariff7 = 6,
		    eTariff8 = 7,
			eTariffMax = 8
		}
		public class EnergyColumn
		{
			public string name;
			/// <summary>
			/// Twelve slots: eTariffMax (8) tariffs plus four extra rows, indexed like the grid
			/// rows.
			/// </summary>
			public double[] tariff = new double[(int)TTariffSelect.eTariffMax + 4];
			public bool visible = true;
		}
		void UpdateEnergyTable()
		{
			int j = 0;
			for(int i = 0; i < energyCols.Length; i++)
			{
				if (energyCols[i].visible)
					j++;
			}
			// Если добавились или убавились новые колонки
			if (j + 1 != dgEnergy.Columns.Count)
			{
				// Columns are rebuilt only when the visible count changes. For example, four
				// visible columns need five grid columns including the label column. Swapping one
				// column for another keeps the count, and the header loop below renames the
				// columns by position.
				dgEnergy.Columns.Clear();
				dgEnergy.Columns.Add("clTariff", Locale.Energy.ClTariff);
				foreach(EnergyColumn ec in energyCols)
				{
					if (ec.visible)
						dgEnergy.Columns.Add("", ec.name);
				}
				dgEnergy.Rows.Add(12);
			}
			for (int i = 0; i < energyCols[0].tariff.Length; i++)
			{
				dgEnergy.Rows[i].Cells[0].Value = "T" + ((i + 1));
				// Rows 8–11 get localized labels instead of T9–T12.
				if (i == 8)
					dgEnergy.Rows[i].Cells[0].Value = Locale.Energy.EnTotal;
				if (i == 9)
					dgEnergy.Rows[i].Cells[0].Value = Locale.Energy.EnFundamentalHarminic;
				if (i == 10)
					dgEnergy.Rows[i].Cells[0].Value = Locale.Energy.EnPositiveSequence;
				if (i == 11)
					dgEnergy.Rows[i].Cells[0].Value = Locale.Energy.EnBad;
			}
			j = 1;
			for (int i = 0; i < energyCols.Length; i++)
			{
				if (energyCols[i].visible)
				{
					// "#,0.000" gives digit grouping and three decimals, so 1234.5 shows as
					// 1,234.500, with separators taken from the current culture.
					for (int k = 0; k < energyCols[i].tariff.Length; k++)
						dgEnergy.Rows[k].Cells[j].Value = energyCols[i].tariff[k].ToString("#,0.000");
					string header = dgEnergy.Columns[j].HeaderText;
					// The header is chosen by the energyCols index i, while j counts only visible
					// grid columns, so hiding a column moves every later header one place left.
					switch (i)
					{
						case 0:
							dgEnergy.Columns[j].HeaderText = "WP+, " + MetersID.Units[MetersID.UnitsType.Wp];
							break;
						case 1:
							dgEnergy.Columns[j].HeaderText = "WP-, " + MetersID.Units[MetersID.UnitsType.Wp];
							break;
						case 2:
							dgEnergy.Columns[j].HeaderText = "WQ+, " + MetersID.Units[MetersID.UnitsType.Wq];
							break;
						case 3:
							dgEnergy.Columns[j].HeaderText = "WQ-, " + MetersID.Units[MetersID.UnitsType.Wq];
							break;
						case 4:
							dgEnergy.Columns[j].HeaderText = "WQ1, " + MetersID.Units[MetersID.UnitsType.Wq];
							break;
						case 5:
							dgEnergy.Columns[j].HeaderText = "WQ2, " + MetersID.Units[MetersID.UnitsType.Wq];
							break;
						case 6:
							dgEnergy.Columns[j].HeaderText = "WQ3, " + MetersID.Units[MetersID.UnitsType.Wq];
							break;
						case 7:
							dgEnergy.Columns[j].HeaderText = "WQ4, " + MetersID.Units[MetersID.UnitsType.Wq];
							break;
						case 8:
							dgEnergy.Columns[j].HeaderText = "WS+, " + MetersID.Units[MetersID.UnitsType.Ws];
							break;
						case 9:
							dgEnergy.Columns[j].HeaderText = "WS-, " + MetersID.Units[MetersID.UnitsType.Ws];
							break;
						default:
							break;
					}
					// A new header text (e.g. another unit prefix) is not repainted by itself.
					if (dgEnergy.Columns[j].HeaderText != header)
						dgEnergy.Invalidate();
					j++;
				}
			}

		}
		public struct TTariff
		{
			public ulong Pp;
			public ulong Pm;
			public ulong Q1;
			public ulong Q2;
			public ulong Q3;
			public ulong Q4;
			public ulong Sp;
			public ulong Sm;
		};
		/// <summary>
		/// Ten counters in the order UpdateEnergy maps onto energyCols 0–9, laid out sequentially
		/// with 4-byte packing.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct TStoredEnergy
		{
			public ulong Pp;
			public ulong Pm;
			public ulong Qp;	
			public ulong Qm;
			public ulong Q1;
			public ulong Q2;
			public ulong Q3;
			public ulong Q4;
			public ulong Sp;
			public ulong Sm;	
		};
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct TTariffReport_Deprecated
		{
			public UInt32 time;
			public byte season;
			public byte dayType;
			public byte tariff;
			public byte quality;
			public float P;
			public float Q;
			public float F;
			public float COS;
			public float deltaWp;
			public float deltaWq;
			public TDayDescriptor timzones;
			public TTariff tariffData;
		};
		public struct TDayDescriptor
		{
			// День года с начала выбранного календаря
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public short[] daymin;
			// Тариф = [По праздникам, Выходным, Рабочим]
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public byte[] tariffs;
		};

		public void ReadEnergy()
		{
			List<TStoredEnergy> ec = new List<TStoredEnergy>();
			// Byte 3 selects the tariff slot; the other bytes stay fixed for every request.
			byte[] Req = { 1, 0x67, 0, 0, 0, 0, 0, 0 };
			for (byte i = 0; i < (int)TTariffSelect.eTariffMax + 4; i++)
			{
				Req[3] = i;
				// Slots 8–11 are requested with the byte values of the negative TTariffSelect
				// members, so the resulting array order matches the grid row order.
				if (8 == i)
					Req[3] = 0xFF;
				if (9 == i)
					Req[3] = 0xFD;
				if (10 == i)
					Req[3] = 0xFC;
				if (11 == i)
					Req[3] = 0xFB;

				// Any reply length other than 86 aborts the whole read with an IOException. energy
				// keeps its previous value, because it is replaced only after all twelve slots
				// succeed.
				if (Modbus.Request(Req) != 86)
					throw new IOException(Locale.Energy.ReadEnergyErr);
				TStoredEnergy se = new TStoredEnergy();
				Transform.CreateStruct(4, ref se);
				ec.Add(se);
			}
			energy = ec.ToArray();
		}
		public void UpdateEnergy()
		{
			// A negative elapsed time means the clock moved back. Resetting the stamp stops the
			// 200 ms check from returning until the clock catches up.
			if (DateTime.Now.Subtract(energyUpdate).TotalMilliseconds < 0)
				energyUpdate = DateTime.Now;
			if (DateTime.Now.Subtract(energyUpdate).TotalMilliseconds < 200)
				return;
			// The stamp advances even while energy is null, so calls made before the first read
			// are still throttled.
			energyUpdate = DateTime.Now;
			if (energy == null)
				return;
			for (int i = 0; i < energy.Length; i++)
			{
				TStoredEnergy e = energy[i];
				// Each raw counter is divided by 1000 and then scaled by MetersID.multQuantW. For
				// example, Pp = 1234567 with a multiplier of 1 puts 1234.567 into row i of WP+.
				energyCols[0].tariff[i] = e.Pp / 1000.0;
				energyCols[1].tariff[i] = e.Pm / 1000.0;
				energyCols[2].tariff[i] = e.Qp / 1000.0;
				energyCols[3].tariff[i] = e.Qm / 1000.0;
				energyCols[4].tariff[i] = e.Q1 / 1000.0;
				energyCols[5].tariff[i] = e.Q2 / 1000.0;
				energyCols[6].tariff[i] = e.Q3 / 1000.0;
				energyCols[7].tariff[i] = e.Q4 / 1000.0;
				energyCols[8].tariff[i] = e.Sp / 1000.0;
				energyCols[9].tariff[i] = e.Sm / 1000.0;
				for (int j = 0; j < energyCols.Length; j++)
					energyCols[j].tariff[i] *= MetersID.multQuantW;
			}
			UpdateEnergyTable();
		}

        private void MiSelectCols_Click(object sender, EventArgs e)
        {
            HarmonicsSelectCols.Row[] rows = new HarmonicsSelectCols.Row[energyNames.Length];
            for (int i = 0; i < energyNames.Length; i++)
            {
                rows[i] = new HarmonicsSelectCols.Row();
                rows[i].name = energyCols[i].name;
                rows[i].description = energyNames[i];
                rows[i].enabled = energyCols[i].visible;
            }

            HarmonicsSelectCols form = new HarmonicsSelectCols(rows, Locale.Energy.ColumnsSelect);
            if (form.ShowDialog() != DialogResult.OK)
                return;
            // The list is rebuilt from the dialog result, which is read back from the same rows
            // array the dialog received.
            Config.cfg.energy.disabledEnergy.Clear();
            for (int i = 0; i < energyNames.Length; i++)
            {
                energyCols[i].visible = rows[i].enabled;
                if (!energyCols[i].visible)
                    Config.cfg.energy.disabledEnergy.Add(energyCols[i].name);
            }
            UpdateEnergyTable();
        }


        public  class Cfg
        {
            public List<string> disabledEnergy;

            public Cfg()
            {
                // Six columns are hidden by default. These strings must equal the energyCols names
                // for the match to work.
                disabledEnergy =
                    new List<string>() { "WQ1", "WQ2", "WQ3", "WQ4", "WS+", "WS-" };
            }
        }
    }


}
