/*
 * Keeps a static table of a meter's measured quantities, where each ID maps to a slot in a float
 * array or a ulong array. Init builds one MetersID descriptor per id, holding its group,
 * description, data type and unit kind. UpdateMeters copies a raw byte frame into the float slots,
 * and UpdateMult then scales the voltage, current and power slots by multipliers that UpdateUnits
 * derives from scale factors, prefix indices and Config overrides. UpdateUnits also rewrites the
 * shared unit and energy format strings, which each descriptor's Unit and Format read on demand.
 */
using System;
using System.Collections.Generic;

namespace NorreTo {
	/// <summary>
	/// Each instance describes one quantity, and all data and lookup tables are static, so every
	/// descriptor shares them.
	/// </summary>
	public class MetersID {
		/// <summary>
		/// Order here fixes storage. Ua through DWs are Floats slots, counted from Ua, and Wpp
		/// through WBsm are Energies slots, counted from Wpp. Inserting or moving a member shifts
		/// every later slot and the byte offset UpdateMeters reads it from.
		/// </summary>
		public enum ID {
			Ua,Ub,Uc,U,Uab,Ubc,Uca,Ul,                      // Напряжения фаза-земля, СКЗ
			Ia,Ib,Ic,I,                                     // Токи, СКЗ
			Pa,Pb,Pc,P,                                     // Активная мощность
			Qa,Qb,Qc,Q,                                     // Реактивная мощность
			Sa,Sb,Sc,S,                                     // Полная мощность
			Fa,Fb,Fc,F,                                     // Частота
			U1a,U1b,U1c,U1,U1ab,U1bc,U1ca,Ul1,              // Напряжения фаза-земля, основная гармоника, СКЗ
			I1a,I1b,I1c,I1,                                 // Токи, основная гармоника, СКЗ
			P1a,P1b,P1c,P1,                                 // Активная мощность, основная гармоника
			Q1a,Q1b,Q1c,Q1,                                 // Реактивная мощность, основная гармоника
			S1a,S1b,S1c,S1,                                 // Полная мощность, основная гармоника
			φU1a,φU1b,φU1c,                                 // Углы между U1a, U1b, U1c и Ua
			φI1a,φI1b,φI1c,                                 // Углы между I1a, I1b, I1c и Ia
			φUab,φUbc,φUca,                                 // Углы между U1ab, U1bc, U1ca и Ua
			φIa,φIb,φIc,                                    // Углы между Ia, Ib, Ic и Ua
			φSa,φSb,φSc,                                    // Углы между Sa, Sb, Sc и Pa
			φIz,φIp,φIn,                                    // Углы между Iz, Ip, In и Uz
			cosA,cosB,cosC,cos,                             // Косинус от угла между Ia и Ua, Ib и Ub, Ic и Uc, I1 и U1
			tgA,tgB,tgC,tg,                                 // Тангенс от угла между Ia и Ua, Ib и Ub, Ic и Uc, I1 и U1
			Uz,Up,Un,                                       // Напряжения симметричных составляющих, СКЗ
			Iz,Ip,In,                                       // Токи симметричных составляющих, СКЗ
			Pz,Pp,Pn,                                       // Активная мощность симметричных составляющих

			Qz,Qp,Qn,                                       // Реактивная мощность симметричных составляющих
			Sz,Sp,Sn,                                       // Полная мощность симметричных составляющих
			KuUz,KuUn,                                      // Коэффициенты несимметрии напряжений по нулевой и обратной последовательностям
			KuIz,KuIn,                                      // Коэффициенты несимметрии токов по нулевой и обратной последовательностям

			KdUa,KdUb,KdUc,KdU,                                 // Коэффициенты искажения синусоидальности кривой напряжения
			KdIa,KdIb,KdIc,KdI,                                 // Коэффициенты искажения синусоидальности кривой тока
			THDpa,THDpb,THDpc,THDp,                         // THD активной мощности
			THDqa,THDqb,THDqc,THDq,                         // THD реактивной мощности
			THDsa,THDsb,THDsc,THDs,                         // THD полной мощности
			
