/*
 * Holds the user-facing Russian text for a device tool: button captions, labels, and the success,
 * error and confirmation messages for SD-card formatting, USB modes, reboot, factory reset,
 * firmware transfer, passwords, the clock, calibration values and option activation. Every member
 * gets its default when the object is constructed, so each new instance starts with identical
 * text. Members are public and writable, whether fields or auto-properties. Any code holding an
 * instance can replace a string, and every reader sharing that instance then sees the new wording.
 */
namespace NorreTo
{
    /// <summary>
    /// Has no constructor, methods or logic; every member is a string, so the class has no state
    /// beyond the text it carries.
    /// </summary>
    public class LocaleService
    {
        /// <summary>
        /// Captions for the three device-command buttons; their outcome messages are the grouped
        /// fields further down.
        /// </summary>
        public string BtFormatSD = "Форматировать SD-карту";
        public string BtResetConfig = "Сброс настроек";
        public string BtReboot = "Перезагрузка";

        // USB-SD-card
        public string UsbSdEmulatorUnsupport = "Эмулятор не поддерживает режим USB-SDCard!";
        /// <summary>
        /// Begins with the same sentence as UsbSdError, then adds the cable cause after a CR LF, so
        /// a change to one wording should be copied to the other to keep them matching.
        /// </summary>
        public string UsbSdNoCable = "Не удалось перевести устройство в режим USB-SDCard! \r\nUSB кабель не подключен!";
        public string UsbSdError = "Не удалось перевести устройство в режим USB-SDCard!";
        public string UsbSdOK = "Устройство переведено в режим USB-SDCard";
        /// <summary>
        /// Phrased as a question ending in "Continue?", so it fits a yes/no prompt rather than a
        /// plain notice.
        /// </summary>
        public string FormatSDWarning = "Форматирование удалит все данные на SD-карте. \r\nПродолжить?";
        public string FormatSDError = "Не удалось отформатировать SD-карту!";
        public string FormatSDOK = "Форматирование SD-карты завершено!";

        // USB-Virtual-COM
        public string UsbComEmulatorUnsupport = "Эмулятор не поддерживает режим Virtual COM Port!";
        /// <summary>
        /// Mirrors UsbSdNoCable for the Virtual COM Port mode: the UsbComError sentence plus the
        /// cable cause after a CR LF.
        /// </summary>
        public string UsbComNoCable = "Не удалось перевести устройство в режим Virtual COM Port! \r\nUSB кабель не подключен!";
        public string UsbComError = "Не удалось перевести устройство в режим Virtual COM Port!";
        public string UsbComOK = "Устройство переведено в режим Virtual COM Port";

        // reboot
        public string RebootError = "Не удалось выполнить команду перезагрузки";
        public string RebootOk = "Устройство перезагружается...";

        // factory reset
        public string ResetConfigError = "Не удалось выполнить команду сброса настроек!";
        public string ResetConfigOK = "Настройки сброшены!";
        /// <summary>
        /// A question rather than a notice, asking whether the user really wants to reset settings.
        /// </summary>
        public string ResetConfigConfirm = "Вы действительно хотите сбросить настройки?";


        // Form tab: FWUpdate

        public string FWUpdateStartErr = "Не удалось запустить обновление прошивки!";
        public string FWSendErr = "Не удалось передать файл прошивки!";
        public string FWEmulatorUpdate = "Чтобы обновить эмулятор - обратитесь к разработчику!";
        public string FWSendStatus = "Передача прошивки";
        /// <summary>
        /// A bare word ("remaining") with no spaces, numbers or punctuation, so any text joined to
        /// it must supply its own separators.
        /// </summary>
        public string FWSendElasped = "осталось";

        // FullCrc.cs
        public string FWHexBad = "Образ поврежден";
        public string FWHexOtherDevice = "Прошивка от другого устройства!";

        // FileParser.cs
        public string FWParseError = "Не удалось разобрать файл!";
        /// <summary>
        /// Also a single bare word ("line"); a line number placed next to it needs its own spacing.
        /// </summary>
        public string FWParseLine = "строка";
        public string FWParseNoCrc = "Не найдена контрольная сумма";
        public string FWFileCorrupt = "Файл поврежден, не совпадает контрольная сумма!";
        public string FWFileNotSelected = "файл не выбран";
        public string FWFileNotExist = "файл не существует";
        /// <summary>
        /// The longest message, split by a CR LF. It warns not to power off the device until the
        /// update ends and says the device restarts by itself afterwards.
        /// </summary>
        public string FWSendOK = "Файл прошивки успешно передан в устройство. Процесс обновления может занять несколько минут. \r\nНЕ ВЫКЛЮЧАЙТЕ устройство пока обновление не завершится. После обновления устройство автоматически перезагрузится.";

