using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace NorreTo
{
  public enum ConnectType { USB, TCP, COM }

  public enum EthConnectType { Server, Client, RS485 }

  /// <summary>
  /// Stored as the parity combo index plus one, so 0 means the value was never set.
  /// </summary>
  public enum ComParity { None = 1, Even = 2, Odd = 3 }

  public enum DeviceFlag : byte { BAD_LOGIC = Device.FlagDiagWarning }

  /// <summary>
  /// Program settings. Load and Save keep them as XML in the user's application-data folder; the
  /// page settings are the pages' own Cfg classes.
  /// </summary>
  public class Config
  {
    public static Config cfg = new Config();

    public string language = Locale.GetDefaultLanguage();
    public string activePage;
    public string firmware = "";
    public bool maximized;
    public int top = 0, left = 0, width = 700, height = 550;

    public ConnectType connect = ConnectType.USB;
    public bool autoscan = true;
    public string ip = "";
    public string ethInterface = "";
    public EthConnectType ethConnectType = EthConnectType.Server;
    public string com = "COM1";
    public int comSpeed = 19200;
    public int comAddr = 1;
    public ComParity comParity = ComParity.Even;
    public bool comCsd;
    public string CsdPhone = "";
    public uint addTimeout;
    public uint modbusTimeout;

    public int accessLevel = 1;
    public string pass = "";

    [IgnoreDataMember]
    public TimeZoneInfo tzInfo = TimeZoneInfo.Local;
    /// <summary>
    /// The time zone is stored by its id; an unknown id falls back to the local zone.
    /// </summary>
    public string timeZone
    {
      get { return tzInfo.Id; }
      set
      {
        try { tzInfo = TimeZoneInfo.FindSystemTimeZoneById(value); }
        catch (Exception) { tzInfo = TimeZoneInfo.Local; }
      }
    }

    public bool KUIOverride;
    public double KU = 1, KI = 1;
    public int UnitsU, UnitsI, UnitsP;
    public bool AutoUnitsP = true;

    public Controls.MetersGraph.Cfg graph;
    public Controls.HarmonicsBars.Cfg harmonicBars;
    public Controls.MetersVectors.Cfg vectors;
    public Controls.MetersTable.Cfg meters = new Controls.MetersTable.Cfg();
    public Controls.HarmonicsTable.Cfg harmonics = new Controls.HarmonicsTable.Cfg();
    public Controls.Energy.Cfg energy = new Controls.Energy.Cfg();

    public static string FileName = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NorreTo", "config.xml");

    public Config Clone()
    {
      return (Config)MemberwiseClone();
    }

    /// <summary>
    /// A missing or unreadable file keeps the defaults. The serializer fills fields without
    /// running constructors, so lists in the page settings are read back as saved.
    /// </summary>
    public static void Load()
    {
      try
      {
        using (var stream = File.OpenRead(FileName))
          cfg = (Config)new DataContractSerializer(typeof(Config)).ReadObject(stream);
      }
      catch (Exception)
      {
        cfg = new Config();
      }
    }

    public static void Save()
    {
      try
      {
        Directory.CreateDirectory(Path.GetDirectoryName(FileName));
        using (var stream = File.Create(FileName))
          new DataContractSerializer(typeof(Config)).WriteObject(stream, cfg);
      }
      catch (Exception e)
      {
        MessageBox.Show(Locale.Settings.SaveFiled + "\r\n" + e.Message, Locale.Brand.ProgrammName,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
  }
}