			Uzr,Izr,Pzr,                                    // Напряжение, ток, активная мощность нулевой последовательности, СКЗ
			Qzr,Szr,                                        // Реактивная и полная мощности нулевой последовательности, СКЗ
			DFa,DFb,DFc,DF,                                 // Скорости изменения частоты напряжений
			Psta,Pstb,Pstc,Pst,                             // Доза фликера Pst
			Plta,Pltb,Pltc,Plt,                             // Доза фликера Plt
			Bx,By,Bz,B,                                     // Магнитная индукция

			T,                                              // Температура
			Vbat,                                           // Напряжение батареи

			Diag1,                                          // Диагностические признаки
			Diag2,                                          // Диагностические признаки

			Rsrv1,                                          // Резерв
			Rsrv2,                                          // Резерв
			Rsrv3,                                          // Резерв
			Rsrv4,                                          // Резерв
			Rsrv5,                                          // Резерв
			Rsrv6,                                          // Резерв
			Rsrv7,                                          // Резерв

			DWp,                                            // Приращение активной энергии
			DWq,                                            // Приращение реактивной энергии
			DWs,                                            // Приращение полной энергии

			Wpp,Wpm,                                        // Приход/расход активной энергии
			Wqp,Wqm,Wq1,Wq2,Wq3,Wq4,                        // Приход/расход реактивной энергии, по квадрантам
			Wsp,Wsm,                                        // Приход/расход полной энергии

			W1pp,W1pm,W1qp,W1qm,W1q1,W1q2,W1q3,W1q4,        // Активная и реактивная энергия по основной гармонике
			W1sp,W1sm,                                      // Полная энергия по основной гармонике

			WFpp,WFpm,WFqp,WFqm,WFq1,WFq2,WFq3,WFq4,        // Активная и реактивная энергия прямой последовательности
			WFsp,WFsm,                                      // Полная энергия прямой последовательности