        #region UI strings
        /// <summary>
        /// The members below are auto-properties, unlike the fields above. Reflection through
        /// Type.GetProperties, or binding that reads properties, lists only these and not the plain
        /// fields.
        /// </summary>
        public string LbFileHead { get; set; } = "Файл:";
        public string LbVersionHead { get; set; } = "Версия:";
        public string LbSizeHead { get; set; } = "Размер:";
        /// <summary>
        /// LbDateHead and LbNowDate hold the same text but are separate members, so each caption
        /// can be changed without touching the other.
        /// </summary>
        public string LbDateHead { get; set; } = "Дата:";

        public string BtOpenFile { get; set; } = "Открыть файл прошивки";
        public string BtUpdateFirmware { get; set; } = "Обновить прошивку";
        public string BtUpdateFirmwareCancel { get; set; } = "Отмена";
        #endregion

        #region "PassSet"

        // PassSet.cs
        public string PassConfirmMismatch = "Пароль и подтверждение не совпадают!";
        public string PassEmpty = "Пустой пароль запрещен!";
        /// <summary>
        /// The 32-byte figure exists only inside the literal. It follows no numeric constant and
        /// must be edited by hand if the limit changes.
        /// </summary>
        public string PassTooLong = "Пароль длиннее 32 байт!";
        public string PassAccessLevel = "Недостаточный уровень доступа!";
        public string PassSetError = "Не удалось задать пароль!";
        public string PassSetOK = "Пароль установлен";
        public string PassAccessLevelUp = "Необходимо увеличить уровень доступа в настройках";

        // PassSet.cs UI
        public string PassStrength = "Надежность пароля";
        /// <summary>
        /// PassStrengthLow, PassStrengthMid and PassStrengthHi are the three strength words, meant
        /// to follow the PassStrength caption.
        /// </summary>
        public string PassStrengthLow = "низкая";
        public string PassStrengthMid = "средняя";
        public string PassStrengthHi = "высокая";
        public string PassSetButton = "Задать пароль";
        public string PassLabel = "Пароль";
        public string PassConfirmLabel = "Подтверждение";
        public string PassAccessLevelLabel = "Уровень доступа";

        #endregion

        #region "TimeSet"

        // TimeSet.cs
        public string TimeShiftExceeded = "Превышено максимальное время коррекции.";
        public string TimeSetAccessLevelHint = "Для установки времени можно увеличить уровень авторизации в настройках.";
        public string TimeSetErr = "Не удалось установить время!";
        public string TimeSetOK = "Время установлено";
        public string TimeShiftAccessLevelHint = "Для коррекции времени можно увеличить уровень авторизации в настройках.";
        public string TimeShiftBad = "Некорректное смещение!";
        public string TimeShiftErr = "Не удалось скорректировать время!";
        public string TimeShiftOK = "Время скорректировано";
        public string TimeReadErr = "Ошибка при чтении времени!";

        // TimeSet.cs UI
        public string GbTimeSet { get; set; } = "Установка времени";
        public string RbTimeNow { get; set; } = "Время компьютера";
        /// <summary>
        /// The text marks the custom time as local, unlike the computer-time option above it.
        /// </summary>
        public string RbTimeCustom { get; set; } = "Заданное время (локальное)";
        public string BtTimeSet { get; set; } = "Установить";

        public string GbTimeShift { get; set; } = "Коррекция времени";
        /// <summary>
        /// The unit, seconds, is written into the label text itself, as it is in LbNowShift and
        /// LbNowShiftTotal.
        /// </summary>
        public string LbTimeShift { get; set; } = "Смещение, сек";
        public string BtTimeShift { get; set; } = "Скорректировать";

        public string GbTimeCurrent { get; set; } = "Текущее время";

        public string LbNowDate { get; set; } = "Дата:";
        public string LbNowTime { get; set; } = "Время:";
        public string LbNowShift { get; set; } = "Смещение, с:";
        /// <summary>
        /// The caption for a count of synchronisations limited to the current day.
        /// </summary>
        public string LbNowSyncCount { get; set; } = "Число синхронизаций за текущий день:";
        public string LbNowShiftTotal { get; set; } = "Накопленное смещение, с:";
        #endregion

        #region "DevSet"
        // DevSet.cs
        public string ReadCoeffsErr = "Не удалось считать калибровочные коэффициенты!";
        public string WriteCoeffsErr = "Не удалось записать калибровочные коэффициенты!";
        public string WriteCoeffsOK = "Калибровочные коэффициенты записаны!";

        // ReadDeviceId
        public string DspIdErr = "Неисправность DSP ID";

