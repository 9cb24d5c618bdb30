/*
 * Supplies the default Russian text for the diagnostic views: device status, PRP and socket
 * counters, the tamper journal, RSTP port status, SV stream diagnostics, timing and memory
 * figures, the device error list and external device states. Members are plain public string
 * fields initialised inline. A new instance carries this text until something assigns another
 * value.
 */
namespace NorreTo
{
    public class LocaleDiagnostic
    {
        public string StatusDisabled = "отключен";
        public string StatusReadFiled = "Не удалось считать статус";
        public string PRPClearCountersFiled = "Не удалось сбросить счетчики PRP";
        public string BtPRPClearCounters = "Сбросить счетчики";
        public string BtClearCounters = "Сбросить счетчики";
        /// <summary>
        /// The firmware-unsupported messages embed \r\n, the Windows line break. A message box or
        /// multiline label then shows the missing feature on the first line and the update hint on
        /// the second.
        /// </summary>
        public string DiagSocketsUnsupported = "Диагностика сокетов в данной прошивке отсутствует.\r\nДля включения диагностики обновите прошивку.";
        public string DiagSocketsClearCountersFiled = "Не удалось сбросить счетчики сокетов";

        /// <summary>
        /// Tamper journal texts use the suffixes Cnt, Stamp, Dur and Total, which hold a count, the
        /// time of the last event, the last duration and the summed duration. The same pattern
        /// repeats for the case, the terminal cover (Cap) and the magnetic field (Mag).
        /// </summary>
        public string TampersUnsupported = "Журнал вскрытий в данной прошивке отсутствует.\r\nДля включения обновите прошивку.";
        public string TampersReadError = "Не удалось прочитать журнал вскрытий";
        /// <summary>
        /// TamperClosed and TamperOpen are lowercase state words that fit the TampersCaseState and
        /// TampersCapState rows.
        /// </summary>
        public string TamperClosed = "закрыто";
        public string TamperOpen = "открыто";
        public string TampersCfgCnt = "Число изменений конфигурации";
        public string TampersCfgStamp = "Последнее изменение конфигурации";
        public string TampersCalStamp = "Последняя калибровка";
        public string TampersTimeSet = "Последняя установка времени";
        public string TampersFwStamp = "Последнее обновление прошивки";
        public string TampersCaseState = "Состояние корпуса";
        public string TampersCaseCnt = "Число вскрытий корпуса";
        public string TampersCaseStamp = "Последнее вскрытие корпуса";
        public string TampersDur = "Длительность последнего вскрытия корпуса";
        public string TampersTotal = "Суммарная длительность вскрытий корпуса";
        public string TampersCapState = "Состояние клеммной крышки";
        public string TampersCapCnt = "Число вскрытий клеммной крышки";
        public string TampersCapStamp = "Последнее вскрытие клеммной крышки";
        public string TampersCapDur = "Длительность последнего вскрытия клеммной крышки";
        public string TampersCapTotal = "Суммарная длительность вскрытий клеммной крышки";
        public string TampersMagValue = "Магнитное поле";
        public string TampersMagCnt = "Число воздействий магнитным полем";
        public string TampersMagStamp = "Последнее воздействие магнитным полем";
        public string TampersMagDur = "Длительность последнего воздействия магнитным полем";
        public string TampersMagTotal = "Суммарная длительность воздействий магнитным полем";
        public string RSTPPortsStatus = "Статус портов";
        public string RSTPPort = "Порт";
        /// <summary>
        /// SvTalbezoWrongType ends mid-sentence with 'only for'. The required device type has to
        /// follow it for the message to read as complete.
        /// </summary>
        public string SvTalbezoWrongType = "Функция диагностики SV доступна только для";
        public string SvOldFirmware = "Функция диагностики SV в данной прошивке отсутствует.\r\nДля включения диагностики обновите прошивку.";
        public string SvNoStreams = "Нет настроенных потоков";
        public string SvStreamID = "ID потока";
        public string SvStreamOnline = "Наличие потока";
        public string SvStreamSync = "Синхронизация";
        public string SvStreamLost = "Потери пакетов";
        public string SvStreamPort = "Входящий порт";
        public string SvStreamProirity = "Приоритет";
        public string SvStreamValidity = "Достоверность";
        public string SvStreamTest = "Тест";
        /// <summary>
        /// SvStreamPrimary and SvStreamReserv name the two stream sources. SvWarningUseReserv is
        /// the warning for the case where the reserve source is in use.
        /// </summary>
        public string SvStreamPrimary = "Основной";
        public string SvStreamReserv = "Резервный";
        public string SvWarningNoStreams = "Внимание! Потоки SV отсутствуют!";

