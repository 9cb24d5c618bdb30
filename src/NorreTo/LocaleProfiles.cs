/*
 * Holds the default Russian text for the journal and energy-profile views: journal names, clear
 * commands with their confirmations and results, read-range choices, table headers, DIO types and
 * flags, event descriptions, export headings and settings captions. Most members are plain public
 * fields. BtCancel, BtExport and the captions in the last block are auto-properties, which is the
 * form WinForms data binding and property reflection work with.
 */
using System.Windows.Forms;

namespace NorreTo
{
    public class LocaleProfiles
    {
        // Выбор журнала для чтения
        public string LogTypeNotSelected = "Не выбран тип журнала";
        /// <summary>
        /// LogsAll is the choice that covers every event journal at once, unlike the single
        /// journals listed next.
        /// </summary>
        public string LogsAll = "Все журналы событий";
        
        // Журналы
        public string LogAuth = "Журнал авторизации";
        /// <summary>
        /// Each Log* name below identifies one event journal, e.g. authorization, power, voltage
        /// dips and surges, or time synchronization.
        /// </summary>
        public string LogAuthErr = "Журнал ошибок авторизации";
        public string LogEnergyClear = "Журнал сброса энергии";
        public string LogEnergyProfilesClear = "Журнал сброса профилей энергии";
        public string LogPower = "Журнал питания";
        public string LogMetrologCoeffChange = "Журнал изменения метрологических коэффициентов";
        public string LogVoltage = "Журнал провалов/перенапряжений";
        public string LogTimeSync = "Журнал синхронизации времени";
        public string LogFlash = "Журнал изменения настроек/перепрошивок/смены паролей";
        public string LogCorrectionCoeffChange = "Журнал изменения поправочных коэффициентов";
        public string LogMramTest = "Журнал тестирования энергонезависимой памяти";
        public string LogMagazineClear = "Журнал сброса журналов";

        /// <summary>
        /// LogClearErr and LogClearConfirm stop without an object, so a journal name has to follow
        /// them, e.g. 'Вы действительно хотите сбросить' plus the journal name. LogCleared is the
        /// lowercase result word.
        /// </summary>
        public string LogClearErr = "Не удалось очистить";
        public string LogClearProfilesErr = "Не удалось очистить профили энергии";
        public string LogNotExist = "Запрошенный журнал не существует!";
        public string LogUneraseble = "Стирание запрошенного журнала запрещено!";
        public string LogClearAllOK = "Все журналы событий очищены!";
        public string LogClearProfilesOK = "Профили энергии очищены!";
        public string LogClearDioOK = "Журнал DIO очищен!";
		/// <summary>
		/// The DIO journal has its own confirmation and result texts, separate from the general
		/// clear texts above.
		/// </summary>
		public string LogClearDioConfirm = "Вы действительно хотите сбросить журнал DIO?";
		public string LogClearConfirm = "Вы действительно хотите сбросить";
		public string LogCleared = "очищен";

        // Диапазоны чтения
        public string TimeAll = "Все записи";
        /// <summary>
        /// Fixed read ranges are all records, the current or previous day, and the current or
        /// previous month. TimeCustom is the range the user sets by hand.
        /// </summary>
        public string TimeCurrentDay = "Текущие сутки";
        public string TimeLastDay = "Предыдущие сутки";
        public string TimeCurrentMonth = "Текущий месяц";
        public string TimeLastMonth = "Предыдущий месяц";
        public string TimeCustom = "Настроить";

        /// <summary>
        /// Energy-counter resets have an error, a success text and a confirmation question. The
        /// profile reset has its own confirmation in EnergyProfilesClearConfirm.
        /// </summary>
        public string EnergyClearErr = "Не удалось сбросить счетчики энергии";
        public string EnergyClearOK = "Счетчики энергии сброшены!";
        public string EnergyClearConfirm = "Вы действительно хотите сбросить счетчики энергии?";
        public string EnergyProfilesClearConfirm = "Вы действительно хотите сбросить профили энергии?";

        // Кнопки
        public string BtClearEnergy = "Сбросить счетчики энергии";
        public string BtClearProfiles = "Сбросить профили энергий";
        public string BtClearEvents = "Сбросить журнал событий";
        public string BtClearDIO = "Сбросить журнал DIO";
        /// <summary>
        /// BtCancel and BtExport are auto-properties, while the neighbouring button captions are
        /// fields. Only these two take part in property-based binding or reflection.
        /// </summary>
        public string BtCancel { get; set; } = "Отмена";
        public string BtExport { get; set; } = "Экспорт";
        public string MiExportAll = "Считать и экспортировать все";

