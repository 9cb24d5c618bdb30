/*
 * Starts meter.py under python3 with a temporary copy of meter.json, which the device callback may
 * rewrite first. The meter listens on a free loopback port, or on a pseudo-terminal whose path it
 * prints first. Root is found once by walking up from the test binaries. The TCP constructor waits
 * until a connection succeeds, and Dispose kills the process if it is still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace NorreTo.Tests
{
  /// <summary>
  /// Runs the meter stand-in (stubs/meter/meter.py) with a device file for one test: on a TCP port
  /// of 127.0.0.1, or on a pseudo-terminal (Address is then the pty path).
  /// </summary>
  sealed class MeterProcess : IDisposable
  {
    public static readonly string Root = FindRoot();
    readonly Process process;
    public readonly string Address;

    static string FindRoot()
    {
      // Walks to parent directories until one holds stubs/meter. Past the file-system root
      // GetDirectoryName returns null, and Path.Combine then throws.
      var dir = AppDomain.CurrentDomain.BaseDirectory;
      while (!Directory.Exists(Path.Combine(dir, "stubs", "meter"))) dir = Path.GetDirectoryName(dir);
      return dir;
    }

    public MeterProcess(bool pty = false, Func<string, string> device = null)
    {
      var json = File.ReadAllText(Path.Combine(Root, "stubs", "meter", "meter.json"));
      var file = Path.GetTempFileName();
      File.WriteAllText(file, device == null ? json : device(json));
      int port = 0;
      if (!pty)
      {
        // Port 0 makes the OS pick a free port. The listener is stopped so the script can bind
        // that port.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
      }
      var info = new ProcessStartInfo("/usr/bin/python3",
          Path.Combine(Root, "stubs", "meter", "meter.py") + (pty ? " --pty " : " --tcp " + port + " ") + file)
      { UseShellExecute = false, RedirectStandardOutput = true };
      // LD_PRELOAD is removed from the child's environment only.
      info.EnvironmentVariables.Remove("LD_PRELOAD");
      process = Process.Start(info);
      if (pty)
      {
        // In pty mode the first line the script prints is taken as the address.
        Address = process.StandardOutput.ReadLine().Trim();
        return;
      }
      Address = "127.0.0.1:" + port;
      // Tries up to 100 times, 50 ms apart, about 5 s in all. If no connection succeeds, the
      // constructor returns anyway.
      for (int i = 0; i < 100; i++)
      {
        try
        {
          using (new TcpClient("127.0.0.1", port)) return;
        }
        catch (SocketException)
        {
          Thread.Sleep(50);
        }
      }
    }

    public void Dispose()
    {
      if (process.HasExited) return;
      process.Kill();
      process.WaitForExit();
    }
  }
}
