/*
 * Fills the shared Locale string groups with English user-interface text. Apply is the only public
 * entry point and calls fifteen private methods, one per group. Each of those methods only assigns
 * string literals to members of a single Locale group, such as Locale.Diagnostic or Locale.Units.
 * None of them reads a Locale value back, so the call order inside Apply creates no dependency
 * between groups. Only the members named here are written, and any Locale member not listed keeps
 * the value it held before Apply ran.
 */
using System;
using System.Linq;
using System.Xml.Schema;

namespace NorreTo
{
    /// <summary>
    /// Holds no state of its own. Every result lands in the groups reached through the type name
    /// Locale, so after Apply returns the new text is visible to any code that reads Locale.
    /// </summary>
    class Locale_en
    {
        /// <summary>
        /// Calls the fifteen group methods in sequence. The outcome is the same whichever order
        /// they run in, because each method writes a separate group and reads nothing. Running
        /// Apply twice writes the same literals again, so repeated calls leave the same end state.
        /// Running it after other code has filled Locale replaces only the members set in this
        /// class; the rest stay as they were.
        /// </summary>
        public static void Apply()
        {
            // Runs first only by its place in the list; nothing below depends on the brand strings
            // being set beforehand.
            ApplyBrand();
            ApplyDiagnostic();
            ApplyDIO();
            ApplyEnergy();
            ApplyForm1();
            ApplyGraph();
            ApplyHarmonics();
            ApplyIO();
            ApplyMenu();
            ApplyMeters();
            ApplyProfiles();
            ApplyService();
            ApplySettings();
            ApplyTables();
            ApplyUnits();
        }

        /// <summary>
        /// Three name strings. Editing them here changes the text at every place that reads these
        /// Locale.Brand members, because the brand names are not repeated in any other method of
        /// this class.
        /// </summary>
        private static void ApplyBrand()
        {
            Locale.Brand.ProgrammName = "TALBEZO Test";
            Locale.Brand.DeviceName = "TALBEZO";
            Locale.Brand.DeviceNameEnmv = "ENMV";
        }

