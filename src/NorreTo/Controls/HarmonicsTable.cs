/*
 * Computes per-harmonic values for three-phase voltage and current and shows them in a read-only
 * grid. Callers fill the public U, I, fiU and fiI arrays, call Calc, then call Print. Calc runs
 * CalcStar or CalcTriangle, which fill the values array of each Harmonics item by its fixed
 * position. Print writes formatted text into a DataTable bound to dgHarmonics, but only when
 * refresh is set and at least 100 ms have passed since the last pass; newTable forces a full
 * rebuild. The context menu hides columns, toggles hover highlighting and copies a column, a row
 * or the whole table as tab-separated text, storing its settings in Config.cfg.harmonics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Windows;


namespace NorreTo.Controls {
    public partial class HarmonicsTable : UserControl {

        /// <summary>
        /// Settings kept in Config.cfg.harmonics: whether the cell under the cursor is highlighted
        /// and which columns are hidden. The defaults are highlighting on and no hidden columns.
        /// </summary>
        public class Cfg {

            public bool highlightCell;
            /// <summary>
            /// Holds HarmonicItem.header texts, not HID names. The constructor matches headers
            /// against this list, and MSelectCols_Click clears and rebuilds it from the dialog
            /// result.
            /// </summary>
            public List<string> disabledColumns;

            public Cfg() {
                this.highlightCell = true;
                this.disabledColumns = new List<string>();
            }
        }

        /// <summary>
        /// Time of the last Print pass. Starting it a minute in the past lets the first Print pass
        /// the 100 ms throttle; callers that need an immediate print set it one second back.
        /// </summary>
        DateTime updateTime = DateTime.Now.AddMinutes(-1);

        /// <summary>
        /// Column and row of the highlighted cell, with -1 meaning none. MHighlightCell_Click sets
        /// both to -2 when highlighting is turned off, and every check here treats any negative
        /// value as no highlight.
        /// </summary>
        int highlightX = -1;
        int highlightY = -1;

        /// <summary>
        /// Set by Calc and by the menu handlers; Print returns at once while it is false and clears
        /// it after a completed pass.
        /// </summary>
        public bool refresh;
        /// <summary>
        /// Makes Print rebuild the DataTable and write every cell regardless of visibility or
        /// cached hashes. Print also sets it itself when the row count no longer matches the mode.
        /// </summary>
        public bool newTable;
        /// <summary>
        /// When true, 100 rows are shown with harmonics and interharmonics interleaved; when false,
        /// only the 50 harmonic slots are shown.
        /// </summary>
        public bool showIntergarmonics;

        /// <summary>
        /// Bound to dgHarmonics, with one text column per enabled item and one row per displayed
        /// order.
        /// </summary>
        DataTable harmonicsTable;

        /// <summary>
        /// Magnitudes and angles in degrees, indexed [phase][slot] with 100 slots allocated by the
        /// constructor. In CalcStar, slots 0–49 are treated as orders 1–50 and slots 50–99 as
        /// orders 0.5–49.5. CalcStar rewrites fiU and fiI in place.
        /// </summary>
        public float[][] U = new float[3][];
        public float[][] I = new float[3][];
        public float[][] fiU = new float[3][];
        public float[][] fiI = new float[3][];

        readonly Vector[][] vU = new Vector[3][];
        readonly Vector[][] vI = new Vector[3][];

        /// <summary>
        /// Zero, positive and negative sequence vectors for each slot, computed in the second pass
        /// of CalcStar.
        /// </summary>
        readonly Vector[] vU0 = new Vector[100];
        readonly Vector[] vI0 = new Vector[100];
        readonly Vector[] vU1 = new Vector[100];
        readonly Vector[] vI1 = new Vector[100];
        readonly Vector[] vU2 = new Vector[100];
        readonly Vector[] vI2 = new Vector[100];

        /// <summary>
        /// Список идентификаторов для напряжения
        /// </summary>
        readonly List<HID> unitU = new List<HID>() {
            HID.Ua, HID.Ub, HID.Uc, HID.Uab, HID.Ubc, HID.Uca, HID.U0, HID.U1, HID.U2
        };

        /// <summary>
        /// Список идентификаторов для тока
        /// </summary>
        readonly List<HID> unitI = new List<HID>() {
            HID.Ia, HID.Ib, HID.Ic, HID.I0, HID.I1, HID.I2
        };

        /// <summary>
        /// Список идентификаторов для активной мощности
        /// </summary>
        readonly List<HID> unitP = new List<HID>() {
            HID.Pa, HID.Pb, HID.Pc, HID.P, HID.P0, HID.P1, HID.P2
        };

        /// <summary>
        /// Список идентификаторов для реактивной мощности
        /// </summary>
        readonly List<HID> unitQ = new List<HID>() {
            HID.Qa, HID.Qb, HID.Qc, HID.Q, HID.Q0, HID.Q1, HID.Q2
        };

        /// <summary>
        /// Список идентификаторов для полной мощности
        /// </summary>
        readonly List<HID> unitS = new List<HID>() {
            HID.Sa, HID.Sb, HID.Sc, HID.S, HID.S0, HID.S1, HID.S2
        };

        /// <summary>
        /// Список идентификаторов для угла
        /// </summary>
        readonly List<HID> unitGrad = new List<HID>() {
            HID.fiUa, HID.fiUb, HID.fiUc, HID.fiIa, HID.fiIb, HID.fiIc, HID.fiUIa, HID.fiUIb, HID.fiUIc, HID.fiUI0, HID.fiUI1, HID.fiUI2
        };

        /// <summary>
        /// Список идентификаторов
        /// </summary>
        public enum HID {
            /// <summary>
            /// The order here matches the order of Harmonics, so an item's array position equals
            /// its enum value. The calc methods write by these numeric positions, for example 42
            /// for U0 and 57 for Ku0U, so both lists must change together.
            /// </summary>
            Ua, Ub, Uc, fiUa, fiUb, fiUc, Ia, Ib, Ic, fiIa, fiIb, fiIc, Uab, Ubc, Uca, kUa, kUb, kUc, kUab, kUbc, kUca, kIa, kIb, kIc, fiUIa, fiUIb, fiUIc, fiUI0, fiUI1, fiUI2, Pa, Pb, Pc, P, Qa, Qb, Qc, Q, Sa, Sb, Sc, S, U0, U1, U2, I0, I1, I2, P0, P1, P2, Q0, Q1, Q2, S0, S1, S2, Ku0U, Ku2U, Ku0I, Ku2I
        };

        /// <summary>
        /// One table column. Its header is also the DataTable column name, the key stored in
        /// disabledColumns and the key used to find an item from a grid column. Format is a .NET
        /// custom numeric format, and a %H in the description is replaced with the order wording.
        /// </summary>
        public class HarmonicItem {
            public HID id;
            public string header;
            public string format;
            public string description;
            public bool enabled;
            /// <summary>
            /// Uses the same 100-slot layout as U. For each slot, hashes keeps the hash of the text
            /// last written, so Print can skip cells whose text has not changed.
            /// </summary>
            public float[] values;
            public int[] hashes;

            public HarmonicItem(HID id, string header, string format, string description) {
                this.id = id;
                this.header = header;
                this.format = format;
                this.description = description;
                this.values = new float[100];
                this.hashes = new int[100];
                this.enabled = true;
            }
        }

        /// <summary>
        /// Calc methods address these entries by index, so inserting or reordering an entry would
        /// move calculated values into other columns.
        /// </summary>
        public HarmonicItem[] Harmonics = new[] {
            new HarmonicItem(HID.Ua,    "Ua",       "0.000",   Locale.Harmonics.U + " (" + Locale.Meters.PhaseA + ")"),
            new HarmonicItem(HID.Ub,    "Ub",       "0.000",   Locale.Harmonics.U + " (" + Locale.Meters.PhaseB + ")"),
            new HarmonicItem(HID.Uc,    "Uc",       "0.000",   Locale.Harmonics.U + " (" + Locale.Meters.PhaseC + ")"),
            new HarmonicItem(HID.fiUa,  "φUa",      "0.00",    Locale.Harmonics.FiU + " (" + Locale.Meters.PhaseA + ")"),
            new HarmonicItem(HID.fiUb,  "φUb",      "0.00",    Locale.Harmonics.FiU + " (" + Locale.Meters.PhaseB + ")"),
            new HarmonicItem(HID.fiUc,  "φUc",      "0.00",    Locale.Harmonics.FiU + " (" + Locale.Meters.PhaseC + ")"),
            new HarmonicItem(HID.Ia,    "Ia",       "0.0000",  Locale.Harmonics.I + " (" + Locale.Meters.PhaseA + ")"),
            new HarmonicItem(HID.Ib,    "Ib",       "0.0000",  Locale.Harmonics.I + " (" + Locale.Meters.PhaseB + ")"),
            new HarmonicItem(HID.Ic,    "Ic",       "0.0000",  Locale.Harmonics.I + " (" + Locale.Meters.PhaseC + ")"),
            new HarmonicItem(HID.fiIa,  "φIa",      "0.00",    Locale.Harmonics.FiI + " (" + Locale.Meters.PhaseA + ")"),
            new HarmonicItem(HID.fiIb,  "φIb",      "0.00",    Locale.Harmonics.FiI + " (" + Locale.Meters.PhaseB + ")"),
            new HarmonicItem(HID.fiIc,  "φIc",      "0.00",    Locale.Harmonics.FiI + " (" + Locale.Meters.PhaseC + ")"),
            new HarmonicItem(HID.Uab,   "Uab",      "0.000",   Locale.Harmonics.L + " (" + Locale.Harmonics.PhaseAB + ")"),
            new HarmonicItem(HID.Ubc,   "Ubc",      "0.000",   Locale.Harmonics.L + " (" + Locale.Harmonics.PhaseBC + ")"),
            new HarmonicItem(HID.Uca,   "Uca",      "0.000",   Locale.Harmonics.L + " (" + Locale.Harmonics.PhaseCA + ")"),
            new HarmonicItem(HID.kUa,   "kUa",      "0.0000",  Locale.Harmonics.KU + " (" + Locale.Meters.PhaseA + ")"),
            new HarmonicItem(HID.kUb,   "kUb",      "0.0000",  Locale.Harmonics.KU + " (" + Locale.Meters.PhaseB + ")"),
            new HarmonicItem(HID.kUc,   "kUc",      "0.0000",  Locale.Harmonics.KU + " (" + Locale.Meters.PhaseC + ")"),
            new HarmonicItem(HID.kUab,  "kUab",     "0.0000",  Locale.Harmonics.KL + " (" + Locale.Harmonics.PhaseAB + ")"),
            new HarmonicItem(HID.kUbc,  "kUbc",     "0.0000",  Locale.Harmonics.KL + " (" + Locale.Harmonics.PhaseBC + ")"),
            new HarmonicItem(HID.kUca,  "kUca",     "0.0000",  Locale.Harmonics.KL + " (" + Locale.Harmonics.PhaseCA + ")"),
            new HarmonicItem(HID.kIa,   "kIa",      "0.0000",  Locale.Harmonics.KI + " (" + Locale.Meters.PhaseA + ")"),
            new HarmonicItem(HID.kIb,   "kIb",      "0.0000",  Locale.Harmonics.KI + " (" + Locale.Meters.PhaseB + ")"),
            new HarmonicItem(HID.kIc,   "kIc",      "0.0000",  Locale.Harmonics.KI + " (" + Locale.Meters.PhaseC + ")"),
            new HarmonicItem(HID.fiUIa, "φUIa",     "0.00",    Locale.Harmonics.FiUI + " (" + Locale.Meters.PhaseA + ")"),
            new HarmonicItem(HID.fiUIb, "φUIb",     "0.00",    Locale.Harmonics.FiUI + " (" + Locale.Meters.PhaseB + ")"),
            new HarmonicItem(HID.fiUIc, "φUIc",     "0.00",    Locale.Harmonics.FiUI + " (" + Locale.Meters.PhaseC + ")"),
            new HarmonicItem(HID.fiUI0, "φUI0",     "0.00",    Locale.Harmonics.FiUIzs),
            new HarmonicItem(HID.fiUI1, "φUI1",     "0.00",    Locale.Harmonics.FiUIps),
            new HarmonicItem(HID.fiUI2, "φUI2",     "0.00",    Locale.Harmonics.FiUIns),
            new HarmonicItem(HID.Pa,    "Pa",       "0.000",   Locale.Harmonics.P + " (" + Locale.Meters.PhaseA + ")"),
            new HarmonicItem(HID.Pb,    "Pb",       "0.000",   Locale.Harmonics.P + " (" + Locale.Meters.PhaseB + ")"),
            new HarmonicItem(HID.Pc,    "Pc",       "0.000",   Locale.Harmonics.P + " (" + Locale.Meters.PhaseC + ")"),
            new HarmonicItem(HID.P,     "P",        "0.000",   Locale.Harmonics.Psum),
            new HarmonicItem(HID.Qa,    "Qa",       "0.000",   Locale.Harmonics.Q + " (" + Locale.Meters.PhaseA + ")"),
            new HarmonicItem(HID.Qb,    "Qb",       "0.000",   Locale.Harmonics.Q + " (" + Locale.Meters.PhaseB + ")"),
            new HarmonicItem(HID.Qc,    "Qc",       "0.000",   Locale.Harmonics.Q + " (" + Locale.Meters.PhaseC + ")"),
            new HarmonicItem(HID.Q,     "Q",        "0.000",   Locale.Harmonics.Qsum),
            new HarmonicItem(HID.Sa,    "Sa",       "0.000",   Locale.Harmonics.S + " (" + Locale.Meters.PhaseA + ")"),
            new HarmonicItem(HID.Sb,    "Sb",       "0.000",   Locale.Harmonics.S + " (" + Locale.Meters.PhaseB + ")"),
            new HarmonicItem(HID.Sc,    "Sc",       "0.000",   Locale.Harmonics.S + " (" + Locale.Meters.PhaseC + ")"),
            new HarmonicItem(HID.S,     "S",        "0.000",   Locale.Harmonics.Ssum),
            new HarmonicItem(HID.U0,    "U0",       "0.000",   Locale.Harmonics.Uzs),
            new HarmonicItem(HID.U1,    "U1",       "0.000",   Locale.Harmonics.Ups),
            new HarmonicItem(HID.U2,    "U2",       "0.000",   Locale.Harmonics.Uns),
            new HarmonicItem(HID.I0,    "I0",       "0.0000",   Locale.Harmonics.Izs),
            new HarmonicItem(HID.I1,    "I1",       "0.0000",   Locale.Harmonics.Ips),
            new HarmonicItem(HID.I2,    "I2",       "0.0000",   Locale.Harmonics.Ins),
            new HarmonicItem(HID.P0,    "P0",       "0.000",   Locale.Harmonics.Pzs),
            new HarmonicItem(HID.P1,    "P1",       "0.000",   Locale.Harmonics.Pps),
            new HarmonicItem(HID.P2,    "P2",       "0.000",   Locale.Harmonics.Pns),
            new HarmonicItem(HID.Q0,    "Q0",       "0.000",   Locale.Harmonics.Qzs),
            new HarmonicItem(HID.Q1,    "Q1",       "0.000",   Locale.Harmonics.Qps),
            new HarmonicItem(HID.Q2,    "Q2",       "0.000",   Locale.Harmonics.Qns),
            new HarmonicItem(HID.S0,    "S0",       "0.000",   Locale.Harmonics.Szs),
            new HarmonicItem(HID.S1,    "S1",       "0.000",   Locale.Harmonics.Sps),
            new HarmonicItem(HID.S2,    "S2",       "0.000",   Locale.Harmonics.Sns),
            new HarmonicItem(HID.Ku0U,  "Ku0U",     "0.000",   Locale.Harmonics.KuUz),
            new HarmonicItem(HID.Ku2U,  "Ku2U",     "0.000",   Locale.Harmonics.KuUn),
            new HarmonicItem(HID.Ku0I,  "Ku0I",     "0.000",   Locale.Harmonics.KuIz),
            new HarmonicItem(HID.Ku2I,  "Ku2I",     "0.000",   Locale.Harmonics.KuIn),
        };

        /// <summary>
        /// Поворот вектора
        /// </summary>
        /// <param name="v">Входной вектор</param>
        /// <param name="rad">Смещение в радианах</param>
        /// <returns></returns>
        Vector VectorRotate(Vector v, double rad) {
            double cos = Math.Cos(rad);
            double sin = Math.Sin(rad);

            // Standard counterclockwise 2D rotation. For example, (1, 0) rotated by π/2 gives (0,
            // 1) apart from rounding.
            return new Vector(v.X * cos - v.Y * sin, v.X * sin + v.Y * cos);
        }

        /// <summary>
        /// Вычисление углов векторов
        /// </summary>
        /// <param name="v">Вектор</param>
        /// <returns></returns>
        double VectorAngle(Vector v) {
            // Returns the direction of v in degrees, from -180 to 180, measured counterclockwise
            // from the positive X axis.
            int q;
            double x = v.X;
            double y = v.Y;

            // Quadrant 1 is x≥0, y≥0; 2 is x<0, y≥0; 3 is x<0, y<0; 4 is x≥0, y<0. The quadrant is
            // recorded before the signs are dropped.
            if (x >= 0) {
                q = (y >= 0) ? 1 : 4;
            } else {
                q = (y >= 0) ? 2 : 3;
            }

            if (x < 0) {
                x = -x;
            }

            if (y < 0) {
                y = -y;
            }

            double a;
            // The first-quadrant angle is taken from the smaller ratio, so the atan argument is
            // never above 1. For (1, 2), x<y gives 90 − atan(0.5) ≈ 63.43. For (0, 0) the ratio is
            // 0/0 and the result is NaN.
            if (x < y) {
                a = 90 - Math.Atan(x / y) / Math.PI * 180;
            } else {
                a = Math.Atan(y / x) / Math.PI * 180;
            }

            // Restores the full-circle angle from the first-quadrant one. For (-1, -1), a = 45 in
            // quadrant 3 gives −135; for (1, -1), quadrant 4 gives −45; for (-1, 0), quadrant 2
            // gives 180.
            switch (q) {
                case 2:
                    a = 180 - a;
                    break;

                case 3:
                    a = -180 + a;
                    break;

                case 4:
                    a = -0 - a;
                    break;
            }
            return a;
        }

        /// <summary>
        /// Дельта угла между векторами
        /// </summary>
        /// <param name="v1">Вектор 1</param>
        /// <param name="v2">Вектор 2</param>
        /// <returns></returns>
        double VectorsGetAngle(Vector v1, Vector v2) {
            // This is the angle of v2 minus the angle of v1, folded into -180..180. For example,
            // 170 and -170 give -340, which is folded to 20.
            double a = VectorAngle(v2) - VectorAngle(v1);
            return a < -180 ? a + 360 : a > 180 ? a - 360 : a;
        }

        /// <summary>
        /// Значение активной составляющей
        /// </summary>
        /// <param name="u">Вектор напряжения</param>
        /// <param name="i">Вектор тока</param>
        /// <returns></returns>
        float VectorsGetP(Vector u, Vector i) {
            // Dot product of the two vectors. For polar inputs this equals |u|·|i|·cos(φu − φi);
            // for example 10 at 0° and 2 at 60° give 10.
            return (float)((u.X * i.X) + (u.Y * i.Y));
        }

        /// <summary>
        /// Значение реактивной составляющей
        /// </summary>
        /// <param name="u">Вектор напряжения</param>
        /// <param name="i">Вектор тока</param>
        /// <returns></returns>
        float VectorsGetQ(Vector u, Vector i) {
            // Cross product term, equal to |u|·|i|·sin(φi − φu). It is negative when the current
            // angle is below the voltage angle; for example 10 at 0° and 2 at −30° give −10.
            return (float)((u.X * i.Y) - (u.Y * i.X));
        }

        /// <summary>
        /// Обрезка значения
        /// </summary>
        /// <param name="keep">Оставлять значение</param>
        /// <param name="value">Значение</param>
        /// <returns></returns>
        float Cutoff(bool keep, float value) {
            //оставить только действительные числа
            if (float.IsNaN(value)) {
                // NaN becomes 0 whether or not the value is kept, so the angle and ratio columns
                // show 0 instead of NaN.
                value = 0;
            }
            // Multiplying by 1 or 0 keeps the value or zeroes it, which avoids a branch at each
            // call site.
            return value * (keep ? 1 : 0);
        }

        /// <summary>
        /// Вычисление векторов (звезда)
        /// </summary>
        public void CalcStar() {
            float[] maxU = new float[3];
            float[] maxI = new float[3];
            float[] maxUL = new float[3];

            // Only the slots that will be displayed are computed; with interharmonics off, slots
            // 50–99 keep whatever they held before.
            int count = this.showIntergarmonics ? 100 : 50;

            // This is the phase of index 0 of phase A voltage. Every phase is shifted by start
            // times its order (j+1 for a harmonic, j-49.5 for an interharmonic), so that this
            // reference becomes 0 and the other phases are relative to it. For example, with
            // start=30 the value at j=2 is reduced by 90, and at j=52 (order 2.5) by 75.
            float start = this.fiU[0][0];

            // After this loop fiU[0][0] is 0, because start was read before the loop. A second
            // call without new input therefore finds start = 0 and changes nothing.
            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < count; j++) {
                    float order = j < 50 ? j + 1 : j - 49.5f;
                    this.fiU[i][j] -= start * order;
                    // The remainder keeps the sign of the dividend, so the result lies in (−360,
                    // 360), and the two checks fold it into −180..180. For example, −300 becomes
                    // 60 and 200 becomes −160.
                    this.fiU[i][j] = this.fiU[i][j] % 360;
                    if (this.fiU[i][j] < -180) {
                        this.fiU[i][j] += 360;
                    }
                    if (this.fiU[i][j] > 180) {
                        this.fiU[i][j] -= 360;
                    }

                    this.fiI[i][j] -= start * order;
                    this.fiI[i][j] = this.fiI[i][j] % 360;
                    if (this.fiI[i][j] < -180) {
                        this.fiI[i][j] += 360;
                    }
                    if (this.fiI[i][j] > 180) {
                        this.fiI[i][j] -= 360;
                    }
                }
            }

            // Runs after the angle shift, so the vectors and every power and sequence value use
            // angles relative to the phase A reference.
            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < count; j++) {
                    // пересчет векторов из полярной системы
                    // в декартову                    
                    vU[i][j].X = this.U[i][j] * Math.Cos(this.fiU[i][j] / 180.0 * Math.PI);
                    vU[i][j].Y = this.U[i][j] * Math.Sin(this.fiU[i][j] / 180.0 * Math.PI);

                    vI[i][j].X = this.I[i][j] * Math.Cos(this.fiI[i][j] / 180.0 * Math.PI);
                    vI[i][j].Y = this.I[i][j] * Math.Sin(this.fiI[i][j] / 180.0 * Math.PI);

                    if (this.U[i][j] > maxU[i]) {
                        maxU[i] = this.U[i][j];
                    }
                    if (this.I[i][j] > maxI[i]) {
                        maxI[i] = this.I[i][j];
                    }

                }
            }

            // Scratch vector for the line-voltage difference, reused for every phase and slot.
            Vector v = new Vector();
            // заполнение данных для вывода
            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < count; j++) {
                    // значения n-ой гармоники
                    this.Harmonics[i].values[j] = this.U[i][j];
                    this.Harmonics[6 + i].values[j] = this.I[i][j];

                    // Angles of magnitudes at or below 0.02 for voltage or 0.002 for current are
                    // written as 0, and the voltage-current angle needs both above their limits.
                    float fu = Cutoff(this.U[i][j] > 0.02f, this.fiU[i][j]);
                    float fi = Cutoff(this.I[i][j] > 0.002f, this.fiI[i][j]);
                    float ff = Cutoff((this.U[i][j] > 0.02f) && (this.I[i][j] > 0.002f), this.fiU[i][j] - this.fiI[i][j]);

                    // fu and fi are already within −180..180 after the first loop. ff is a
                    // difference of two such angles and can reach ±360, so it is folded here; for
                    // example 170 − (−170) = 340 becomes −20.
                    if (fu < -180) {
                        fu += 360;
                    }

                    if (fu > 180) {
                        fu -= 360;
                    }

                    if (fi < -180) {
                        fi += 360;
                    }
                    if (fi > 180) {
                        fi -= 360;
                    }

                    if (ff < -180) {
                        ff += 360;
                    }
                    if (ff > 180) {
                        ff -= 360;
                    }

                    this.Harmonics[3 + i].values[j] = fu;
                    this.Harmonics[9 + i].values[j] = fi;
                    this.Harmonics[24 + i].values[j] = ff;

                    // A phase whose largest magnitude is zero gets 1 as its divisor, so its k
                    // values come out as 0 instead of NaN.
                    if (maxU[i] == 0) {
                        maxU[i] = 1;
                    }
                    if (maxI[i] == 0) {
                        maxI[i] = 1;
                    }

                    // Each slot's magnitude as a percent of that phase's largest slot; with a
                    // maximum of 220 and a slot of 11 the value is 5. A maximum that is nonzero
                    // but at or below 0.001 (0.0001 for current) gives 0.
                    this.Harmonics[15 + i].values[j] = Cutoff(maxU[i] > 0.001, this.U[i][j] / maxU[i] * 100);
                    this.Harmonics[21 + i].values[j] = Cutoff(maxI[i] > 0.0001, this.I[i][j] / maxI[i] * 100);
                    // Per-phase P and Q come from the vectors. S is the product of the magnitudes
                    // and does not depend on the angle.
                    this.Harmonics[30 + i].values[j] = VectorsGetP(vU[i][j], vI[i][j]);
                    this.Harmonics[34 + i].values[j] = VectorsGetQ(vU[i][j], vI[i][j]);
                    this.Harmonics[38 + i].values[j] = this.U[i][j] * this.I[i][j];

                    // The line voltage for phase i is the difference to the next phase (b−a, c−b,
                    // a−c). Only its length is stored, so the direction of the subtraction does
                    // not affect the result.
                    v.X = vU[(i + 1) % 3][j].X - vU[i][j].X;
                    v.Y = vU[(i + 1) % 3][j].Y - vU[i][j].Y;

                    float vl = (float)v.Length;

                    if (vl > maxUL[i]) {
                        maxUL[i] = vl;
                    }

                    this.Harmonics[12 + i].values[j] = vl;
                }
            }
            // The line-voltage k values need maxUL over all slots, so they are filled in this
            // second pass after the first pass has finished.
            for (int j = 0; j < count; j++) {
                for (int i = 0; i < 3; i++) {
                    this.Harmonics[18 + i].values[j] = Cutoff(maxUL[i] > 0.05f, this.Harmonics[12 + i].values[j] / maxUL[i] * 100);
                }
                // Total P, Q and S are the sums of the three per-phase values for the slot.
                this.Harmonics[33].values[j] = this.Harmonics[30].values[j] + this.Harmonics[31].values[j] + this.Harmonics[32].values[j];
                this.Harmonics[37].values[j] = this.Harmonics[34].values[j] + this.Harmonics[35].values[j] + this.Harmonics[36].values[j];
                this.Harmonics[41].values[j] = this.Harmonics[38].values[j] + this.Harmonics[39].values[j] + this.Harmonics[40].values[j];

                // The zero sequence is the average of the three phase vectors; for a balanced set
                // it is 0.
                vU0[j].X = (vU[0][j].X + vU[1][j].X + vU[2][j].X) / 3.0;
                vU0[j].Y = (vU[0][j].Y + vU[1][j].Y + vU[2][j].Y) / 3.0;
                this.Harmonics[42].values[j] = (float)vU0[j].Length;

                vI0[j].X = (vI[0][j].X + vI[1][j].X + vI[2][j].X) / 3.0;
                vI0[j].Y = (vI[0][j].Y + vI[1][j].Y + vI[2][j].Y) / 3.0;
                this.Harmonics[45].values[j] = (float)vI0[j].Length;

                Vector v1, v2;

                // For the positive sequence, b is rotated +120° and c +240° before averaging. When
                // b and c lag a by 120° and 240° with equal length, all three line up and U1
                // equals |a|, while the negative sequence sum below cancels to 0.
                v1 = VectorRotate(vU[1][j], 2 * Math.PI / 3);
                v2 = VectorRotate(vU[2][j], 4 * Math.PI / 3);
                vU1[j].X = (vU[0][j].X + v1.X + v2.X) / 3.0;
                vU1[j].Y = (vU[0][j].Y + v1.Y + v2.Y) / 3.0;
                this.Harmonics[43].values[j] = (float)vU1[j].Length;

                v1 = VectorRotate(vU[1][j], -2 * Math.PI / 3);
                v2 = VectorRotate(vU[2][j], -4 * Math.PI / 3);
                vU2[j].X = (vU[0][j].X + v1.X + v2.X) / 3.0;
                vU2[j].Y = (vU[0][j].Y + v1.Y + v2.Y) / 3.0;
                this.Harmonics[44].values[j] = (float)vU2[j].Length;


                // Current sequences use the same rotations as the voltage sequences above.
                v1 = VectorRotate(vI[1][j], 2 * Math.PI / 3);
                v2 = VectorRotate(vI[2][j], 4 * Math.PI / 3);
                vI1[j].X = (vI[0][j].X + v1.X + v2.X) / 3.0;
                vI1[j].Y = (vI[0][j].Y + v1.Y + v2.Y) / 3.0;
                this.Harmonics[46].values[j] = (float)vI1[j].Length;

                v1 = VectorRotate(vI[1][j], -2 * Math.PI / 3);
                v2 = VectorRotate(vI[2][j], -4 * Math.PI / 3);
                vI2[j].X = (vI[0][j].X + v1.X + v2.X) / 3.0;
                vI2[j].Y = (vI[0][j].Y + v1.Y + v2.Y) / 3.0;
                this.Harmonics[47].values[j] = (float)vI2[j].Length;

                // Sequence P and Q come from the sequence vectors, and S from the product of their
                // lengths, following the same pattern as the per-phase values.
                this.Harmonics[48].values[j] = VectorsGetP(vU0[j], vI0[j]);
                this.Harmonics[51].values[j] = VectorsGetQ(vU0[j], vI0[j]);
                this.Harmonics[54].values[j] = this.Harmonics[42].values[j] * this.Harmonics[45].values[j];

                this.Harmonics[49].values[j] = VectorsGetP(vU1[j], vI1[j]);
                this.Harmonics[52].values[j] = VectorsGetQ(vU1[j], vI1[j]);
                this.Harmonics[55].values[j] = this.Harmonics[43].values[j] * this.Harmonics[46].values[j];

                this.Harmonics[50].values[j] = VectorsGetP(vU2[j], vI2[j]);
                this.Harmonics[53].values[j] = VectorsGetQ(vU2[j], vI2[j]);
                this.Harmonics[56].values[j] = this.Harmonics[44].values[j] * this.Harmonics[47].values[j];

                // Zero and negative sequence are divided by positive sequence as plain ratios, not
                // percent; 0.2 over 10 gives 0.02. The result is 0 when the positive sequence is
                // at or below 0.01 for voltage or 0.001 for current.
                this.Harmonics[57].values[j] = Cutoff(this.Harmonics[43].values[j] > 0.01f, this.Harmonics[42].values[j] / this.Harmonics[43].values[j]);
                this.Harmonics[58].values[j] = Cutoff(this.Harmonics[43].values[j] > 0.01f, this.Harmonics[44].values[j] / this.Harmonics[43].values[j]);
                this.Harmonics[59].values[j] = Cutoff(this.Harmonics[46].values[j] > 0.001f, this.Harmonics[45].values[j] / this.Harmonics[46].values[j]);
                this.Harmonics[60].values[j] = Cutoff(this.Harmonics[46].values[j] > 0.001f, this.Harmonics[47].values[j] / this.Harmonics[46].values[j]);

                // A sequence angle needs both its voltage and current above threshold. Like the
                // per-phase UI angle, it is the voltage angle minus the current angle.
                this.Harmonics[27].values[j] = Cutoff(this.Harmonics[42].values[j] > 0.005f && this.Harmonics[45].values[j] > 0.001f, (float)VectorsGetAngle(vI0[j], vU0[j]));
                this.Harmonics[28].values[j] = Cutoff(this.Harmonics[43].values[j] > 0.005f && this.Harmonics[46].values[j] > 0.001f, (float)VectorsGetAngle(vI1[j], vU1[j]));
                this.Harmonics[29].values[j] = Cutoff(this.Harmonics[44].values[j] > 0.005f && this.Harmonics[47].values[j] > 0.001f, (float)VectorsGetAngle(vI2[j], vU2[j]));
            }
        }

        /// <summary>
        /// Вычисление векторов (треугольник)
        /// </summary>
        public void CalcTriangle() {
            float[] maxU = new float[3];
            float[] maxI = new float[3];

            int count = this.showIntergarmonics ? 100 : 50;

            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < count; j++) {
                    if (this.U[i][j] > maxU[i]) {
                        maxU[i] = this.U[i][j];
                    }
                    if (this.I[i][j] > maxI[i]) {
                        maxI[i] = this.I[i][j];
                    }
                }
            }

            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < count; j++) {
                    this.Harmonics[6 + i].values[j] = this.I[i][j];
                    this.Harmonics[0 + i].values[j] = float.NaN;
                    this.Harmonics[12 + i].values[j] = this.U[i][j];
                    this.Harmonics[30 + i].values[j] = float.NaN;
                    this.Harmonics[34 + i].values[j] = float.NaN;
                    this.Harmonics[38 + i].values[j] = float.NaN;
                    this.Harmonics[3 + i].values[j] = float.NaN;
                    this.Harmonics[9 + i].values[j] = float.NaN;
                    this.Harmonics[24 + i].values[j] = float.NaN;

                    // A zero maximum is replaced by 1, so the k values of an all-zero phase become
                    // 0 instead of NaN.
                    if (maxU[i] == 0) {
                        maxU[i] = 1;
                    }

                    if (maxI[i] == 0) {
                        maxI[i] = 1;
                    }

                    this.Harmonics[15 + i].values[j] = float.NaN;
                    this.Harmonics[21 + i].values[j] = Cutoff(maxI[i] > 0.0001, this.I[i][j] / maxI[i] * 100);
                }
            }
            for (int j = 0; j < count; j++) {
                for (int i = 0; i < 3; i++) {
                    // Here the line-voltage columns hold U itself, so their k values are relative
                    // to maxU, not to a separate line maximum.
                    this.Harmonics[18 + i].values[j] = Cutoff(maxU[i] > 0.05f, this.Harmonics[12 + i].values[j] / maxU[i] * 100);
                }
                // Every sum, sequence, unbalance and sequence-angle column is NaN in this mode.
                this.Harmonics[33].values[j] = float.NaN;
                this.Harmonics[37].values[j] = float.NaN;
                this.Harmonics[41].values[j] = float.NaN;

                this.Harmonics[42].values[j] = float.NaN;
                this.Harmonics[43].values[j] = float.NaN;
                this.Harmonics[44].values[j] = float.NaN;

                this.Harmonics[45].values[j] = float.NaN;
                this.Harmonics[46].values[j] = float.NaN;
                this.Harmonics[47].values[j] = float.NaN;

                this.Harmonics[48].values[j] = float.NaN;
                this.Harmonics[51].values[j] = float.NaN;
                this.Harmonics[54].values[j] = float.NaN;

                this.Harmonics[49].values[j] = float.NaN;
                this.Harmonics[52].values[j] = float.NaN;
                this.Harmonics[55].values[j] = float.NaN;

                this.Harmonics[50].values[j] = float.NaN;
                this.Harmonics[53].values[j] = float.NaN;
                this.Harmonics[56].values[j] = float.NaN;

                this.Harmonics[57].values[j] = float.NaN;
                this.Harmonics[58].values[j] = float.NaN;
                this.Harmonics[59].values[j] = float.NaN;
                this.Harmonics[60].values[j] = float.NaN;

                this.Harmonics[27].values[j] = float.NaN;
                this.Harmonics[28].values[j] = float.NaN;
                this.Harmonics[29].values[j] = float.NaN;
            }
        }

        /// <summary>
        /// Вычисление векторов
        /// </summary>
        public void Calc() {
            // Device.info.triangle selects the calculation. Both paths fill the values arrays, and
            // refresh lets the next Print redraw the table.
            if (Device.info.triangle) {
                this.CalcTriangle();
            } else {
                this.CalcStar();
            }
            this.refresh = true;
        }

        public HarmonicsTable() {
            InitializeComponent();

            // Replaces the designer's English texts with localized ones.
            this.lbInfo.Text = Locale.Tables.Description + ":";
            this.mSelectCols.Text = Locale.Tables.MenuSelectCols;
            this.mHighlightCell.Text = Locale.Tables.MenuHighlightCell;
            this.mCopyColumn.Text = Locale.Tables.MenuCopyColumn;
            this.mCopyRow.Text = Locale.Tables.MenuCopyRow;
            this.mCopyTable.Text = Locale.Tables.MenuCopyTable;

            // Only the check mark is set from the saved setting. The designer attaches
            // CellMouseEnter either way, and the handler checks Config.cfg.harmonics.highlightCell
            // itself.
            this.mHighlightCell.Checked = Config.cfg.harmonics.highlightCell;

            // All 100 slots are allocated for every phase, so switching showIntergarmonics never
            // needs new arrays.
            for (int i = 0; i < this.U.Length; i++) {
                this.U[i] = new float[100];
                this.I[i] = new float[100];
                this.fiU[i] = new float[100];
                this.fiI[i] = new float[100];

                this.vU[i] = new Vector[100];
                this.vI[i] = new Vector[100];
            }

            // Hides each item whose header appears in the saved list of disabled columns.
            for (int i = 0; i < this.Harmonics.Length; i++) {
                if (Config.cfg.harmonics.disabledColumns.IndexOf(this.Harmonics[i].header) >= 0) {
                    this.Harmonics[i].enabled = false;
                }
            }

            // DoubleBuffered is a protected property of Control, so it is set on the grid through
            // reflection.
            this.dgHarmonics.GetType().InvokeMember(
                    "DoubleBuffered",
                    System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance
                        | System.Reflection.BindingFlags.NonPublic, null,
                    this.dgHarmonics, new object[] { true });

            // Setting refresh and newTable and moving updateTime one second back makes this Print
            // build the empty table immediately.
            this.refresh = true;
            this.newTable = true;
            this.updateTime = DateTime.Now.Subtract(new TimeSpan(0, 0, 1));
            this.Print();
        }

        /// <summary>
        /// Вывод таблицы
        /// </summary>
        public void Print() {
            if (!this.refresh) {
                return;
            }

            DateTime dt = DateTime.Now;
            TimeSpan span = dt.Subtract(this.updateTime);
            // A call within 100 ms of the last pass returns early and leaves refresh set, so a
            // later call after the interval still prints.
            if (span.TotalMilliseconds < 100) {
                return;
            }

            this.updateTime = DateTime.Now;

            int count = this.showIntergarmonics ? 100 : 50;

            // Switching showIntergarmonics changes the row count between 50 and 100 and forces a
            // rebuild.
            if (harmonicsTable != null && this.harmonicsTable.Rows.Count != count) {
                this.newTable = true;
            }

            if (this.newTable) {
                this.harmonicsTable = new DataTable();
                this.harmonicsTable.Columns.Clear();
                foreach (var h in Harmonics) {
                    if (h.enabled) {
                        this.harmonicsTable.Columns.Add(h.header);
                    }
                }

                // Clearing the grid columns removes the designer column clUa along with any
                // earlier columns before the DataTable is bound.
                this.dgHarmonics.Columns.Clear();
                // Rows start empty; the fill loop below writes every cell because newTable is
                // still true.
                for (int i = 0; i < count; i++) {
                    object[] tmp = new object[this.harmonicsTable.Columns.Count];
                    this.harmonicsTable.Rows.Add(tmp);
                }

                this.dgHarmonics.DataSource = this.harmonicsTable;
                // Sorting is turned off because row position is what links a row to its slot and
                // order.
                foreach (DataGridViewColumn cl in this.dgHarmonics.Columns) {
                    cl.Width = 75;
                    cl.SortMode = DataGridViewColumnSortMode.NotSortable;
                }
                for (int i = 0; i < this.dgHarmonics.Rows.Count; i++) {
                    // Gives row header labels 1, 2, 3… or 0.5, 1, 1.5… in interharmonic mode;
                    // DGHarmonics_CellPainting draws its own text over them.
                    this.dgHarmonics.Rows[i].HeaderCell.Value = (this.showIntergarmonics ? (i + 1) / 2.0 : (i + 1)).ToString();
                }
            }

            this.dgHarmonics.SuspendLayout();

            // Index of the DataTable column. It counts only enabled items, in the same order the
            // columns were added.
            int k = 0;
            foreach (var h in Harmonics) {
                if (h.enabled) {
                    for (int i = 0; i < count; i++) {


                        // если строка не выводится в таблице, то не заполняем
                        if (this.dgHarmonics.Rows[i].Cells[k].Displayed || this.newTable) {
                            int index = i;
                            // In interharmonic mode, even row i reads slot i/2+50 and odd row i
                            // reads slot i/2. Row 0 maps to slot 50 (order 0.5), row 1 to slot 0
                            // (order 1) and row 2 to slot 51 (order 1.5).
                            if (this.showIntergarmonics) {
                                if ((i & 1) == 0) {
                                    index = (i / 2) + 50;
                                } else {
                                    index = (i / 2);
                                }
                            }

                            float numf = h.values[index];
                            string text;

                            // NaN is shown as "-"; CalcTriangle uses this for columns that do not
                            // apply.
                            if (float.IsNaN(numf)) {
                                text = "-";
                            } else if (float.IsPositiveInfinity(numf)) {
                                text = "+Inf";
                            } else if (float.IsNegativeInfinity(numf)) {
                                text = "-Inf";
                            } else {
                                string format;
                                // Magnitudes of 10000 or more switch to exponent form; for example
                                // 123456 becomes "1.23e+5".
                                if ((numf < 10000) && (numf > -10000)) {
                                    format = "{0:" + h.format + "}";
                                } else {
                                    format = "{0:0.00e+0}";
                                }

                                text = string.Format(format, numf);
                            }

                            var hash = text.GetHashCode();

                            // A cell is written only when the hash of its new text differs from
                            // the one stored for that slot. Cells that are not displayed are
                            // skipped and refreshed by a later Print after they scroll into view.
                            if (hash != h.hashes[index] || this.newTable) {
                                this.harmonicsTable.Rows[i][k] = text;
                                h.hashes[index] = hash;
                            }
                        }
                    }
                    k++;
                }
            }

            this.dgHarmonics.ResumeLayout();


            // Both flags are cleared only after a completed pass; early returns above leave them
            // as they were.
            this.refresh = false;
            this.newTable = false;
        }

        private void MSelectCols_Click(object sender, EventArgs e) {
            // Builds the dialog rows from every item, enabled or not. %H is replaced with a
            // generic "n-th harmonic" phrase instead of a specific order.
            HarmonicsSelectCols.Row[] rows = new HarmonicsSelectCols.Row[this.Harmonics.Length];
            for (int i = 0; i < this.Harmonics.Length; i++) {
                string desc = this.Harmonics[i].description.Replace("%H", "n-" + Locale.Harmonics.EndingOther + " " + Locale.Harmonics.HarmonicReplace);
                rows[i] = new HarmonicsSelectCols.Row();
                rows[i].name = this.Harmonics[i].header;
                rows[i].description = desc;
                rows[i].enabled = this.Harmonics[i].enabled;
            }
            HarmonicsSelectCols form = new HarmonicsSelectCols(rows, Locale.Tables.RowsSelection);
            // Cancelling leaves items and the saved list unchanged.
            if (form.ShowDialog() != DialogResult.OK) {
                return;
            }

            // The saved list is rebuilt from the dialog's flags, which the dialog is expected to
            // have changed in the shared rows array.
            Config.cfg.harmonics.disabledColumns.Clear();
            for (int i = 0; i < this.Harmonics.Length; i++) {
                this.Harmonics[i].enabled = rows[i].enabled;
                if (!rows[i].enabled) {
                    Config.cfg.harmonics.disabledColumns.Add(rows[i].name);
                }
            }
            // Forces an immediate rebuild, since the set of columns has changed.
            this.newTable = true;
            this.refresh = true;
            this.updateTime = DateTime.Now.Subtract(new TimeSpan(0, 0, 1));
            this.Print();
        }

        private void MHighlightCell_Click(object sender, EventArgs e) {
            // With CheckOnClick, the menu item has already toggled Checked when Click is raised,
            // so this saves the new state.
            Config.cfg.harmonics.highlightCell = this.mHighlightCell.Checked;

            // Removing first and adding only when highlighting is on keeps at most one
            // subscription; removing a handler that is not attached does nothing.
            this.dgHarmonics.CellMouseEnter -= new DataGridViewCellEventHandler(this.DGHarmonics_CellMouseEnter);
            if (!Config.cfg.harmonics.highlightCell) {
                // Repaints the old column header, row header and cell so the green highlight
                // disappears.
                if (this.highlightX >= 0) {
                    this.dgHarmonics.InvalidateCell(this.highlightX, -1);
                }
                if (this.highlightY >= 0) {
                    this.dgHarmonics.InvalidateCell(-1, this.highlightY);
                }

                if (this.highlightX >= 0 && this.highlightY >= 0) {
                    this.dgHarmonics.InvalidateCell(this.highlightX, this.highlightY);
                }

                // Negative markers make the painting code match no cell, and the copy handlers
                // treat them as nothing selected.
                this.highlightX = -2;
                this.highlightY = -2;
            } else {
                this.dgHarmonics.CellMouseEnter += new DataGridViewCellEventHandler(this.DGHarmonics_CellMouseEnter);
            }
        }

        private void MCopyColumn_Click(object sender, EventArgs e) {
            //выход, если нет выделенного столбца
            if (this.highlightX < 0 || this.highlightX >= this.dgHarmonics.ColumnCount) {
                return;
            }

            // The grid shows only enabled items, so the item is found by header text instead of by
            // column index.
            string colname = this.dgHarmonics.Columns[this.highlightX].HeaderText;
            var h = this.Harmonics.FirstOrDefault(item => item.header == colname);
            if (h == null) {
                return;
            }

            StringBuilder builder = new StringBuilder();

            // The first line of the copied text is the column header, followed by one value per
            // displayed row.
            builder.AppendLine(h.header);

            int count = this.showIntergarmonics ? 100 : 50;
            for (int j = 0; j < count; j++) {
                int index;
                if (this.showIntergarmonics) {
                    if ((j & 1) == 0) {
                        index = (j / 2) + 50;
                    } else {
                        index = (j / 2);
                    }
                } else {
                    index = j;
                }

                // Values are formatted with the item format only, so Print's "-", ±Inf and
                // exponent rules do not apply to copied text.
                builder.AppendLine(h.values[index].ToString(h.format));
            }

            Clipboard.SetText(builder.ToString());

        }

        private void MCopyRow_Click(object sender, EventArgs e) {
            //выход, если нет выделенной строки
            if (this.highlightY < 0) {
                return;
            }

            StringBuilder builder = new StringBuilder();
            // The first field is the order shown in the row header: 0.5 steps in interharmonic
            // mode, whole numbers otherwise. The slot is chosen with the same even/odd rule as
            // Print.
            builder.Append(this.showIntergarmonics ? (this.highlightY + 1) / 2f : (this.highlightY + 1));

            foreach (var h in Harmonics) {
                if (h.enabled) {
                    int index;
                    if (this.showIntergarmonics) {
                        if ((this.highlightY & 1) == 0) {
                            index = (this.highlightY / 2) + 50;
                        } else {
                            index = (this.highlightY / 2);
                        }
                    } else {
                        index = this.highlightY;
                    }
                    builder.Append("\t" + h.values[index].ToString(h.format));
                }
            }

            Clipboard.SetText(builder.ToString());
        }

        private void MCopyTable_Click(object sender, EventArgs e) {
            StringBuilder builder = new StringBuilder();


            // The header line is "№" followed by the enabled headers, tab-separated; each row
            // below ends with CRLF.
            builder.Append("№");
            foreach (var h in Harmonics) {
                if (h.enabled) {
                    builder.Append("\t" + h.header);
                }
            }
            builder.Append("\r\n");


            int count = this.showIntergarmonics ? 100 : 50;
            for (int i = 0; i < count; i++) {
                // Each line starts with the order, (i+1)/2 in interharmonic mode (0.5, 1, 1.5…),
                // then the enabled values in column order.
                builder.Append(this.showIntergarmonics ? (i + 1) / 2f : (i + 1));
                foreach (var h in Harmonics) {
                    if (h.enabled) {
                        int index;
                        if (this.showIntergarmonics) {
                            if ((i & 1) == 0) {
                                index = (i / 2) + 50;
                            } else {
                                index = (i / 2);
                            }
                        } else {
                            index = i;
                        }
                        builder.Append("\t" + h.values[index].ToString(h.format));
                    }
                }
                builder.Append("\r\n");
            }

            Clipboard.SetText(builder.ToString());
        }

        private void DGHarmonics_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
            // Row header cells (column −1) are drawn entirely here. Backgrounds alternate between
            // the header color on even rows and light yellow on odd rows; the highlighted row is
            // light green.
            if (e.ColumnIndex == -1) {
                System.Drawing.Brush back = new System.Drawing.SolidBrush(this.dgHarmonics.ColumnHeadersDefaultCellStyle.BackColor);
                System.Drawing.Brush haBack = new System.Drawing.SolidBrush(System.Drawing.Color.LightYellow);
                System.Drawing.Brush hiBack = (e.RowIndex & 1) == 0 ? back : haBack;
                if (e.RowIndex == this.highlightY && e.RowIndex != -1) {
                    hiBack = new System.Drawing.SolidBrush(System.Drawing.Color.LightGreen);
                }
                System.Drawing.Brush fore = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

                e.Graphics.FillRectangle(hiBack, e.CellBounds);

                System.Drawing.Point p = new System.Drawing.Point(e.CellBounds.Left + 1, e.CellBounds.Top + 2);
                System.Drawing.StringFormat format = new System.Drawing.StringFormat();
                if (e.RowIndex >= 0) {
                    
                    // Shows the order with format "0.#", so interharmonic rows read 0.5, 1, 1.5
                    // and so on.
                    float order = this.showIntergarmonics ? (e.RowIndex + 1) / 2.0f : (e.RowIndex + 1);
                    e.Graphics.DrawString(order.ToString("0.#"), this.dgHarmonics.Font, fore, p, format);
                }
                back.Dispose(); haBack.Dispose(); hiBack.Dispose(); fore.Dispose(); format.Dispose();
                // Handled stops the grid from drawing its default header over this custom
                // painting.
                e.Handled = true;
            } else

                if (e.ColumnIndex == this.highlightX) {
                    // In the highlighted column, the column header (row −1) and the cell in the
                    // highlighted row get a light green background, and then the normal content is
                    // drawn on top.
                    if (e.RowIndex == this.highlightY || e.RowIndex == -1) {
                        System.Drawing.Brush back = new System.Drawing.SolidBrush(System.Drawing.Color.LightGreen);

                        e.Graphics.FillRectangle(back, e.CellBounds);
                        back.Dispose();

                        e.PaintContent(e.CellBounds);

                        e.Handled = true;
                    }
                }
        }

        /// <summary>
        /// Picks the suffix by the last digit: 1, 21 and 11 take EndingFirst, 2 and 12 take
        /// EndingSecond, 3 takes EndginThird, and all others take EndingOther.
        /// </summary>
        private string GetOrdinalNumber(int index) {
            switch (index % 10) {
                case 1:
                    return string.Format("{0}-{1}", index, Locale.Harmonics.EndingFirst);
                case 2:
                    return string.Format("{0}-{1}", index, Locale.Harmonics.EndingSecond);
                case 3:
                    return string.Format("{0}-{1}", index, Locale.Harmonics.EndginThird);
                default:
                    return string.Format("{0}-{1}", index, Locale.Harmonics.EndingOther);
            }
        }

        private void DGHarmonics_CellMouseEnter(object sender, DataGridViewCellEventArgs e) {
            // Entering a row header cell only clears the description; the highlight stays where it
            // was.
            if (e.ColumnIndex < 0) {
                this.lbInfo.Text = Locale.Tables.Description + ":";
                return;
            }

            // Resets indices left over from a larger table, for example after switching from 100
            // rows to 50 or hiding columns, so InvalidateCell gets only existing cells.
            if (this.highlightX >= this.dgHarmonics.ColumnCount) {
                this.highlightX = -1;
            }

            if (this.highlightY >= this.dgHarmonics.Rows.Count) {
                this.highlightY = -1;
            }

            // Repaints the old headers and cell so the previous highlight disappears before the
            // new one is drawn.
            if (this.highlightX >= 0) {
                this.dgHarmonics.InvalidateCell(this.highlightX, -1);
            }
            if (this.highlightY >= 0) {
                this.dgHarmonics.InvalidateCell(-1, this.highlightY);
            }

            if (this.highlightX >= 0 && this.highlightX >= 0) {
                this.dgHarmonics.InvalidateCell(this.highlightX, this.highlightY);
            }

            // A row index of −1 (the column header) still updates highlightX, so the header itself
            // is highlighted.
            if (Config.cfg.harmonics.highlightCell) {
                this.highlightX = e.ColumnIndex;
                this.highlightY = e.RowIndex;

                if (this.highlightX >= 0) {
                    this.dgHarmonics.InvalidateCell(this.highlightX, -1);
                }
                if (this.highlightY >= 0) {
                    this.dgHarmonics.InvalidateCell(-1, this.highlightY);
                }

                if (this.highlightX >= 0 && this.highlightX >= 0) {
                    this.dgHarmonics.InvalidateCell(this.highlightX, this.highlightY);
                }
            }

            // The item is found by header text. Units come from the id lists, which do not
            // overlap; k and Ku columns get no unit.
            var colname = this.dgHarmonics.Columns[e.ColumnIndex].HeaderText;
            var ri = e.RowIndex;
            foreach (var h in Harmonics) {
                if (h.header == colname) {
                    string unit = "";
                    if (this.unitU.Contains(h.id)) {
                        unit = MetersID.Units[MetersID.UnitsType.V];
                    }
                    if (this.unitI.Contains(h.id)) {
                        unit = MetersID.Units[MetersID.UnitsType.A];
                    }
                    if (this.unitP.Contains(h.id)) {
                        unit = MetersID.Units[MetersID.UnitsType.W];
                    }
                    if (this.unitQ.Contains(h.id)) {
                        unit = MetersID.Units[MetersID.UnitsType.VAR];
                    }
                    if (this.unitS.Contains(h.id)) {
                        unit = MetersID.Units[MetersID.UnitsType.VA];
                    }
                    if (this.unitGrad.Contains(h.id)) {
                        unit = "°";
                    }
                    if (unit != "") {
                        unit = ", " + unit;
                    }

                    string desc;
                    // In interharmonic mode, even rows are interharmonics and odd rows harmonics,
                    // and (ri+1)/2 uses integer division. Row 4 gives 2 with the interharmonic
                    // wording (order 2.5); row 5 gives 3 with the harmonic wording.
                    if (this.showIntergarmonics) {
                        if ((ri & 1) == 0) {
                            desc = h.description.Replace("%H", this.GetOrdinalNumber(((ri + 1) / 2)) + " " + Locale.Harmonics.InterharmonicReplace);
                        } else {
                            desc = h.description.Replace("%H", this.GetOrdinalNumber(((ri + 1) / 2)) + " " + Locale.Harmonics.HarmonicReplace); 
                        }
                    } else {
                        desc = h.description.Replace("%H", this.GetOrdinalNumber((ri + 1)) + " " + Locale.Harmonics.HarmonicReplace);
                    }
                    this.lbInfo.Text = Locale.Tables.Description + ": " + desc + unit;
                    return;
                }
            }
            // Reached when no item has this header text.
            this.lbInfo.Text = Locale.Tables.Description + ":";
        }

        /// <summary>
        /// Detaches hover tracking, so the highlight and description stay on the double-clicked
        /// cell until the next CellClick reattaches the handler.
        /// </summary>
        private void DGHarmonics_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
            //убираем выделение
            this.dgHarmonics.CellMouseEnter -= new DataGridViewCellEventHandler(DGHarmonics_CellMouseEnter);
        }

        /// <summary>
        /// This reattaches the handler even when highlighting is turned off. The handler then
        /// checks Config.cfg.harmonics.highlightCell and updates only the description.
        /// </summary>
        private void DGHarmonics_CellClick(object sender, DataGridViewCellEventArgs e) {
            //убираем выделение
            this.dgHarmonics.CellMouseEnter -= new DataGridViewCellEventHandler(DGHarmonics_CellMouseEnter);
            //и возвращаем
            this.dgHarmonics.CellMouseEnter += new DataGridViewCellEventHandler(DGHarmonics_CellMouseEnter);
            //и обновляем информацию
            this.DGHarmonics_CellMouseEnter(sender, e);
        }
    }
}
