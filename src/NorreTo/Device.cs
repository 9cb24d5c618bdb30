/*
 * Reads a meter's identification record over Modbus function 108 and turns it into a TALBEZOInfo
 * struct plus a two-column name/value DataTable of localized text. GetInfo sends the request,
 * retries once, checks the reply's length, CRC and function code, then zeroes the CRC and the rest
 * of the buffer. It passes the frame to CreateInfoTable, which marshals the struct from offset 3,
 * normalizes model-specific fields, builds the ID, FW and HW strings and adds rows. If the flags
 * byte says so, GetConnName then fetches a connection name with a second request. Open and Close
 * keep the static connected flag in step with the transport.
 */
using System.Runtime.InteropServices;   // for StructLayout
using System;   // for BitConverter and Console
using System.Linq;

namespace NorreTo
{
      static class Device
      {
            /// <summary>
            /// Set only by Open (to the transport's result) and by Close.
            /// </summary>
            public static bool connected = false;
            public static string UsbLockStatus = "";
            public static System.Data.DataTable[] InfoTables = null;

            /// <summary>
            /// USB vendor id; paired with the product id idTALBEZO, which is also the single entry
            /// of USBTypes.
            /// </summary>
            public const int VendorId = 0x265E;
            public const int idTALBEZO = 0x4501;
            public static Int32 OpenHash;
            public static TALBEZOInfo info;
            public static TALBEZOInfo[] Infos;
            public static bool IHarmonicsEnabled;

            public static string[] Paths = null;

            /// <summary>
            /// Values of TALBEZOInfo.iface; they are also indexes into the ifaces name array in
            /// CreateInfoTable, so 0 gives A2E2, 1 gives A2E4 and 2 gives A2E2FX2.
            /// </summary>
            public const byte IfaceBase = 0;
            public const byte IfaceEth = 1;
            public const byte IfaceFx = 2;

            /// <summary>
            /// Bit masks tested against TALBEZOInfo.mod.
            /// </summary>
            public const byte ModSupport61850 = 0x01;
            public const byte ModEtAbb = 0x02;
            public const byte ModEtM12 = 0x04;
            public const byte ModFxSinglemod = 0x08;

            /// <summary>
            /// Bit masks tested against TALBEZOInfo.flags; GetInfo checks FlagConnNameDefined to
            /// decide whether to request the connection name.
            /// </summary>
            public const byte FlagConnNameDefined = 1;
            public const byte FlagDiagWarning     = 2;
            public const byte FlagFastModbus      = 4;

            /// <summary>
            /// Values compared with TALBEZOInfo.dsp to choose the model family, its type text and
            /// its accuracy handling.
            /// </summary>
            public enum TALBEZOType
            {
                  NONE = 0,
                  HV = 1,
                  ET = 2,
                  SV = 3,
                  FR = 4,
            };

            /// <summary>
            /// Field order and Pack=4 fix the byte offsets read from the reply: serial at payload
            /// bytes 0 to 3, software 4 to 7, the eight byte codes 8 to 15, KU 16 to 19, KI 20 to
            /// 23, the next eight bytes 24 to 31 and revision 32 to 35.
            /// </summary>
            [StructLayout(LayoutKind.Sequential,Pack=4)]
            public struct TALBEZOInfo
            {
                  public UInt32 serial;
                  public UInt32 software;
                  public byte hardware;
                  public byte iface;
                  public byte power;
                  public byte dsp;
                  public byte mod;
                  public byte nominalU;
                  public byte nominalI;
                  public byte nominalF;
                  public float KU;
                  public float KI;
                  public byte unitU;
                  public byte unitI;
                  public byte unitP;
                  public byte etLimits;
                  public byte etNominals;
                  public byte accuracy;
                  public byte flags;
                  public byte revmod;
                  public UInt32 revision;