        /// <summary>
        /// The largest group. In order, it sets status and counter texts, the tamper log, port and
        /// SV stream diagnostics, socket and external-device columns, timing figures, the device
        /// error list and the external-device answer phrases. Message strings with several
        /// sentences use the escape \r\n between them, so they display on two lines.
        /// </summary>
        private static void ApplyDiagnostic()
        {
            Locale.Diagnostic.StatusDisabled = "disabled";
            Locale.Diagnostic.StatusReadFiled = "Failed to read status";
            Locale.Diagnostic.PRPClearCountersFiled = "Failed to reset PRP counters";
            // BtPRPClearCounters and BtClearCounters are separate members with identical text.
            // Changing one leaves the other unchanged, so edit both if the two buttons should keep
            // matching.
            Locale.Diagnostic.BtPRPClearCounters = "Reset counters";
            Locale.Diagnostic.BtClearCounters = "Reset counters";
            // The \r\n escape is a carriage return plus line feed in the resulting string. It
            // keeps the space before it, so the first line ends in a blank. The same pattern is
            // repeated in TampersUnsupported, SvOldFirmware and DiagnosticUnsupported.
            Locale.Diagnostic.DiagSocketsUnsupported = "There is no socket diagnostic in this firmware. \r\nPlease update firmware to enable it.";
            Locale.Diagnostic.DiagSocketsClearCountersFiled = "Failed to reset socket counters";
            Locale.Diagnostic.TampersUnsupported = "There is no tamper log in this firmware. \r\nPlease update firmware to enable it.";
            Locale.Diagnostic.TampersReadError = "Failed to read the tamper log";
            // TamperClosed and TamperOpen are lower-case single words, unlike the capitalised
            // labels around them. They read as values shown beside the CaseState and CapState
            // labels, not as headings.
            Locale.Diagnostic.TamperClosed = "closed";
            Locale.Diagnostic.TamperOpen = "open";
            // The tamper labels follow one scheme for each source: a state, a count, a last stamp,
            // a last duration and a total duration. The case, the terminal cover and the magnetic
            // field each have such a set. The magnetic set has a Value member in place of a State
            // member, and the case set's duration members carry no Case in their names.
            Locale.Diagnostic.TampersCfgCnt = "Configuration changes";
            Locale.Diagnostic.TampersCfgStamp = "Last configuration change";
            Locale.Diagnostic.TampersCalStamp = "Last calibration";
            Locale.Diagnostic.TampersTimeSet = "Last time setting";
            Locale.Diagnostic.TampersFwStamp = "Last firmware update";
            Locale.Diagnostic.TampersCaseState = "Case state";
            Locale.Diagnostic.TampersCaseCnt = "Case openings";
            Locale.Diagnostic.TampersCaseStamp = "Last case opening";
            // The case-opening durations use the bare names TampersDur and TampersTotal, while the
            // cover and magnetic sets add Cap or Mag. When adding another source, follow whichever
            // naming the reading code expects, not this pattern alone.
            Locale.Diagnostic.TampersDur = "Last case opening duration";
            Locale.Diagnostic.TampersTotal = "Total case opening duration";
            Locale.Diagnostic.TampersCapState = "Terminal cover state";
            Locale.Diagnostic.TampersCapCnt = "Terminal cover openings";
            Locale.Diagnostic.TampersCapStamp = "Last terminal cover opening";
            Locale.Diagnostic.TampersCapDur = "Last terminal cover opening duration";
            Locale.Diagnostic.TampersCapTotal = "Total terminal cover opening duration";
            Locale.Diagnostic.TampersMagValue = "Magnetic field";
            Locale.Diagnostic.TampersMagCnt = "Magnetic field tampers";
            Locale.Diagnostic.TampersMagStamp = "Last magnetic field tamper";
            Locale.Diagnostic.TampersMagDur = "Last magnetic field tamper duration";
            Locale.Diagnostic.TampersMagTotal = "Total magnetic field tamper duration";
            Locale.Diagnostic.RSTPPortsStatus = "Port status";
            Locale.Diagnostic.RSTPPort = "Port";
            // SvTalbezoWrongType ends with the word "for" and no trailing space or punctuation. As
            // it stands, it reads as a complete message only if more text is appended after it.
            Locale.Diagnostic.SvTalbezoWrongType = "SV diagnostic feature is only available for";
            Locale.Diagnostic.SvOldFirmware = "There is no SV diagnostic function in this firmware. \r\nPlease update firmware to enable diagnostics.";
            Locale.Diagnostic.SvNoStreams = "No configured SV";
            // The SV stream column headers run from SvStreamID through SvStreamTest.
            // SvStreamPrimary, SvStreamReserv and SvStreamTest are plain single words, while the
            // two warnings below start with "Warning!" and end with an exclamation mark.
            Locale.Diagnostic.SvStreamID = "SV ID";
            Locale.Diagnostic.SvStreamOnline = "Stream Availability";
            Locale.Diagnostic.SvStreamSync = "Sync";
            Locale.Diagnostic.SvStreamLost = "Packets lost";
            Locale.Diagnostic.SvStreamPort = "Interface";
            Locale.Diagnostic.SvStreamProirity = "Priority";
            Locale.Diagnostic.SvStreamValidity = "Validity";
            Locale.Diagnostic.SvStreamPrimary = "Primary";
            Locale.Diagnostic.SvStreamReserv = "Backup";
            Locale.Diagnostic.SvStreamTest = "Test";
            Locale.Diagnostic.SvWarningNoStreams = "Warning! SV streams are missing!";
            Locale.Diagnostic.SvWarningUseReserv = "Warning! Backup source used!";
            Locale.Diagnostic.DiagnosticUnsupported = "There is no diagnostic function in this firmware. \r\nPlease update firmware to enable diagnostics.";
            // Four status labels. Worktime and Uptime are kept as separate members with different
            // words, and Bytes sent and Bytes received pair with the StatusCntTx and StatusCntRx
            // names.
            Locale.Diagnostic.StatusLifeTime = "Worktime";
            Locale.Diagnostic.StatusUptime = "Uptime";
            Locale.Diagnostic.StatusCntTx = "Bytes sent";
            Locale.Diagnostic.StatusCntRx = "Bytes received";
            Locale.Diagnostic.SocketProtocol = "Protocol";
            Locale.Diagnostic.SocketPort = "Port";
            Locale.Diagnostic.SocketState = "State";
            Locale.Diagnostic.SocketClient = "Client";
            Locale.Diagnostic.Socket = "Socket";
            Locale.Diagnostic.ProtocolSpodes = "SPODES";
            Locale.Diagnostic.ExtDevices = "External devices";
            Locale.Diagnostic.ExtType = "Type";
            Locale.Diagnostic.ExtStatus = "Status";
            Locale.Diagnostic.ExtPollingTime = "Polling time";

	        // Four timing labels: a filter time and its maximum, then an average and a maximum
	        // cycle time.
	        Locale.Diagnostic.TimeFilters = "Filter Processing Time";
            Locale.Diagnostic.TimeFiltersMax = "Filter Processing Time Max";
            Locale.Diagnostic.TimeMainAverage = "Average Cycle Time";
            Locale.Diagnostic.TimeMainMax = "Maximum Cycle Time";

	        // The device error list starts with a heading and a no-error text. One message per
	        // error member follows, aligned in columns for readability only; the extra spaces
	        // before the equals signs do not change the values.
	        Locale.Diagnostic.DeviceErrors = "Device Errors";
            Locale.Diagnostic.NoErrors     = "No errors detected";
            Locale.Diagnostic.ErrMRAM      = "Non - Volatile Memory Error";
            Locale.Diagnostic.ErrEth       = "Ethernet chip failure";
            Locale.Diagnostic.ErrRTC       = "Internal clock failure";
            Locale.Diagnostic.ErrVBat      = "Low battery voltage";
            Locale.Diagnostic.ErrPass      = "Too many trying password attempt";
            Locale.Diagnostic.ErrSDCard    = "SD Card Error";
            Locale.Diagnostic.ErrSync      = "No time synchronization";
            Locale.Diagnostic.ErrExtDev    = "Error polling external devices";
            Locale.Diagnostic.ErrExtTU     = "External DO error";
            // ErrNtp1 and ErrNtp2 differ only in "Primary" versus "Backup". This matches the
            // primary-and-backup wording used for SV streams in SvWarningUseReserv and
            // ErrSVUseReserv.
            Locale.Diagnostic.ErrNtp1      = "Primary NTP server is unavailable";
            Locale.Diagnostic.ErrNtp2      = "Backup NTP server is unavailable";
            Locale.Diagnostic.ErrQrWrite   = "Quality report write error";
            Locale.Diagnostic.ErrSVInvalid = "Invalid SV stream";
            Locale.Diagnostic.ErrDSP       = "DSP Fault";
            Locale.Diagnostic.ErrADC       = "ADC Fault";
            Locale.Diagnostic.ErrSVEth     = "Ethernet - SV Chip error";
            Locale.Diagnostic.ErrSVMissing = "No SV stream";
            Locale.Diagnostic.ErrSVSync    = "SV not synchronized";
            Locale.Diagnostic.ErrSVUseReserv = "Using backup SV stream";
            Locale.Diagnostic.ErrMagneticFieldSensor = "Magnetic field sensor error";
            Locale.Diagnostic.ErrMagneticFieldDetected = "External magnetic field detected";
            Locale.Diagnostic.ErrEtAdcPower = "Power monitoring error";
            Locale.Diagnostic.ErrEt12vp = "Voltage + 12V failure";
            Locale.Diagnostic.ErrEt12vm = "Voltage - 12V failure"; 
            Locale.Diagnostic.ErrDSPID  = "DSP - ID Chip error";
            // The four link messages name the ports LAN - 5 and LAN - 6. LinkA pairs with port 5
            // and LinkB with port 6, and the two swap texts list the ports in opposite order, 5 /
            // 6 for SwapAB and 6 / 5 for SwapBA.
            Locale.Diagnostic.ErrDspPrpLinkA = "No SV stream on LAN - 5";
            Locale.Diagnostic.ErrDspPrpLinkB = "No SV stream on LAN - 6";
            Locale.Diagnostic.ErrDspPrpSwapAB = "LAN - 5 / 6 ports are swapped";
            Locale.Diagnostic.ErrDspPrpSwapBA = "LAN - 6 / 5 ports are swapped";

            // MemUsage is a label. The four Ext members after it are lower-case phrases, because
            // they appear as answer states for an external device rather than as headings.
            Locale.Diagnostic.MemUsage = "Memory use";
            Locale.Diagnostic.ExtNoAnswer = "no answer";
            Locale.Diagnostic.ExtErrCRC = "CRC error";
            Locale.Diagnostic.ExtWrongAnswer = "wrong answer";
            Locale.Diagnostic.ExtErrIdMismatch = "ID mismatch";
        }
        /// <summary>
        /// Texts for discrete inputs and outputs: settings labels, table columns, DIO type names,
        /// then command results. The DoErr members each give one reason a DO command was refused.
        /// The last five of them concern external devices.
        /// </summary>
        private static void ApplyDIO()
        {
            Locale.DIO.GbDoCfg = "DO Settings";
            Locale.DIO.BtClearLog = "Clear log";
            Locale.DIO.LbHoldTime = "Hold Time, c";
            Locale.DIO.ClType = "Type";
            Locale.DIO.ClState = "State";
            Locale.DIO.ClQuality = "Quality";
            Locale.DIO.ClDescription = "Description";
            Locale.DIO.DioSetpoint = "Setpoint";
            Locale.DIO.DioLogic = "Logic";
            Locale.DIO.DioDiagnostic = "Diagnostics";
            Locale.DIO.ReadDioInfoErr = "Could not read DIO description";
            // The hint inside the parentheses tells the user to press start. That word matches the
            // Form1.BtStart text "Start" set in ApplyForm1, and Meters.NoConfiguredExt uses the
            // same hint. Renaming the button means editing these hints as well.
            Locale.DIO.NoConfiguredDio = "No configured DIO (press start to update DIO list)";
            // DoCmdErr, DoCmdBadAns and DoCmdOK cover a failed command, an invalid response and
            // success. The DoErr members after them name more specific causes.
            Locale.DIO.DoCmdErr = "Failed to execute command!";
            Locale.DIO.DoCmdBadAns = "Invalid response!";
            Locale.DIO.DoCmdOK = "Command complete";
            Locale.DIO.DoErrProcess = "An error occurred during execution";
            Locale.DIO.DoErrBusy = "DO are occupied by another process";
            Locale.DIO.DoErrDisabled = "DO disabled on this channel";
            Locale.DIO.DoErrNotExist = "DIO not exist";
            Locale.DIO.DoErrOff = "Request for disabled DIO";
            Locale.DIO.DoErrType = "This DIO is not an output";
            Locale.DIO.DoErrAnotherCommand = "Another command is running";
            Locale.DIO.DoErrBlockDIO = "Blocking DIO is active";
            Locale.DIO.DoErrPulseBusy = "Pulse output in calibration mode";
                        
            // External-device DO errors. The texts name a port protocol, missing device
            // configuration, a faulty DO, a lost connection and a missing DO index.
            // DOErrExtInvalid is spelled with a capital O, unlike its neighbours.
            Locale.DIO.DoErrExtProtocol = "External device port is not configured for modbus";
            Locale.DIO.DoErrExtNoDevices = "External devices are not configured";
            Locale.DIO.DOErrExtInvalid = "DO is fault";
            Locale.DIO.DoErrExtDeviceOffline = "No connection with external device";
            Locale.DIO.DoErrExtDeviceDoIndex = "Selected DO is missing in external device";

        }
        /// <summary>
        /// Energy table texts and the daily, monthly and yearly readings screen. A tariff column
        /// label comes first, followed by the row names, error messages, and button and menu
        /// captions.
        /// </summary>
        private static void ApplyEnergy()
        {
            Locale.Energy.ClTariff = "Tariff";
            Locale.Energy.EnTotal = "Total";
            Locale.Energy.EnFundamentalHarminic = "Fundamental harmonic";
            Locale.Energy.EnPositiveSequence = "Positive sequence";
            Locale.Energy.EnBad = "Bad energy";
            Locale.Energy.ReadEnergyErr = "Failed to read energy!";
            
            // ColumnsSelect and MenuColumnsSelect hold the same text but are separate members. The
            // same holds for the EnergyFix and EnergiesFix pairs below: three pairs with identical
            // strings that must be edited together if they should stay equal.
            Locale.Energy.ColumnsSelect = "Select Columns";
            Locale.Energy.MenuColumnsSelect = "Select Columns";
            Locale.Energy.EnergyFixDay = "Daily readings";
            Locale.Energy.EnergyFixMonth = "Monthly readings";
            Locale.Energy.EnergyFixYear = "Yearly readings";
            Locale.Energy.EnergiesFixDay = "Daily readings";
            Locale.Energy.EnergiesFixMonth = "Monthly readings";
            Locale.Energy.EnergiesFixYear = "Yearly readings";
            // Four read errors cover the readings themselves, the list of dates, a missing
            // requested date and a wrong readings type. Only ReadFixDateNotFound ends with a full
            // stop rather than an exclamation mark.
            Locale.Energy.ReadFixErr = "Failed to read energy readings!";
            Locale.Energy.ReadFixDatesErr = "Failed to read dates!";
            Locale.Energy.ReadFixDateNotFound = "Requested date is missing.";
            Locale.Energy.ReadFixErrType = "Incorrect type of readings!";
            Locale.Energy.BtReadFixDates = "Load all dates readings";
            Locale.Energy.BtReadFixEnergy = "Load readings";
            Locale.Energy.MenuReadSelectedFixEnergy = "Load selected readings";
        }
        /// <summary>
        /// Main window texts: two buttons, a status label and six connection status messages.
        /// StatusConnected and StatusDisconnected here are separate from the IO members of the same
        /// names set in ApplyIO, and they carry different wording.
        /// </summary>
        private static void ApplyForm1()
        {
            Locale.Form1.BtStart = "Start";
            Locale.Form1.BtStop = "Stop";
            Locale.Form1.LbStatus = "Status";

            Locale.Form1.StatusConnected = "device connected";
            Locale.Form1.StatusDisconnected = "device disconnected";
            Locale.Form1.DevicesNotFount = "Device not found";
            Locale.Form1.NoInfo = "Failed to read device information";
            Locale.Form1.ConnectFiled = "Failed to connect to device";
            Locale.Form1.ConnectionLost = "Connection lost";

        }
        /// <summary>
        /// Labels and messages for the waveform graph and vector diagram. LbPointsCount and
        /// LbUpdateTime put their units in the text after a comma, a percent sign and ms, so
        /// changing the unit means editing the label too.
        /// </summary>
        private static void ApplyGraph()
        {
            // VoltagePhasingErr is the only error-style text in this method besides the two file
            // messages and ReadCalibCoeffErr.
            Locale.Graphs.VoltagePhasingErr = "Bad phase rotation!";
            Locale.Graphs.CbRotateVectors = "Vectors rotation";
            Locale.Graphs.CbShowVectorsUL = "Show line voltage";
            Locale.Graphs.CbShowVectorsU = "Show phase voltage";
            Locale.Graphs.CbShowVectorsI = "Show current";
	        Locale.Graphs.CbShowVectorsI0 = "Show zero sequence current";
            Locale.Graphs.CbShowVectorsU0 = "Show zero sequence voltage";
	        Locale.Graphs.AdcSamples = "ADC samples";
            Locale.Graphs.NetUsage = "Net usage"; 
            Locale.Graphs.ReadCalibCoeffErr = "Read Error(KUI)";
            Locale.Graphs.WriteFileErr = "Error writing to file";
            Locale.Graphs.WriteFileOK = "Data saved to file";
            Locale.Graphs.GbGrapgCfg = "Graph Settings";
            Locale.Graphs.BtExport = "Export";
            Locale.Graphs.BtClearGraph = "Clear";
            Locale.Graphs.LbPointsCount = "Number of points, %";
            Locale.Graphs.LbUpdateTime = "Update period, ms";
            Locale.Graphs.CbFilter0Hz = "DC constant filter";
            Locale.Graphs.CbShowPoints = "Show ADC sampling points";
            Locale.Graphs.CbAntiAlias = "Anti - aliasing";
            Locale.Graphs.CbShowLegend = "Show legend";
            Locale.Graphs.LbGraphType = "View graph";
        }
        /// <summary>
        /// Harmonics screen texts. Graph settings come first, then table headings and ordinal
        /// suffixes. The largest block is a set of value descriptions, each containing the token
        /// %H. Keep that token unchanged when editing a description; each of those strings holds it
        /// exactly once.
        /// </summary>
        private static void ApplyHarmonics()
        {
            Locale.Harmonics.GbGraphCfg = "Graph settings";
            Locale.Harmonics.LbAnglesView = "Angle";
 	        Locale.Harmonics.LbNominalVoltage = "Rated line voltage, kV";
            Locale.Harmonics.RbPhases = "Phase";
            Locale.Harmonics.RbAmplitudes = "Amplitude";
            Locale.Harmonics.RbCurrents = "Current";
            Locale.Harmonics.RbVoltages = "Voltage";
            Locale.Harmonics.LbLogMin = "minimum, %";
            Locale.Harmonics.CbLogView = "Logarithmic scale";
            
            Locale.Harmonics.Harmonic = "Harmonic";
            // Number is a single "#" sign used as a column heading, not a word.
            Locale.Harmonics.Number = "#";
            // The three line-pair headings name phases in the order A-B, B-C, C-A, matching the
            // Phase A / AB ordering used in Tables.ClPhaseA to ClPhaseC.
            Locale.Harmonics.PhaseAB = "Phases A-B";
            Locale.Harmonics.PhaseBC = "Phases B-C";
            Locale.Harmonics.PhaseCA = "Phases C-A";

            // HarmonicReplace and InterharmonicReplace are lower-case noun phrases without the %H
            // token.
            Locale.Harmonics.HarmonicReplace = "harmonic component";
            Locale.Harmonics.InterharmonicReplace = "interharmonic component";

            // The four suffixes are the English ordinal endings, as in 1st, 2nd, 3rd and 5th. The
            // members hold only the letters, with no number and no space.
            Locale.Harmonics.EndingFirst = "st";
            Locale.Harmonics.EndingSecond = "nd";
            Locale.Harmonics.EndginThird = "rd";
            Locale.Harmonics.EndingOther = "th";

            // From here to the end of the method, every description contains %H once. The token
            // sits wherever the sentence needs it: in the middle in "RMS %H Current", and at the
            // end in "Phase Voltage Ratio %H".
            Locale.Harmonics.U = "RMS %H phase voltage";
            Locale.Harmonics.FiU = "Angle between 1st and %H phase voltages";
            Locale.Harmonics.I = "RMS %H Current";
            Locale.Harmonics.FiI = "Angle between 1st and %H current";
            Locale.Harmonics.L = "RMS %H line voltage";
            Locale.Harmonics.KU = "Phase Voltage Ratio %H";
            Locale.Harmonics.KL = "Line Voltage Ratio %H";
            Locale.Harmonics.KI = "Current %H Ratio";
            Locale.Harmonics.FiUI = "Angle between current and voltage %H component";

            Locale.Harmonics.FiUIzs = "Angle between current and zero sequence voltage %H";
            Locale.Harmonics.FiUIps = "Angle between current and voltage of direct sequence %H";
            Locale.Harmonics.FiUIns = "Angle between current and voltage of negative sequence %H";

            // Power descriptions come in pairs: a per-phase text followed by a three-phase text. P
            // and Psum are one such pair, likewise Q with Qsum and S with Ssum.
            Locale.Harmonics.P = "Active Power %H";
            Locale.Harmonics.Psum = "Active Three Power %H";
            Locale.Harmonics.Q = "Reactive  Power %H";
            Locale.Harmonics.Qsum = "Reactive three-phase power %H";
            Locale.Harmonics.S = "Apparent Power %H";
            Locale.Harmonics.Ssum = "Apparent three-phase power %H";

            // Each three-line block from here on lists zero, positive and negative sequence in
            // that order, for voltage, current and then active, reactive and apparent power.
            // Adding a quantity should follow the same order so related strings stay grouped.
            Locale.Harmonics.Uzs = "Voltage zero sequence %H";
            Locale.Harmonics.Ups = "Voltage positive sequence %H";
            Locale.Harmonics.Uns = "Voltage negative sequence %H";

            Locale.Harmonics.Izs = "Current zero sequence %H";
            Locale.Harmonics.Ips = "Current positive sequence %H";
            Locale.Harmonics.Ins = "Current negative sequence %H";

            Locale.Harmonics.Pzs = "Active power zero sequence %H";
            Locale.Harmonics.Pps = "Active power positive sequence %H";
            Locale.Harmonics.Pns = "Active power negative sequence %H";

            Locale.Harmonics.Qzs = "Reactive power zero sequence %H";
            Locale.Harmonics.Qps = "Reactive power positive sequence %H";
            Locale.Harmonics.Qns = "Reactive power negative sequence %H";

            Locale.Harmonics.Szs = "Apparent power zero sequence %H";
            Locale.Harmonics.Sps = "Apparent power positive sequence %H";
            Locale.Harmonics.Sns = "Apparent power negative sequence %H";

            // The four unbalance descriptions cover only zero and negative sequence, for voltage
            // and then for current.
            Locale.Harmonics.KuUz = "Voltage unbalance zero sequence %H";
            Locale.Harmonics.KuUn = "Voltage unbalance negative sequence %H";
            Locale.Harmonics.KuIz = "Current unbalance zero sequence %H";
            Locale.Harmonics.KuIn = "Current unbalance negative sequence %H";
        }