			WBpp,WBpm,WBqp,WBqm,WBq1,WBq2,WBq3,WBq4,        // Активная и реактивная энергия искажений
			WBsp,WBsm,                                      // Полная энергия искажений
		};
		/// <summary>
		/// These start at 1, meaning no scaling, until UpdateUnits assigns them. Within this class
		/// multQuantW only sets the decimal count of the energy formats.
		/// </summary>
		public static double multU = 1, multI = 1, multP = 1, multQuantW = 1;
		/// <summary>
		/// Sized to span the enum from Ua to DWs inclusive, so Diag1, Diag2 and the reserve ids
		/// also get float slots.
		/// </summary>
		public static float[] Floats = new float[(int)ID.DWs - (int)ID.Ua + 1];
		/// <summary>
		/// Sized to span Wpp to WBsm inclusive. Nothing in this class writes it.
		/// </summary>
		public static ulong[] Energies = new ulong[(int)ID.WBsm - (int)ID.Wpp + 1];
		/// <summary>
		/// Number format strings by unit kind. UpdateUnits replaces the Wp, Wq and Ws entries, and
		/// the others keep these values.
		/// </summary>
		public static Dictionary<UnitsType, string> Formats = new Dictionary<UnitsType, string>() {
			{ UnitsType.V, "0.000" },
			{ UnitsType.A, "0.0000" },
			{ UnitsType.W, "0.00" },
			{ UnitsType.VAR, "0.00" },
			{ UnitsType.VA, "0.00" },
			{ UnitsType.Hz, "0.0000" },
			{ UnitsType.Wp, "#,0.000" },
			{ UnitsType.Wq, "#,0.000" },
			{ UnitsType.Ws, "#,0.000" },
			{ UnitsType.Ang, "0.00" },
			{ UnitsType.Vlow, "0.000" },
			{ UnitsType.Temp, "0.00" },
			{ UnitsType.DHz, "0.0000" },
			{ UnitsType.Ts, "0.000" },
			{ UnitsType.Pcnt, "0.000" },
			{ UnitsType.None, "0.000" },
		};
		/// <summary>
		/// The localized strings are read once, when the static fields initialize. UpdateUnits
		/// later overwrites the power, voltage, current and energy entries with prefixed forms.
		/// </summary>
		public static Dictionary<UnitsType, string> Units = new Dictionary<UnitsType, string>() {
			{ UnitsType.V, Locale.Units.V },
			{ UnitsType.A, Locale.Units.A },
			{ UnitsType.W, Locale.Units.Watt },
			{ UnitsType.VAR, Locale.Units.Var },
			{ UnitsType.VA, Locale.Units.VA },
			{ UnitsType.Hz, Locale.Units.Hz },
			{ UnitsType.Wp, Locale.Units.Wh },
			{ UnitsType.Wq, Locale.Units.Varh },
			{ UnitsType.Ws, Locale.Units.VAh },
			{ UnitsType.Ang, "°" },
			{ UnitsType.Vlow, Locale.Units.V },
			{ UnitsType.Temp, "°C" },
			{ UnitsType.DHz, Locale.Units.Hzps },
			{ UnitsType.Ts, Locale.Units.uT },
			{ UnitsType.Pcnt, "%" },
			{ UnitsType.None, "-" },
		};
		/// <summary>
		/// Filled only by Init, keyed by id. UpdateMult walks it, so it does nothing while the
		/// table is empty.
		/// </summary>
		public static Dictionary<ID, MetersID> Meters = new Dictionary<ID, MetersID>();
		public enum UnitsType : int {
			V, A, W, VAR, VA, Hz, Wp, Wq, Ws, Ang, Vlow, Temp, DHz, Ts, Pcnt, None
		}
		/// <summary>
		/// Both properties look the unit kind up at read time, so they reflect the latest
		/// UpdateUnits call. Every UnitsType value has an entry in both dictionaries.
		/// </summary>
		public string Unit { get { return Units[UnitsID]; } }
		public string Format { get { return Formats[UnitsID]; } }
		/// <summary>
		/// Name is the enum member's text, and Group is the short label shared by all ids
		/// registered in one call.
		/// </summary>
		public string Name, Group, Description;
		/// <summary>
		/// Records the value's declared type: float, uint or ulong, per the group helper used.
		/// </summary>
		public Type TypeID;
		public ID MeterID;
		public UnitsType UnitsID;

		/// <summary>
		/// Valid only for ids from Ua to DWs. An energy id indexes past the end of Floats and
		/// throws IndexOutOfRangeException.
		/// </summary>
		public static float Meter(ID id) {
			return Floats[(int)id - (int)ID.Ua];
		}
		/// <summary>
		/// Valid only for Wpp and later. An earlier id gives a negative index and throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static ulong Energy(ID id) {
			return Energies[(int)id - (int)ID.Wpp];
		}
		/// <summary>
		/// Meters.Add throws ArgumentException on an id that is already present, so each id can be
		/// registered only once.
		/// </summary>
		private static void AddItem(Type t, string group, string description, UnitsType units, ID id) {
			var m = new MetersID();
			m.Name = id.ToString();
			m.Group = group;
			m.Description = description;
			m.UnitsID = units;
			m.MeterID = id;
			m.TypeID = t;
			Meters.Add(id, m);
		}
		/// <summary>
		/// Gives every id in the list the same type, group, description and unit kind.
		/// </summary>
		private static void AddGroup(Type t, string group, string description, UnitsType units, params ID[] ids) {
			foreach (var id in ids) AddItem(t, group, description, units, id);
		}
		/// <summary>
		/// The F, UI and L helpers differ only in the Type they record: float, uint and ulong.
		/// </summary>
		private static void FGroup(string group, UnitsType units, string description, params ID[] ids) {
			AddGroup(typeof(float), group, description, units, ids);
		}
		private static void UIGroup(string group, UnitsType units, string description, params ID[] ids) {
			AddGroup(typeof(uint), group, description, units, ids);
		}
		private static void LGroup(string group, UnitsType units, string description, params ID[] ids) {
			AddGroup(typeof(ulong), group, description, units, ids);
		}

