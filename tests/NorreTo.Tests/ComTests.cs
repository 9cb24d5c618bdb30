/*
 * Exercises the serial path, from a failing and then a working device scan to a Modbus request,
 * and checks that a CSD dialog whose port fails to open is left as it was. Both tests replace the
 * static Config.cfg and Modbus.transport, so they depend on the assembly's non-parallel test runs.
 */
using System.Windows.Forms;
using NorreTo;
using Xunit;

namespace NorreTo.Tests
{
  public class ComTests
  {
    [Fact]
    public void Com_FindsTheMeterOnItsPortAndTalksModbusRtu()
    {
      using (var meter = new MeterProcess(true))
      {
        // A port name that cannot exist comes first, so the scan must return null and leave an
        // error text.
        Config.cfg = new Config { connect = ConnectType.COM, com = "/dev/no-such-port" };
        Modbus.transport = Modbus.comTransport;
        Assert.Null(Modbus.comTransport.UpdateDeviceList());
        Assert.NotEqual("", Modbus.comTransport.error);

        Config.cfg.com = meter.Address;
        Assert.Equal(meter.Address + " TALBEZO S/N 12345", Modbus.comTransport.UpdateDeviceList()[0]);
        // Device.Paths[0] is filled by the scan just above, so that scan has to come first.
        Assert.True(Device.Open(Modbus.transport, Device.Paths[0]));
        Modbus.Authorize();
        // Request returns the reply length; 61 * 4 + 5 = 249 bytes is expected for this request.
        Assert.Equal(61 * 4 + 5, Modbus.Request(new byte[] { 1, 0x66, 0x00, 0x80, 0x00, 61 }));
        Config.cfg.comAddr = 2;
        // After comAddr changes to 2, the same request must end in an IOException rather than a
        // reply.
        Assert.Throws<System.IO.IOException>(() => Modbus.Request(new byte[] { 1, 0x66, 0x00, 0x80, 0x00, 61 }));
        Device.Close(Modbus.transport);
      }
    }

    [Fact]
    public void Csd_APortThatFailsToOpenLeavesTheDialogAsBefore()
    {
      Config.cfg = new Config { com = "/dev/no-such-port", addTimeout = 7 };
      using (var csd = new CSD())
      {
        csd.Show();
        var connect = ProgramRun.Get<Button>(csd, "btConnect");
        // The empty timeout text must not reach Config: after the failed connect addTimeout is
        // still 7.
        ProgramRun.Get<TextBox>(csd, "tbRxTimeout").Text = "";
        connect.PerformClick();
        Assert.Equal(Locale.Settings.BtConnect, connect.Text);
        Assert.True(connect.Enabled);
        Assert.True(ProgramRun.Get<Control>(csd, "udCOM").Enabled);
        Assert.Equal(7u, Config.cfg.addTimeout);
        csd.Close();
      }
      // Resets the shared configuration for the tests that follow.
      Config.cfg = new Config();
    }
  }
}
