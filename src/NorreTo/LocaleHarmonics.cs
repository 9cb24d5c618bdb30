/*
 * Holds the default Russian text for the harmonics view: graph settings, table headers, and
 * description templates for each harmonic quantity. Most templates contain a %H marker where the
 * wording for one harmonic or interharmonic component belongs. HarmonicReplace,
 * InterharmonicReplace and the Ending* strings are phrases that fit that slot.
 */
namespace NorreTo
{
    public class LocaleHarmonics
    {
        /// <summary>
        /// The settings captions are auto-properties, unlike the plain fields below. Only these are
        /// seen by WinForms data binding or by reflection over properties.
        /// </summary>
        public string GbGraphCfg { get; set; } = "Настройки графиков";
        public string LbAnglesView { get; set; } = "Отображение углов";
        public string LbNominalVoltage { get; set; } = "Напряжение сети, кВ";
        public string RbPhases { get; set; } = "Фазы";
        public string RbAmplitudes { get; set; } = "Амплитуды";
        public string RbCurrents { get; set; } = "Токи";
        public string RbVoltages { get; set; } = "Напряжения";

        public string LbLogMin { get; set; } = "минимум, %";
        public string CbLogView { get; set; } = "Логарифмический масштаб";

        /// <summary>
        /// Number holds only the '№' sign for a column header. The PhaseAB/BC/CA headers name the
        /// three line pairs.
        /// </summary>
        public string Harmonic = "Гармоника";
        public string Number = "№";
        public string PhaseAB = "Фазы A-B";
        public string PhaseBC = "Фазы B-C";
        public string PhaseCA = "Фазы C-A";

        /// <summary>
        /// Both phrases are genitive and read correctly after an ordinal in a %H slot. For example,
        /// KI with '5-й гармонической составляющей' reads 'Коэффициент 5-й гармонической
        /// составляющей тока'.
        /// </summary>
        public string HarmonicReplace = "гармонической составляющей";
        public string InterharmonicReplace = "интергармонической составляющей";

        /// <summary>
        /// All four ordinal endings, including EndginThird, hold the same '-й'. In this text the
        /// suffix is therefore identical whatever the harmonic number is, e.g. '3-й' and '5-й'.
        /// </summary>
        public string EndingFirst = "-й";
        public string EndingSecond = "-й";
        public string EndginThird = "-й";
        public string EndingOther = "-й";

        // Напряжения
        public string U = "Среднеквадратическое значение %H фазного напряжения";
        /// <summary>
        /// FiU and FiI fix the first harmonic as '1-й' and put %H as the second term, so these
        /// templates describe an angle measured from the fundamental.
        /// </summary>
        public string FiU = "Угол между 1-й и %H фазного напряжения";

        // Токи
        public string I = "Среднеквадратическое значение %H тока";
        public string FiI = "Угол между 1-й и %H тока";

        // Линейные напряжения
        public string L = "Среднеквадратическое значение %H линейного напряжения";

        // Коэффициенты (напряжения)
        public string KU = "Коэффициент %H фазного напряжения";
        public string KL = "Коэффициент %H линейного напряжения";

        // Коэффициенты (токи)
        public string KI = "Коэффициент %H тока";

        // Фи U-I
        public string FiUI = "Угол между током и напряжением %H составляющей";
        /// <summary>
        /// The three sequence-angle templates put %H at the very end, so the inserted harmonic
        /// wording follows the sequence name.
        /// </summary>
        public string FiUIzs = "Угол между током и напряжением нулевой последовательности %H";
        public string FiUIps = "Угол между током и напряжением прямой последовательности %H";
        public string FiUIns = "Угол между током и напряжением обратной последовательности %H";

        // Фазные мощности
        public string P = "Активная фазная мощность %H";
        public string Psum = "Активная трехфазная мощность %H";
        public string Q = "Реактивная фазная мощность %H";
        public string Qsum = "Реактивная трехфазная мощность %H";
        public string S = "Полная фазная мощность %H";
        public string Ssum = "Полная трехфазная мощность %H";

        // U0, U1, U2
        public string Uzs = "Напряжение нулевой последовательности %H";
        public string Ups = "Напряжение прямой последовательности %H";
        public string Uns = "Напряжение обратной последовательности %H";

        // I0, I1, I2
        public string Izs = "Ток нулевой последовательности %H";
        public string Ips = "Ток прямой последовательности %H";
        public string Ins = "Ток обратной последовательности %H";

        // P0, P1, P2
        public string Pzs = "Активная мощность нулевой последовательности %H";
        public string Pps = "Активная мощность прямой последовательности %H";
        public string Pns = "Активная мощность обратной последовательности %H";

        // Q0, Q1, Q2
        public string Qzs = "Реактивная мощность нулевой последовательности %H";
        public string Qps = "Реактивная мощность прямой последовательности %H";
        public string Qns = "Реактивная мощность обратной последовательности %H";

        // S0, S1, S2
        public string Szs = "Полная мощность нулевой последовательности %H";
        public string Sps = "Полная мощность прямой последовательности %H";
        public string Sns = "Полная мощность обратной последовательности %H";

        // Несимметрии
        public string KuUz = "Коэффициент несимметрии напряжений по нулевой последовательности %H";
        public string KuUn = "Коэффициент несимметрии напряжений по обратной последовательности %H";
        public string KuIz = "Коэффициент несимметрии токов по нулевой последовательности %H";
        public string KuIn = "Коэффициент несимметрии токов по обратной последовательности %H";
    }
}