		/// <summary>
		/// Scales Floats in place, so it must run exactly once after each UpdateMeters. A second
		/// call multiplies the values again, for example 10 V with multU 2 becomes 40.
		/// </summary>
		public static void UpdateMult() {
			float u = (float)multU;
			float i = (float)multI;
			float p = (float)multP;
			foreach (var m in Meters.Values) {
				// Energy ids would index past Floats, but they carry Wp, Wq or Ws units and so
				// never reach the branches below.
				int ind = (int)m.MeterID - (int)ID.Ua;
				if (m.UnitsID == UnitsType.V) {
					Floats[ind] *= u;
				}
				if (m.UnitsID == UnitsType.A) {
					Floats[ind] *= i;
				}
				// All three power kinds share multP, which UpdateUnits derives from the product of
				// the voltage and current factors.
				if (m.UnitsID == UnitsType.W || m.UnitsID == UnitsType.VAR || m.UnitsID == UnitsType.VA) {
					Floats[ind] *= p;
				}
			}
		}

		/// <summary>
		/// Reads consecutive 4-byte floats from offset 0, in ID order, in the host's byte order as
		/// BitConverter uses it. If data is shorter than Floats.Length * 4 bytes, BitConverter
		/// throws partway, and the slots already read keep their new values.
		/// </summary>
		public static void UpdateMeters(byte[] data) {
			for (int i = 0; i < Floats.Length; i++) {
				Floats[i] = BitConverter.ToSingle(data, i * 4);
			}
		}

