/*
 * Holds Russian display texts for the measurement tables as public instance fields with
 * initializers. Each new instance starts with these strings, and a caller can overwrite any of
 * them. The groups are short tags and qualifying phrases, phase names, a long description for each
 * measured quantity, table column headers and messages about external measurements.
 */
namespace NorreTo
{
    /// <summary>
    /// Russian strings for the measurement tables: short tags, phase names and a description of
    /// each measured quantity.
    /// </summary>
    public class LocaleMeters
    {
        /// <summary>
        /// Short tags meaning average, sum and maximum.
        /// </summary>
        public string Average = "ср";
        public string Summ = "сум";
        public string Max = "макс";
        /// <summary>
        /// Genitive phrases meaning "of the fundamental harmonic" and "of the positive sequence",
        /// worded to follow a quantity name. BadEnergy reads as "energy of bad quality".
        /// </summary>
        public string FundamentalHarmonic = "основной гармоники";
        public string PositiveSequence = "прямой последовательности";
        public string BadEnergy = "Энергия плохого качества";

        /// <summary>
        /// Phase labels A, B and C, with the Latin letter inside the Russian word for phase.
        /// </summary>
        public string PhaseA = "Фаза A";
        public string PhaseB = "Фаза B";
        public string PhaseC = "Фаза C";
        /// <summary>
        /// Full descriptions of the measured quantities: current, phase and line voltage, the three
        /// powers and frequency, then fundamental-harmonic angles, power factors, symmetrical
        /// components, unbalance and distortion coefficients.
        /// </summary>
        public string I = "Ток";
        public string U = "Фазное напряжение";
        public string L = "Линейное напряжение";
        public string P = "Активная мощность";
        public string Q = "Реактивная мощность";
        public string S = "Полная мощность";
        public string F = "Частота";
        public string AngU1 = "Фаза напряжения основной гармоники";
        public string AngI1 = "Фаза тока основной гармоники";
        public string AngL1 = "Угол между фазными напряжениями основной гармоники";
        public string AngUI1 = "Угол между током и напряжением основной гармоники";
        public string AngUIS1 = "Эквивалентный угол между током и напряжением";
        public string AngUIzpn = "Угол между током и напряжением нулевой, прямой и обратной последовательности основной гармоники";
        /// <summary>
        /// Cos and Tg give their formulas, P / S and Q / P, inside the text itself.
        /// </summary>
        public string Cos = "Коэффициент мощности (P / S, косинус эквивалентного угла между током и напряжением)";
        public string Tg = "Коэффициент мощности (Q / P, тангенс эквивалентного угла между током и напряжением)";
        public string Uzpn = "Нулевая, прямая и обратная последовательность напряжения основной гармоники";
        public string Izpn = "Нулевая, прямая и обратная последовательность тока основной гармоники";
        public string Pzpn = "Нулевая, прямая и обратная последовательность активной мощности основной гармоники";
        public string Qzpn = "Нулевая, прямая и обратная последовательность реактивной мощности основной гармоники";
        public string Szpn = "Нулевая, прямая и обратная последовательность полной мощности основной гармоники";
        public string KuUzn = "Несимметрия напряжения по нулевой и обратной последовательности";
        public string KuIzn = "Несимметрия тока по нулевой и обратной последовательности";
        public string KdU = "Коэффициент искажения синусоидальности фазного (линейного) напряжения";
        public string KdI = "Коэффициент искажения синусоидальности тока";
        public string THDp = "Суммарный коэффициент гармоник активной мощности";
        public string THPq = "Суммарный коэффициент гармоник реактивной мощности";
        public string THDs = "Суммарный коэффициент гармоник полной мощности";

        /// <summary>
        /// Zero-sequence voltage, current and the three powers, each as a single quantity, apart
        /// from the combined zero, positive and negative sequence texts above.
        /// </summary>
        public string Uz = "Напряжение нулевой последовательности";
        public string Iz = "Ток нулевой последовательности";
        public string Pz = "Активная мощность нулевой последовательности";
        public string Qz = "Реактивная мощность нулевой последовательности";
        public string Sz = "Полная мощность нулевой последовательности";

        /// <summary>
        /// Rate of change of frequency, short (10 min) and long (2 h) flicker doses, magnetic
        /// induction, temperature inside the enclosure, battery voltage, diagnostics and a reserve
        /// slot.
        /// </summary>
        public string Rocof = "Скорость изменения частоты (rocof)";
        public string Pst = "Кратковременная доза фликера (10 мин)";
        public string Plt = "Длительная доза фликера (2 часа)";
        public string B = "Магнитная индукция";
        public string T = "Температура внутри корпуса";
        public string Vbat = "Напряжение батареи";
        public string Diag = "Диагностика";
        public string Reserv = "Резерв";
        /// <summary>
        /// Energies over a 200 ms interval, then forward and reverse energies and reactive energy
        /// for quadrants 1 to 4.
        /// </summary>
        public string DWp = "Активная энергия за 200 мс";
        public string DWq = "Реактивная энергия за 200 мс";
        public string DWs = "Полная энергия за 200 мс";
        public string Wpp = "Активная энергия прямого направления";
        public string Wpm = "Активная энергия обратного направления";
        public string Wqp = "Реактивная энергия прямого направления";
        public string Wqm = "Реактивная энергия обратного направления";
        public string Wq1 = "Реактивная энергия 1 квадранта";
        public string Wq2 = "Реактивная энергия 2 квадранта";
        public string Wq3 = "Реактивная энергия 3 квадранта";
        public string Wq4 = "Реактивная энергия 4 квадранта";
        public string Wsp = "Полная энергия прямого направления";
        public string Wsm = "Полная энергия обратного направления";

        /// <summary>
        /// Column headers for value, device, quality and timestamp.
        /// </summary>
        public string Value = "Значение";
        public string Device = "Устройство";
        public string Quality = "Качество";
        public string Time = "Метка времени";

        /// <summary>
        /// Status texts for external measurements: unavailable until the firmware is updated, none
        /// configured (pressing start refreshes the list), and a read error.
        /// </summary>
        public string ExtOldFw = "Внешние измерения недоступны, требуется обновление прошивки";
        public string NoConfiguredExt = "Нет настроенных внешних измерений (для обновления списка нажмите старт)";
        public string ExtReadError = "Ошибка чтения внешних измерений";
    }
}
