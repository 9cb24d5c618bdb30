/*
 * Supplies the default Russian names for the main menu sections, from measurements, energy and
 * journals to diagnostics and service, as public string fields that any code can reassign.
 */
namespace NorreTo
{
    public class LocaleMenu
    {
        public string Measurements = "Измерения";
        public string MeasExt = "Внешние";
        public string Table = "Таблица";
        public string Graph = "График";
        public string Diagramm = "Диаграмма";
        public string Harmonics = "Гармоники";
        public string Energy = "Энергия";
        public string EnergySlices = "Срезы";
        public string Logs = "Журналы";
        public string LogsClear = "Сброс";
        public string DIO = "Дискреты";
        public string Quality = "Качество";
        public string Reports = "Отчеты";
        public string Diagnostic = "Диагностика";
        public string Status = "Статус";
        public string Service = "Сервис";

        /// <summary>
        /// Time, Commands, Update and Production form a separate block after Service, as do the
        /// password, activation and about items below.
        /// </summary>
        public string Time = "Время";
        public string Commands = "Команды";
        public string Update = "Обновление";
        public string Production = "Производство";

        public string PassChange = "Смена паролей";
        public string Activation = "Активация";
        public string About = "О";
    }
}
