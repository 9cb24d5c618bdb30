/*
 * Provides default Russian text for the measurement tables: names for the on/off lists, the bulk
 * on/off buttons, the context-menu entries for copying, highlighting and selection, and the column
 * headers.
 */
namespace NorreTo
{
    public class LocaleTables
    {
        public string Description = "Описание";
        public string Name = "Имя";
        public string OnOff = "Вкл/выкл";

        public string BtOnAll = "Включить все";
        public string BtOffAll = "Выключить все";

        public string RowsSelection = "Выбор столбцов";
        public string ColumnsSelection = "Выбор строк";

        public string MenuSelectCols = "Выбрать столбцы";
        public string MenuHighlightCell = "Подсветка ячейки под курсором";
        public string MenuCopyColumn = "Копировать столбец";
        public string MenuCopyRow = "Копировать строку";
        public string MenuCopyTable = "Копировать таблицу";
        public string MenuHighligthRows = "Подсветка строк";
        public string MenuSelectRows = "Выбрать строки";
        public string MenuDefaultSet = "Набор по умолчанию";

        /// <summary>
        /// The Cl* headers lay out the measurement table. Each phase column also carries the
        /// matching line pair (A/AB, B/BC, C/CA), so one column serves both phase and line values,
        /// with further columns for the average or sum and for units.
        /// </summary>
        public string ClName = "Величина";
        public string ClPhaseA = "Фаза A/AB";
        public string ClPhaseB = "Фаза B/BC";
        public string ClPhaseC = "Фаза C/CA";
        public string ClSumm = "Сред./Сумм.";
        public string ClUnits = "Ед. Изм.";
    }
}
