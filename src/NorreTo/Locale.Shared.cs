/*
 * Holds the program's user-facing text as public string fields and properties grouped into section
 * objects, with Russian text as the built-in defaults. Locale exposes each section through a
 * public static field. ApplyDefaultStrings walks from a private Locale instance through those
 * sections by reflection and overwrites every public string member with a numbered placeholder.
 * CheckDefaultStrings walks the same tree and reads each string, and GetDefaultLanguage picks a
 * language display name from the current thread's culture.
 */
using System;
using System.Threading;
using System.Reflection;

namespace NorreTo
{
    public class Locale
    {
        /// <summary>
        /// Entry object for the reflection walks. Locale has no instance members of its own, so the
        /// walk reaches the sections only because Type.GetFields() also returns public static
        /// fields.
        /// </summary>
        static readonly Locale instance = new Locale();

        /// <summary>
        /// Each section is a separate mutable object whose members are rewritten in place by
        /// ApplyDefaultStrings. These fields must stay non-null, or the recursive walk calls
        /// GetType on null and throws.
        /// </summary>
        public static LocaleBrand            Brand       = new LocaleBrand();
        public static LocaleUnits            Units       = new LocaleUnits();
        public static LocaleMeters           Meters      = new LocaleMeters();
        public static LocaleIO               IO          = new LocaleIO();
        public static LocaleTables           Tables      = new LocaleTables();
        public static LocaleSettings         Settings    = new LocaleSettings();
        public static LocaleForm1            Form1       = new LocaleForm1();
        public static LocaleMenu 			 Menu		 = new LocaleMenu();
        public static LocaleDiagnostic       Diagnostic  = new LocaleDiagnostic();
        public static LocaleService          Service     = new LocaleService();
        public static LocaleGraphs           Graphs      = new LocaleGraphs();
        public static LocaleHarmonics        Harmonics   = new LocaleHarmonics();
        public static LocaleEnergy           Energy      = new LocaleEnergy();
        public static LocaleProfiles         Profiles    = new LocaleProfiles();
        public static LocaleDIO              DIO         = new LocaleDIO();

        /// <summary>
        /// Replaces the string members of obj depth-first. Public string properties go first, then
        /// public fields: string fields get the next placeholder and any other public field is
        /// recursed into. The shared ref counter keeps numbers unique across the whole tree; for
        /// example, if one section's two strings take 0 and 1, the next section continues at 2.
        /// Numbering follows the order reflection returns members in, which .NET does not
        /// guarantee.
        /// </summary>
        static void ApplyString(ref int index, string root, object obj)
        {
            Type type = obj.GetType();
            foreach (PropertyInfo prop in type.GetProperties())
            {                
                // SetValue needs a setter; every string property in the sections shown is an
                // auto-property with one.
                if (prop.PropertyType == typeof(string))
                {
                    prop.SetValue(obj, String.Format("DEFAULT_STRING_{0}", index++), null);
                }
            }
            // Auto-property backing fields are private and so are not listed here, which means
            // each property receives exactly one placeholder.
            foreach (FieldInfo fi in type.GetFields())
            {
                if (fi.FieldType.FullName == "System.String")
                {
                    fi.SetValue(obj, String.Format("DEFAULT_STRING_{0}", index++));
                }
                else if (fi.ReflectedType.IsClass && fi.IsPublic)
                {
                    // The test is on the reflected type of obj, not the field's own type, so every
                    // public non-string field of a class is descended into, including Locale's
                    // static section fields.
                    ApplyString(ref index, root + "." + fi.Name, fi.GetValue(obj));
                }
            }
        }

        /// <summary>
        /// Numbering restarts at 0 on each call, so repeated calls produce the same strings as long
        /// as reflection order is stable.
        /// </summary>
        public static void ApplyDefaultStrings()
        {
            int index = 0;
            ApplyString(ref index, "Locale", instance);
        }

        /// <summary>
        /// Visits the same members in the same order as ApplyString and reads each string value. A
        /// null string member makes ToString throw.
        /// </summary>
        static void CheckString(ref int index, string root, object obj)
        {
            Type type = obj.GetType();
            foreach (PropertyInfo prop in type.GetProperties())
            {
                if (prop.PropertyType == typeof(string))
                {
                    prop.GetValue(obj, null).ToString().StartsWith("DEFAULT_STRING");
                }
            }
            foreach (FieldInfo fi in type.GetFields())
            {
                if (fi.FieldType.FullName == "System.String")
                {
                    if (fi.GetValue(obj).ToString().StartsWith("DEFAULT_STRING"))
                    {
                    }
                }
                else if (fi.ReflectedType.IsClass && fi.IsPublic)
                {
                    CheckString(ref index, root + "." + fi.Name, fi.GetValue(obj));
                }
            }
        }