        public string SvWarningUseReserv = "Внимание! Используется резервный источник потока!";
        public string DiagnosticUnsupported = "Функция диагностики в данной прошивке отсутствует.\r\nДля включения диагностики обновите прошивку.";
        /// <summary>
        /// StatusLifeTime is total operating time. StatusUptime counts only the time since the last
        /// reboot.
        /// </summary>
        public string StatusLifeTime = "Время работы, всего";    
        public string StatusUptime = "Время работы от перезагрузки";
        /// <summary>
        /// StatusCntTx and StatusCntRx are lowercase and hold only the phrase 'bytes
        /// sent/received', so a number has to come before them, e.g. '1024 байт отправлено'.
        /// </summary>
        public string StatusCntTx = "байт отправлено";
        public string StatusCntRx = "байт принято";
        public string SocketProtocol = "Протокол";
        public string SocketPort = "Порт";
        public string SocketState = "Состояние";
        public string SocketClient = "Клиент";
        public string Socket = "Сокет";
        public string ProtocolSpodes = "СПОДЭС";
        public string ExtDevices = "Внешние устройства";
        public string ExtType = "Тип";
        public string ExtStatus = "Состояние";
        public string ExtPollingTime = "Цикл опроса";
        public string TimeFilters = "Время обработки фильтров";
        public string TimeFiltersMax = "Максимальное время обработки фильтров";
        public string TimeMainAverage = "Среднее время цикла";
        public string TimeMainMax = "Максимальное время цикла";
        public string MemUsage = "Использование памяти";
        /// <summary>
        /// DeviceErrors heads the Err* list below, and NoErrors is the text for an empty list. Each
        /// Err* text describes one fault condition, for example battery voltage below 2,5 V or an
        /// unreachable primary (ErrNtp1) or backup (ErrNtp2) NTP server.
        /// </summary>
        public string DeviceErrors = "Ошибки прибора";
        public string NoErrors = "Ошибок не обнаружено";
        public string ErrMRAM = "Ошибка энергонезависимой памяти";
        public string ErrEth = "Неисправность микросхемы Ethernet";  
        public string ErrRTC = "Неисправность внутренних часов";
        public string ErrVBat = "Напряжение батареи меньше 2,5 В";
        public string ErrPass = "Превышено число попыток ввода пароля";
        public string ErrSDCard = "Ошибка SD-карты";
        public string ErrSync = "Отсутствует синхронизация времени";
        public string ErrExtDev = "Ошибка опроса внешних устройств";
        public string ErrExtTU = "Неисправность внешнего ТУ";
        public string ErrNtp1 = "Основной NTP сервер недоступен";
        public string ErrNtp2 = "Резервный NTP сервер недоступен";
        public string ErrQrWrite = "Ошибка записи отчета ПКЭ";
        public string ErrSVInvalid = "Недостоверный SV поток";
        public string ErrDSP = "Неисправность DSP";
        public string ErrADC = "Неисправность АЦП";
        public string ErrSVEth = "Неисправность микросхемы Ethernet-SV";
        public string ErrSVMissing = "Отсутствует поток SV";
        public string ErrSVSync = "Отсутствует синхронизация потока SV";
        public string ErrSVUseReserv = "Используется резервный поток SV";
		public string ErrMagneticFieldSensor = "Ошибка датчика магнитного поля";
		public string ErrMagneticFieldDetected = "Зафиксировано внешнее магнитное поле";
        public string ErrEtAdcPower = "Ошибка АЦП монитора питания";
        public string ErrEt12vp = "Сбой напряжения +12В";
        public string ErrEt12vm = "Сбой напряжения -12В";
        public string ErrDSPID = "Ошибка микросхемы DSP-ID";
        /// <summary>
        /// The LAN-5/LAN-6 pair has four messages: a missing SV stream on either port, and the two
        /// port orders that read as swapped ports.
        /// </summary>
        public string ErrDspPrpLinkA = "Отсутствует поток SV в LAN-5";
        public string ErrDspPrpLinkB = "Отсутствует поток SV в LAN-6";
        public string ErrDspPrpSwapAB = "Перепутаны порты LAN-5/6";
        public string ErrDspPrpSwapBA = "Перепутаны порты LAN-6/5";
        /// <summary>
        /// The Ext* texts are lowercase state fragments for one external device: no answer, CRC
        /// error, wrong answer or ID mismatch.
        /// </summary>
        public string ExtNoAnswer = "не отвечает";
        public string ExtErrCRC = "ошибка CRC";
        public string ExtWrongAnswer = "некорректный ответ";
        public string ExtErrIdMismatch = "не совпадает ID";
    }
}