		/// <summary>
		/// ku and ki are the scale factors, and u, i and p are prefix indices: 0 none, 1 kilo, 2
		/// mega, 3 giga, 4 tera. Power takes the factor ku * ki.
		/// </summary>
		public static void UpdateUnits(double ku, double ki, int u, int i, int p) {
			string[] prefixes = new string[] { "", Locale.Units.PrefixKilo, Locale.Units.PrefixMega, Locale.Units.PrefixGiga, Locale.Units.PrefixTera };
			double kp = ku * ki;
			// An index past tera falls back to no prefix. Negative values are not checked.
			if (u >= prefixes.Length) u = 0;
			if (i >= prefixes.Length) i = 0;
			if (p >= prefixes.Length) p = 0;
			// Each index divides by 1000 per step. For example, ku = 100 with u = 1 becomes 0.1.
			ku = ku / Math.Pow(10, 3 * u);
			ki = ki / Math.Pow(10, 3 * i);
			kp = kp / Math.Pow(10, 3 * p);
			// With the override on, the multipliers become the ratio of the configured factors to
			// the ones passed in, re-expressed in the configured prefixes.
			if (Config.cfg.KUIOverride) {
				ku = Config.cfg.KU / ku;
				ki = Config.cfg.KI / ki;
				// Worked case: ku = 100, ki = 20, u = i = 0, p = 1 gives kp = 2. With KU = 1000
				// and KI = 40 this gives ku = 10, ki = 2 and kp = 40000 / 2 = 20000.
				kp = (Config.cfg.KU * Config.cfg.KI) / kp;

				u = Config.cfg.UnitsU;
				i = Config.cfg.UnitsI;
				// With AutoUnitsP, the power prefix is the sum of the voltage and current
				// prefixes. For example, kilo plus kilo gives mega.
				p = Config.cfg.AutoUnitsP ? Config.cfg.UnitsU + Config.cfg.UnitsI : Config.cfg.UnitsP;


				// Continuing the case with UnitsU = 1, UnitsI = 0 and auto power prefix p = 1: ku
				// = 0.01, ki = 2, kp = 20. These config indices are not range-checked against the
				// prefix list.
				ku = ku / Math.Pow(10, 3 * u);
				ki = ki / Math.Pow(10, 3 * i);
				kp = kp / Math.Pow(10, 3 * p);

				// Uses the configured factors only, here 1000 * 40 / 1000 = 40.
				multQuantW = (Config.cfg.KU * Config.cfg.KI) / Math.Pow(10, 3 * p);
			} else {
				// Without the override, the float meters are left unscaled. The prefixes still
				// come from the u, i and p arguments, and the energy multiplier is the prefixed ku
				// * ki.
				multQuantW = kp;
				ku = ki = kp = 1;
			}
			// Energy units share the power prefix p.
			Units[UnitsType.V] = prefixes[u] + Locale.Units.V;
			Units[UnitsType.A] = prefixes[i] + Locale.Units.A;
			Units[UnitsType.W] = prefixes[p] + Locale.Units.Watt;
			Units[UnitsType.VAR] = prefixes[p] + Locale.Units.Var;
			Units[UnitsType.VA] = prefixes[p] + Locale.Units.VA;
			Units[UnitsType.Wp] = prefixes[p] + Locale.Units.Wh;
			Units[UnitsType.Wq] = prefixes[p] + Locale.Units.Varh;
			Units[UnitsType.Ws] = prefixes[p] + Locale.Units.VAh;

			// UpdateMult reads these on its next call. Values already in Floats are not rescaled
			// here.
			multU = ku;
			multI = ki;
			multP = kp;
			// Counts decimals of multQuantW / 1000 in its "G" text, split on the current culture's
			// separator, which ToString uses. For example, 2 / 1000 = "0.002" gives 3 digits, so
			// the format is "#,0.000". A whole number or an exponent form with no separator gives
			// "#,0".
			var str = (multQuantW / 1000).ToString("G").Split(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
			var fractionDigits = str.Length == 1 ? 0 : str[1].Length;
			// More than 12 digits, as a repeating fraction can give, falls back to three decimals.
			var format = fractionDigits <= 0 ? "#,0" : (fractionDigits > 12 ? "#,0.000" : "#,0." + new string('0', fractionDigits));
			// All three energy kinds share one format, since they share multQuantW.
			Formats[UnitsType.Wp] = format;
			Formats[UnitsType.Wq] = format;
			Formats[UnitsType.Ws] = format;

		}

		/// <summary>
		/// Must run before UpdateMult, Unit or Format are useful.
		/// </summary>
		public static void Init() {
			// Because Meters.Add rejects duplicates, this early return is what keeps a second call
			// from throwing.
			if (Meters.Count != 0) return;
			FGroup("I", UnitsType.A, Locale.Meters.I + " (RMS)", ID.Ia, ID.Ib, ID.Ic, ID.I);
			FGroup("U", UnitsType.V, Locale.Meters.U + " (RMS)", ID.Ua, ID.Ub, ID.Uc, ID.U);
			FGroup("UL", UnitsType.V, Locale.Meters.L + " (RMS)", ID.Uab, ID.Ubc, ID.Uca, ID.Ul);
			FGroup("P", UnitsType.W, Locale.Meters.P + " (RMS)", ID.Pa, ID.Pb, ID.Pc, ID.P);
			FGroup("Q", UnitsType.VAR, Locale.Meters.Q + " (RMS)", ID.Qa, ID.Qb, ID.Qc, ID.Q);
			FGroup("S", UnitsType.VA, Locale.Meters.S + " (RMS)", ID.Sa, ID.Sb, ID.Sc, ID.S);
			// The ?? guards only this description. The others concatenate Locale strings directly.
			FGroup("F", UnitsType.Hz, Locale.Meters.F ?? "", ID.Fa, ID.Fb, ID.Fc, ID.F);
			FGroup("I1", UnitsType.A, Locale.Meters.I + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.I1a, ID.I1b, ID.I1c, ID.I1);
			FGroup("U1", UnitsType.V, Locale.Meters.U + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.U1a, ID.U1b, ID.U1c, ID.U1);
			FGroup("UL1", UnitsType.V, Locale.Meters.L + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.U1ab, ID.U1bc, ID.U1ca, ID.Ul1);
			FGroup("P1", UnitsType.W, Locale.Meters.P + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.P1a, ID.P1b, ID.P1c, ID.P1);
			FGroup("Q1", UnitsType.VAR, Locale.Meters.Q + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.Q1a, ID.Q1b, ID.Q1c, ID.Q1);
			FGroup("S1", UnitsType.VA, Locale.Meters.S + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.S1a, ID.S1b, ID.S1c, ID.S1);
			FGroup("φ(U)", UnitsType.Ang, Locale.Meters.AngU1, ID.φU1a, ID.φU1b, ID.φU1c);
			FGroup("φ(I)", UnitsType.Ang, Locale.Meters.AngI1, ID.φI1a, ID.φI1b, ID.φI1c);
			FGroup("φ(UU)", UnitsType.Ang, Locale.Meters.AngL1, ID.φUab, ID.φUbc, ID.φUca);
			FGroup("φ(UI)", UnitsType.Ang, Locale.Meters.AngUI1, ID.φIa, ID.φIb, ID.φIc);
			FGroup("φ(PQ)", UnitsType.Ang, Locale.Meters.AngUIS1, ID.φSa, ID.φSb, ID.φSc);
			FGroup("φ(UIz/p/n)", UnitsType.Ang, Locale.Meters.AngUIzpn, ID.φIz, ID.φIp, ID.φIn);
			FGroup("cos φ", UnitsType.None, Locale.Meters.Cos, ID.cosA, ID.cosB, ID.cosC, ID.cos);
			FGroup("tg φ", UnitsType.None, Locale.Meters.Tg, ID.tgA, ID.tgB, ID.tgC, ID.tg);
			FGroup("Uz/p/n", UnitsType.V, Locale.Meters.Uzpn, ID.Uz, ID.Up, ID.Un);
			FGroup("Iz/p/n", UnitsType.A, Locale.Meters.Izpn, ID.Iz, ID.Ip, ID.In);
			FGroup("Pz/p/n", UnitsType.W, Locale.Meters.Pzpn, ID.Pz, ID.Pp, ID.Pn);
			FGroup("Qz/p/n", UnitsType.VAR, Locale.Meters.Qzpn, ID.Qz, ID.Qp, ID.Qn);
			FGroup("Sz/p/n", UnitsType.VA, Locale.Meters.Szpn, ID.Sz, ID.Sp, ID.Sn);
			FGroup("KuUz/n", UnitsType.Pcnt, Locale.Meters.KuUzn, ID.KuUz, ID.KuUn);
			FGroup("KuIz/n", UnitsType.Pcnt, Locale.Meters.KuIzn, ID.KuIz, ID.KuIn);
			FGroup("KdU", UnitsType.Pcnt, Locale.Meters.KdU, ID.KdUa, ID.KdUb, ID.KdUc, ID.KdU);
			FGroup("KdI", UnitsType.Pcnt, Locale.Meters.KdI, ID.KdIa, ID.KdIb, ID.KdIc, ID.KdI);
			FGroup("THDp", UnitsType.Pcnt, Locale.Meters.THDp, ID.THDpa, ID.THDpb, ID.THDpc, ID.THDp);
			FGroup("THDq", UnitsType.Pcnt, Locale.Meters.THPq, ID.THDqa, ID.THDqb, ID.THDqc, ID.THDq);
			FGroup("THDs", UnitsType.Pcnt, Locale.Meters.THDs, ID.THDsa, ID.THDsb, ID.THDsc, ID.THDs);
			FGroup("Uzr", UnitsType.V, Locale.Meters.Uz + " (RMS)", ID.Uzr);
			FGroup("Izr", UnitsType.A, Locale.Meters.Iz + " (RMS)", ID.Izr);
			FGroup("Pzr", UnitsType.W, Locale.Meters.Pz + " (RMS)", ID.Pzr);
			FGroup("Qzr", UnitsType.VAR, Locale.Meters.Qz + " (RMS)", ID.Qzr);
			FGroup("Szr", UnitsType.VA, Locale.Meters.Sz + " (RMS)", ID.Szr);
			FGroup("dF/dt", UnitsType.DHz, Locale.Meters.Rocof, ID.DFa, ID.DFb, ID.DFc, ID.DF);
			FGroup("Pst", UnitsType.None, Locale.Meters.Pst, ID.Psta, ID.Pstb, ID.Pstc, ID.Pst);
			FGroup("Plt", UnitsType.None, Locale.Meters.Plt, ID.Plta, ID.Pltb, ID.Pltc, ID.Plt);
			FGroup("B", UnitsType.Ts, Locale.Meters.B + " (x, y, z, |B|)", ID.Bx, ID.By, ID.Bz, ID.B);
			FGroup("T", UnitsType.Temp, Locale.Meters.T, ID.T);
			FGroup("Vbat", UnitsType.Vlow, Locale.Meters.Vbat, ID.Vbat);
			// Diag1 and Diag2 are recorded as ulong, although their ids sit inside the Floats
			// range that UpdateMeters fills.
			LGroup("Diag", UnitsType.None, Locale.Meters.Diag, ID.Diag1, ID.Diag2);
			FGroup("Rsrv", UnitsType.None, Locale.Meters.Reserv, ID.Rsrv1, ID.Rsrv2, ID.Rsrv3, ID.Rsrv4, ID.Rsrv5, ID.Rsrv6, ID.Rsrv7);
			FGroup("DWP", UnitsType.Wp, Locale.Meters.DWp, ID.DWp);
			FGroup("DWQ", UnitsType.Wq, Locale.Meters.DWq, ID.DWq);
			FGroup("DWS", UnitsType.Ws, Locale.Meters.DWs, ID.DWs);
			// Each energy id from here on gets its own group label. The descriptions pair a
			// direction or quadrant with the measurement basis: RMS, fundamental, positive
			// sequence or distortion.
			LGroup("WP+", UnitsType.Wp, Locale.Meters.Wpp + " (RMS)", ID.Wpp);
			LGroup("WP-", UnitsType.Wp, Locale.Meters.Wpm + " (RMS)", ID.Wpm);
			LGroup("WQ+", UnitsType.Wq, Locale.Meters.Wqp + " (RMS)", ID.Wqp);
			LGroup("WQ-", UnitsType.Wq, Locale.Meters.Wqm + " (RMS)", ID.Wqm);
			LGroup("WQ1", UnitsType.Wq, Locale.Meters.Wq1 + " (RMS)", ID.Wq1);
			LGroup("WQ2", UnitsType.Wq, Locale.Meters.Wq2 + " (RMS)", ID.Wq2);
			LGroup("WQ3", UnitsType.Wq, Locale.Meters.Wq3 + " (RMS)", ID.Wq3);
			LGroup("WQ4", UnitsType.Wq, Locale.Meters.Wq4 + " (RMS)", ID.Wq4);
			LGroup("WS+", UnitsType.Ws, Locale.Meters.Wsp + " (RMS)", ID.Wsp);
			LGroup("WS-", UnitsType.Ws, Locale.Meters.Wsm + " (RMS)", ID.Wsm);
			LGroup("W1P+", UnitsType.Wp, Locale.Meters.Wpp + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.W1pp);
			LGroup("W1P-", UnitsType.Wp, Locale.Meters.Wpm + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.W1pm);
			LGroup("W1Q+", UnitsType.Wq, Locale.Meters.Wqp + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.W1qp);
			LGroup("W1Q-", UnitsType.Wq, Locale.Meters.Wqm + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.W1qm);
			LGroup("W1Q1", UnitsType.Wq, Locale.Meters.Wq1 + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.W1q1);
			LGroup("W1Q2", UnitsType.Wq, Locale.Meters.Wq2 + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.W1q2);
			LGroup("W1Q3", UnitsType.Wq, Locale.Meters.Wq3 + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.W1q3);
			LGroup("W1Q4", UnitsType.Wq, Locale.Meters.Wq4 + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.W1q4);
			LGroup("W1S+", UnitsType.Ws, Locale.Meters.Wsp + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.W1sp);
			LGroup("W1S-", UnitsType.Ws, Locale.Meters.Wsm + " (" + Locale.Meters.FundamentalHarmonic + ")", ID.W1sm);
			LGroup("WFP+", UnitsType.Wp, Locale.Meters.Wpp + " (" + Locale.Meters.PositiveSequence + ")", ID.WFpp);
			LGroup("WFP-", UnitsType.Wp, Locale.Meters.Wpm + " (" + Locale.Meters.PositiveSequence + ")", ID.WFpm);
			LGroup("WFQ+", UnitsType.Wq, Locale.Meters.Wqp + " (" + Locale.Meters.PositiveSequence + ")", ID.WFqp);
			LGroup("WFQ-", UnitsType.Wq, Locale.Meters.Wqm + " (" + Locale.Meters.PositiveSequence + ")", ID.WFqm);
			LGroup("WFQ1", UnitsType.Wq, Locale.Meters.Wq1 + " (" + Locale.Meters.PositiveSequence + ")", ID.WFq1);
			LGroup("WFQ2", UnitsType.Wq, Locale.Meters.Wq2 + " (" + Locale.Meters.PositiveSequence + ")", ID.WFq2);
			LGroup("WFQ3", UnitsType.Wq, Locale.Meters.Wq3 + " (" + Locale.Meters.PositiveSequence + ")", ID.WFq3);
			LGroup("WFQ4", UnitsType.Wq, Locale.Meters.Wq4 + " (" + Locale.Meters.PositiveSequence + ")", ID.WFq4);
			LGroup("WFS+", UnitsType.Ws, Locale.Meters.Wsp + " (" + Locale.Meters.PositiveSequence + ")", ID.WFsp);
			LGroup("WFS-", UnitsType.Ws, Locale.Meters.Wsm + " (" + Locale.Meters.PositiveSequence + ")", ID.WFsm);
			LGroup("WBP+", UnitsType.Wp, Locale.Meters.Wpp + " (" + Locale.Meters.BadEnergy + ")", ID.WBpp);
			LGroup("WBP-", UnitsType.Wp, Locale.Meters.Wpm + " (" + Locale.Meters.BadEnergy + ")", ID.WBpm);
			LGroup("WBQ+", UnitsType.Wq, Locale.Meters.Wqp + " (" + Locale.Meters.BadEnergy + ")", ID.WBqp);
			LGroup("WBQ-", UnitsType.Wq, Locale.Meters.Wqm + " (" + Locale.Meters.BadEnergy + ")", ID.WBqm);
			LGroup("WBQ1", UnitsType.Wq, Locale.Meters.Wq1 + " (" + Locale.Meters.BadEnergy + ")", ID.WBq1);
			LGroup("WBQ2", UnitsType.Wq, Locale.Meters.Wq2 + " (" + Locale.Meters.BadEnergy + ")", ID.WBq2);
			LGroup("WBQ3", UnitsType.Wq, Locale.Meters.Wq3 + " (" + Locale.Meters.BadEnergy + ")", ID.WBq3);
			LGroup("WBQ4", UnitsType.Wq, Locale.Meters.Wq4 + " (" + Locale.Meters.BadEnergy + ")", ID.WBq4);
			LGroup("WBS+", UnitsType.Ws, Locale.Meters.Wsp + " (" + Locale.Meters.BadEnergy + ")", ID.WBsp);
			LGroup("WBS-", UnitsType.Ws, Locale.Meters.Wsm + " (" + Locale.Meters.BadEnergy + ")", ID.WBsm);
		}
	}
}