        // korrect
        public string ReadCorrectionErr = "Не удалось считать коэффициенты коррекции!";
        public string WriteCorrectionErr = "Не удалось задать коэффициенты коррекции!";
        public string WriteCorrectionOK = "Коэффициенты коррекции записаны!";

        // MAC
        public string ReadMacErr = "Не удалось считать MAC-адрес!";
        public string MacAlreadyWritten = "MAC-адрес уже записан!";
        public string WriteMacErr = "Не удалось записать MAC-адрес!";
        public string WriteMacOK = "MAC-адрес записан!";

        // ET
        public string ReadRatingsEtErr = "Не удалось считать номиналы ET!";
        /// <summary>
        /// Unlike ReadRatingsEtErr, this is for a read that succeeded but returned values that
        /// match no known ET rating.
        /// </summary>
        public string ReadRatingsErBad = "Считанные значения не соответствуют существующим номиналам ET";
        public string WriteRatingsEtErr = "Не удалось записать номиналы ET!";
        public string WriteLimitsEtErr = "Не удалось записать множители ET!";
        public string WriteRatingsEtOK = "Номиналы ET записаны!";

        // класс точности
        public string ReadAccuracyErr = "Не удалось считать класс точности!";
        /// <summary>
        /// Like ReadRatingsErBad, this covers values that were read but match none of the known
        /// accuracy classes, as distinct from a failed read.
        /// </summary>
        public string ReadAccuracyBad = "Считанное значение не соответствуют существующим классам точности!";
        public string WriteAccuracyErr = "Не удалось записать класс точности!";
        public string WriteAccuracyOK = "Класс точности записан!";

        // Тип питания
        public string ReadPowerTypeErr = "Не удалось считать тип питания!";
        public string WritePowerTypeErr = "Не удалось записать тип питания!";
        public string WritePowerTypeOK = "Тип питания записан!";

        //UI Strings
        public string BtWrite { get; set; } = "Записать";
        public string BtRead { get; set; } = "Считать";
        public string GbCalibrCoeffs { get; set; } = "Калибровочные коэффициенты";
        /// <summary>
        /// The caption itself states that the correction coefficients apply to ET and SV.
        /// </summary>
        public string GbCorrectionCoeffs { get; set; } = "Поправочные коэффициенты (ET и SV)";
        public string LbPhaseA { get; set; } = "Фаза A";
        public string LbPhaseB { get; set; } = "Фаза B";
        public string LbPhaseC { get; set; } = "Фаза C";
        /// <summary>
        /// An abbreviated caption for the zero sequence, shown next to the three phase labels.
        /// </summary>
        public string LbZSequence { get; set; } = "0-я посл.";
        public string GbAccuracy { get; set; } = "Класс точности";
        public string GbRatingsET { get; set; } = "Номиналы ET";
        public string GbMAC { get; set; } = "MAC-Адрес";
        public string GbPowerType { get; set; } = "Тип питания";
        /// <summary>
        /// Declared as a plain field even though the members around it are properties, so
        /// property-based reflection or binding skips it.
        /// </summary>
        public string PowerAuto = "Авто";
        #endregion

        #region "Activation"

        /// <summary>
        /// Activation captions are plain fields, not properties like the other UI captions, so they
        /// also stay hidden from property-based enumeration.
        /// </summary>
        public string BtGetKey = "Получить ключ запроса";
        public string BtSendKey = "Отправить ключ активации";
        public string LbActivationKey = "Ключ активации";
        public string LbRequestKey = "Ключ запроса";

        /// <summary>
        /// KeyLenErr is for a key of the wrong length and KeyBad for a key whose content is
        /// rejected. ReqKeyGetFiled is for failing to obtain a request key.
        /// </summary>
        public string KeyLenErr = "Некорректная длина ключа!";
        public string KeyBad = "Некорректный ключ!";
        public string ReqKeyGetFiled = "Не удалось получить ключ запроса!";

        // протокол передачи ответа активации
        public string ActivationOK = "Опция успешно активирована";
        public string ActivationFiled = "Активация не удалась";

        // поля ошибок передачи
        public string ActivationErrDecrypt = "Не удалось расшифровать ключ";
        public string ActivationErrID = "Не совпадает ID устройства";
        public string ActivationErrSNRange = "Превышен максимальный диапазон серийных номеров";
        public string ActivationErrSN = "Серийный номер не совпадает с ключом";
        public string ActivationErrHeadRequest = "Некорректный заголовок токена";
        public string ActivationErrBadReqKey = "Ключ активации не принят";
        public string ActivationErrNoReqKey = "Ключ запроса отсутствует";
        #endregion
    }
}
