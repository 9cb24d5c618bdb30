/*
 * Calls the native HID functions through NativeMethods. GetHidGuid returns the HID interface class
 * GUID, and GetHidAttributes fills a HidAttributes with the vendor, product and version numbers of
 * a device handle that is already open. HidCapabilitites copies the native capability layout for
 * marshalling.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace NorreTo
{
  /// <summary>
  /// HIDD_ATTRIBUTES.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct HidAttributes
  {
    public int Size;
    public ushort VendorId;
    public ushort ProductId;
    public ushort VersionNumber;
  }

  /// <summary>
  /// HIDP_CAPS.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct HidCapabilitites
  {
    public ushort Usage;
    public ushort UsagePage;
    public ushort InputReportByteLength;
    public ushort OutputReportByteLength;
    public ushort FeatureReportByteLength;
    /// <summary>
    /// Reserved must stay a by-value array of exactly 17 ushorts, or every count after it moves off
    /// its native offset.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
    public ushort[] Reserved;
    public ushort NumberLinkCollectionNodes;
    public ushort NumberInputButtonCaps;
    public ushort NumberInputValueCaps;
    public ushort NumberInputDataIndices;
    public ushort NumberOutputButtonCaps;
    public ushort NumberOutputValueCaps;
    public ushort NumberOutputDataIndices;
    public ushort NumberFeatureButtonCaps;
    public ushort NumberFeatureValueCaps;
    public ushort NumberFeatureDataIndices;
  }

  internal static class Hid
  {
    public static Guid GetHidGuid()
    {
      Guid guid;
      NativeMethods.HidD_GetHidGuid(out guid);
      return guid;
    }

    public static HidAttributes GetHidAttributes(SafeFileHandle device)
    {
      var attributes = new HidAttributes();
      // Size holds the marshalled length before the call. An int and three ushorts make 10 bytes,
      // and the int's alignment pads them to 12.
      attributes.Size = Marshal.SizeOf(attributes);
      NativeMethods.HidD_GetAttributes(device, ref attributes);
      return attributes;
    }
  }
}
