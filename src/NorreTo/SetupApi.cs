/*
 * Lists the interface paths of every attached device in a given device interface class through
 * SetupAPI, and defines the two structures the enumeration fills. GetDevicePaths opens a device
 * information set, walks its interfaces by index, reads each path into the fixed-size detail
 * structure, and then releases the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace NorreTo
{
  internal class SetupApi
  {
    private const uint DIGCF_ALLCLASSES = 4;
    private const uint DIGCF_DEFAULT = 1;
    private const uint DIGCF_DEVICEINTERFACE = 0x10;
    private const uint DIGCF_PRESENT = 2;
    private const uint DIGCF_PROFILE = 8;

    /// <summary>
    /// GetDeviceInformationSet ({guid}) implementation.
    /// </summary>
    private static IntPtr GetDeviceInformationSet(Guid guid)
    {
      // Only devices that are currently attached are included, and the guid is read as a device
      // interface class.
      uint dwFlags =
          DIGCF_PRESENT | DIGCF_DEVICEINTERFACE;
      IntPtr hDevInfo = NativeMethods.SetupDiGetClassDevsA(ref guid, IntPtr.Zero, IntPtr.Zero, dwFlags);
      Kernel32.ThrowLastErrorException();
      return hDevInfo;
    }

    /// <summary>
    /// DestroyDeviceInformationSet (handle) implementation.
    /// </summary>
    private static void DestroyDeviceInformationSet(IntPtr handle)
    {
      NativeMethods.SetupDiDestroyDeviceInfoList(handle);
      Kernel32.ThrowLastErrorException();
    }

    /// <summary>
    /// Any exception stops the enumeration and returns the paths gathered so far, so a failure
    /// gives a shorter or empty array instead of an error.
    /// </summary>
    public static string[] GetDevicePaths(Guid guid)
    {
      List<string> list = new List<string>();
      try
      {
        uint dwIndex = 0;
        uint dwRequiredSize = 0;
        IntPtr hDevInfo = GetDeviceInformationSet(guid);
        DeviceInterface strucDevInfo = new DeviceInterface();
        DeviceInterfaceDetail structDevInfoDetail = new DeviceInterfaceDetail();
        strucDevInfo.ResetSize();
        structDevInfoDetail.ResetSize();
        // The index goes up after each call, and the loop ends when the enumeration reports no
        // item at that index; an interface whose detail call fails is skipped.
        while (NativeMethods.SetupDiEnumDeviceInterfaces(hDevInfo, IntPtr.Zero, ref guid, dwIndex++, ref strucDevInfo))
        {
          // 4100 bytes is the 4-byte cbSize plus 2048 UTF-16 characters of path.
          if (NativeMethods.SetupDiGetDeviceInterfaceDetailW(hDevInfo, ref strucDevInfo, ref structDevInfoDetail, 4100, ref dwRequiredSize, IntPtr.Zero))
          {
            list.Add(structDevInfoDetail.Path);
          }
        }
        DestroyDeviceInformationSet(hDevInfo);
      }
      catch
      {
        // Swallow any errors that might be encountered along the way
      }
      return list.ToArray();
    }
  }
}

namespace NorreTo
{
  /// <summary>
  /// SP_DEVICE_INTERFACE_DATA.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  internal struct DeviceInterface
  {
    public int cbSize;
    public Guid InterfaceClassGuid;
    public int Flags;
    public IntPtr Reserved;

    public void ResetSize()
    {
      cbSize = Marshal.SizeOf(this);
    }
  }

  /// <summary>
  /// SP_DEVICE_INTERFACE_DETAIL_DATA_W in a 4100-byte buffer.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  internal struct DeviceInterfaceDetail
  {
    public int cbSize;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
    public string Path;

    /// <summary>
    /// Windows expects the size of the fixed part: 8 on 64-bit, 6 on 32-bit.
    /// </summary>
    public void ResetSize()
    {
      cbSize = IntPtr.Size == 8 ? 8 : 6;
    }
  }
}