        // Таблица журнала событий
        public string ClLogType = "Тип журнала";
        public string ClDate = "Дата";
        public string ClTime = "Время";
        /// <summary>
        /// ClTime and ClTimeUTC are separate headers, so a table can show local and UTC time in two
        /// columns.
        /// </summary>
        public string ClTimeUTC = "Время UTC";
        public string ClData = "Данные";
        public string ClStatus = "Состояние";
        public string ClEvent = "Событие";
        public string ClDescription = "Описание";
        public string ClDioFlags = "Флаги DIO";

        // Таблица профиля
        public string ProfileBadInterval = "Некорректная длина записи!";

        // Тип DIO
        public string DioTypeInternalDO = "Встроенный DO";
        /// <summary>
        /// The DIO type names cover built-in, virtual and external outputs, external inputs,
        /// setpoints, logic expressions and diagnostics.
        /// </summary>
        public string DioTypeVirtualDO = "Виртуальный DO";
        public string DioTypeExtDO = "Внешний DO";
        public string DioTypeExtDI = "Внешний DI";
        public string DioTypeSetpoint = "Уставка";
        public string DioTypeLogic = "Логическое выражение";
        public string DioTypeDiagnostic = "Диагностика";

        /// <summary>
        /// DiagOff and DiagOn are the uppercase OFF and ON state words.
        /// </summary>
        public string DiagOff = "ВЫКЛ";
        public string DiagOn = "ВКЛ";

        // Журналы событий
        public string EventNameAuth = "Авторизация";
        /// <summary>
        /// The event names keep calibration, SV nominal, ET sensor nominal and correction
        /// coefficient writes apart from metrological coefficient writes, each as its own event.
        /// </summary>
        public string EventNameClearEnergy = "Сброс счетчиков энергии";
        public string EventNameClearProfiles = "Сброс профилей энергии";
        public string EventNamePower = "Питание";
        public string EventNameMetrologCoeffChange = "Запись метрологических коэффициентов";
        public string EventNameChangeCalibrCoeff = "Запись калибровочных коэффициентов";
        public string EventNameChangeSVCoeff = "Запись номинальных значений SV";
        public string EventNameChangeETCoeff = "Запись номинальных значений датчиков ET";
        public string EventNameChangeCorrectCoeff = "Запись поправочных коэффициентов";
        public string EventNameTestMRAM = "Тестирование энергонезависимой памяти";
        public string EventNameClearMagazine = "Сброс журнала";

        /// <summary>
        /// The words from here down to UnknownEvent are pieces for building event descriptions.
        /// Several are lowercase, such as AuthErr, Client and Server, so they can follow other
        /// words in one line.
        /// </summary>
        public string AuthAccessLevel = "Уровень доступа";
        public string AuthErr = "ошибка";
        public string AuthBlocked = "авторизация заблокирована";
        public string Reboot = "Перезагрузка";
        public string PowerOn = "Включение";
        public string PowerOff = "Выключение";
        public string FWUpdate = "Обновление прошивки";
        public string NewVersion = "Новая версия";
        public string SettingsChange = "Изменение настроек";
        public string PassChange = "Изменение пароля";
        public string PassReset = "Сброс паролей";
        public string PassLevel = "Уровень";
        public string Set4tm = "СЭТ-4ТМ";
        public string Client = "клиент";
        public string Server = "сервер";
        public string TimeCorrect = "Коррекция времени";
        public string TimeSync = "Синхронизация времени";
        /// <summary>
        /// Voltage events come in start and end pairs: a surge and its end, and a dip and its end.
        /// </summary>
        public string VoltageHi = "Перенапряжение";
        public string VoltageHiEnd = "Конец перенапряжения";
        public string VoltageLow = "Провал напряжения";
        public string VoltageLowEnd = "Конец провала напряжения";
        public string UnknownEvent = "Неизвестное событие!";

        /// <summary>
        /// PeriodBegin, PeriodEnd and PeriodLength describe the time span that the selected records
        /// cover.
        /// </summary>
        public string SelectedRecords = "Выделенные записи";
        public string PeriodBegin = "Начало периода";
        public string PeriodEnd = "Конец периода";
        public string PeriodLength = "Длина периода";
                