        /// <summary>
        /// Connection, authorisation and device-information texts. It starts with three
        /// access-level warnings and status phrases, then Modbus and authorisation errors, and ends
        /// with the labels of the device information list.
        /// </summary>
        private static void ApplyIO()
        {
            // The three NeedAccessLevel messages differ only in the digit 1, 2 or 3. Each uses
            // \r\n to put the instruction on its own line.
            Locale.IO.NeedAccessLevel1 = "Insufficient access level! \r\nSet access level at least 1 in settings.";
            Locale.IO.NeedAccessLevel2 = "Insufficient access level! \r\nSet access level at least 2 in settings.";
            Locale.IO.NeedAccessLevel3 = "Insufficient access level! \r\nSet access level at least 3 in settings.";
  	        Locale.IO.ErrorCode        = "Error Code";
            Locale.IO.SNNotSet = "not set";
            Locale.IO.StatusConnectProcess = "connection setup";
            Locale.IO.StatusConnectCancel = "disconnect";
            Locale.IO.StatusConnected = "connection established";
            Locale.IO.StatusDisconnected = "disconnected";
            // DisconnectConfirm ends with a space after the full stop, so any text joined after it
            // starts one space away. Keep that space if other text is appended to it.
            Locale.IO.DisconnectConfirm = "Connection is being established. ";

            // Three Modbus messages cover a failed write, a failed read and a checksum mismatch
            // reported as CRC.
            Locale.IO.ModbusErrWrite = "Failed to write data to device!";
            Locale.IO.ModbusErrRead = "Failed to read data from device!";
            Locale.IO.ModbusErrCRC = "CRC Error!";
            
            // AuthFiled is the general failure text. The AuthErr members give specific causes: key
            // request, password, level, key timeout and too many attempts. AuthBlockElasped labels
            // the time left until the block ends.
            Locale.IO.AuthFiled = "Authorization failed!";
            Locale.IO.AuthErrKeyReq = "Failed to query authorization key.";
            Locale.IO.AuthErrPass = "Wrong password!";
            Locale.IO.AuthErrLevel = "Wrong access level!";
            Locale.IO.AuthErrKeyTimeout = "Authorization key is expired!";
            Locale.IO.AuthErrTryCount = "Number of password entry attempts exceeded, authorization blocked!";
            Locale.IO.AuthBlockElasped = "Until end of lock";
            
            // SerialNotFound is a lower-case fragment, so it reads as a sentence only when placed
            // after a serial number or the SerialNumber label.
            Locale.IO.SerialNumber = "Serial number";
            Locale.IO.SerialNotFound = "not found in key database";

            Locale.IO.InfoReadMsg = "Reading device information";
            Locale.IO.InfoReadErr = "Error while reading device information";
            // Device information labels, with InfoYes and InfoNo for boolean rows and
            // InfoSensorNotSet for an absent sensor. InfoSN here and SerialNumber above hold
            // different capitalisation of the same words.
            Locale.IO.InfoPQC = "PQ class";
            Locale.IO.InfoYes = "Yes";
            Locale.IO.InfoNo = "No";
            Locale.IO.InfoID = "Nomenclature";
            Locale.IO.InfoSN = "Serial Number";
            Locale.IO.InfoFW = "Firmware version";
            Locale.IO.InfoHW = "Hardware version";
            Locale.IO.InfoSupport61850 = "Support for IEC61850-8-1";
            Locale.IO.InfoSensorI = "Current sensor";
            Locale.IO.InfoSensorU = "Voltage sensor";
            Locale.IO.InfoSensorNotSet = "Not set";
            Locale.IO.InfoNominalI = "Rated current";
            Locale.IO.InfoNominalU = "Rated voltage";
            Locale.IO.InfoNominalF = "Rated frequency";
	        Locale.IO.InfoAccuracy = "Accuracy Class";
            Locale.IO.InfoKI = "Current transformation ratio";
            Locale.IO.InfoKU = "Voltage transformation ratio";
            Locale.IO.InfoWQ = "Energy quant weight";
            Locale.IO.InfoUnitI = "Current measuring unit";
            Locale.IO.InfoUnitU = "Voltage measuring unit";
            Locale.IO.InfoUnitP = "Power measuring unit";
            Locale.IO.InfoSupplyVoltage = "Power supply";
            Locale.IO.InfoConnectionName = "Device name";
            Locale.IO.UsbLocked = "USB connection locked";
        }
        /// <summary>
        /// Menu captions. Some wording differs from the member name: Diagramm shows "Vectors", Logs
        /// shows "Journals", DIO shows "Discrete" and EnergySlices shows "Readings". Search by
        /// member name, not by visible text, when tracing a menu entry.
        /// </summary>
        private static void ApplyMenu()
        {
            Locale.Menu.Measurements = "Measurements";
            Locale.Menu.MeasExt      = "External";
            Locale.Menu.Table = "Table";
            Locale.Menu.Graph = "Graph";
            Locale.Menu.Diagramm = "Vectors";
            Locale.Menu.Harmonics = "Harmonics";
            Locale.Menu.Energy = "Energy";
            Locale.Menu.EnergySlices = "Readings";
            Locale.Menu.Logs = "Journals";
            Locale.Menu.LogsClear = "Reset";
            Locale.Menu.DIO = "Discrete";
            Locale.Menu.Diagnostic = "Diagnostics";
            Locale.Menu.Status = "Status";
            Locale.Menu.Service = "Service";
            Locale.Menu.Time = "Time";
            Locale.Menu.Commands = "Commands";
            Locale.Menu.Update = "Update";
            Locale.Menu.Production = "Production";
            Locale.Menu.PassChange = "Passwords";
            Locale.Menu.Activation = "Activation";
            Locale.Menu.About = "About";
            Locale.Menu.Quality = "Quality";
            Locale.Menu.Reports = "Reports";
        }
        