                  /// <summary>
                  /// Fields from here on are filled by CreateInfoTable, not by the device; whatever
                  /// bytes lie past the payload are zero because GetInfo clears the buffer tail
                  /// before marshalling.
                  /// </summary>
                  public string ID;
                  public string FW;
                  public string HW;
                  public string ConnectionInfo;
                  public bool triangle;
                  public double scaleU;
                  public double scaleI;
                  public double scaleP;
            };

            public static System.Collections.Generic.List<UInt16> USBTypes =
                new System.Collections.Generic.List<UInt16>(new UInt16[]{ idTALBEZO });
            public static System.Collections.Generic.List<string> Names =
                new System.Collections.Generic.List<string>(new string[]{ Locale.Brand.DeviceName });

            /// <summary>
            /// Pins the array so its address stays fixed while Marshal.PtrToStructure copies
            /// sizeof(T) bytes starting at index; the handle is freed in finally even if
            /// marshalling throws.
            /// </summary>
            private static T CreateStruct<T>(byte[] bytes,int index) where T : struct
            {
                  GCHandle pin = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                  try
                  {
                        T newObject = (T)Marshal.PtrToStructure(Marshal.UnsafeAddrOfPinnedArrayElement(bytes, index), typeof(T));
                        return newObject;
                  }
                  finally
                  {
                        pin.Free();
                  }
            }
            
            /// <summary>
            /// Returns the mapped text for id, or replace when the code has no entry, so unknown
            /// device codes show a placeholder instead of throwing.
            /// </summary>
            private static string DictFind(System.Collections.Generic.Dictionary<byte,string> dict,byte id,string replace)
            {
                  if (!dict.ContainsKey(id)) return replace;
                  return dict[id];
            }

            /// <summary>
            /// Uses the same nominal voltage codes as nominalUTexts (5, 23, 40 decimal) and returns
            /// 0 for any other code; it reads the static info field, which GetInfo's out parameter
            /// does not set unless the caller passes that field.
            /// </summary>
            public static int GetMaxVoltage()
            {
                return info.nominalU == 5 ? 200 : info.nominalU == 23 ? 800 : info.nominalU == 40 ? 1600 : 0;
            }
            
            // network connection name
            private static string GetConnName()
            {
                  // Request frame: address 1, function 108, then a third byte of 1 that selects
                  // the connection name rather than the basic info record that GetInfo reads.
                  byte[] bytes = new byte[256];
                  bytes[0] = 1;
                  bytes[1] = 108;
                  bytes[2] = 1;
                  int bytesCount = 3;
                  Modbus.Transaction(bytes, ref bytesCount);
                  // A reply is accepted only when Modbus.CRC over the whole frame returns 0, the
                  // function byte echoes 108 and there are at least address, function and two CRC
                  // bytes.
                  if (Modbus.CRC(bytes, bytesCount) != 0 || bytes[1] != 108 || bytesCount < 5)
                        return "-";
                  // The text lies between the two header bytes and the two trailing CRC bytes, so
                  // a 12-byte reply yields 8 characters.
                  return System.Text.Encoding.Default.GetString(bytes, 2, bytesCount-4);
            }
            
