/*
 * Holds the default Russian text for the energy screen. It covers the tariff column header and the
 * row names for total, fundamental-harmonic, positive-sequence and poor-quality energy. It also
 * covers the labels, buttons and errors for reading energy slices taken at the start of a day,
 * month or year.
 */
using System.Security.AccessControl;
using System.Windows.Forms;

namespace NorreTo
{
    public class LocaleEnergy
    {
        // Заголовки
        public string ClTariff = "Тариф";

        // Строки
        public string EnTotal = "Всего";
        public string EnFundamentalHarminic = "Основная гармоника";
        public string EnPositiveSequence = "Прямая последовательность";
        public string EnBad = "Некачественная энергия";

        // Ошибки
        public string ReadEnergyErr = "Не удалось считать энергию!";

        // Группбоксы
        public string ColumnsSelect = "Выбор столбцов";

        // Контекстное меню
        public string MenuColumnsSelect = "Выбрать столбцы";

        // Label
        public string EnergyFixDay = "Срез на начало суток";
        /// <summary>
        /// Each EnergyFix* label names one slice at the start of a period. Each EnergiesFix* label
        /// names all slices gathered over that day, month or year.
        /// </summary>
        public string EnergyFixMonth = "Срез на начало месяца";
        public string EnergyFixYear = "Срез на начало года";
        public string EnergiesFixDay = "Срезы за сутки";
        public string EnergiesFixMonth = "Срезы за месяц";
        public string EnergiesFixYear = "Срезы за год";

        /// <summary>
        /// These errors separate four failures: reading a slice, reading the slice dates, a
        /// requested date that is absent, and a wrong slice type.
        /// </summary>
        public string ReadFixErr = "Не удалось считать срез энергии!";
        public string ReadFixDatesErr = "Не удалось считать даты срезов!";
        public string ReadFixDateNotFound = "Запрошенная дата отсутствует.";
        public string ReadFixErrType = "Некорректный тип среза!";

        public string BtReadFixDates = "Считать даты срезов";
        public string BtReadFixEnergy = "Считать срез";

        public string MenuReadSelectedFixEnergy = "Считать выбранный срез";
    }
}