        public static void CheckDefaultStrings()
        {
            int index = 0;
            CheckString(ref index, "Locale", instance);
        }



        /// <summary>
        /// Returns the Russian display name when the current thread's culture has the two-letter
        /// code ru (as ru-RU does), otherwise English. The Russian name matches
        /// LocaleSettings.LanguageRU.
        /// </summary>
        public static string GetDefaultLanguage()
        {
            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "ru")
            {
                return "Русский";
            }
            return "English";
        }
    }

    /// <summary>
    /// Product and device names. As plain public strings, each one receives a placeholder when
    /// defaults are applied.
    /// </summary>
    public class LocaleBrand
    {
        public string ProgrammName = "TALBEZO Test";
        public string DeviceName = "TALBEZO";
        public string DeviceNameEnmv = "ЭНМВ";
    }

    /// <summary>
    /// Unit symbols and separate metric prefixes, kept as public fields so they take part in the
    /// placeholder walk.
    /// </summary>
    public class LocaleUnits
    {
        public string Hz = "Гц";
        public string Hzps = "Гц/с";
        public string V = "В";
        public string mV = "мВ";
        public string A = "А";
        public string mA = "мА";
        public string Watt = "Вт";
        public string Var = "вар";
        public string VA = "ВА";
        public string Wh = "Вт∙ч";
        public string Varh = "вар∙ч";
        public string VAh = "ВА∙ч";
        public string uT = "мТл";
        public string VDC = "В=";
        public string VAC = "В~";
        public string kbyte = "Кб";
        public string kbps = "кбит/с";
        public string Bps = "байт/с";
        public string Millisecond = "мс";
        public string Microsecond = "мкс";
        public string Second = "c";
        public string Minute = "м";
        public string Hour = "ч";
        public string Day = "д";
        public string PrefixKilo = "к";
        public string PrefixMega = "М";
        public string PrefixGiga = "Г";
        public string PrefixTera = "Т";
    }

    /// <summary>
    /// Settings-form captions that mix fields and auto-properties. ApplyString numbers all
    /// properties of an object before its fields, so property captions receive lower placeholder
    /// numbers than field captions such as FormHeader.
    /// </summary>
    public class LocaleSettings
    {
        public string FormHeader = "Настройки";
        public string Cancel { get; set; } = "Отмена";
        public string GbAuthorization { get; set; } = "Авторизация";
        public string LbAccessLevel { get; set; } = "Уровень доступа";
        public string User = "Пользователь";
        public string Admin = "Администратор";
        public string Manufacturer = "Производитель";
        public string LbPass { get; set; } = "Пароль";

        public string GbRegionalSettings { get; set; } = "Региональные настройки";
        public string LanguageRU = "Русский";
        public string RequiresRestart = "(требуется перезапуск)";

        public string LbLanguage { get; set; } = "Язык / Language";
        public string LbTimeZone { get; set; } = "Часовой пояс";
        public string LbCodepage { get; set; } = "Кодировка строк в устройстве";

        public string LbCurrent { get; set; } = "Ток";
        public string LbVoltage { get; set; } = "Напряжение";
        public string LbPower { get; set; } = "Мощность";
        public string CbAutoPower { get; set; } = "Авто";
        public string GbMeasurements { get; set; } = "Измерения";  
        public string LbUnitsOverride { get; set; } = "Переопределение KUI и единиц измерения";

        public string GbConnection { get; set; } = "Соединение";
        public string LbInterface { get; set; } = "Интерфейс";
        public string RbCOM { get; set; } = "COM-порт";
        public string LbSearchDevices { get; set; } = "Искать устройcтва в локальной сети";
        public string LbNetworkInterface { get; set; } = "Сетевое подключение";
        public string LbNetworkConnectionType { get; set; } = "Тип подключения";
        public string LbCOMName { get; set; } = "Порт";
        public string LbCOMSpeed { get; set; } = "Скорость";
        public string LbCOMParity { get; set; } = "Четность";
        public string LbAddress { get; set; } = "Адрес";
        public string LbRxTimeout { get; set; } = "Дополнительный таймаут приема, мс";
        public string LbModbusTimeout { get; set; } = "Дополнительный таймаут modbus, мс";
        public string LbCsdMode { get; set; } = "Соединение через модем (CSD)";
        public string LbPhone = "Номер телефона";
        public string BtConnect = "Установить соединение";
        public string BtDisconnect = "Разорвать соединение";
        public string BtClearLog = "Очистить лог";

        public string SaveFiled = "Не удалось сохранить настройки";
        public string NoActiveNetworkInterfaces = "Не обнаружено активных сетевых подключений";
    }
}
