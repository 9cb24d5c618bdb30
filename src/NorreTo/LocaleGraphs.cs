/*
 * Provides default Russian captions for the graphs view: vector-diagram checkboxes, ADC sample and
 * network-usage graph names, the graph settings group, export results and plot options.
 */
namespace NorreTo
{
    public class LocaleGraphs
    {
        public string VoltagePhasingErr = "Нарушена фазировка напряжения!";

        public string CbRotateVectors = "Вращение векторов";
        public string CbShowVectorsUL = "Отображать линейные напряжения";
        public string CbShowVectorsU = "Отображать фазные напряжения";
        public string CbShowVectorsI = "Отображать токи";
        public string CbShowVectorsI0 = "Отображать ток нулевой последовательности";
        public string CbShowVectorsU0 = "Отображать напряжение нулевой последовательности";

        public string AdcSamples = "Выборки АЦП";
        public string NetUsage = "Использование сети";

        /// <summary>
        /// ReadCalibCoeffErr names the KUI coefficients in parentheses. WriteFileErr and
        /// WriteFileOK report how a file export ended.
        /// </summary>
        public string ReadCalibCoeffErr = "Ошибка чтения (KUI)";
        public string WriteFileErr = "Ошибка записи в файл";
        public string WriteFileOK = "Данные сохранены в файл";

        public string GbGrapgCfg = "Настройки графиков";

        public string BtExport = "Экспорт";
        public string BtClearGraph = "Очистить";

        /// <summary>
        /// Both labels carry their unit in the caption: LbPointsCount is a percentage and
        /// LbUpdateTime is in milliseconds.
        /// </summary>
        public string LbPointsCount = "Число точек, %";
        public string LbUpdateTime = "Период обновления, ms";

        public string CbFilter0Hz = "Фильтр постоянной составляющей";
        public string CbShowPoints = "Отображать точки выборок АЦП";
        public string CbAntiAlias = "Сглаживание";
        public string CbShowLegend = "Отображать легенду";

        public string LbGraphType = "Вид графика";
    }
}
