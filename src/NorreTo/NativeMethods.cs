/*
 * Declares the setupapi, hid, user32 and kernel32 entry points that device enumeration and the HID
 * transport call through P/Invoke, together with the COMMTIMEOUTS layout and a string hash
 * extension. SetLastError = true on most imports lets callers read the failure code through
 * Marshal after each call, which Kernel32.ThrowLastErrorException relies on.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace NorreTo
{
  static class NativeMethods
  {
    internal const uint WM_SETREDRAW = 0x000B;

    /// <summary>
    /// Sequential layout keeps the five 32-bit fields in the order the native COMMTIMEOUTS
    /// structure expects when it is passed by ref to SetCommTimeouts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct Commtimeouts
    {
      public Int32 ReadIntervalTimeout;
      public Int32 ReadTotalTimeoutMultiplier;
      public Int32 ReadTotalTimeoutConstant;
      public Int32 WriteTotalTimeoutMultiplier;
      public Int32 WriteTotalTimeoutConstant;
    }

    [DllImport("setupapi.dll", SetLastError = true)]
    internal static extern bool SetupDiDestroyDeviceInfoList(IntPtr hDevInfo);

    [DllImport("setupapi.dll", SetLastError = true)]
    internal static extern bool SetupDiEnumDeviceInterfaces(IntPtr hDevInfo, IntPtr pDeviceInfoData,
        ref Guid guid, uint dw, ref DeviceInterface DeviceInterfaceData);

    /// <summary>
    /// Binds the ANSI export; the returned device information set handle must later be released
    /// with SetupDiDestroyDeviceInfoList.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true)]
    internal static extern IntPtr SetupDiGetClassDevsA(ref Guid ClassGuid, IntPtr sEnumerator,
        IntPtr hWndParent, uint dwFlags);

    /// <summary>
    /// Binds the wide-character export, which matches the Unicode Path field of
    /// DeviceInterfaceDetail; the size argument is the byte size of the detail buffer the caller
    /// passes.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true)]
    internal static extern bool SetupDiGetDeviceInterfaceDetailW
    (
        IntPtr hDevInfo,
        ref DeviceInterface DeviceInterfaceData,
        ref DeviceInterfaceDetail DeviceInterfaceDetailData,
        uint dwDeviceInterfaceDetailDataSize,
        ref uint dwRequiredSize,
        IntPtr DeviceInfoData
    );

    [DllImport("hid.dll", SetLastError = true)]
    internal static extern uint HidD_GetHidGuid(out Guid HidGuid);

    [DllImport("hid.dll", SetLastError = true)]
    internal static extern bool HidD_GetAttributes(SafeFileHandle hDevice, ref HidAttributes Attributes);

    [DllImport("hid.dll", SetLastError = true)]
    internal static extern bool HidD_GetProductString(SafeFileHandle hidDeviceObject, byte[] buffer, int bufferLength);

    [DllImport("hid.dll", SetLastError = true)]
    internal static extern bool HidD_GetSerialNumberString(SafeFileHandle hidDeviceObject, byte[] buffer, int bufferLength);

    /// <summary>
    /// The caller owns the preparsed-data pointer returned here and must release it with
    /// HidD_FreePreparsedData once HidP_GetCaps has read it.
    /// </summary>
    [DllImport("hid.dll", SetLastError = true)]
    internal static extern bool HidD_GetPreparsedData(SafeFileHandle hDevice, out IntPtr hData);

    [DllImport("hid.dll", SetLastError = true)]
    internal static extern bool HidD_FreePreparsedData(IntPtr hData);

    [DllImport("hid.dll", SetLastError = true)]
    internal static extern bool HidP_GetCaps(IntPtr hData, out HidCapabilitites capabilities);

    [DllImport("hid.dll", SetLastError = true)]
    internal static extern bool HidD_SetFeature(SafeFileHandle hDevice,             //  In      Handle to device
        IntPtr ReportBuffer,         //  In      Feature report buffer pointer
        uint ReportBufferLength);    //  In      Length of buffer in bytes

    [DllImport("hid.dll", SetLastError = true)]
    internal static extern bool HidD_GetInputReport(SafeFileHandle hDevice,          //  In      Handle to device
        Byte[] Data,              //  Out     Report buffer
        int DataLen);            //  In      Size of report to retrieve

    [DllImport("hid.dll", SetLastError = true)]
    internal static extern bool HidD_SetOutputReport(SafeFileHandle hDevice,        //  In      Handle to device
        Byte[] Data,           //  In/Out  Buffer containing report id and report; length must include
        int DataLen);         //  In      Number bytes to output.  This parameter must include the number
    //          of bytes in the report data plus 1 for the report ID

    [DllImport("user32.dll")]
    internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    [DllImport("kernel32.dll", SetLastError = true)]
    internal static extern uint GetLastError();

    [DllImport("kernel32.dll", SetLastError = true)]
    internal static extern SafeFileHandle CreateFile(string lpFileName,
        uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes,
        uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    internal static extern bool SetCommTimeouts(SafeFileHandle hFile, ref Commtimeouts
        lpCommTimeouts);

    /// <summary>
    /// Reads the string's UTF-16 text as 32-bit words of two characters each and feeds alternate
    /// words into two running hashes that start from the same seed, then combines them with a fixed
    /// multiplier. For a 6-character string the loop runs once with i = 6, taking words 0 and 1; i
    /// then drops to 2, which ends the loop, and the tail step mixes word 2, which holds characters
    /// 4 and 5.
    /// </summary>
    internal unsafe static int GetHashCode32(this string s)
    {
      fixed (char* str = s)
      {
        int hash = 352654597;
        int hash2 = hash;
        // The fixed pointer reads the string in place, so for an odd length the last word read
        // also covers the string's terminating null character.
        int* numPtr = (int*)str;
        int i = s.Length;
        for (; i > 2; i -= 4)
        {
          hash = ((((hash << 5) + hash) + (hash >> 27)) ^ numPtr[0]);
          hash2 = ((((hash2 << 5) + hash2) + (hash2 >> 27)) ^ numPtr[1]);
          numPtr += 2;
        }
        if (i > 0)
        {
          hash = ((((hash << 5) + hash) + (hash >> 27)) ^ numPtr[0]);
        }
        return (hash + (hash2 * 0x5d588b65));
      }
    }
  }
}
