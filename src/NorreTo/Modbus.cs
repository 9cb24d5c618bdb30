using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace NorreTo
{
  /// <summary>
  /// Modbus RTU requests over the active transport.
  /// </summary>
  public static class Modbus
  {
    public static UsbTransport usbTransport = new UsbTransport();
    public static TCPTransport tcpTransport = new TCPTransport();
    public static ComTransport comTransport = new ComTransport();
    public static ITransport transport = usbTransport;

    /// <summary>
    /// The last reply of Request.
    /// </summary>
    public static byte[] data = new byte[256];
    public static bool scanWndProcEnabled;
    public static long bytesSent, bytesRead;

    private static readonly object sync = new object();

    /// <summary>
    /// CRC-16/MODBUS (polynomial 0xA001 reflected, start 0xFFFF). Over a frame that ends with its
    /// own CRC, low byte first, the result is 0.
    /// </summary>
    public static ushort CRC(byte[] data, int count)
    {
      ushort crc = 0xFFFF;
      for (int i = 0; i < count; i++)
      {
        crc ^= data[i];
        for (int j = 0; j < 8; j++)
          crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
      }
      return crc;
    }

    /// <summary>
    /// Sends the request in buffer[0..count) and returns the reply in the same buffer, count
    /// being its length with the CRC. The buffer needs room for the request's two CRC bytes.
    /// </summary>
    public static void Transaction(byte[] buffer, ref int count)
    {
      lock (sync)
      {
        if (!transport.WriteModbus(buffer, count))
          throw new IOException(Locale.IO.ModbusErrWrite);
        bytesSent += count + 2;
        if (!transport.ReadModbus(buffer, out count) || count == 0)
          throw new IOException(Locale.IO.ModbusErrRead);
        bytesRead += count;
        if (CRC(buffer, count) != 0)
          throw new IOException(Locale.IO.ModbusErrCRC);
      }
    }

    /// <summary>
    /// Returns the reply length; the reply is in data.
    /// </summary>
    public static int Request(byte[] request)
    {
      lock (sync)
      {
        int count = request.Length;
        request.CopyTo(data, 0);
        Transaction(data, ref count);
        return count;
      }
    }

    /// <summary>
    /// Runs a long operation with the wait cursor and shows the text it returns, if any, or the
    /// message of the exception it throws as an error.
    /// </summary>
    public static void RunProcess(Func<string> process)
    {
      string message;
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        message = process();
      }
      catch (Exception e)
      {
        Cursor.Current = Cursors.Default;
        Program.ErrorMessage(e.Message);
        return;
      }
      Cursor.Current = Cursors.Default;
      if (message != "")
        Program.Message(message, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Logs in at Config.cfg.accessLevel: the device hands out a one-time key, which is sent back
    /// encrypted with the password as Passwords does (AES-128-CBC, key MD5 of the password).
    /// </summary>
    public static void Authorize()
    {
      if (Request(new byte[] { 0x01, 0x64, 0x00, 0x08, 0x00, 0x08 }) != 16 + 5)
        throw new IOException(Locale.IO.AuthFiled + "\r\n" + Locale.IO.AuthErrKeyReq);

      byte[] req = new byte[7 + 18];
      new byte[] { 0x01, 0x65, 0x00, 0x08, 0x00, 0x09, 0x12, (byte)Config.cfg.accessLevel, 0x00 }.CopyTo(req, 0);
      Aes aes = Aes.Create();
      aes.KeySize = 128;
      aes.Padding = PaddingMode.None;
      aes.Mode = CipherMode.CBC;
      byte[] key = MD5.Create().ComputeHash(Encoding.Default.GetBytes(Config.cfg.pass));
      aes.CreateEncryptor(key, Enumerable.Repeat((byte)90, 16).ToArray()).TransformBlock(data, 3, 16, req, 9);

      int count = Request(req);
      if (count == 8) return;
      string error = Locale.IO.AuthFiled;
      if (count == 5 && (data[1] & 0x80) != 0)
      {
        if (data[2] == 1) error += "\r\n" + Locale.IO.AuthErrLevel;
        if (data[2] == 2) error += "\r\n" + Locale.IO.AuthErrPass;
        if (data[2] == 3) error += "\r\n" + Locale.IO.AuthErrKeyTimeout;
        if (data[2] == 4) error += "\r\n" + Locale.IO.AuthErrTryCount;
      }
      throw new IOException(error);
    }

    /// <summary>
    /// Sets the display units from the ratios and unit prefixes of the device info. The scales
    /// turn the device's secondary values (waveform samples, nominal-based limits) into the
    /// displayed units.
    /// </summary>
    public static void ReadUnits()
    {
      MetersID.UpdateUnits(Device.info.KU, Device.info.KI, Device.info.unitU, Device.info.unitI, Device.info.unitP);
      Device.info.scaleU = Device.info.KU / Math.Pow(1000, Device.info.unitU) * MetersID.multU;
      Device.info.scaleI = Device.info.KI / Math.Pow(1000, Device.info.unitI) * MetersID.multI;
      Device.info.scaleP = Device.info.KU * Device.info.KI / Math.Pow(1000, Device.info.unitP) * MetersID.multP;
    }
  }

  public static class Transform
  {
    /// <summary>
    /// Reads a report struct from Modbus.data, starting at offset.
    /// </summary>
    public static void CreateStruct<T>(int offset, ref T value) where T : struct
    {
      GCHandle handle = GCHandle.Alloc(Modbus.data, GCHandleType.Pinned);
      try
      {
        value = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject() + offset, typeof(T));
      }
      finally
      {
        handle.Free();
      }
    }
  }
}
