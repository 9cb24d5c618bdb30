namespace NorreTo
{
  /// <summary>
  /// A link to the device (USB HID, TCP or serial port) that carries Modbus frames.
  /// </summary>
  public interface ITransport
  {
    bool Open(string device);
    void Close();
    string[] UpdateDeviceList();
    void SetReadTimeout(int ms);
    void ResetReadTimeout();
    bool ReadModbus(byte[] bytes, out int count);
    bool WriteRAW(byte[] bytes, int count);
    bool WriteModbus(byte[] bytes, int count);
  }
}
