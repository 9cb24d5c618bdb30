/*
 * Holds the default Russian captions and messages for the discrete input/output screen: settings
 * group and button labels, table column headers, names of the DIO kinds, and the outcomes of a
 * remote-control (ТУ) command. Every member is a public, non-readonly instance field. Each new
 * instance therefore starts with this text, and any caller can overwrite it.
 */
namespace NorreTo
{
    public class LocaleDIO
    {
        public string GbDoCfg = "Настройки ТУ";
        public string BtClearLog = "Очистить лог";
        public string LbHoldTime = "Время удержания, c";

        public string ClType = "Тип";
        public string ClState = "Состояние";
        public string ClQuality = "Качество";
        public string ClDescription = "Описание";

        public string DioSetpoint = "Уставка";
        public string DioLogic = "Логика";
        public string DioDiagnostic = "Диагностика";

        public string ReadDioInfoErr = "Не удалось прочитать описание DIO";
        /// <summary>
        /// NoConfiguredDio tells the user that the list is empty and that pressing start refreshes
        /// it.
        /// </summary>
        public string NoConfiguredDio = "Нет настроенных DIO (для обновления списка DIO нажмите старт)";

        /// <summary>
        /// DoCmdOK is the one success text. Each DoErr* text after it names one distinct reason a
        /// command did not run, such as another process holding the outputs, outputs forbidden on
        /// the channel, or an active blocking DIO.
        /// </summary>
        public string DoCmdErr = "Не удалось выполнить команду ТУ!";
        public string DoCmdBadAns = "Некорректный ответ на команду ТУ!";
        public string DoCmdOK = "ТУ Выполнено";
        public string DoErrProcess = "В процессе выполнения возникла ошибка";
        public string DoErrBusy = "ТУ заняты другим процессом";
        public string DoErrDisabled = "На данном канале ТУ запрещены";
        public string DoErrNotExist = "Запрос на ненастроенный DIO";
        public string DoErrOff = "Запрос на выключенный DIO";
        public string DoErrType = "Данный DIO не является выходом";
        public string DoErrAnotherCommand = "Выполняется другая команда ТУ";
        public string DoErrBlockDIO = "Активен блокирующий DIO";
        public string DoErrPulseBusy = "Импульсный выход в поверочном режиме";

        /// <summary>
        /// These five texts cover commands that go to external devices. Examples are a port not set
        /// to modbus, no external devices configured, and no link with the device.
        /// </summary>
        public string DoErrExtProtocol = "Порт внешних устройств не настроен на modbus";
        public string DoErrExtNoDevices = "Внешние устройства не настроены";
        public string DOErrExtInvalid = "Данное ТУ неисправно";
        public string DoErrExtDeviceOffline = "Нет связи с внешним устройством";
        public string DoErrExtDeviceDoIndex = "Во внешнем устройстве отсутствует выбранный ТУ";
    }
}