        public string ReadTimeRangeSet = "Установка диапазона чтения";
        public string NoRecordsInInterval = "В заданном интервале записей не обнаружено!";
        /// <summary>
        /// Summer and Winter are lowercase season markers for a record time.
        /// </summary>
        public string Summer = "лето";
        public string Winter = "зима";
        
        public string RecordNumber = "№ Записи";
        public string RecordTime = "Время";
        /// <summary>
        /// RecordIncomplete marks a record with missing parts. RecordMissing is the filler for a
        /// place with no data.
        /// </summary>
        public string RecordIncomplete = "Неполная запись!";
        public string RecordMissing = "нет данных";
        
        /// <summary>
        /// These are read errors and progress texts. CmdReadRecords and CmdSetTimeRange name the
        /// command that was running, and IntervalEndLessBegin reports an end time earlier than the
        /// start.
        /// </summary>
        public string ReadLogErr = "Не удалось прочитать журнал";
        public string CmdReadRecords = "Команда: чтение записей";
        public string CmdSetTimeRange = "Команда: установка диапазона времени";
        public string BadAnsLength = "Некорректная длина ответа";
        public string IntervalEndLessBegin = "Конец интервала меньше начала!";
        public string MsgReadLog = "Чтение журнала";
        /// <summary>
        /// MsgRecordCount is lowercase, so it continues a sentence next to a record count.
        /// </summary>
        public string MsgRecordCount = "прочитано записей";
        public string UnlockLogErr = "Не удалось выполнить разблокировку журнала";

        public string ReadProfileInfoErr = "Не удалось считать информацию о профиле!";
        /// <summary>
        /// Profile1 and Profile2 name the two energy profiles. Days and Months name the day and
        /// month periods.
        /// </summary>
        public string Profile1 = "Профиль 1";
        public string Profile2 = "Профиль 2";
        public string Days = "Сутки";
        public string Months = "Месяцы";

        public string LogDIO = "Журнал DIO";
        public string Events = "Журналы событий";





        // Таблица журнала DIO
        public string FlagB = "запись не полная";
        /// <summary>
        /// The Flag* texts spell out the one-letter DIO journal flags together with FlagB just
        /// above. Q is a quality violation, T no time sync, U an unsynchronized stream, S a missing
        /// stream and V an invalid stream.
        /// </summary>
        public string FlagQ = "нарушение качества";
        public string FlagT = "нет синхронизации времени";
        public string FlagU = "поток не синхронизирован";
        public string FlagS = "поток отсутствует";
        public string FlagV = "недостоверный поток";


        // Экспорт журнала
        public string ExportCreated = "Создано";
        /// <summary>
        /// ExportFrom and ExportTo are the 'from' and 'to' words of a period. ExportWholeLog stands
        /// in for the period when the whole journal is exported. ExportKU and ExportKI label the
        /// voltage and current transformer ratios.
        /// </summary>
        public string ExportSave = "Сохранено";
        public string ExportPeriod = "Период";
        public string ExportWholeLog = "весь журнал";
        public string ExportFrom = "c";
        public string ExportTo = "по";
        public string ExportKU = "КТН";
        public string ExportKI = "КТТ";
        public string ExportComplete = "Экспорт завершен!";
        

        // UI
        public string BtReadProfiles { get; set; } = "Считать";
        public string RbTable { get; set; } = "Таблица";
        public string RbGraph { get; set; } = "График";
        public string BtGraphSettings { get; set; } = "Настройки";
        public string GbLogsCfg { get; set; } = "Настройки журналов";
        public string GbGraphCfg { get; set; } = "Настройки графика";
        public string LbTimeRange { get; set; } = "Диапазон времени";
        public string LbEventsReadFilter { get; set; } = "Фильтр журналов событий";
        public string LbSearch { get; set; } = "Поиск";
        public string LbEnd { get; set; } = "по";
        /// <summary>
        /// LbStart and LbEnd hold 'с' and 'по', the from and to words placed at the two ends of the
        /// LbTimeRange span.
        /// </summary>
        public string LbStart { get; set; } = "с";
        public string CbToolTip { get; set; } = "Информация о записях";
        public string CbShowLegend { get; set; } = "Отображать легенду";
    }
}