        /// <summary>
        /// Measurement names for the tables. Short lower-case suffixes come first, then
        /// per-quantity descriptions, sequence values, other measured values, energies, column
        /// headings and external-measurement messages.
        /// </summary>
        private static void ApplyMeters()
        {
            // Average, Summ and Max are three-letter lower-case abbreviations. Tables.ClSumm
            // combines two of them in capitalised form as "Avg / Tot.".
            Locale.Meters.Average = "avg";
            Locale.Meters.Summ = "tot";
            Locale.Meters.Max = "max";
            Locale.Meters.FundamentalHarmonic = "fundamental harmonic";
            Locale.Meters.PositiveSequence = "positive sequence";
            Locale.Meters.BadEnergy = "Bad quality energy";

            Locale.Meters.PhaseA = "Phase A";
            Locale.Meters.PhaseB = "Phase B";
            Locale.Meters.PhaseC = "Phase C";
            Locale.Meters.I = "Current";
            Locale.Meters.U = "Phase Voltage";
            Locale.Meters.L = "Line Voltage";
            Locale.Meters.P = "Active Power";
            Locale.Meters.Q = "Reactive Power";
            Locale.Meters.S = "Apparent power";
            Locale.Meters.F = "Frequency";
            Locale.Meters.AngU1 = "Voltage phase of fundamental harmonic";
            Locale.Meters.AngI1 = "Current phase of fundamental harmonic";
            Locale.Meters.AngL1 = "Angle between phase voltages of fundamental harmonic";
            Locale.Meters.AngUI1 = "Angle between current and voltage of fundamental harmonic";
            Locale.Meters.AngUIS1 = "Equivalent angle between current and voltage";
            Locale.Meters.AngUIzpn = "Angle between current and voltage of zero, direct and negative sequence of fundamental harmonic";
            // Cos and Tg spell out their ratios in the text, P / S and Q / P. The text itself
            // defines what each factor means to the reader.
            Locale.Meters.Cos = "Power Factor(P / S, cosine of equivalent angle between current and voltage)";
            Locale.Meters.Tg = "Power Factor(Q / P, tangent of equivalent angle between current and voltage)";
            Locale.Meters.Uzpn = "Zero, positive and negative sequence of voltage fundamental harmonic";
            Locale.Meters.Izpn = "Zero, positive and negative sequence of current fundamental harmonic";
            Locale.Meters.Pzpn = "Zero, positive and negative sequence of active power fundamental harmonic";
            Locale.Meters.Qzpn = "Zero, positive and negative sequence of reactive power fundamental harmonic";
            Locale.Meters.Szpn = "Zero, positive and negative sequence of apparent power fundamental harmonic";
            Locale.Meters.KuUzn = "Voltage unbalance of zero and negative sequence";
            Locale.Meters.KuIzn = "Current unbalance of zero and negative sequence";
            Locale.Meters.KdU = "Non - sinusoidal phase(line) voltage";
            Locale.Meters.KdI = "Current non - sinusoidal ratio";
            Locale.Meters.THDp = "Active power total harmonic distortion";
            Locale.Meters.THPq = "Reactive power total harmonic distortion";
            Locale.Meters.THDs = "Apparent power total harmonic distortion";

            // Five zero-sequence names aligned in a column. The spacing is only layout.
            Locale.Meters.Uz      = "Voltage zero sequence";
            Locale.Meters.Iz      = "Current zero sequence";
            Locale.Meters.Pz      = "Active power zero sequence";
            Locale.Meters.Qz      = "Reactive power zero sequence";
            Locale.Meters.Sz      = "Apparent power zero sequence";

            Locale.Meters.Rocof = "Rate of change of frequency(rocof)";
            // Pst and Plt put their averaging periods in parentheses, 10 min and 2 hours, as part
            // of the label.
            Locale.Meters.Pst = "Short - term flicker(10 min)";
            Locale.Meters.Plt = "Long - term flicker(2 hours)";
            Locale.Meters.B = "Magnetic induction";
            Locale.Meters.T = "Temperature inside case";
            Locale.Meters.Vbat = "Battery voltage";
            Locale.Meters.Diag = "Diagnostics";
            Locale.Meters.Reserv = "Reserve";
	        // The three DW members all state a 200 ms interval. The W members after them split
	        // energy by direction and, for reactive energy, also into four quadrants numbered 1 to
	        // 4.
	        Locale.Meters.DWp = "200 ms active energy";
            Locale.Meters.DWq = "200 ms reactive energy";
            Locale.Meters.DWs = "200 ms total energy";
	        Locale.Meters.Wpp = "Active direct energy";
            Locale.Meters.Wpm = "Active reverse energy";
            Locale.Meters.Wqp = "Reactive direct energy";
            Locale.Meters.Wqm = "Reactive reverse energy";
            Locale.Meters.Wq1 = "1 quadrant reactive energy";
            Locale.Meters.Wq2 = "2 quadrant reactive energy";
            Locale.Meters.Wq3 = "3 quadrant reactive energy";
            Locale.Meters.Wq4 = "4 quadrant reactive energy";
            Locale.Meters.Wsp = "Apparent direct energy";
            Locale.Meters.Wsm = "Apparent reverse energy";

            Locale.Meters.Value = "Value";
            Locale.Meters.Device = "Device";
            Locale.Meters.Quality = "Quality";
            Locale.Meters.Time = "Timestamp";

            // ExtOldFw, NoConfiguredExt and ExtReadError are the three external-measurement
            // messages. NoConfiguredExt repeats the press-start hint used by DIO.NoConfiguredDio.
            Locale.Meters.ExtOldFw = "External measurements not available, firmware update required";
            Locale.Meters.NoConfiguredExt = "No configured external measurements (press start to update list)";
            Locale.Meters.ExtReadError = "Error reading external measurements";
        }
        /// <summary>
        /// Journal and energy profile texts. They cover buttons and filters, journal names and
        /// clear results, confirmations, table columns, DIO type names, event names, read and
        /// export messages, record flags, time ranges and graph settings. Many entries are short
        /// fragments meant to sit next to other values.
        /// </summary>
        private static void ApplyProfiles()
        {
            Locale.Profiles.BtCancel = "Cancel";
            Locale.Profiles.BtExport = "Export";
	        Locale.Profiles.BtReadProfiles = "Read";
            Locale.Profiles.RbTable = "Table";
            Locale.Profiles.RbGraph = "Graph";
            Locale.Profiles.BtGraphSettings = "Settings";
            
            Locale.Profiles.GbLogsCfg = "Journals settings";
            Locale.Profiles.LbEventsReadFilter = "Event journals filter";

            Locale.Profiles.LbSearch = "Search";
	        Locale.Profiles.LbEnd = "to";
            Locale.Profiles.LbStart = "from";

            Locale.Profiles.CbToolTip = "Record Information";
            Locale.Profiles.CbShowLegend = "Show legend";

            // LogsAll and the LogAuth through LogMagazineClear members name the journals. The
            // clear messages after them report results for all journals, energy profiles and the
            // DIO journal.
            Locale.Profiles.LogTypeNotSelected = "No journal type selected";
            Locale.Profiles.LogsAll = "All event journals";
            Locale.Profiles.LogAuth = "Authorization journal";
            Locale.Profiles.LogAuthErr = "Authorization error journal";
            Locale.Profiles.LogEnergyClear = "Energy reset journal";
            Locale.Profiles.LogEnergyProfilesClear = "Energy profile reset journal";
            Locale.Profiles.LogPower = "Power journal";
            Locale.Profiles.LogMetrologCoeffChange = "Metrological coefficient change journal";
            Locale.Profiles.LogVoltage = "Voltage Dip/Surge journal";
            Locale.Profiles.LogTimeSync = "Time synchronization journal";
            Locale.Profiles.LogFlash = "Settings / passwords / firmware changes journal";
            Locale.Profiles.LogCorrectionCoeffChange = "Correction factors changes journal";
            Locale.Profiles.LogMramTest = "Non -volatile memory test journal";
            Locale.Profiles.LogMagazineClear = "Journals resets journals";
            Locale.Profiles.LogClearErr = "Failed to clear";
            Locale.Profiles.LogClearProfilesErr = "Failed to clear energy profiles";
            Locale.Profiles.LogNotExist = "Requested journal not exist!";
            Locale.Profiles.LogUneraseble = "Erasing requested journal is prohibited!";
            Locale.Profiles.LogClearAllOK = "All event journals are cleared!";
            Locale.Profiles.LogClearProfilesOK = "Energy profiles cleared!";
            Locale.Profiles.LogClearDioOK = "DIO journal cleared!";
            Locale.Profiles.LogClearDioConfirm = "Do you really want to reset DIO journal?";
            // LogClearConfirm has no question mark and no trailing space, and LogCleared is a
            // lower-case single word. Both read as complete only when joined with other text.
            Locale.Profiles.LogClearConfirm = "Are you sure you want to reset";
            Locale.Profiles.LogCleared = "cleared";
            
            // Energy reset messages and button captions. EnergyClearConfirm and
            // EnergyProfilesClearConfirm are full questions, unlike LogClearConfirm above.
            Locale.Profiles.EnergyClearErr = "Failed to reset energy meters";
            Locale.Profiles.EnergyClearOK = "Energy meters reset!";
            Locale.Profiles.EnergyClearConfirm = "Do you really want to reset energy meters?";
            Locale.Profiles.EnergyProfilesClearConfirm = "Do you really want to reset energy profiles?";
            Locale.Profiles.BtClearEnergy = "Reset energy meters";
            Locale.Profiles.BtClearProfiles = "Reset energy profiles";

            Locale.Profiles.BtClearEvents = "Reset event journal";
            Locale.Profiles.BtClearDIO = "Reset DIO journal";

            Locale.Profiles.ClLogType = "Journal type";
            Locale.Profiles.ClDate = "Date";
            Locale.Profiles.ClTime = "Time";
            Locale.Profiles.ClTimeUTC = "UTC Time";
            Locale.Profiles.ClData = "Data";
            Locale.Profiles.ClStatus = "State";
            Locale.Profiles.ClEvent = "Event";
            Locale.Profiles.ClDescription = "Description";
            Locale.Profiles.ClDioFlags = "DIO flags";

            Locale.Profiles.ProfileBadInterval = "Incorrect record length!";

            // Seven DIO type names. DioTypeSetpoint and DioTypeDiagnostic hold the same text as
            // DIO.DioSetpoint and DIO.DioDiagnostic, but they are separate members.
            Locale.Profiles.DioTypeInternalDO = "Built -in DO";
            Locale.Profiles.DioTypeVirtualDO = "Virtual DO";
            Locale.Profiles.DioTypeExtDO = "External DO";
            Locale.Profiles.DioTypeExtDI = "External DI";
            Locale.Profiles.DioTypeSetpoint = "Setpoint";
            Locale.Profiles.DioTypeLogic = "Logical expression";
            Locale.Profiles.DioTypeDiagnostic = "Diagnostics";
            // DiagOff and DiagOn hold "OFF" and "ON", the same values as PowerOff and PowerOn
            // further down. Each pair can be edited without affecting the other.
            Locale.Profiles.DiagOff = "OFF";
            Locale.Profiles.DiagOn = "ON";

            // Event names for journal records. EventNameChangeCalibrCoeff, ChangeSVCoeff,
            // ChangeETCoeff and ChangeCorrectCoeff each begin with "Write".
            Locale.Profiles.EventNameAuth = "Authorization";
            Locale.Profiles.EventNameClearEnergy = "Reset energy meters";
            Locale.Profiles.EventNameClearProfiles = "Reset energy profiles";
            Locale.Profiles.EventNamePower = "Power";
            Locale.Profiles.EventNameMetrologCoeffChange = "Write Metrological coefficients";
            Locale.Profiles.EventNameChangeCalibrCoeff = "Write calibration coefficients";
            Locale.Profiles.EventNameChangeSVCoeff = "Write SV nominal values";
            Locale.Profiles.EventNameChangeETCoeff = "Write ET sensors nominal values";
            Locale.Profiles.EventNameChangeCorrectCoeff = "Write correction coefficients";
            Locale.Profiles.EventNameTestMRAM = "Testing non-volatile memory";
            Locale.Profiles.EventNameClearMagazine = "Reset journal";

            // AuthErr and AuthBlocked are lower-case fragments placed beside an access level
            // value.
            Locale.Profiles.AuthAccessLevel = "Access Level";
            Locale.Profiles.AuthErr = "error";
            Locale.Profiles.AuthBlocked = "authorization blocked";

            Locale.Profiles.Reboot = "Reboot";
            Locale.Profiles.PowerOn = "ON";
            Locale.Profiles.PowerOff = "OFF";
            Locale.Profiles.FWUpdate = "Firmware Update";
            Locale.Profiles.NewVersion = "New Version";
            Locale.Profiles.SettingsChange = "Change Settings";
            Locale.Profiles.PassChange = "Change password";
            Locale.Profiles.PassReset = "Reset passwords";
	        Locale.Profiles.PassLevel = "Level";
            
            // Client and Server are lower-case single words.
            Locale.Profiles.Set4tm = "SET - 4TM";
    	    Locale.Profiles.Client = "client";
            Locale.Profiles.Server = "server";
            Locale.Profiles.TimeCorrect = "Time correction";
            Locale.Profiles.TimeSync = "Time synchronization";
            // Voltage events come as start and end pairs: a swell start and end, then a dip start
            // and end. UnknownEvent is the fallback text.
            Locale.Profiles.VoltageHi = "Voltage swell start";
            Locale.Profiles.VoltageHiEnd = "Voltage swell end";
            Locale.Profiles.VoltageLow = "Voltage dip start";
            Locale.Profiles.VoltageLowEnd = "Voltage dip end";
            Locale.Profiles.UnknownEvent = "Unknown event!";

            Locale.Profiles.SelectedRecords = "Selected records";
            Locale.Profiles.PeriodBegin = "Begin Period";
            Locale.Profiles.PeriodEnd = "End of Period";
            Locale.Profiles.PeriodLength = "Period Length";
	        Locale.Profiles.ReadTimeRangeSet = "Setting Read Range";
            Locale.Profiles.NoRecordsInInterval = "No records found in specified interval!";

            // Summer and Winter are lower-case single words.
            Locale.Profiles.Summer = "summer";
            Locale.Profiles.Winter = "winter";
	 
            // RecordMissing is the lower-case phrase "no data", while RecordIncomplete is a full
            // sentence with an exclamation mark.
            Locale.Profiles.RecordNumber = "No. Records";
            Locale.Profiles.RecordTime = "Time";
            Locale.Profiles.RecordIncomplete = "Incomplete record!";
            Locale.Profiles.RecordMissing = "no data";

            // The Cmd members start with "Command:", so they name the step that failed.
            // IntervalEndLessBegin covers an end time earlier than the start time.
            Locale.Profiles.ReadLogErr = "Failed to read journal"; 
            Locale.Profiles.CmdReadRecords = "Command: reading records"; 
            Locale.Profiles.CmdSetTimeRange = "Command: set time range"; 
            Locale.Profiles.BadAnsLength = "Incorrect response length";
            Locale.Profiles.IntervalEndLessBegin = "End of interval is less than beginning!";



            Locale.Profiles.MsgReadLog = "Reading Journal";
            Locale.Profiles.MsgRecordCount = "read entries";
            Locale.Profiles.UnlockLogErr = "Failed to unlock journal";
            Locale.Profiles.ReadProfileInfoErr = "Failed to read profile information!";
            Locale.Profiles.Profile1 = "Profile 1";
	        Locale.Profiles.Profile2 = "Profile 2";
            // Days reads "Daily" while Months reads "Months", so the two labels are not parallel
            // in form.
            Locale.Profiles.Days = "Daily";
            Locale.Profiles.Months = "Months";
            Locale.Profiles.LogDIO = "DIO journals";
	        Locale.Profiles.Events = "Event journals";


            // Six record flag texts, all lower-case phrases. Three of them cover the SV stream:
            // unsynced, missing and invalid.
            Locale.Profiles.FlagB = "incomplete record";
            Locale.Profiles.FlagQ = "quality violation";
            Locale.Profiles.FlagT = "no time synchronization";
            Locale.Profiles.FlagU = "unsynced SV stream";
            Locale.Profiles.FlagS = "missing SV stream";
            Locale.Profiles.FlagV = "invalid SV stream";


            // Export header words. ExportFrom and ExportTo hold the same text as LbStart and LbEnd
            // but are separate members. ExportKU and ExportKI repeat the IO InfoKU and InfoKI
            // wording.
            Locale.Profiles.ExportCreated = "Created";
	        Locale.Profiles.ExportSave = "Saved";
            Locale.Profiles.ExportPeriod = "Period";
            Locale.Profiles.ExportWholeLog = "Whole journal";
            Locale.Profiles.ExportFrom = "from";
            Locale.Profiles.ExportTo = "to";
	        Locale.Profiles.ExportKU = "Voltage transformation ratio";
            Locale.Profiles.ExportKI = "Current transformation ratio";
            Locale.Profiles.ExportComplete = "Export is complete!";

            // Six time range choices, from all records to a custom range, plus the label above
            // them.
            Locale.Profiles.LbTimeRange = "Time range";
            Locale.Profiles.TimeAll = "All records";
            Locale.Profiles.TimeCurrentDay = "Current day";
            Locale.Profiles.TimeLastDay = "Last day";
            Locale.Profiles.TimeCurrentMonth = "Current month";
            Locale.Profiles.TimeLastMonth = "Last month";
            Locale.Profiles.TimeCustom = "Custom";
            Locale.Profiles.GbGraphCfg = "Graph settings";
            Locale.Profiles.MiExportAll = "Read and export all";
        }

