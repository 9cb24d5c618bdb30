/*
 * Declares COM interop for the shell's drag-image helper. A new DragDropHelper creates the COM
 * object with that GUID, and casting it to IDropTargetHelper reaches its methods.
 */
using System;
using System.Runtime.InteropServices;
using IDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace NorreTo
{
  [StructLayout(LayoutKind.Sequential)]
  public struct Win32Point
  {
    public int x;
    public int y;
  }

  /// <summary>
  /// The shell's helper that draws the drag image over a drop target.
  /// </summary>
  [ComImport, Guid("4657278B-411B-11D2-839A-00C04FD918D0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IDropTargetHelper
  {
    /// <summary>
    /// Keep these methods in this order: an IUnknown-based import binds each method to a vtable
    /// slot by its position in the declaration.
    /// </summary>
    void DragEnter(IntPtr hwndTarget, IDataObject dataObject, ref Win32Point pt, int effect);
    void DragLeave();
    void DragOver(ref Win32Point pt, int effect);
    void Drop(IDataObject dataObject, ref Win32Point pt, int effect);
    void Show(bool show);
  }

  [ComImport, Guid("4657278A-411B-11D2-839A-00C04FD918D0")]
  public class DragDropHelper
  {
  }
}
