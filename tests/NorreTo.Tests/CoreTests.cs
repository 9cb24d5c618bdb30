/*
 * Tests the Modbus layer over TCP against FakeMeter instances on loopback: CRC, device information
 * tables, request and reply handling, link failures, authorization, unit scaling and configuration
 * persistence. Meter answers requests from an information frame, Info derives variants of HvInfo
 * by patching a clone, ReadInfo runs a single-device scan and returns the first information table,
 * and Row looks up a value by its first column. The tests share static state (Config.cfg,
 * Modbus.transport, Device.info), which is why parallel runs are disabled for the assembly and
 * several tests reset those globals at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using NorreTo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorreTo.Tests
{
  public class CoreTests
  {
    // HV meter, S/N 12345, FW 1.5.2.0 rev.1000, connection name defined (shared/protocol.md 4.1).
    static readonly byte[] HvInfo = {
      0x01, 0x6C, 0x24, 0x39, 0x30, 0x00, 0x00, 0x01, 0x05, 0x02, 0x00, 0x17, 0x01, 0x00, 0x01, 0x01, 0x17, 0x05,
      0x32, 0x00, 0x00, 0x80, 0x3F, 0x00, 0x00, 0x80, 0x3F, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x01, 0x00, 0xE8,
      0x03, 0x00, 0x00 };

    static byte[] Info(Action<byte[]> change)
    {
      // Patching a clone keeps HvInfo unchanged for the other tests.
      var frame = (byte[])HvInfo.Clone();
      change(frame);
      return frame;
    }

    /// <summary>
    /// A two-byte 0x6C request gets the information frame and a longer one gets the connection
    /// name; any other function gets an exception reply with its high bit set and code 1, e.g. 0x64
    /// becomes 0xE4.
    /// </summary>
    static byte[] Meter(byte[] info, byte[] request)
    {
      if (request[1] == 0x6C && request.Length == 2) return info;
      if (request[1] == 0x6C) return new byte[] { 1, 0x6C }.Concat(Encoding.ASCII.GetBytes("Feeder 7")).ToArray();
      return new byte[] { 1, (byte)(request[1] | 0x80), 1 };
    }

    static System.Data.DataTable ReadInfo(FakeMeter meter)
    {
      Config.cfg.autoscan = true;
      Modbus.transport = Modbus.tcpTransport;
      Assert.NotNull(Modbus.tcpTransport.UpdateSingleDevice(meter.Address));
      return Device.InfoTables[0];
    }

    static string Row(System.Data.DataTable table, string name)
    {
      // Yields null when no row has that name, which the tests use to check that a row is absent.
      return table.Rows.Cast<System.Data.DataRow>().Where(r => (string)r[0] == name).Select(r => (string)r[1]).FirstOrDefault();
    }

    [Fact]
    public void Crc_IsModbusAndZeroOverAFrameWithItsCrc()
    {
      // Two-byte frame 0x00, 0x6C must give 0x9D01.
      Assert.Equal(0x9D01, Modbus.CRC(new byte[] { 0x00, 0x6C }, 2));
      var frame = FakeMeter.WithCrc(HvInfo);
      // WithCrc appends the low byte first.
      Assert.Equal(new byte[] { 0x8E, 0x99 }, frame.Skip(frame.Length - 2));
      // Running the CRC over a frame together with its appended CRC gives 0, the test FakeMeter
      // uses to tell that a frame is complete.
      Assert.Equal(0, Modbus.CRC(frame, frame.Length));
    }

    [Fact]
    public void TcpDevice_InfoTableOfHvMeter()
    {
      // The rest of each reply comes 50 ms after its first byte.
      using (var meter = new FakeMeter(r => Meter(HvInfo, r)) { Pause = 50 })
      {
        var table = ReadInfo(meter);
        Assert.Equal("TALBEZO-HV400-220-A2E4-02A", Row(table, Locale.IO.InfoID));
        Assert.Equal("12345", Row(table, Locale.IO.InfoSN));
        Assert.Equal("1.5.2.0 rev.1000", Row(table, Locale.IO.InfoFW));
        Assert.Equal("Feeder 7", Row(table, Locale.IO.InfoConnectionName));
        Assert.Equal("1", Row(table, Locale.IO.InfoKU));
        Assert.Equal((uint)0x01050200, Device.Infos[0].software);
      }
    }

    [Fact]
    public void TcpDevice_InfoTableOfEtMeterShowsSensorsInsteadOfRatios()
    {
      var et = Info(f => {
        f[14] = 2; f[16] = 6; f[17] = 4;                      // dsp ET, sensor indices
        f[7] = 1; f[8] = 3; f[9] = 0; f[10] = 0;              // firmware 1.3.0.0
        BitConverter.GetBytes(100f).CopyTo(f, 19);            // KU
        BitConverter.GetBytes(200f).CopyTo(f, 23);            // KI
        f[31] = 47; f[33] = 0;                                // etNominals, no connection name
      });
      using (var meter = new FakeMeter(r => Meter(et, r)))
      {
        var table = ReadInfo(meter);
        Assert.Equal("TALBEZO-ET47-220-A2E4-05S", Row(table, Locale.IO.InfoID));
        Assert.NotNull(Row(table, Locale.IO.InfoSensorI));
        Assert.Null(Row(table, Locale.IO.InfoKI));
        Assert.Null(Row(table, Locale.IO.InfoConnectionName));
      }
      // An index of 15 must show the "not set" text instead of a sensor.
      et[16] = 15;                                            // sensor index 15
      using (var meter = new FakeMeter(r => Meter(et, r)))
        Assert.Equal(Locale.IO.InfoSensorNotSet, Row(ReadInfo(meter), Locale.IO.InfoSensorI));
    }

    [Fact]
    public void Request_ReturnsReplyAndExceptionRepliesAsTheyCome()
    {
      using (var meter = new FakeMeter(r => r[1] == 0x64 ? new byte[] { 1, 0x64, 2, 0x34, 0x12 } : new byte[] { 1, 0xE7, 2 }))
      {
        Modbus.transport = Modbus.tcpTransport;
        Config.cfg.autoscan = true;
        Modbus.transport.Open(meter.Address);
        // The returned length counts the CRC: the 5-byte reply plus 2 bytes gives 7.
        Assert.Equal(7, Modbus.Request(new byte[] { 1, 0x64, 0, 0, 0, 1 }));
        // The reply stays in Modbus.data; bytes 3 and 4 (0x34, 0x12) read little-endian as 0x1234.
        Assert.Equal(0x1234, BitConverter.ToUInt16(Modbus.data, 3));
        // An exception reply also comes back as a length, 3 + 2 = 5, and does not throw.
        Assert.Equal(5, Modbus.Request(new byte[] { 1, 0x67, 0, 0, 0, 0, 0, 0 }));
        Assert.Equal(2, Modbus.data[2]);
        meter.Pause = 50;
        // With the reply split by 50 ms the full 7 bytes must still arrive, so the read has to
        // wait for the rest of the frame.
        Assert.Equal(7, Modbus.Request(new byte[] { 1, 0x64, 0, 0, 0, 1 }));
        Modbus.transport.Close();
      }
    }

    [Fact]
    public void Transaction_ThrowsOnLinkFailures()
    {
      // Raw replies skip the CRC: a request whose third byte is 1 gets 5 bytes that fail the CRC
      // check, and any other request gets no reply.
      var meter = new FakeMeter(r => r[2] == 1 ? new byte[] { 1, 0x64, 0, 0, 0 } : null) { Raw = true };
      using (meter)
      {
        Modbus.transport = Modbus.tcpTransport;
        Config.cfg.autoscan = true;
        Assert.True(Modbus.transport.Open(meter.Address));
        var buffer = new byte[256];
        int count = 3;
        new byte[] { 1, 0x64, 1 }.CopyTo(buffer, 0);
        // count is passed by ref, so it is set back to the request length before each call.
        Assert.Equal(Locale.IO.ModbusErrCRC, Assert.Throws<IOException>(() => Modbus.Transaction(buffer, ref count)).Message);
        count = 3;
        new byte[] { 1, 0x64, 2 }.CopyTo(buffer, 0);
        Assert.Equal(Locale.IO.ModbusErrRead, Assert.Throws<IOException>(() => Modbus.Transaction(buffer, ref count)).Message);
        Modbus.transport.Close();
        count = 3;
        // Once the transport is closed, sending must fail with the write error.
        Assert.Equal(Locale.IO.ModbusErrWrite, Assert.Throws<IOException>(() => Modbus.Transaction(buffer, ref count)).Message);
      }
    }

    [Fact]
    public void Authorize_AnswersTheKeyWithThePasswordAndReportsRefusals()
    {
      var key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
      byte refusal = 0;
      // The device model returns a 16-byte key for function 0x64; for any other request it
      // decrypts 16 bytes from offset 9 with AES without padding, keyed by the MD5 of "2222" with
      // an IV of 16 bytes of 90, and echoes the first 6 bytes only when byte 7 is level 2 and the
      // result equals the key.
      Func<byte[], byte[]> device = r => {
        if (r[1] == 0x64) return new byte[] { 1, 0x64, 16 }.Concat(key).ToArray();
        var aes = Aes.Create();
        aes.Padding = PaddingMode.None;
        var md5 = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("2222"));
        var plain = aes.CreateDecryptor(md5, Enumerable.Repeat((byte)90, 16).ToArray()).TransformFinalBlock(r, 9, 16);
        if (refusal == 0 && r[7] == 2 && plain.SequenceEqual(key)) return r.Take(6).ToArray();
        return new byte[] { 1, 0xE5, refusal == 0 ? (byte)2 : refusal };
      };
      using (var meter = new FakeMeter(device))
      {
        Modbus.transport = Modbus.tcpTransport;
        Config.cfg.autoscan = true;
        Modbus.transport.Open(meter.Address);
        Config.cfg.accessLevel = 2;
        Config.cfg.pass = "2222";
        Modbus.Authorize();
        Config.cfg.pass = "1111";
        Assert.EndsWith(Locale.IO.AuthErrPass, Assert.Throws<IOException>(() => Modbus.Authorize()).Message);
        // Refusal code 4 must map to the try-count message, while the default code 2 gives the
        // wrong-password one.
        refusal = 4;
        Assert.EndsWith(Locale.IO.AuthErrTryCount, Assert.Throws<IOException>(() => Modbus.Authorize()).Message);
        Modbus.transport.Close();
        Config.cfg.accessLevel = 1;
        Config.cfg.pass = "";
      }
    }

    [Fact]
    public void ReadUnits_ScalesFollowTheDeviceRatiosOrTheOverride()
    {
      Device.info.KU = 100;
      Device.info.KI = 20;
      Device.info.unitU = 1;
      Device.info.unitI = 0;
      Device.info.unitP = 1;
      Config.cfg.KUIOverride = false;
      Modbus.ReadUnits();
      // With KU 100 and voltage step 1 (kilo) the scale is 100 / 1000 = 0.1; current step 0 keeps
      // KI 20; power step 1 gives 100 * 20 / 1000 = 2.
      Assert.Equal(0.1, Device.info.scaleU, 9);
      Assert.Equal(20, Device.info.scaleI, 9);
      Assert.Equal(2, Device.info.scaleP, 9);
      Assert.Equal(Locale.Units.PrefixKilo + Locale.Units.V, MetersID.Units[MetersID.UnitsType.V]);

      Config.cfg.KUIOverride = true;
      Config.cfg.KU = 10;
      Config.cfg.UnitsU = 0;
      Modbus.ReadUnits();
      // With the override on, the configured KU 10 and step 0 replace the device values: scale 10,
      // plain volts.
      Assert.Equal(10, Device.info.scaleU, 9);
      Assert.Equal(Locale.Units.V, MetersID.Units[MetersID.UnitsType.V]);
      Config.cfg = new Config();
      Device.info = new Device.TALBEZOInfo();
    }

    [Fact]
    public void Config_SurvivesSaveAndLoad()
    {
      var saved = Config.FileName;
      // A fresh folder named by a new Guid holds no file yet, so the first Load is expected to
      // give the default USB connection.
      Config.FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "/config.xml");
      try
      {
        Config.Load();
        Assert.Equal(ConnectType.USB, Config.cfg.connect);
        int rows = Config.cfg.meters.disabledRows.Count;
        Config.cfg.connect = ConnectType.COM;
        Config.cfg.comParity = ComParity.Odd;
        Config.cfg.ip = "127.0.0.1:5020";
        Config.cfg.KU = 2.5;
        Config.cfg.tzInfo = TimeZoneInfo.Utc;
        Config.Save();
        Config.cfg = new Config();
        Config.Load();
        Assert.Equal(ConnectType.COM, Config.cfg.connect);
        Assert.Equal(ComParity.Odd, Config.cfg.comParity);
        Assert.Equal("127.0.0.1:5020", Config.cfg.ip);
        Assert.Equal(2.5, Config.cfg.KU);
        Assert.Equal(TimeZoneInfo.Utc.Id, Config.cfg.tzInfo.Id);
        // The disabled-row count must be the same after a save and load, so loading may neither
        // add entries nor drop them.
        Assert.Equal(rows, Config.cfg.meters.disabledRows.Count);
      }
      finally
      {
        // Restores the real file name so later tests and runs use the normal configuration path.
        Config.FileName = saved;
        Config.cfg = new Config();
      }
    }
  }
}