        /// <summary>
        /// Service screen texts. They cover the firmware file and update, time setting and
        /// correction, coefficient and device parameter panels, SD card and USB mode commands,
        /// passwords and option activation. Success and error messages follow the panels they
        /// belong to.
        /// </summary>
        private static void ApplyService()
        {
            // The four file header labels end with a colon and no trailing space. The LbNow labels
            // further down follow the same style.
            Locale.Service.LbFileHead = "File:";
            Locale.Service.LbVersionHead = "Version:";
            Locale.Service.LbSizeHead = "Size:";
            Locale.Service.LbDateHead = "Date:";
            Locale.Service.BtOpenFile = "Open firmware file";
            Locale.Service.BtUpdateFirmware = "Update Firmware";
            Locale.Service.BtUpdateFirmwareCancel = "Cancel";
            Locale.Service.GbTimeSet = "Time setting";
            Locale.Service.RbTimeNow = "Computer's Time";
            Locale.Service.RbTimeCustom = "Specified Time(Local)";
            Locale.Service.BtTimeSet = "Set time";
            Locale.Service.GbTimeShift = "Time correction";
            // LbTimeShift, LbNowShift and LbNowShiftTotal state the unit as sec in the text.
            // LbNowShift and LbNowShiftTotal also end with a colon.
            Locale.Service.LbTimeShift = "Offset, sec";
            Locale.Service.BtTimeShift = "Adjust";
            Locale.Service.GbTimeCurrent = "Current Time";
            Locale.Service.LbNowDate = "Date:";
            Locale.Service.LbNowTime = "Time:";
            Locale.Service.LbNowShift = "Offset, sec:";
            Locale.Service.LbNowSyncCount = "Number of syncs for current day:";
            Locale.Service.LbNowShiftTotal = "Accumulated Offset, sec:";
            Locale.Service.BtWrite = "Write";
            Locale.Service.BtRead = "Read";
            Locale.Service.GbCalibrCoeffs = "Calibration Factors";
            Locale.Service.GbCorrectionCoeffs = "Correction factors(ET and SV)";
            Locale.Service.LbPhaseA = "Phase A";
            Locale.Service.LbPhaseB = "Phase B";
            Locale.Service.LbPhaseC = "Phase C";
            Locale.Service.LbZSequence = "Zero sequence";
            Locale.Service.GbAccuracy = "Accuracy Class";
            Locale.Service.GbRatingsET = "Rating ET";
            Locale.Service.GbMAC = "MAC Address";
            Locale.Service.GbPowerType = "Power type";
            Locale.Service.PowerAuto = "Auto";

            Locale.Service.BtFormatSD = "Format SDCard";
            Locale.Service.BtResetConfig = "Reset Settings";
            Locale.Service.BtReboot = "Reboot"; 

            // Two parallel sets of four messages, one for USB SD card mode and one for Virtual COM
            // Port mode. Each set has an emulator refusal, a missing cable error that uses \r\n, a
            // general error and a success text.
            Locale.Service.UsbSdEmulatorUnsupport = "Emulator not support USB - SDCard mode!";
            Locale.Service.UsbSdNoCable = "Failed to switch device into USB-SDCard mode! \r\nUSB cable is not connected!";
            Locale.Service.UsbSdError = "Failed to switch device into USB-SDCard mode!";
            Locale.Service.UsbSdOK = "Device is switched to USB - SDCard mode";

            Locale.Service.UsbComEmulatorUnsupport = "Emulator not support Virtual COM Port mode!";
            Locale.Service.UsbComNoCable = "Failed to switch device into Virtual COM Port mode! \r\nUSB cable is not connected!";
            Locale.Service.UsbComError = "Failed to switch device into Virtual COM Port mode!";
            Locale.Service.UsbComOK = "Device is switched to Virtual COM Port mode";

            // FormatSDWarning puts the question "Continue?" on its own line through \r\n.
            Locale.Service.FormatSDWarning = "Formatting delete all data on SD card. \r\nContinue?";
            Locale.Service.FormatSDError = "Filed to format SDCard!";
            Locale.Service.FormatSDOK = "Format SDCard complete!";
            Locale.Service.RebootError = "Failed to execute reboot command";
            Locale.Service.RebootOk = "device is restarting...";
            Locale.Service.ResetConfigError = "Failed to execute reset command!";
            Locale.Service.ResetConfigOK = "Settings reset!";
            Locale.Service.ResetConfigConfirm = "Do you really want to reset settings?";
            Locale.Service.FWUpdateStartErr = "Failed to start firmware update!";
            Locale.Service.FWSendErr = "Failed to transfer firmware file!";
            Locale.Service.FWEmulatorUpdate = "To update emulator send request to support@vendor.example.";
            Locale.Service.FWSendStatus = "Transfer firmware";
            Locale.Service.FWSendElasped = "Elapsed time";
            Locale.Service.FWHexBad = "Corrupted firmware";
            Locale.Service.FWHexOtherDevice = "wrong firmware!";
            Locale.Service.FWParseError = "Failed to parse file!";
            Locale.Service.FWParseLine = "line";
            Locale.Service.FWParseNoCrc = "No checksum was found";
            Locale.Service.FWFileCorrupt = "file is corrupted, checksum not match!";
            Locale.Service.FWFileNotSelected = "No file selected";
            Locale.Service.FWFileNotExist = "File not exist";
            // The longest message in the class. The \r\n splits it into a transfer note and a
            // two-sentence instruction on the next line.
            Locale.Service.FWSendOK = "Firmware file was successfully transferred to device. Update process may take a few minutes. \r\nDON'T turn off the device until update is complete. After updating device will automatically reboot.";
            


            // Password messages. The limit of 32 bytes appears only as text in PassTooLong, and
            // nothing in this class ties it to any check. PassStrengthLow, Mid and Hi are
            // lower-case words shown after the PassStrength label.
            Locale.Service.PassConfirmMismatch = "Passwords mismatch!";
            Locale.Service.PassEmpty = "Empty password not allowed!";
            Locale.Service.PassTooLong = "Password is longer than 32 bytes!";
            Locale.Service.PassAccessLevel = "Insufficient access level!";
            Locale.Service.PassSetError = "Failed to set password!";
            Locale.Service.PassSetOK = "Password is updated";
            Locale.Service.PassAccessLevelUp = "It is necessary to increase access level in settings";
            Locale.Service.PassStrength = "Password strength";
            Locale.Service.PassStrengthLow = "low";
            Locale.Service.PassStrengthMid = "medium";
            Locale.Service.PassStrengthHi = "high";
            Locale.Service.PassSetButton = "Set password";
            Locale.Service.PassLabel = "New password";
            Locale.Service.PassConfirmLabel = "Confirm password";
            Locale.Service.PassAccessLevelLabel = "Access Level";
            
            // Time messages. The two AccessLevelHint texts differ only in "set" versus "correct",
            // and TimeShiftBad covers an incorrect offset.
            Locale.Service.TimeShiftExceeded = "Maximum correction time exceeded.";
            Locale.Service.TimeSetAccessLevelHint = "Increase access level in settings to set time.";
            Locale.Service.TimeSetErr = "Failed to set time!";
            Locale.Service.TimeSetOK = "Time is set";
            Locale.Service.TimeShiftAccessLevelHint = "Increase access level in settings to correct time.";
            Locale.Service.TimeShiftBad = "Incorrect offset!";
            Locale.Service.TimeShiftErr = "Failed to adjust time!";
            Locale.Service.TimeShiftOK = "Time corrected";
            Locale.Service.TimeReadErr = "Error while reading time!";

            // Read and write results for each service panel. WriteCoeffsOK and WriteCorrectionOK
            // hold the same text. The ET ratings panel has a separate WriteLimitsEtErr for limit
            // values.
            Locale.Service.ReadCoeffsErr = "Failed to read calibration coefficients!";
            Locale.Service.WriteCoeffsErr = "Failed to write calibration coefficients!";
            Locale.Service.WriteCoeffsOK = "Coefficients successfully written!";
            Locale.Service.DspIdErr = "DSP ID error";
            Locale.Service.ReadCorrectionErr = "Failed to read correction coefficients!";
            Locale.Service.WriteCorrectionErr = "Failed to write correction coefficients!";
            Locale.Service.WriteCorrectionOK = "Coefficients successfully written!";
            Locale.Service.ReadMacErr = "Could not read MAC address!";
            Locale.Service.MacAlreadyWritten = "MAC address is already recorded!";
            Locale.Service.WriteMacErr = "Failed to write MAC address!";
            Locale.Service.WriteMacOK = "MAC address successfully written!";
            Locale.Service.ReadRatingsEtErr = "Failed to read ET rating values!";
            Locale.Service.ReadRatingsErBad = "Read values not exist";
            Locale.Service.WriteRatingsEtErr = "Failed to write ET rating values!";
            Locale.Service.WriteLimitsEtErr = "Failed to write ET limits values!";
            Locale.Service.WriteRatingsEtOK = "ET ratings successfully written!";
            Locale.Service.ReadAccuracyErr = "Failed to read accuracy class!";
            Locale.Service.ReadAccuracyBad = "Accuracy class values not exist";
            Locale.Service.WriteAccuracyErr = "Failed to write accuracy class!";
            Locale.Service.WriteAccuracyOK = "Accuracy class successfully written!";
            Locale.Service.ReadPowerTypeErr = "Filed to read power type!";
            Locale.Service.WritePowerTypeErr = "Filed to write power type!";
            Locale.Service.WritePowerTypeOK = "Power type successfully written!";

            // Activation texts. Two buttons and two labels come first, then key checks and
            // results. The ActivationErr members name the individual reasons an activation key was
            // rejected.
            Locale.Service.BtGetKey = "Get query key";
            Locale.Service.BtSendKey = "Send activation key";
            Locale.Service.LbActivationKey = "Activation Key";
	        Locale.Service.LbRequestKey = "Request Key";
            Locale.Service.KeyLenErr = "Incorrect key length!";
            Locale.Service.KeyBad = "Incorrect key!";
            Locale.Service.ReqKeyGetFiled = "Failed to get query key!";
            Locale.Service.ActivationOK = "Option activated successfully";
            Locale.Service.ActivationFiled = "Activation failed";
            Locale.Service.ActivationErrDecrypt = "Failed to decrypt key";
            Locale.Service.ActivationErrID = "Device ID not match";
            Locale.Service.ActivationErrSNRange = "Maximum serial number range exceeded";
            Locale.Service.ActivationErrSN = "Serial number not match to key";
            Locale.Service.ActivationErrHeadRequest = "Incorrect token header";
            Locale.Service.ActivationErrBadReqKey = "Activation key not accepted";
            Locale.Service.ActivationErrNoReqKey = "No request key";

	        
        }
        /// <summary>
        /// Settings window texts. The groups are authorisation, regional settings, measurement
        /// units and connection parameters. Role names, a language name, a restart note, modem
        /// connection labels and a save error follow.
        /// </summary>
        private static void ApplySettings()
        {
            Locale.Settings.Cancel = "Cancel";
            Locale.Settings.GbAuthorization = "Authorization";
            Locale.Settings.LbAccessLevel = "Access level";
            Locale.Settings.LbPass = "Password";
            Locale.Settings.GbRegionalSettings = "Regional settings";
            Locale.Settings.LbLanguage = "Language";
            Locale.Settings.LbTimeZone = "Time Zone";
            Locale.Settings.LbCodepage = "Text encoding";
            Locale.Settings.LbCurrent = "Current";
            Locale.Settings.LbVoltage = "Voltage";
            Locale.Settings.LbPower = "Power";
            Locale.Settings.CbAutoPower = "Auto";
            Locale.Settings.GbMeasurements = "Measurements";
            Locale.Settings.LbUnitsOverride = "Override transformation ratio and units";
            Locale.Settings.GbConnection = "Connection";
            Locale.Settings.LbInterface = "Interface";
            Locale.Settings.RbCOM = "COM Port";
            Locale.Settings.LbSearchDevices = "Network discovery";
            Locale.Settings.LbNetworkInterface = "Network connection";
            Locale.Settings.LbNetworkConnectionType = "Connection type";
            Locale.Settings.LbCOMName = "Port";
            Locale.Settings.LbCOMSpeed = "Baudrate";
            
            Locale.Settings.LbCOMParity = "Parity";
            Locale.Settings.LbAddress = "Address";
            // Both timeout labels put their unit, ms, at the end after a comma.
            Locale.Settings.LbRxTimeout = "Additional receive timeout, ms";
            Locale.Settings.LbModbusTimeout = "Additional modbus timeout, ms";
            Locale.Settings.LbCsdMode = "Modem connection(CSD)";
            Locale.Settings.FormHeader = "Settings";
            Locale.Settings.User = "User";
            // User, Admin and Manufacturer hold three role names, in that order.
            Locale.Settings.Admin = "Administrator";
            Locale.Settings.Manufacturer = "Manufacturer";
            // LanguageRU is the only language-name member set in this class.
            Locale.Settings.LanguageRU = "Russian";
            // RequiresRestart is wrapped in parentheses, so it reads as an addition to a preceding
            // label.
            Locale.Settings.RequiresRestart = "(restart required)";
            Locale.Settings.LbPhone = "Phone number";
            Locale.Settings.BtConnect = "Establish connection";
            Locale.Settings.BtDisconnect = "Disconnect";
            Locale.Settings.BtClearLog = "Clear log";
            Locale.Settings.SaveFiled = "Failed to save settings";

            Locale.Settings.NoActiveNetworkInterfaces = "No active network connections found";
           
        }
        /// <summary>
        /// Table texts: column names for the selection dialog, context menu captions and the
        /// headings of the measurement table.
        /// </summary>
        private static void ApplyTables()
        {
            Locale.Tables.Description = "Description";
            Locale.Tables.Name = "Name";
            Locale.Tables.OnOff = "On / Off";
            Locale.Tables.BtOnAll = "Enable All";
            Locale.Tables.BtOffAll = "Disable All";
            Locale.Tables.RowsSelection = "Column Selection";
	        Locale.Tables.ColumnsSelection = "Row Selection";
            
            Locale.Tables.MenuSelectCols = "Select Columns";
            Locale.Tables.MenuHighlightCell = "Highlight cell under cursor";
            Locale.Tables.MenuCopyColumn = "Copy Column";
            Locale.Tables.MenuCopyRow = "Copy Row";
            Locale.Tables.MenuCopyTable = "Copy Table";
            Locale.Tables.MenuHighligthRows = "Highlight Rows";
            Locale.Tables.MenuSelectRows = "Select Rows";
            Locale.Tables.MenuDefaultSet = "Default Set";
            
            Locale.Tables.ClName = "Value";
            // The three phase headings each name a phase and the line pair that starts with it, A
            // / AB, B / BC and C / CA, so one column can hold either kind of value.
            Locale.Tables.ClPhaseA = "Phase A / AB";
            Locale.Tables.ClPhaseB = "Phase B / BC";
            Locale.Tables.ClPhaseC = "Phase C / CA";
            // ClSumm uses the capitalised forms of the Meters abbreviations "avg" and "tot", with
            // a full stop after the second.
            Locale.Tables.ClSumm = "Avg / Tot.";
            Locale.Tables.ClUnits = "Unit";
        }
        
