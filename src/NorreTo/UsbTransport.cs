/*
 * Moves 64-byte HID reports between the program and a device through an overlapped FileStream, and
 * builds the list of usable devices. ReadAsync and WriteAsync start a transfer and block on
 * IOEvent. A 100 ms timer counts IOTimeout down and closes the handle when the budget runs out,
 * and the completion callbacks or the timer then set IOResult and signal the event. ReadModbus and
 * WriteModbus split one Modbus frame across numbered reports, all of which pass through the single
 * HIDData buffer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Data.OleDb;

namespace NorreTo
{
  public class UsbTransport : ITransport
  {
    private SafeFileHandle hDevice;
    /// <summary>
    /// Holds one report, with the report ID in byte 0; every transfer reads into or writes from
    /// this same array.
    /// </summary>
    private readonly byte[] HIDData;        // DATA[64]

    // timer
    private int IOTimeout;
    /// <summary>
    /// IOStarted, IOResult and IOTimeout are shared between the calling thread, the completion
    /// callbacks and the timer thread.
    /// </summary>
    private bool IOStarted;
    private bool IOResult;
    private readonly ManualResetEvent IOEvent;
    private FileStream IOStream;
    private readonly AsyncCallback ReadCallback;
    private readonly AsyncCallback WriteCallback;
    private readonly System.Threading.Timer timer;

    private int ReadTimeout = 500;
    private readonly int ReadTimeoutDefault = 500;

    public UsbTransport()
    {
      hDevice = null;

      HIDData = new byte[64];

      ReadCallback = new AsyncCallback(ReadCompleted);
      WriteCallback = new AsyncCallback(WriteCompleted);
      IOEvent = new ManualResetEvent(false);

      AutoResetEvent autoEvent = new AutoResetEvent(false);
      IOStarted = false;
      timer = new System.Threading.Timer(new TimerCallback(ProcessIOTimer), autoEvent, 0, 100);
    }

    private void ProcessIOTimer(Object stateInfo)
    {
      if (IOStarted)
      {
        // With the default 500 ms, the fifth tick reaches zero; because the first tick can fall
        // anywhere within 100 ms of the start, a transfer actually gets roughly 400 to 500 ms.
        IOTimeout -= 100;
        if (IOTimeout <= 0)
        {
          IOResult = false;
          IOStarted = false;
          // Closing the handle and setting the event release the waiting caller, which then sees
          // IOResult false and, later, a null hDevice.
          Close();
          IOEvent.Set();
        }
      }
    }

    // create device Handle
    public bool Open(string devicePath)
    {
      // Any previous handle is released first; the device is opened exclusively, so the open fails
      // while another handle holds it.
      Close();
      try
      {
        hDevice = Kernel32.CreateFile(devicePath);
        IOStream = new FileStream(hDevice, FileAccess.ReadWrite, 64, true);
      }
      catch
      {
        return false;
      }
      return true;
    }

    public void Close()
    {
      try
      {
        if (hDevice != null)
        {
          hDevice.Close();
          IOStream.Close();
        }
      }
      catch { }
      // A null hDevice is the closed marker that UpdateDeviceList checks after a transfer that may
      // have timed out.
      hDevice = null;
    }

    private void ReadCompleted(IAsyncResult iResult)
    {
      try
      {
        IOStream.EndRead(iResult);
        IOResult = true;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.ToString());
      }
      IOStarted = false;
      IOEvent.Set();
    }

    private void WriteCompleted(IAsyncResult iResult)
    {
      try
      {
        IOStream.EndWrite(iResult);
        IOResult = true;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.ToString());
      }
      IOStarted = false;
      IOEvent.Set();
    }

    private bool ReadAsync()
    {
      IOTimeout = ReadTimeout;
      IOResult = false;
      IOStarted = true;
      IOEvent.Reset();
      try
      {
        IOStream.BeginRead(HIDData, 0, 64, ReadCallback, null);
        // The wait is 100 ms longer than the budget, so the timer's countdown normally ends it
        // first; if BeginRead throws, the result is false.
        IOEvent.WaitOne(ReadTimeout + 100);
      }
      catch
      {
        IOResult = false;
        IOStarted = false;
      }
      return IOResult;
    }

    private bool WriteAsync()
    {
      IOTimeout = ReadTimeout;
      IOResult = false;
      IOStarted = true;
      IOEvent.Reset();
      try
      {
        IOStream.BeginWrite(HIDData, 0, 64, WriteCallback, null);
        IOEvent.WaitOne(ReadTimeout + 100);
      }
      catch
      {
        IOResult = false;
        IOStarted = false;
      }
      return IOResult;
    }

    /// <summary>
    /// Returns true only when no mutex with this name exists; an existing mutex, or any error other
    /// than not-found, returns false and leaves a reason in Device.UsbLockStatus.
    /// </summary>
    private bool CheckMutex(string name)
    {
      Device.UsbLockStatus = "";
      Mutex m;
      try
      {
        m = Mutex.OpenExisting(name);
      }
      catch (WaitHandleCannotBeOpenedException)
      {
        return true;
      }
      catch (UnauthorizedAccessException ex)
      {
        Trace.WriteLine(ex.Message);
        Device.UsbLockStatus = "UnauthorizedAccessException!";
        return false;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.Message + " " + name);
        Device.UsbLockStatus = ex.Message + " " + name;
        return false;
      }
      if (m != null) // mutex exist!
      {
        m.Close();
        Device.UsbLockStatus = Locale.IO.UsbLocked;
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns false only when the device answered the boot-flag query and is not in boot mode; a
    /// failed exchange, or a reply of 2 then 0x55 in bytes 2 and 3, returns true so the caller
    /// skips the device.
    /// </summary>
    private bool CheckBootMode()
    {
      ClearBuffer();
      HIDData[0] = 1;         // report number is always 1
      HIDData[1] = 0xff;
      HIDData[2] = 2; // get bootflag
      if (!WriteAsync())
      {
        return true;
      }
      if (!ReadAsync())
      {
        return true;
      }
      if ((HIDData[2] == 2) && (HIDData[3] == 0x55))
      {
        ClearBuffer();
        HIDData[0] = 1;
        HIDData[1] = 0xff;
        HIDData[2] = 3; // exit bootmode
        // A timed-out write has closed the stream through the timer, so only a sent one is flushed.
        if (WriteAsync())
          IOStream.Flush();
        return true;
      }
      return false;
    }

    private string[] FindDevices(ushort vendorId, List<ushort> productId)
    {
      List<string> hidDevicePathName = new List<string>();
      Guid hidGuid = Hid.GetHidGuid();
      string[] devicePathName = SetupApi.GetDevicePaths(hidGuid);
      SafeFileHandle deviceHandle;
      foreach (string path in devicePathName)
      {
        if (Kernel32.TryCreateFile(path, out deviceHandle))
        {
          HidAttributes attributes = Hid.GetHidAttributes(deviceHandle);
          if (attributes.VendorId == vendorId && productId.IndexOf(attributes.ProductId) != -1)
          {
            hidDevicePathName.Add(path);  // add for check serial number later
          }
          deviceHandle.Close();
        }
      }
      return hidDevicePathName.ToArray();
    }

    public string[] UpdateDeviceList()
    {
      // Infos and InfoTables are cleared first and stay null if the method returns null early.
      Device.Paths = null;
      Device.Infos = null;
      Device.InfoTables = null;

      byte[] usbBytes = new byte[256];

      Close();
      Device.Paths = FindDevices(Device.VendorId, Device.USBTypes);

      List<string> displayList = new List<string>();
      List<string> deviceList = new List<string>();
      List<int> usbTypes = new List<int>();
      List<Device.TALBEZOInfo> infoList = new List<Device.TALBEZOInfo>();
      List<DataTable> infoTableList = new List<DataTable>();

      if (!CheckMutex("ESGLOBALUSBMUTEX")) return null;

      if ((Device.Paths == null) || (Device.Paths.Length == 0))
      {
        return null;
      }
      foreach (string path in Device.Paths)
      {
        // The mutex name is the path upper-cased with every ? and backslash removed, so
        // \\?\hid#vid_1234 becomes HID#VID_1234.
        if (!CheckMutex(path.ToUpper().Replace("?", "").Replace("\\", "")))
        {
          continue;
        }
        if (Open(path))// check available HID
        {
          IntPtr lpData = new IntPtr();
          if (NativeMethods.HidD_GetPreparsedData(hDevice, out lpData) == true)
          {
            HidCapabilitites caps;
            bool capsOk = NativeMethods.HidP_GetCaps(lpData, out caps);
            NativeMethods.HidD_FreePreparsedData(lpData);
            if (!capsOk || (caps.InputReportByteLength != 64) || (caps.OutputReportByteLength != 64))
            {
              Close();
              continue;
            }
          }
          else
          {
            Close();
            Program.ErrorMessage("Error GetPreparsedData");
            continue;
          }
          if (CheckBootMode())
          {
            Close();
            continue;
          }
          // A timed-out transfer inside CheckBootMode has already closed the handle through the
          // timer, so the device is skipped.
          if (hDevice == null)
          {
            continue;
          }

          Array.Clear(usbBytes, 0, usbBytes.Length);
          // The buffer is cleared first, so after UTF-16 decoding the trailing zeros can be
          // trimmed from the product name.
          NativeMethods.HidD_GetProductString(hDevice, usbBytes, 256);
          string usbTypeName = "";
          DataTable usbES;
          Device.TALBEZOInfo info;
          Device.GetInfo(out usbES, out info);
          Close();
          // A device is accepted only when its info table has at least two rows; row 1, column 1
          // supplies the serial number that is shown.
          if (usbES.Rows.Count >= 2)
          {
            string usbSN = " S/N " + usbES.Rows[1][1].ToString();
            usbTypeName = Encoding.Unicode.GetString(usbBytes).Trim('\0');
            deviceList.Add(path);
            infoList.Add(info);
            infoTableList.Add(usbES);

            int idx = Device.Names.IndexOf(usbTypeName);
            if (idx >= 0)
              usbTypes.Add(Device.USBTypes[idx]);
            else
              usbTypes.Add(0xffff);
            displayList.Add(usbTypeName + usbSN);
            Close();
          }
        }
      }
      // Paths, Infos, InfoTables and the returned display list are filled in the same order, so
      // one index selects the same device in all four.
      Device.Paths = deviceList.ToArray();
      Device.Infos = infoList.ToArray();
      Device.InfoTables = infoTableList.ToArray();
      return displayList.ToArray();
    }


    public void SetReadTimeout(int ms)
    {
      ReadTimeout = ms;
    }

    public void ResetReadTimeout()
    {
      ReadTimeout = ReadTimeoutDefault;
    }

    private void ClearBuffer()
    {
      for (int i = 0; i < HIDData.Length; i++)
      {
        HIDData[i] = 0;
      }
    }

    /// <summary>
    /// The first report must have sequence byte 1 equal to 0, a little-endian length in bytes 2-3,
    /// and data from byte 4; each later report carries the next sequence number and data from byte
    /// 2. A length of 100 takes 60 bytes from the first report and 40 from the second, which is
    /// numbered 1. bytes must hold up to 256 bytes.
    /// </summary>
    public bool ReadModbus(byte[] bytes, out int count)
    {
      bool ret;
      int readIx = 0, startIx, dataLength, ix2, skipIx;
      count = 0;
      ClearBuffer();
      HIDData[0] = 2;
      ret = ReadAsync();
      if (ret == false) return false;
      if (HIDData[1] != 0) return false;
      skipIx = 0;
      dataLength = HIDData[3];
      dataLength <<= 8;
      dataLength += HIDData[2];
      startIx = 4;
      if ((dataLength > 256) || (dataLength < 5)) return false;
      do
      {
        for (ix2 = startIx; ix2 < 64; ix2++)
        {
          bytes[readIx++] = HIDData[ix2];
          if (readIx >= dataLength)
          {
            // Running the Modbus CRC over a frame that ends with its own CRC gives 0, so any other
            // value rejects the frame.
            if (Modbus.CRC(bytes, dataLength) != 0) return false;
            count = dataLength;
            return true;
          }
        }
        ClearBuffer();
        HIDData[0] = 2;
        ret = ReadAsync();
        if (ret == false) break;
        skipIx++;
        if (skipIx != HIDData[1]) break;
        startIx = 2;
      } while (readIx < dataLength);
      return false;
    }

    /// <summary>
    /// Sends output reports with ID 1 and a sequence number in byte 1 that starts at 0; the first
    /// report also holds count little-endian in bytes 2-3 and data from byte 4, and later reports
    /// carry data from byte 2, zero-padded. For 100 bytes, report 0 carries 60 and report 1 carries
    /// 40. A count of 0 sends nothing and returns true.
    /// </summary>
    public bool WriteRAW(byte[] bytes, int count)
    {
      int argsIx = 0;
      int dataIx;
      int ix2;
      bool ret;
      ClearBuffer();
      HIDData[0] = 1;
      HIDData[1] = 0;
      HIDData[2] = (byte)count;
      HIDData[3] = (byte)(count >> 8);
      dataIx = 4;
      while (argsIx < count)
      {
        for (ix2 = dataIx; ix2 < 64; ix2++)
        {
          if (argsIx < count) HIDData[ix2] = bytes[argsIx++];
          else HIDData[ix2] = 0;
        }
        ret = WriteAsync();
        if (ret == false) return false;
        dataIx = 2;
        HIDData[1]++;
      }
      return true;
    }

    public bool WriteModbus(byte[] bytes, int count)
    {
      // Two CRC bytes are appended low byte first, so a count of up to 254 stays within
      // ReadModbus's 256-byte limit; the caller's array must have room for them and is changed.
      if ((count < 2) || (count > 254)) return false;
      ushort crc = Modbus.CRC(bytes, count);
      bytes[count++] = (byte)crc;
      bytes[count++] = (byte)(crc >> 8);
      return WriteRAW(bytes, count);
    }
  }
}
