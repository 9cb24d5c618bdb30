/*
 * Opens a device path for exclusive overlapped read/write access and turns the thread's last Win32
 * error into a .NET exception; TryCreateFile turns that throwing call into a bool result.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace NorreTo
{
  internal class Kernel32
  {
    private const uint CREATE_NEW = 1;
    private const uint CREATE_ALWAYS = 2;
    private const uint OPEN_EXISTING = 3;
    private const short FILE_ATTRIBUTE_NORMAL = 128;

    // File Shares
    private const int FILE_SHARE_DELETE = 0x00000004;
    private const int FILE_SHARE_READ = 0x00000001;
    private const int FILE_SHARE_WRITE = 0x00000002;

    private const uint FILE_FLAG_OVERLAPPED = 0x40000000;
    private const uint GENERIC_WRITE = 0x40000000;
    private const uint GENERIC_READ = 0x80000000;


    public static SafeFileHandle CreateFile(string path)
    {
      // Share mode 0 gives exclusive access, so the open fails while another handle holds the
      // device; FILE_FLAG_OVERLAPPED lets the handle back an asynchronous FileStream.
      SafeFileHandle hFile =
          NativeMethods.CreateFile(path, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero,
              OPEN_EXISTING, FILE_FLAG_OVERLAPPED, IntPtr.Zero);
      ThrowLastErrorException();
      return hFile;
    }

    public static bool TryCreateFile(string path, out SafeFileHandle handle)
    {
      bool result = true;
      try
      {
        handle = CreateFile(path);
      }
      catch (Exception)
      {
        handle = null;
        result = false;
      }
      return result;
    }


    #region Error Handeling

    public static void ThrowLastErrorException()
    {
      int hr = Marshal.GetHRForLastWin32Error();
      // 0x80070000 is the HRESULT produced for Win32 error 0, so a zero last error throws nothing.
      if (hr != unchecked((int)0x80070000))
      {
        Marshal.ThrowExceptionForHR(hr);
      }
    }

    #endregion
  }
}