            public static void CreateInfoTable(byte[] data,ref System.Data.DataTable table,ref TALBEZOInfo info)
            {
                  // Offset 3 skips address, function code and byte count, so serial begins at the
                  // first payload byte.
                  info = CreateStruct<TALBEZOInfo>(data, 3); 
                  table.Columns.Add("name");
                  table.Columns.Add("value");
                  string pqc = Locale.IO.InfoPQC;
                  System.Collections.Generic.Dictionary<byte, string> nominalUTexts = new System.Collections.Generic.Dictionary<byte, string>();
                  // Keys 0x05, 0x17 and 0x28 are the raw nominalU codes; nominalU below maps the
                  // same codes to the number used in the HV type text, for example 0x17 gives
                  // HV400.
                  nominalUTexts.Add(0x05, "57,7/100 " + Locale.Units.V + " (" + Locale.Meters.Max + " 200 " + Locale.Units.V + ")");
                  nominalUTexts.Add(0x17, "230/400 " + Locale.Units.V + " (" + Locale.Meters.Max + " 800 " + Locale.Units.V + ")");
                  nominalUTexts.Add(0x28, "400/690 " + Locale.Units.V + " (" + Locale.Meters.Max + " 1600 " + Locale.Units.V + ")");
                  System.Collections.Generic.Dictionary<byte, string> nominalU = new System.Collections.Generic.Dictionary<byte, string>{
                        {0x05,"100"},
                        {0x17,"400"},
                        {0x28,"690"}
                  };
                  // Keyed by info.accuracy, which ET, SV, FR and unknown models overwrite below;
                  // 255 matches no key, so those models get "-" here and no suffix in the ID.
                  System.Collections.Generic.Dictionary<byte, string> accuracy = new System.Collections.Generic.Dictionary<byte, string>{
                        { 0x00,"02A - Wp: 0.2S, Wq: 0.5, " + pqc + " A" },
                        { 0x01,"02S - Wp: 0.2S, Wq: 0.5, " + pqc + " S" },
                        { 0x02,"05A - Wp: 0.5S, Wq: 1.0, " + pqc + " A" },
                        { 0x03,"05S - Wp: 0.5S, Wq: 1.0, " + pqc + " S" },
                  };
                  System.Collections.Generic.Dictionary<byte, string> accSuffixes = new System.Collections.Generic.Dictionary<byte, string>{
                        { 0x00,"-02A" },
                        { 0x01,"-02S" },
                        { 0x02,"-05A" },
                        { 0x03,"-05S" },
                  };
                        
                  string[] ifaces = new string[]{"A2E2","A2E4","A2E2FX2"};
                  string[] supply = new string[]{"120...370 " + Locale.Units.VDC + "/100...265 " + Locale.Units.VAC,"24 " + Locale.Units.VDC,"110 " + Locale.Units.VDC,"12 " + Locale.Units.VDC};

                  if(info.serial<2400) {
                    // M12 mod is not supported, power code 3 maps to 1
                    info.mod = (byte)(info.mod & ~Device.ModEtM12);
                    info.power = info.power==3 ? (byte)1 : info.power;
                }                  
                  
                  string type;
                  if (info.dsp == (int)Device.TALBEZOType.HV)
                  {
                        type = "HV" + DictFind(nominalU,info.nominalU,"???");
                  }
                  else if (info.dsp == (int)Device.TALBEZOType.ET)
                  {
                        type = "ET" + info.etNominals.ToString("00");
                        info.accuracy = 3;
                  }
                  else if (info.dsp == (int)Device.TALBEZOType.SV)
                  {
                        type = "SV";
                        info.accuracy = 0;
                  }
                  else if (info.dsp == (int)Device.TALBEZOType.FR)
                  {
                        type = "FR";
                        info.accuracy = 255;
                  }
                  else
                  {
                        type = "UNKNOWN";
                        info.accuracy = 255;
                  }

                  string suffix;
                  if (info.power == 0)
                        suffix = "220";
                  else if(info.power == 1)
                        suffix ="24";
                  else if (info.power == 2)
                        suffix ="110";
                  else if (info.power == 3)
                        suffix ="12";
                  else
                        suffix = "?";
                  // An iface code past the end of ifaces shows "????"; the FX interface with the
                  // single-module bit set is renamed A2E2FS2.
                  string iface = info.iface < ifaces.Length ? ifaces[info.iface] : "????";
                  if (info.iface == Device.IfaceFx && (info.mod & Device.ModFxSinglemod)!=0)
                        iface = "A2E2FS2";

                  string fw = string.Join(".",System.BitConverter.GetBytes(info.software).Select(b => b.ToString()).ToArray());
                  // Hardware is kept as one decimal byte, so 23 becomes "2.3".
                  string hw = string.Format("{0}.{1}",info.hardware/10,info.hardware%10);
                  string sup61850 = (info.mod & Device.ModSupport61850) != 0 ? Locale.IO.InfoYes : Locale.IO.InfoNo;
                  // These defaults serve HV and other models; the ET and SV branches below replace
                  // both nominal texts.
                  string nominalIText = info.nominalI == 5 ? "1/5 A (" + Locale.Meters.Max + " 10 A)" : "-";
                  string nominalUText = DictFind(nominalUTexts,info.nominalU,"-");
                  string frequency = info.nominalF == 50 ? "50 " + Locale.Units.Hz : info.nominalF == 60 ? "60 " + Locale.Units.Hz : "-";
                  string supplyVoltage = info.power < supply.Length ? supply[info.power] : "-";
                  string etSuffix = "";

                  // A non-zero revision is appended, for example " rev.950+" when revmod is
                  // non-zero.
                  if(info.revision != 0)
                        fw += string.Format(" rev.{0}{1}",info.revision,info.revmod!=0 ? "+" : "");

                  // Sixteen entries, so any code taken modulo 10 or modulo 16 stays in range;
                  // index 0 and indexes 10 to 15 give 0.
                  double[] nominals = {0,0.150,0.200,0.225,0.333,1,1.625,2,3.250,4,0,0,0,0,0,0};

                  if(info.dsp == (int)TALBEZOType.ET) {
                        // etNominals holds two decimal digits: the tens digit selects one nominal
                        // and the units digit the other, so 45 gives 0.333 and 1.
                        double nomU = nominals[(info.etNominals/10)%10];
                        double nomI = nominals[info.etNominals%10];
                        // Each nibble of etLimits is a multiplier for the value shown in
                        // parentheses; 0 and 0xFF fall back to 0x22, that is ×2 for both.
                        int limits = info.etLimits;
                        if (limits == 0 || limits == 0xff)
                            limits = 0x22;
                        int lu = limits >> 4;
                        int li = limits & 0x0f;
                        string unitU = Locale.Units.V;
                        string unitI = Locale.Units.V;
                        // Values below 1 are shown in millivolts, so 0.333 becomes 333 mV and,
                        // with a multiplier of 2, "333 mV (Max 666 mV)".
                        if (nomU < 1) {
                              unitU = Locale.Units.mV;
                              nomU *= 1000;
                        }
                        if (nomI < 1) {
                              unitI = Locale.Units.mV;
                              nomI *= 1000;
                        }

                        nominalIText = string.Format("{0} {1} ({2} {3} {4})",nomU,unitU,Locale.Meters.Max,nomU*lu,unitU);
                        nominalUText = string.Format("{0} {1} ({2} {3} {4})",nomI,unitI,Locale.Meters.Max,nomI*li,unitI);

                        // M12 takes precedence over the ABB bit; the -K suffix carries the two
                        // nibbles only when they differ from the default, so 0x34 adds "-K34".
                        if((info.mod & Device.ModEtM12)!=0) etSuffix = "-M12";
                        else if((info.mod & Device.ModEtAbb)!=0) etSuffix = "-R";

                        if(limits != 0x22)
                            etSuffix += string.Format("-K{0}{1}",lu,li);
                  }
                  // SV nominals are scaled from 5 A and 100 V by the stored ratios, so KI 2 shows
                  // "10 A".
                  if(info.dsp == (int)TALBEZOType.SV) {
                        nominalIText = string.Format("{0} A", 5 * info.KI);
                        nominalUText = string.Format("{0} {1}", 100 * info.KU, Locale.Units.V);
                  }

                  // For example HV with nominalU 0x17, power 1, iface 1 and accuracy 1 gives
                  // DeviceName-HV400-24-A2E4-02S; ET always gets -05S because its accuracy was
                  // forced to 3.
                  info.ID = Locale.Brand.DeviceName + "-" + type + "-" + suffix + "-" + iface +  DictFind(accSuffixes,info.accuracy,"") + etSuffix;
                  info.FW = fw;
                  info.HW = hw;
                  info.ConnectionInfo = "";
                  // The frequency text was already built from the raw code above, so it can show
                  // "-" while the stored value falls back to 50.
                  info.nominalF = (info.nominalF == 50 || info.nominalF == 60) ? info.nominalF : (byte)50;
                  info.software = BitConverter.ToUInt32(BitConverter.GetBytes(info.software).Reverse().ToArray(),0);

                  table.Rows.Add(Locale.IO.InfoID,info.ID);
                  table.Rows.Add(Locale.IO.InfoSN,info.serial);
                  table.Rows.Add(Locale.IO.InfoFW,fw);
                  table.Rows.Add(Locale.IO.InfoHW,hw);
                  table.Rows.Add(Locale.IO.InfoSupport61850,sup61850);

                // ET firmware from 1.3 on describes the sensors instead of showing the raw KI and
                // KU rows added further down.
                if(info.dsp == (int)TALBEZOType.ET && info.software >= 0x01030000) {
                    float nomU = (float)nominals[(info.etNominals/10)%10];
                    float nomI = (float)nominals[(info.etNominals%10)%10];
                    // Here nominalI and nominalU are reused as sensor indices; %16 keeps them
                    // inside the 16-entry table.
                    float sensU = (float)nominals[(info.nominalI)%16];
                    // Each sensor value is the ratio times 5 A or 57.7 V, scaled by the sensor
                    // entry over the nominal entry.
                    float sensI = (float)nominals[(info.nominalU)%16];
                    float sensUval = 5.0f * info.KI * sensU / nomU;
                    float sensIval = 57.7f * info.KU * sensI / nomI;
                    string unitU = Locale.Units.V;
                    string unitI = Locale.Units.V;

                    if (sensU < 1) {
                        unitU = Locale.Units.mV;
                        sensU *= 1000;
                    }
                    if (sensI < 1) {
                        unitI = Locale.Units.mV;
                        sensI *= 1000;
                    }
                    // A ratio of exactly 1 or a sensor index that maps to a zero entry is reported
                    // as not set instead of showing a computed value.
                    if (info.KI == 1.0f || info.KU == 1.0f || sensU == 0 || sensI == 0) {
                        table.Rows.Add(Locale.IO.InfoSensorI,Locale.IO.InfoSensorNotSet);
                        table.Rows.Add(Locale.IO.InfoSensorU,Locale.IO.InfoSensorNotSet);
                    }else{
                        table.Rows.Add(Locale.IO.InfoSensorI,$"{sensUval:G7} {Locale.Units.A} → {sensU} {unitU}");
                        table.Rows.Add(Locale.IO.InfoSensorU,$"{sensIval:G7} {Locale.Units.V} → {sensI} {unitI}");
                    }
                }

                  table.Rows.Add(Locale.IO.InfoNominalI,nominalIText);
                  table.Rows.Add(Locale.IO.InfoNominalU,nominalUText);
                  table.Rows.Add(Locale.IO.InfoNominalF,frequency);
                  // SV devices get no accuracy row; FR and unknown models show "-" because their
                  // accuracy is 255.
                  if (info.dsp != (byte)TALBEZOType.SV)
                        table.Rows.Add(Locale.IO.InfoAccuracy,DictFind(accuracy,info.accuracy,"-"));
                // Raw ratios are shown for HV and for ET firmware below 1.3, the cases without
                // sensor rows.
                if (info.dsp == (int)TALBEZOType.HV || (info.dsp == (int)TALBEZOType.ET && info.software < 0x01030000)) {
                        table.Rows.Add(Locale.IO.InfoKI, info.KI.ToString());
                        table.Rows.Add(Locale.IO.InfoKU, info.KU.ToString());
                  }

                  // Unit prefix rows are added only for revision 935 and later; prefix codes 0 to
                  // 4 mean none, kilo, mega, giga and tera, and higher codes show "-".
                  if(info.revision >= 935) {
                        string[] prefixes = new string[]{"",Locale.Units.PrefixKilo,Locale.Units.PrefixMega,Locale.Units.PrefixGiga,Locale.Units.PrefixTera};
                        string ui = info.unitI >= prefixes.Length ? "-" : prefixes[info.unitI] + Locale.Units.A;
                        string uu = info.unitU >= prefixes.Length ? "-" : prefixes[info.unitU] + Locale.Units.V;
                        string up = info.unitP >= prefixes.Length ? "-" : prefixes[info.unitP] + Locale.Units.Watt + " / " + prefixes[info.unitP] + Locale.Units.Var + " / " + prefixes[info.unitP] + Locale.Units.VA;
                        table.Rows.Add(Locale.IO.InfoUnitI, ui);
                        table.Rows.Add(Locale.IO.InfoUnitU, uu);
                        table.Rows.Add(Locale.IO.InfoUnitP,up);
                  }
                  // Energy per step is 0.001 × KU × KI; with both ratios at 1 this shows 0.001.
                  table.Rows.Add(Locale.IO.InfoWQ, $"{0.001f * info.KU * info.KI:G7} {Locale.Units.Wh} / {Locale.Units.Varh} / {Locale.Units.VAh}");
                  table.Rows.Add(Locale.IO.InfoSupplyVoltage,supplyVoltage);
            }