        /// <summary>
        /// Unit symbols and the four magnitude prefixes. These are short strings with no
        /// surrounding spaces, except where a slash is written with spaces, as in "Hz / s" and
        /// "byte / s".
        /// </summary>
        private static void ApplyUnits()
        {
            Locale.Units.Hz = "Hz";
            Locale.Units.Hzps = "Hz / s";
            Locale.Units.V = "V";
            Locale.Units.mV = "mV";
            Locale.Units.A = "A";
            Locale.Units.mA = "mA";
            Locale.Units.Watt = "W";
            Locale.Units.Var = "var";
            Locale.Units.VA = "VA";
            // The energy units contain a non-ASCII dot operator between the two symbols. The
            // source file must be saved in an encoding that keeps that character, or these three
            // strings change.
            Locale.Units.Wh = "W∙h";
            Locale.Units.Varh = "var∙h";
            Locale.Units.VAh = "VA∙h";
            Locale.Units.uT = "uT";
            Locale.Units.VDC = "VDC";
            Locale.Units.VAC = "VAC";
            Locale.Units.kbyte = "kB";
            Locale.Units.kbps = "kbps";
            Locale.Units.Bps = "byte / s";
            // Time units, from microseconds to days, are one or two letters each. Microsecond is
            // written with the plain letter u, the same way uT is written.
            Locale.Units.Millisecond = "ms";
            Locale.Units.Microsecond = "us";
            Locale.Units.Second = "s";
            Locale.Units.Minute = "m";
            Locale.Units.Hour = "h";
            Locale.Units.Day = "d";
            // The four prefixes are single letters with no unit attached, from k through T.
            Locale.Units.PrefixKilo = "k";
            Locale.Units.PrefixMega = "M";
            Locale.Units.PrefixGiga = "G";
            Locale.Units.PrefixTera = "T";
        }

    }
}
