using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NorreTo;

namespace NorreTo.Tests
{
  /// <summary>
  /// A device on 127.0.0.1 for the transport tests: it answers the text handshake, then passes
  /// each Modbus frame (without CRC) to the handler and sends back its reply with a CRC. A null
  /// reply sends nothing; Raw replies go out as they are. With a Pause (ms), the rest of a reply
  /// follows its first byte that much later.
  /// </summary>
  sealed class FakeMeter : IDisposable
  {
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly Func<byte[], byte[]> handler;
    public bool Raw;
    public int Pause;

    public FakeMeter(Func<byte[], byte[]> handler)
    {
      this.handler = handler;
      listener.Start();
      new Thread(Serve) { IsBackground = true }.Start();
    }

    public string Address { get { return "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

    void Serve()
    {
      try
      {
        while (true)
        {
          using (var client = listener.AcceptTcpClient())
          {
            var stream = client.GetStream();
            var buf = new byte[512];
            int n = stream.Read(buf, 0, buf.Length);
            if (Encoding.ASCII.GetString(buf, 0, n) == "POST modbus\r\n")
            {
              var ok = Encoding.ASCII.GetBytes("POST modbus OK\r\n");
              stream.Write(ok, 0, ok.Length);
              n = 0;
            }
            while (true)
            {
              while (n < 4 || Modbus.CRC(buf, n) != 0)
              {
                int r = stream.Read(buf, n, buf.Length - n);
                if (r == 0) break;
                n += r;
              }
              if (n < 4) break;
              var request = new byte[n - 2];
              Array.Copy(buf, request, n - 2);
              n = 0;
              var reply = handler(request);
              if (reply == null) continue;
              if (!Raw) reply = WithCrc(reply);
              int first = Pause > 0 ? 1 : 0;
              stream.Write(reply, 0, first);
              Thread.Sleep(Pause);
              stream.Write(reply, first, reply.Length - first);
            }
          }
        }
      }
      catch (Exception)
      {
      }
    }

    public static byte[] WithCrc(byte[] frame)
    {
      var result = new byte[frame.Length + 2];
      frame.CopyTo(result, 0);
      ushort crc = Modbus.CRC(frame, frame.Length);
      result[frame.Length] = (byte)crc;
      result[frame.Length + 1] = (byte)(crc >> 8);
      return result;
    }

    public void Dispose()
    {
      listener.Stop();
    }
  }
}