            /// <summary>
            /// The out parameters shadow the static info field; on a read failure the table has
            /// only an "error" column with one row, and info stays default.
            /// </summary>
            public static void GetInfo(out System.Data.DataTable table,out TALBEZOInfo info)
            {
                  byte[] data = new byte[256];
                  info = new TALBEZOInfo();
                  table = new System.Data.DataTable();
                  table.Columns.Clear();

                  data[0] = 1;
                  data[1] = 108;
                  // Only address and function are sent; the reply is valid when the length equals
                  // the byte count in data[2] plus 5 (address, function, count and two CRC bytes).
                  int count = 2;
                  try {
                        Modbus.Transaction(data,ref count);
                  }catch{
                        count = 0;
                  }
                  // One retry is made on an empty or malformed reply, with the buffer cleared
                  // first so nothing from the first attempt remains.
                  if(count == 0 || data[2]+5!=count || Modbus.CRC(data,count) != 0 || data[1] != 108) {
                        for(int i=0;i<256;i++) data[i] = 0;
                        data[0] = 1;
                        data[1] = 108;
                        try {
                            count = 2;
                            Modbus.Transaction(data,ref count);
                        }catch{
                            count = 0;
                        }
                        if(count == 0 || data[2]+5!=count || Modbus.CRC(data,count) != 0 || data[1] != 108) {
                            table.Columns.Add("error");
                            table.Rows.Add(Locale.IO.InfoReadErr);
                            return;
                        }
                  }
                  // Clears the two CRC bytes and everything after them, so struct fields past the
                  // payload read zeros instead of CRC or leftover bytes.
                  for(int i=count-2;i<256;i++) data[i] = 0;
                  CreateInfoTable(data,ref table,ref info);
                  // The connection name is asked for only when the device sets this flag; its
                  // reply is checked separately and shows "-" if rejected.
                  if ((info.flags & FlagConnNameDefined) != 0)
                    {
                        info.ConnectionInfo = GetConnName();
                        table.Rows.Add(Locale.IO.InfoConnectionName,info.ConnectionInfo);
                    }
            }

            public static bool Open(ITransport transport,string device)
            {
                  // Each Open turns harmonics back on before connecting, whether or not the
                  // transport opens.
                  IHarmonicsEnabled = true;
                  connected = transport.Open(device);
                  return connected;
            }

            /// <summary>
            /// connected is cleared after transport.Close returns; if Close throws, the flag stays
            /// as it was.
            /// </summary>
            public static void Close(ITransport transport)
            {
                  transport.Close();
                  connected = false;
            }

      };
}
