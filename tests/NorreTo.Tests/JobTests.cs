/*
 * Builds the program against a separate meter process. ProgramRun starts the meter, points a fresh
 * Config at its TCP address, and shows Form1 with pumped messages. It then opens the device and
 * reads units; Dispose closes the device before the form and the process go. JobTests gets a new
 * run per test, as xUnit makes one instance per test. It reaches pages through the Menu, invoking
 * private methods and reading private controls by reflection, and waits with Later before reads
 * the pages throttle. Further classes cover a modified device file and time zone, saved window
 * bounds, and a device that refuses every request.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NorreTo;
using NorreTo.Controls;
using Xunit;

namespace NorreTo.Tests
{
  /// <summary>
  /// The program connected as Form1 connects it, over TCP to the meter stand-in.
  /// </summary>
  sealed class ProgramRun : IDisposable
  {
    public readonly MeterProcess meter;
    public readonly Form1 form;
    public readonly Controls.Menu menu;

    /// <summary>
    /// Returns the value of a named instance field, public or not. GetField returns null for a
    /// missing name, so that fails with NullReferenceException. Private fields declared on a base
    /// class are not found, and a wrong T throws InvalidCastException.
    /// </summary>
    public static T Get<T>(object o, string name)
    {
      return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    public ProgramRun(Func<string, string> device = null)
    {
      // The meter starts first because the Config built next needs its Address.
      meter = new MeterProcess(false, device);
      // A brand-new Config replaces whatever an earlier test left. Only the connection fields are
      // set, and autoscan is off so the given ip is used.
      Config.cfg = new Config { connect = ConnectType.TCP, autoscan = false, ip = meter.Address };
      form = new Form1();
      menu = Get<Controls.Menu>(form, "menu1");
      // Shown picks the transport and lists the device; Start then opens it.
      form.Show();
      // Pumps messages so the Shown handling finishes before OpenDevice is called.
      Application.DoEvents();
      form.OpenDevice();
      Modbus.ReadUnits();
    }

    /// <summary>
    /// Pages and the form read at most every 100-200 ms, counted from their creation.
    /// </summary>
    public static T Later<T>(T page)
    {
      // 250 ms is longer than the 100–200 ms throttle. Returning the same object lets a call be
      // chained, as in Later(menu.Meters).Print().
      Thread.Sleep(250);
      return page;
    }

    public void Dispose()
    {
      // The device is closed while the meter process still runs, and the process is killed last.
      form.CloseDevice();
      form.Dispose();
      meter.Dispose();
    }
  }

  /// <summary>
  /// The program's jobs as Form1 and its poll loop run them.
  /// </summary>
  public class JobTests : IDisposable
  {
    readonly ProgramRun run = new ProgramRun();
    Form1 form { get { return run.form; } }
    Controls.Menu menu { get { return run.menu; } }
    static T Get<T>(object o, string name) { return ProgramRun.Get<T>(o, name); }
    static T Later<T>(T page) { return ProgramRun.Later(page); }

    public void Dispose()
    {
      run.Dispose();
    }

    [Fact]
    public void Connect_ShowsDeviceInfoAndLiveValues()
    {
      var table = (System.Data.DataTable)menu.Info.dgInfo.DataSource;
      Assert.Equal("12345", table.Rows[1][1]);
      // ReadMeters is private. It is invoked directly, so the values are read without waiting for
      // the poll loop.
      form.GetType().GetMethod("ReadMeters", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
      Assert.Equal(230f, MetersID.Meter(MetersID.ID.Ua), 3);
      Assert.Equal(50f, MetersID.Meter(MetersID.ID.F), 3);
    }

    [Fact]
    public void Table_ShowsTheDeviceValuesWithoutTheDefaultHiddenRows()
    {
      form.GetType().GetMethod("ReadMeters", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
      Later(menu.Meters).Print();
      var table = (System.Data.DataTable)Get<DataGridView>(menu.Meters, "dgMeters").DataSource;
      var names = table.Rows.Cast<System.Data.DataRow>().Select(r => r[0]).ToList();
      // The expected text is formatted with the same culture as the table, so the decimal
      // separator matches on any machine.
      Assert.Equal((230f).ToString("0.000"), table.Rows[names.IndexOf("U")][1]);
      Assert.DoesNotContain("Uzr", names);
      Assert.DoesNotContain("φ(UIz/p/n)", names);
    }

    [Fact]
    public void Vectors_KeepASavedShowU0Off()
    {
      // As saved: zero-sequence current and voltage both off.
      Config.cfg.vectors = new MetersVectors.Cfg();
      // Activating Vectors with a default Cfg must not switch showU0 on.
      menu.ActivateNode(menu.Vectors);
      Assert.False(Config.cfg.vectors.showU0);
    }

    [Fact]
    public void Start_LosingTheMeterShowsConnectionLostAndStops()
    {
      string message = null;
      var start = Get<Button>(form, "btStartTest");
      // This WinForms timer ticks on the UI thread only while messages are pumped. It catches
      // message boxes raised during the click and the wait loop.
      using (var boxCloser = new System.Windows.Forms.Timer { Interval = 50 })
      {
        boxCloser.Tick += (s, e) =>
        {
          // Every open form other than the main one is treated as a message box. Its text is kept
          // in message before the box is closed, so the last box's text is what gets asserted.
          foreach (var box in Application.OpenForms.OfType<Form>().Where(f => f != form).ToList())
          {
            message = Get<string>(box, "msgbox_text");
            box.Close();
          }
        };
        boxCloser.Start();
        start.PerformClick();
        Assert.Equal(Locale.Form1.BtStop, start.Text);
        // Killing the meter process cuts the connection while the test is running.
        run.meter.Dispose();
        // Waits at most 400 × 25 ms = 10 s for the button to read Start again. It pumps messages
        // each time so the timer and the failure handling can run.
        for (int i = 0; i < 400 && start.Text != Locale.Form1.BtStart; i++)
        {
          Thread.Sleep(25);
          Application.DoEvents();
        }
      }
      Assert.Equal(Locale.Form1.ConnectionLost, message);
      Assert.Equal(Locale.Form1.BtStart, start.Text);
      Assert.False(Device.connected);
    }

    [Fact]
    public void Harmonics_FillTableAndBars()
    {
      Later(form).UpdateHarmonics(false);
      var table = menu.Harmonics;
      Assert.Equal(229.94f, table.U[0][0], 2);
      Assert.Equal(4.6f, table.U[0][4], 2);
      Assert.Equal(100f, menu.HarmonicBars.amplitudes[0][0], 1);
      // Balanced star: the positive sequence angle φUI1 is the phase angle φUIa.
      Assert.Equal(table.Harmonics[24].values[0], table.Harmonics[28].values[0], 2);
      // With Ua at 30°, interharmonic 2.5 (index 52) at 75° is in phase with it.
      table.fiU[0][0] = 30;
      table.fiU[0][52] = 75;
      table.CalcStar();
      Assert.Equal(0f, table.fiU[0][52], 2);
    }

    [Fact]
    public void Graph_WaveformSamplesFollowThePhaseValues()
    {
      menu.Graphs.SamplesUpdate();
      // 230 × √2 ≈ 325.27 is the peak of a sine with an RMS of 230. NaN samples are dropped first,
      // and precision 0 compares rounded values.
      Assert.Equal(230 * Math.Sqrt(2), menu.Graphs.points[0].Where(p => !float.IsNaN(p)).Max(), 0);
    }

    [Fact]
    public void Energy_ReadsEveryTariffRow()
    {
      menu.Energy.ReadEnergy();
      Assert.Equal(12, menu.Energy.energy.Length);
      Assert.True(menu.Energy.energy[8].Pp > 0);
    }

    [Fact]
    public void Diagnostics_ReadAndPrintStatusPages()
    {
      menu.DiagStatus.ReadStatus();
      Assert.True(menu.DiagStatus.ReportValid);
      menu.DiagPrp.ReadStatus();
      menu.DiagPrp.Print();
      Assert.Contains("Tx LAN A", Get<RichTextBox>(menu.DiagPrp, "rtbStatus").Text);
      // Later lets the RSTP page's throttle pass before it is read.
      Later(menu.DiagRstp).ReadStatus();
      menu.DiagRstp.Print();
      Assert.Contains(Locale.Diagnostic.RSTPPort + " 1", Get<RichTextBox>(menu.DiagRstp, "rtbStatus").Text);
    }

    [Fact]
    public void Dio_ListsDiosWithStates()
    {
      menu.Dio.ReadInfo();
      menu.Dio.ReadState();
      menu.Dio.Print();
      var grid = Get<DataGridView>(menu.Dio, "dgDio");
      Assert.Equal(3, grid.Rows.Count);
      // The state text sits in the grid's last column of the second row.
      Assert.Equal("Breaker closed", grid.Rows[1].Cells[grid.Columns.Count - 1].Value);
    }

    [Fact]
    public void Time_ShowsTheDeviceClock()
    {
      Later(menu.Time).ReadTime();
      menu.Time.UpdateTime();
      Assert.Equal("5", Get<Label>(menu.Time, "lbNowSyncCountValue").Text);
      Assert.Equal((1.234).ToString("0.000"), Get<Label>(menu.Time, "lbNowShiftTotalValue").Text);
    }

    /// <summary>
    /// A firmware file: 40 bytes at 0x10000, the check value over the touched page as the
    /// device computes it (protocol: sum of byte times 7^n).
    /// </summary>
    static string FirmwareFile()
    {
      // Starts with a 1024-byte page of 0xFF. The 40 data bytes overwrite its start, so the check
      // covers those bytes plus 984 bytes of 0xFF.
      var page = Enumerable.Repeat((byte)0xFF, 1024).ToArray();
      var lines = new System.Collections.Generic.List<string> { "S00F45530101455301050200" + "00" };
      for (int o = 0; o < 40; o += 16)
      {
        // Byte i is i × 3 cast to byte, so byte 39 is 117. The records hold 16, 16 and 8 bytes.
        var data = Enumerable.Range(o, Math.Min(16, 40 - o)).Select(i => (byte)(i * 3)).ToArray();
        data.CopyTo(page, o);
        // An S2 record has a count byte, a 24-bit address, the data and a checksum byte, hence the
        // count of data length + 4. The first record reads count 14 at 010000 and the last reads
        // count 0C at 010020.
        lines.Add(string.Format("S2{0:X2}{1:X6}{2}00", data.Length + 4, 0x10000 + o, BitConverter.ToString(data).Replace("-", "")));
      }
      ulong crc = 0, n = 1;
      // n is multiplied by 7 after each byte, and both ulongs wrap on overflow, which in C#'s
      // default unchecked context is plain modulo 2^64.
      foreach (var b in page) { crc += b * n; n *= 7; }
      // The 8 check bytes go in the machine's byte order, as the second line, right after the
      // header record.
      lines.Insert(1, "S008" + BitConverter.ToString(BitConverter.GetBytes(crc)).Replace("-", "") + "00");
      // Each call writes a new temporary file that is not deleted afterwards.
      var file = Path.GetTempFileName();
      File.WriteAllLines(file, lines);
      return file;
    }

    [Fact]
    public void Firmware_UpdateSendsTheFileAndTheDeviceAcceptsItsCheck()
    {
      // Raises the access level and authorizes with its password before the firmware page is used.
      Config.cfg.accessLevel = 2;
      Config.cfg.pass = "2222";
      Modbus.Authorize();
      var page = menu.Firmware;
      page.TestFile(FirmwareFile());
      Assert.True(Get<Button>(page, "btUpdate").Enabled);
      // UpdateFirmware returns a message text, and success is its OK text.
      Assert.Equal(Locale.Service.FWSendOK, page.GetType().GetMethod("UpdateFirmware", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, null));
    }

    [Fact]
    public void Passwords_ChangeIsTakenByTheNextLogin()
    {
      var page = new Controls.Service.Passwords();
      var setPass = page.GetType().GetMethod("SetPass", BindingFlags.Instance | BindingFlags.NonPublic);
      Get<TextBox>(page, "tbPass").Text = Get<TextBox>(page, "tbPassConfirm").Text = new string('4', 33);
      // A 33-character password is rejected. Because the call goes through reflection, the page's
      // exception arrives wrapped in TargetInvocationException.
      Assert.Equal(Locale.Service.PassTooLong, Assert.Throws<TargetInvocationException>(() => setPass.Invoke(page, null)).InnerException.Message);
      Get<TextBox>(page, "tbPass").Text = "4444";
      Get<TextBox>(page, "tbPassConfirm").Text = "4444";
      Get<ComboBox>(page, "cbAccessLevel").SelectedIndex = 0;
      Assert.Equal(Locale.Service.PassSetOK, setPass.Invoke(page, null));
      // Config.cfg.pass no longer matches the changed password, so Authorize throws IOException;
      // after the config gets the new one, Authorize returns normally.
      Assert.Throws<IOException>(() => Modbus.Authorize());
      Config.cfg.pass = "4444";
      Modbus.Authorize();
    }
  }

  public class ExternalMeasurementsTests
  {
    [Fact]
    public void External_ListsAllRegistersOverSeveralReplies()
    {
      // 17 registers: a reply holds 14, so the page asks twice. The device clock is in July.
      var july = new DateTime(DateTime.UtcNow.Year, 7, 1, 12, 0, 0, DateTimeKind.Utc);
      // The difference in milliseconds between noon UTC on 1 July of this year and now, possibly
      // negative. It is put into the device file so the meter's clock reads that July moment.
      var offset = (long)(july - DateTime.UtcNow).TotalMilliseconds;
      using (var run = new ProgramRun(json => json.Replace("\"external\": [",
          "\"external\": [" + string.Concat(Enumerable.Repeat("{\"extReg\": 9, \"value\": 1.0}, ", 15)))
          .Replace("\"offsetMs\": 0", "\"offsetMs\": " + offset)))
      {
        // UTC+2, and UTC+3 from April to October.
        var rule = TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(new DateTime(1900, 1, 1), new DateTime(2100, 1, 1),
            TimeSpan.FromHours(1), TimeZoneInfo.TransitionTime.CreateFixedDateRule(new DateTime(1, 1, 1, 3, 0, 0), 4, 1),
            TimeZoneInfo.TransitionTime.CreateFixedDateRule(new DateTime(1, 1, 1, 4, 0, 0), 10, 1));
        // Set before the page reads, so the shown times are converted with this zone.
        Config.cfg.tzInfo = TimeZoneInfo.CreateCustomTimeZone("Summer", TimeSpan.FromHours(2), "Summer", "Winter", "Summer", new[] { rule });
        var page = ProgramRun.Later(run.menu.MetersExt);
        page.Read();
        page.Print();
        var grid = ProgramRun.Get<DataGridView>(page, "dgMeasExt");
        Assert.Equal(17, grid.Rows.Count);
        var shown = (string)grid.Rows[0].Cells[5].Value;
        // Cuts at the last colon, dropping the seconds: "… 15:00:07" becomes "… 15:00".
        var time = DateTime.Parse(shown.Substring(0, shown.LastIndexOf(':')));
        // The expected local time is noon UTC + 3 h. The ±2 minutes absorb the time spent since
        // the offset was taken and the dropped seconds.
        Assert.InRange((time - july.AddHours(3)).TotalMinutes, -2, 2);
      }
    }
  }

  public class WindowTests
  {
    [Fact]
    public void Window_BoundsSurviveQuitAndStart()
    {
      var saved = Config.FileName;
      // A new GUID folder gives each run a config path of its own. The real path is restored in
      // finally.
      Config.FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "/config.xml");
      try
      {
        Config.cfg = new Config { top = 50, left = 100, width = 900, height = 650 };
        // The first pass uses the bounds set in memory, and the second uses only what Config.Load
        // returned after the form was closed.
        for (int i = 0; i < 2; i++)
        {
          using (var form = new Form1())
          {
            form.Show();
            Application.DoEvents();
            Assert.Equal(new System.Drawing.Rectangle(100, 50, 900, 650), form.Bounds);
            form.Close();
          }
          // closed is static, so it is reset before the next Form1 is built.
          Form1.closed = false;
          Config.Load();
        }
      }
      finally
      {
        Config.FileName = saved;
        // Leaves a default Config so later tests do not inherit these bounds.
        Config.cfg = new Config();
      }
    }
  }

  public class RefusingDeviceTests
  {
    [Fact]
    public void Pages_ShowTheirErrorTextsWhenTheDeviceRefuses()
    {
      // Every request gets the same 3-byte reply: unit 1, the request's function code with its top
      // bit set (the Modbus form of an exception reply), and an exception code.
      using (var meter = new FakeMeter(r => new byte[] { 1, (byte)(r[1] | 0x80), 2 }))
      {
        // The TCP transport is opened directly without Form1, and the pages are built standalone.
        Modbus.transport = Modbus.tcpTransport;
        Config.cfg.autoscan = true;
        Modbus.transport.Open(meter.Address);
        Assert.Equal(Locale.DIO.ReadDioInfoErr, Assert.Throws<IOException>(() => new DIO().ReadInfo()).Message);
        var time = ProgramRun.Later(new Controls.Service.TimeControl());
        time.ReadTime();
        time.UpdateTime();
        // The time page shows its error label instead of throwing.
        Assert.True(ProgramRun.Get<Label>(time, "lbTimeErr").Visible);
        var rstp = ProgramRun.Later(new Controls.Diagnostic.RSTP());
        rstp.ReadStatus();
        rstp.Print();
        Assert.Equal(Locale.Diagnostic.DiagnosticUnsupported, ProgramRun.Get<RichTextBox>(rstp, "rtbStatus").Text);
        Modbus.transport.Close();
      }
    }
  }
}
