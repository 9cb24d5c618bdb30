using System;
using System.Data;
using System.IO.Ports;

namespace NorreTo
{
  /// <summary>
  /// Modbus RTU over a serial port, or over the modem link of the CSD dialog. Mono never raises
  /// SerialPort.DataReceived, so replies are read with blocking reads.
  /// </summary>
  public class ComTransport : ITransport
  {
    const int ReadTimeoutDefault = 500;
    /// <summary>
    /// A pause this long after a byte ends the frame.
    /// </summary>
    const int FrameGap = 20;
    int ReadTimeout = ReadTimeoutDefault;
    SerialPort port;
    public string error = "";

    public static SerialPort ComInit(string port, int speed, ComParity parity)
    {
      var p = new SerialPort(port, speed,
          parity == ComParity.Even ? Parity.Even : parity == ComParity.Odd ? Parity.Odd : Parity.None, 8, StopBits.One);
      p.Open();
      return p;
    }

    public bool Open(string device)
    {
      Close();
      error = "";
      try
      {
        port = Config.cfg.comCsd ? CSD.port : ComInit(device, Config.cfg.comSpeed, Config.cfg.comParity);
      }
      catch (Exception e)
      {
        error = e.Message;
      }
      return port != null && port.IsOpen;
    }

    /// <summary>
    /// The modem's port belongs to the CSD dialog and stays open.
    /// </summary>
    public void Close()
    {
      if (port != null && !Config.cfg.comCsd) port.Close();
      port = null;
    }

    public string[] UpdateDeviceList()
    {
      Device.Paths = null;
      Device.Infos = null;
      Device.InfoTables = null;
      if (!Open(Config.cfg.com))
      {
        Close();
        return null;
      }
      DataTable table;
      Device.TALBEZOInfo info;
      Device.GetInfo(out table, out info);
      Close();
      // As for the other transports, row 1 must hold the serial number.
      if (table.Rows.Count < 2) return null;
      Device.Paths = new string[] { Config.cfg.com };
      Device.Infos = new Device.TALBEZOInfo[] { info };
      Device.InfoTables = new DataTable[] { table };
      return new string[] { Config.cfg.com + " " + Locale.Brand.DeviceName + " S/N " + table.Rows[1][1] };
    }

    public void SetReadTimeout(int ms)
    {
      ReadTimeout = ms;
    }

    public void ResetReadTimeout()
    {
      ReadTimeout = ReadTimeoutDefault;
    }

    /// <summary>
    /// Waits for the first bytes up to the read timeout plus addTimeout, then reads on until the
    /// frame's CRC checks or no byte comes within the frame gap plus modbusTimeout.
    /// </summary>
    public bool ReadModbus(byte[] bytes, out int count)
    {
      count = 0;
      if (port == null) return false;
      try
      {
        port.ReadTimeout = ReadTimeout + (int)Config.cfg.addTimeout;
        count = port.Read(bytes, 0, bytes.Length);
        port.ReadTimeout = FrameGap + (int)Config.cfg.modbusTimeout;
        while (count < bytes.Length && (count < 4 || Modbus.CRC(bytes, count) != 0))
          count += port.Read(bytes, count, bytes.Length - count);
      }
      catch (TimeoutException)
      {
      }
      catch (Exception e)
      {
        error = e.Message;
      }
      return count != 0;
    }

    public bool WriteRAW(byte[] bytes, int count)
    {
      if (port == null) return false;
      try
      {
        port.DiscardInBuffer();
        port.Write(bytes, 0, count);
      }
      catch (Exception e)
      {
        error = e.Message;
        return false;
      }
      return true;
    }

    public bool WriteModbus(byte[] bytes, int count)
    {
      if ((count < 2) || (count > 254)) return false;
      bytes[0] = (byte)Config.cfg.comAddr;
      ushort crc = Modbus.CRC(bytes, count);
      bytes[count++] = (byte)crc;
      bytes[count++] = (byte)(crc >> 8);
      return WriteRAW(bytes, count);
    }
  }
}
