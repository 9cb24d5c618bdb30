/*
 * Finds devices on the local network and exchanges framed request/response traffic with them over
 * TCP. Each frame starts with an address byte and ends with a CRC. FindDevices broadcasts a UDP
 * query on the interface named by currentIf, runs a listener thread and a sender thread, and waits
 * for the listener to clear scan_started; ProcessRecord turns each reply into a record.
 * UpdateDeviceList keeps the records that lie in a local subnet, probes them in parallel over
 * short-lived TcpClients and sorts the results into the Device static arrays. The long-lived
 * client used by ReadModbus, WriteModbus and WriteRAW exists only after Open succeeds; Open also
 * sets the address byte that WriteModbus and Close use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Diagnostics;
using System.Threading;
using System.Net;
using System.Net.NetworkInformation;
using System.Data;
using System.Threading.Tasks;

namespace NorreTo
{
    public class TCPTransport : ITransport
    {
        const int ReadTimeoutDefault = 500;
        /// <summary>
        /// ReadTimeout starts at 500 ms without the configured extra and gains
        /// Config.cfg.addTimeout only once SetReadTimeout or ResetReadTimeout runs; Open always
        /// calls ResetReadTimeout. It bounds the connect wait in Open, the first-byte wait in
        /// ReadModbus and the total reassembly time in both read methods.
        /// </summary>
        int ReadTimeout = ReadTimeoutDefault;
        public void SetReadTimeout(int ms)
        {
            // Example: SetReadTimeout(1000) with addTimeout 250 gives 1250 ms, which lasts until
            // ResetReadTimeout or the next Open.
            ReadTimeout =  ms + (int)Config.cfg.addTimeout;
        }

        public void ResetReadTimeout()
        {
            ReadTimeout = ReadTimeoutDefault + (int)Config.cfg.addTimeout;
        }

        TcpClient client;
        /// <summary>
        /// Name of the network interface the discovery scan uses; OpenFindsocket compares it with
        /// NetworkInterface.Name and fails if no up, non-loopback interface has that name.
        /// </summary>
        public string currentIf;

        // find part
        // Create the endpoint that the socket will broadcast to.
        private IPEndPoint BroadcastEp;
        // Flag to indicate that the find scan is running.
        private bool scan_started;
        /// <summary>
        /// Filled by ProcessRecord on the listener thread and read by FindDevices after the scan;
        /// cleared at the start of each FindDevices call.
        /// </summary>
        private readonly List<IPRecord> records = new List<IPRecord>();

        /// <summary>
        /// IPv4 addresses of the chosen interface, with their masks, kept so FindDevices can drop
        /// devices outside every local subnet.
        /// </summary>
        private readonly List<UnicastIPAddressInformation> IPList = new List<UnicastIPAddressInformation>();

        /// <summary>
        /// Creates one UDP socket, bound to the interface's first IPv4 address on an ephemeral port
        /// with broadcast enabled; timeout becomes the per-receive timeout that makes ScanIp's
        /// Receive calls return. Returns false when the interface is absent, has no IPv4 address,
        /// or any call throws.
        /// </summary>
        private bool OpenFindsocket(int timeout)
        {
            bool found = false;
            NetworkInterface myNi = null;

            try
            {
                NetworkInterface[] NetIfList = NetworkInterface.GetAllNetworkInterfaces();

                foreach (NetworkInterface localInf in NetIfList)
                {
                    // Loopback and down interfaces are skipped before the name test, so a matching
                    // name on a down interface counts as not found.
                    if ((localInf.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        || (localInf.OperationalStatus != OperationalStatus.Up))
                    {
                        continue;
                    }
                    if (localInf.Name == currentIf)
                    {
                        myNi = localInf;
                        found = true;
                        break;
                    }
                }

                if (found == false)
                {
                    return false;
                }

                IPAddress myIP = System.Net.IPAddress.Parse("127.0.0.1");

                BroadcastEp = new IPEndPoint(IPAddress.Parse("255.255.255.255"), 4553);

                findSocket = null;

                IPList.Clear();
                // Every IPv4 address goes into IPList, but the socket is created and bound only
                // for the first one; later addresses still take part in the subnet filter.
                foreach (UnicastIPAddressInformation ip in myNi.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        myIP = ip.Address;

                        IPList.Add(ip);

                        if (findSocket == null)
                        {
                            findSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                            IPEndPoint ep = new IPEndPoint(myIP, 0);

                            findSocket.Bind(ep);

                            findSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);

                            findSocket.ReceiveTimeout = timeout;             // receive timeout for a single answer
                        }
                    }
                }

                if (findSocket == null)
                {
                    return false;                   
                }

                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        class IPRecord
        {
            public int index;
            public string DevName;
            public string Serial;
            public string MAC;
            public UInt32 IP;
            public UInt32 IPComparer;    // IP with other bytepacking, but bigendian
            public string IPstr;
            public string SubnetMask;
            public string Gateway;
            public bool DHCP;
            public bool DefaultName;
            public string NBName;
 
            public bool error;           // duplicate address
            public bool warning;         // no unique MAC for one address
        }
        
        /// <summary>
        /// Validates one datagram, decodes it into an IPRecord and appends it to records unless it
        /// repeats one already held. Each failed check drops the packet silently. Because buf[2]
        /// must equal rxlen and rxlen must be 50, only datagrams whose length byte is 50 get
        /// through.
        /// </summary>
        private void ProcessRecord(byte[] buf, int rxlen)
        {
            if (rxlen < 6)
            {
                return;                     // must be not less then 6 bytes
            }

            if (buf[0] != 0x45 || buf[1] != 0x53)
            {
                return;                     // must start from "ES" (0x45 0x53)
            }

            if (buf[2] != rxlen || buf[3] != 0)
            {
                return;                     // must contain packet length as low part of word, high part is absent
            }

            if (buf[4] == 0)
            {
                return;                     // zero is invalid command
            }

            if (buf[5] != 0)
            {
                return;                     // TALBEZO only responss on zero command
            }

            if ( rxlen != 50)
            {
                return;                     // allowed only one packet sort, size 50 bytes
            }

            IPRecord record = new IPRecord();

            // index equals the list position the record takes when added, since nothing is added
            // to records between here and the Add calls.
            record.index = records.Count;

            UInt32 preemble = 0;
          
            // Bytes 6..9 are read with byte 6 lowest: the loop starts at byte 9 and shifts it up
            // as each lower byte is added. Any value other than the expected constant drops the
            // packet.
            for (int i = 3; i >= 0; i--)
            {
                preemble *= 256;
                preemble += buf[6 + i];
            }

            if (preemble == 0x45535301)
            {
                record.DevName = Locale.Brand.DeviceName;
            }
            else
            {
                return;
            }

            UInt32 serial = 0;

            // Serial number from bytes 10..13, byte 10 lowest; bytes 39 30 00 00 give 12345. All
            // four bytes at 0xFF mean the serial is unset, and the locale text is stored instead.
            serial = buf[13];
            serial *= 256;
            serial += buf[12];
            serial *= 256;
            serial += buf[11];
            serial *= 256;
            serial += buf[10];

            if (serial == 0xFFFFFFFF)
            {
                record.Serial = Locale.IO.SNNotSet;
            }
            else
            {
                record.Serial = serial.ToString();
            }

            // MAC is bytes 14..19 as hyphen-separated hex, such as 00-1A-2B-3C-4D-5E; the
            // duplicate checks below compare this string.
            record.MAC = BitConverter.ToString(buf, 14, 6);

            // IP, IPComparer and IPstr all come from bytes 20..23 in wire order, with byte 20 as
            // the first octet of the dotted string.
            record.IP = buf[20];
            record.IP |= (UInt32)buf[21] << 8;
            record.IP |= (UInt32)buf[22] << 16;
            record.IP |= (UInt32)buf[23] << 24;

            record.IPComparer = (UInt32)buf[20] << 24;
            record.IPComparer |= (UInt32)buf[21] << 16;
            record.IPComparer |= (UInt32)buf[22] << 8;
            record.IPComparer |= buf[23];

            record.IPstr  = buf[20].ToString() + ".";
            record.IPstr += buf[21].ToString() + ".";
            record.IPstr += buf[22].ToString() + ".";
            record.IPstr += buf[23].ToString();

            // Mask and gateway are kept only as dotted strings, from bytes 24..27 and 28..31.
            record.SubnetMask = buf[24].ToString() + ".";
            record.SubnetMask += buf[25].ToString() + ".";
            record.SubnetMask += buf[26].ToString() + ".";
            record.SubnetMask += buf[27].ToString();

            record.Gateway = buf[28].ToString() + ".";
            record.Gateway += buf[29].ToString() + ".";
            record.Gateway += buf[30].ToString() + ".";
            record.Gateway += buf[31].ToString();

            // Any nonzero byte counts as true for these two flags.
            record.DHCP = buf[32] != 0;
            record.DefaultName = buf[33] != 0;

            record.NBName = "";
            // The name occupies at most 15 bytes from offset 34 and ends at the first space; each
            // byte maps straight to a char, so DEV1 followed by spaces gives "DEV1", and 15
            // non-space bytes give a 15-character name.
            for (int i = 0; i < 15; i++)
            {
                if (buf[34 + i] == 32)
                {
                    break;
                }
                record.NBName += ((char)buf[34+i]).ToString();
            }

            record.error = false;
            record.warning = false;

            // find not unique IP address

            foreach (IPRecord readed in records)
            {
                // The same IP under a different MAC marks both the earlier and the new record with
                // warning; the loop continues, so every earlier holder of that IP is marked.
                if (readed.IP == record.IP)
                {
                    if (readed.MAC != record.MAC)
                    {
                        // conflict
                        record.warning = true;
                        readed.warning = true;
                    }
                }

                // A record whose MAC is already held is either a repeated reply, which is dropped,
                // or differing data for that MAC. The query is broadcast three times, so one
                // device can answer more than once, and the identical-field test removes those
                // copies.
                if (readed.MAC == record.MAC)
                {
                    // data other for quivalent MAC
                    if ((readed.DevName == record.DevName)
                        && (readed.Serial == record.Serial)
                        && (readed.IP == record.IP)
                        && (readed.SubnetMask == record.SubnetMask)
                        && (readed.Gateway == record.Gateway)
                        && (readed.DHCP == record.DHCP)
                        && (readed.DefaultName == record.DefaultName)
                        && (readed.NBName == record.NBName)
                        )
                    {
                        return;
                    }

                    // Before a conflict is flagged, all held records are checked for an exact
                    // match, because the first same-MAC record met may differ while a later one
                    // equals the new reply; an exact match anywhere drops the new reply.
                    foreach (IPRecord verif in records)
                    {
                        if ((verif.MAC == record.MAC)
                            && (verif.DevName == record.DevName)
                            && (verif.Serial == record.Serial)
                            && (verif.IP == record.IP)
                            && (verif.SubnetMask == record.SubnetMask)
                            && (verif.Gateway == record.Gateway)
                            && (verif.DHCP == record.DHCP)
                            && (verif.DefaultName == record.DefaultName)
                            && (verif.NBName == record.NBName)
                            )
                        {
                            return;
                        }
                    }

                    // Only the new record and the first same-MAC record met are marked error; the
                    // record is then added and the method returns, so it is not compared with the
                    // records after that one.
                    record.error = true;        // it is bad - MAC not unique
                    readed.error = true;
                
                    records.Add(record);
                    return;
                }
            }

            // No earlier record shared the MAC, so the reply is kept, possibly with warning set
            // above.
            records.Add(record);
        }

        /// <summary>
        /// Runs on its own thread: receives replies for about 200 ms, then closes the socket and
        /// clears scan_started, the signal FindDevices waits for. Each Receive blocks up to the
        /// socket's receive timeout and throws when it expires; the exception is swallowed and the
        /// loop retries, so the window can overrun 200 ms by up to one timeout.
        /// </summary>
        private void ScanIp()
        {
            // The received data should have the same buffer size as the data buffer parameter passed to the Broadcast methods.
            // We don't really care what this buffer contains, so it's OK to be grossly oversized.
            byte[] recvbuf = new byte[256];

            // we use nice nested loop - receive until timeout and
            // after 200 ms of time start the break

            Stopwatch SW = new Stopwatch();
            SW.Start();
            while (SW.ElapsedMilliseconds < 200)        // in ther case server was stopped broadcast query wasot have no answer
            {
                try
                {
                    int receive = findSocket.Receive(recvbuf);

                    // Zero-length datagrams are skipped; anything else goes to ProcessRecord,
                    // which does its own length checks.
                    if (receive != 0)
                    {
                        ProcessRecord(recvbuf, receive);
                    }
                }
                catch (Exception )
                {
                }
            }
            SW.Stop();

            // The socket is closed before the flag is cleared, so it is already closed when
            // FindDevices resumes.
            findSocket.Close();

            scan_started = false;
        }

        /// <summary>
        /// Sends the six-byte query to the broadcast endpoint three times, 50 ms apart, so the last
        /// send leaves at about 100 ms, inside ScanIp's 200 ms window. A failed send is ignored and
        /// the next one still goes out.
        /// </summary>
        private void SendScan()
        {
            byte[] sendbuf = new byte[256];

            // Server return: %E%S0
            sendbuf[0] = (byte)'E';
            sendbuf[1] = (byte)'S';
            sendbuf[2] = 6;                // length
            sendbuf[3] = 0;                // length
            sendbuf[4] = 0;                // command index
            sendbuf[5] = 0;                // reserved

            for (int i = 0; i < 3; i++)
            {
                try
                {
                    findSocket.SendTo(sendbuf, 0, 6, SocketFlags.None, BroadcastEp);           // For broadcast, number 255.255.255.255
                }
                catch (Exception)
                {
                }
                Thread.Sleep(50);
            }
        }

        private Socket findSocket;

        /// <summary>
        /// Blocks the calling thread for the whole scan. It opens the socket with a 100 ms receive
        /// timeout, starts the listener before the sender so early answers are not missed, and
        /// polls scan_started. Returns null when the socket cannot be opened, no reply was kept, or
        /// no reply lies in a local subnet; otherwise it returns only the records in a subnet of
        /// the chosen interface.
        /// </summary>
        private IPRecord[] FindDevices()
        {
            List<IPRecord> FoundIP = new List<IPRecord>();
 
            // clear list of records
            records.Clear();     

            if (OpenFindsocket(100) == false)
            {
                return null;
            }
            scan_started = true;

            // prepare find threads
            Thread find = new Thread(ScanIp);
            Thread send = new Thread(SendScan);
                        
            find.Start();                        // start listen first
            send.Start();                        // and send scan UDP query

            // Polls every 100 ms for ScanIp to clear the flag; the sender thread is not waited on.
            while (scan_started == true)
            {
                Thread.Sleep(100);
            }

            if (records.Count == 0)
            {
                return null;
            }

            FoundIP.Clear();
            foreach (IPRecord inet in records)
            {
                bool found = false;

                foreach (UnicastIPAddressInformation ip in IPList)
                {
                    UInt32 localIP = BitConverter.ToUInt32(ip.Address.GetAddressBytes(), 0);
                    UInt32 localMask = BitConverter.ToUInt32(ip.IPv4Mask.GetAddressBytes(), 0);

                    if ((localIP & localMask) == (inet.IP & localMask))
                    {
                        found = true;
                    }
                }

                if (found == true)
                {
                    FoundIP.Add(inet);
                }
            }

            if (FoundIP.Count == 0)
            {
                return null;
            }

            return FoundIP.ToArray();
        }

        /// <summary>
        /// Sends the fixed name query on a discovery client and returns the reply payload as text.
        /// Returns "-" when the write fails, the CRC check fails, the function byte differs or the
        /// reply is shorter than five bytes.
        /// </summary>
        private string GetConnNameThread(TcpClient cl)
        {
            byte[] nameQuery = new byte[] { 0x00, 0x6C, 0x01, 0x9D, 0x00 };

            NetworkStream st = cl.GetStream();
            st.ReadTimeout = ReadTimeoutDefault;
            try
            {
                st.Write(nameQuery, 0, nameQuery.Length);
            }
            catch (Exception)
            {
                return "-";
            }
            // receive packet
            byte[] _rx_buffer = new byte[256];
            int count;

            ReadModbusThread(cl, _rx_buffer, out count);

            if (Modbus.CRC(_rx_buffer, count) != 0)
            {
                return "-";
            }

            if (_rx_buffer[1] != 0x6C)
            {
                return "-";
            }

            if (count < 5)
            {
                return "-";
            }

            // The text starts after the address and function bytes and stops before the two CRC
            // bytes, so a 10-byte reply gives 6 characters, decoded with the system's default code
            // page.
            return Encoding.Default.GetString(_rx_buffer, 2, count - 4);


        }

        /// <summary>
        /// Asks a discovery client for its info block and lets Device.CreateInfoTable build the
        /// table and info. On failure both outs stay empty, so the caller's row-count test rejects
        /// the device. The request is tried twice; when the info flags mark a connection name,
        /// another request on the same client fetches it and adds it as a row.
        /// </summary>
        private void GetInfoThread(TcpClient cl, out DataTable table, out Device.TALBEZOInfo info)
        {
            info = new Device.TALBEZOInfo();

            table = new DataTable();
            table.Columns.Clear();

            byte[] Query = new byte[] { 0x00, 0x6c, 0x01, 0x9d };

            NetworkStream st = cl.GetStream();
            st.ReadTimeout = ReadTimeoutDefault;
            try
            {
                st.Write(Query, 0, Query.Length);
            }
            catch (Exception)
            {
                return;
            }
            // receive packet
            byte[] _rx_buffer = new byte[256];
            int count;

            ReadModbusThread(cl, _rx_buffer, out count);

            // A reply is accepted only when its third byte plus five equals the received length,
            // the CRC over the whole frame including its own two bytes leaves zero, and the second
            // byte echoes the function byte; a third byte of 40 requires exactly 45 bytes.
            if ((count == 0) || (_rx_buffer[2] + 5) != count || (Modbus.CRC(_rx_buffer, count) != 0)
                || (_rx_buffer[1] != 0x6C))
            {
                // wrong TALBEZO packet
                try
                {
                    st.Write(Query, 0, Query.Length);
                }
                catch (Exception)
                {
                    return;
                }

                // The buffer is zeroed before the retry so bytes left from the bad first reply
                // cannot mix into the second.
                for (int i = 0; i < 256;)
                {
                    _rx_buffer[i++] = 0;
                }

                ReadModbusThread(cl, _rx_buffer, out count);

                if ((count == 0) || (_rx_buffer[2] + 5) != count || (Modbus.CRC(_rx_buffer, count) != 0)
                    || (_rx_buffer[1] != 0x6C))
                {
                    // wrong TALBEZO packet
                    return;
                }

            }

            // The two CRC bytes and everything after them are zeroed, so the table builder sees
            // the payload followed only by zeros.
            for (int i = count - 2; i < 256; i++)
            {
                _rx_buffer[i] = 0;
            }

            Device.CreateInfoTable(_rx_buffer, ref table, ref info);

            if ((info.flags & Device.FlagConnNameDefined) != 0)
            {
                info.ConnectionInfo = GetConnNameThread(cl);
                table.Rows.Add(new object[] { Locale.IO.InfoConnectionName, info.ConnectionInfo });
            }
        }

        /// <summary>
        /// Fixed control packet. Open and Close write the address and a mode byte into bytes 14 and
        /// 15 before sending it, so those two bytes hold whatever the last call wrote.
        /// </summary>
        readonly byte[] magicPacket = new byte[] { 0x9E, 0x0B, 0xA7, 0x9C, 0x53, 0xB0, 0xA2, 0x30, 0x4C, 0x8C, 0x01, 0x01, 0x53, 0x45, 0x01, 0x01, 0x55 };

        /// <summary>
        /// Address byte set by Open, zero unless the RS485 connection type is configured.
        /// WriteModbus stamps it into byte 0 of every frame, and it goes into the packet Close
        /// sends.
        /// </summary>
        byte adr;

        /// <summary>
        /// Connects a separate TcpClient for discovery probing and performs the text handshake on
        /// it, leaving the main client untouched. Returns null on a connect timeout, a handshake
        /// mismatch, any exception, or when autoscan is off.
        /// </summary>
        TcpClient OpenThread(string devicePath)
        {
            Thread.Sleep(100);

            if (Config.cfg.autoscan == false)
            {
                return null;
            }

            TcpClient OpenClient = new TcpClient();
            OpenClient.NoDelay = true;

            string magic = "POST modbus\r\n";
            string correct = "POST modbus OK\r\n";
            // devicePath is parsed as a URL to split host from port; when it has no port, as with
            // the bare addresses UpdateDeviceList passes, Uri supplies the http default of 80.
            Uri deviceUri = new Uri("http://" + devicePath);

            try
            {
                // start asynchronious
                IAsyncResult result = OpenClient.BeginConnect(deviceUri.Host, deviceUri.Port, null, null);
                // wait 
                result.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds(ReadTimeoutDefault));
                // WaitOne's result is ignored; Connected still false after the wait is the test
                // for a failed or unfinished connect.
                if (OpenClient.Connected == false)
                {
                    throw new Exception("Failed to connect.");
                }
                // we have connected
                OpenClient.EndConnect(result);
                
                NetworkStream stream = OpenClient.GetStream();

                // write magic
                Byte[] data = Encoding.Default.GetBytes(magic);

                stream.Write(data, 0, magic.Length);

                // read
                Byte[] buf = new Byte[256];

                // String to store the response ASCII representation.
                stream.ReadTimeout = ReadTimeout;                           // set read timeout

                // A single Read is taken as the whole reply; after NULs are trimmed, the text must
                // match the expected line exactly, including its CR LF.
                int bytes = stream.Read(buf, 0, 256);                       // we cannot guarantee 256 bytes reading

                String responseData = Encoding.Default.GetString(buf, 0, bytes).Trim('\0');
                if (correct != responseData)
                {
                    throw new Exception("Confirm error.");
                }
            }
            catch (Exception)
            {
                return null;
            }
            // success
            return OpenClient;
        }

        /// <summary>
        /// Open TCP Connection
        /// </summary>
        /// <param name="devicePath">IP:Port</param>
        /// <returns>True on success</returns>
        public bool Open(string devicePath)
        {
            // Any earlier connection is closed first, and for RS485 that sends the reset packet on
            // it.
            Close();

            Thread.Sleep(100);

            client = new TcpClient();
            client.NoDelay = true;

            // Recomputes ReadTimeout as the default plus addTimeout, discarding any earlier
            // SetReadTimeout value; the connect wait below uses it.
            ResetReadTimeout();

            try
            {
                string magic = "POST modbus\r\n";
                string correct = "POST modbus OK\r\n";
                Uri deviceUri = new Uri("http://" + devicePath);

                // start asynchronious
                IAsyncResult result = client.BeginConnect(deviceUri.Host, deviceUri.Port, null, null);
                // wait 
                result.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds(ReadTimeout));
                if (client.Connected == false)
                {
                    throw new Exception("Failed to connect.");
                }
                // we have connected
                client.EndConnect(result);
                
                NetworkStream stream = client.GetStream();

                // adr starts at zero on each open; only the RS485 path below changes it.
                adr = 0;

                // The text handshake is used with autoscan or the Server connection type, and any
                // reply other than the expected line returns false.
                if (Config.cfg.autoscan || Config.cfg.ethConnectType == EthConnectType.Server)
                {
                    // write magic
                    Byte[] data = Encoding.Default.GetBytes(magic);

                    stream.Write(data, 0, magic.Length);

                    // read
                    Byte[] buf = new Byte[256];

                    // String to store the response ASCII representation.
                    stream.ReadTimeout = ReadTimeout;                           // set read timeout

                    int bytes = stream.Read(buf, 0, 256);                       // we cannot guarantee 256 bytes reading

                    String responseData = Encoding.Default.GetString(buf, 0, bytes).Trim('\0');
                    if (correct != responseData)
                    {
                        return false;
                    }
                }
                else
                {
                    // Automatical configuration - send zero byte
                    byte[] data = new byte[1] { 0x00 };

                    // Without the handshake, a single zero byte is sent and followed by a 200 ms
                    // wait. Client returns at once; RS485 then sends the control packet with the
                    // configured address and waits 200 ms plus a tenth of addTimeout (addTimeout
                    // 500 adds 50 ms). Any other type falls through to success.
                    stream.Write(data, 0, 1);

                    // wait 200 ms - for device reaction
                    Thread.Sleep(200);

                    if (Config.cfg.ethConnectType == EthConnectType.Client)
                    {
                        return true;
                    }
                    if (Config.cfg.ethConnectType == EthConnectType.RS485)
                    {
                        adr = (byte)Config.cfg.comAddr;

                        magicPacket[14] = adr;
                        magicPacket[15] = 0x81;
                        WriteRAW(magicPacket, magicPacket.Length);
                        Thread.Sleep(200);

                        Thread.Sleep((int)Config.cfg.addTimeout/10);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }      
            // success

            return true;
        }

        /// <summary>
        /// Close TCP connection
        /// </summary>
        public void Close()
        {
            // An exception while closing is shown to the user in a message box rather than passed
            // to the caller.
            try
            {
                if (client != null)
                {
                    // For RS485 the control packet is sent with the address from the last Open
                    // while the client is still open, and the socket is closed afterwards.
                    if (Config.cfg.ethConnectType == EthConnectType.RS485)
                    {
                        // reset RS485
                        magicPacket[14] = adr;
                        magicPacket[15] = 0x02;
                        WriteRAW(magicPacket, magicPacket.Length);
                    }

                    client.Close();
                    client = null;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// The same frame reader as ReadModbus, but for a discovery client: the first byte waits
        /// the fixed default timeout, while the reassembly loop is still bounded by the instance's
        /// ReadTimeout.
        /// </summary>
        bool ReadModbusThread(TcpClient cl, byte[] bytes, out int count)
        {
            if (cl == null)
            {
                count = 0;
                return false;
            }
            if (cl.Connected == false)
            {
                count = 0;
                return false;
            }
            int received  = 0;

            NetworkStream stream = cl.GetStream();
            stream.ReadTimeout = ReadTimeoutDefault;

            try
            {
                received = stream.Read(bytes, 0, 1);
            }
            catch(Exception)
            {
            }

            if (received != 1)
            {
                count = 0;
                return false;
            }

            // immediately after the first byte - subsequent data should appear
            stream.ReadTimeout = 5;   // set 5 mS for quick reading side bytes

            try
            {
                received = stream.Read(bytes, 1, 255);
            }
            catch (Exception)
            {
                received = 0;
            }

            // A second read that threw counts as nothing received, so count is then 1 and the slow
            // path goes on from offset 1.
            count = received + 1;

            if ((count < 4) || (Modbus.CRC(bytes, count) != 0))
            {
                // time interval is more then 5 characters after response - we are not correctly 
                // heared response of TALBEZO - or low speed is set and more characteres needed

                Stopwatch SW = new Stopwatch();
                SW.Start();

                stream.ReadTimeout = 10;       // wait 1O mS more

                do
                {
                    if (stream.DataAvailable == false)
                    {
                        Thread.Sleep(10);
                        continue;
                    }

                    int availBytes = cl.Available;

                    // read available bytes - it should be all data, because it os TCP

                    try
                    {
                        received = stream.Read(bytes, count, availBytes);
                    }
                    catch
                    {
                        received = 0;
                    }

                    if (received == 0)
                    {
                        return false;        // can't read for some reason!!! eplugs error
                    }
                    // recalculate CRC with new data
                    count += received;
                }
                while ((SW.ElapsedMilliseconds < ReadTimeout) && (Modbus.CRC(bytes, count) != 0));
            }

            if (cl.Available != 0)
            {
                stream.Flush();
            }
            return true;
        }

        /// <summary>
        /// Reads one response frame from client into bytes, which needs room for at least 256
        /// bytes. True means at least one byte arrived and count holds what was read; a true result
        /// does not by itself mean the CRC passed before the time limit.
        /// </summary>
        public bool ReadModbus(byte[] bytes, out int count)
        {
            if (client == null)
            {
                count = 0;
                return false;
            }
            if (client.Connected == false)
            {
                count = 0;
                return false;
            }
            int received = 0;

            NetworkStream stream = client.GetStream();
            stream.ReadTimeout = ReadTimeout;
            
            try
            {
                // The first byte waits the full ReadTimeout; a timeout throws, is caught, and
                // leaves received at 0, so the method returns false.
                received = stream.Read(bytes, 0, 1);
            }
            catch (Exception)
            {
            }

            if (received != 1)
            {
                count = 0;
                return false;
            }

            // immediately after the first byte - subsequent data should appear
            stream.ReadTimeout = 5;   // set 5 mS for quick reading side bytes

            try
            {
                // Up to 255 more bytes are taken with a 5 ms timeout, which collects a frame that
                // arrives in one burst.
                received = stream.Read(bytes, 1, 255);
            }
            catch (Exception)
            {
                received = 0;
            }

            count = received + 1;

            // Four bytes is the shortest frame: address, function and two CRC bytes. Shorter data
            // or a nonzero CRC residue starts the polling loop; a 40-byte frame arriving as 1 + 20
            // + 19 bytes is completed on the first pass that finds the last 19 bytes available.
            if ( ( count < 4 ) || (Modbus.CRC(bytes, count) != 0) )
            {
                // time interval is more then 5 characters after response - we are not correctly 
                // heared response of TALBEZO - or low speed is set and more characteres needed
                
                Stopwatch SW = new Stopwatch();
                SW.Start();

                stream.ReadTimeout = 10;       // wait 1O mS more

                do
                {
                    // With nothing buffered the loop sleeps 10 ms; continue jumps to the while
                    // test, so time and CRC are rechecked on every pass and the loop ends at
                    // ReadTimeout even if no more data comes.
                    if (stream.DataAvailable == false)
                    {
                        Thread.Sleep(10);
                        continue;
                    }

                    int availBytes = client.Available;

                    // read available bytes - it should be all data, because it os TCP

                    try
                    {
                        // Reads exactly what the socket reports as buffered and appends it after
                        // count; a read that yields nothing returns false at once.
                        received = stream.Read(bytes, count, availBytes);
                    }
                    catch
                    {
                        received = 0;
                    }

                    if (received == 0)
                    {
                        return false;        // can't read for some reason!!! eplugs error
                    }
                    // recalculate CRC with new data
                    count += received;
                }
                while ((SW.ElapsedMilliseconds < ReadTimeout) && (Modbus.CRC(bytes, count) != 0));
            }

            if (client.Available != 0)
            {
                stream.Flush();
            }

            return true;
        }

        /// <summary>
        /// Write <see cref="TCPTransport"/> packet
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public bool WriteRAW(byte[] bytes, int count)
        {
            // Returns false only when there is no connected client; a Write that throws is caught
            // and the method still returns true.
            if (client == null)
            {
                return false;
            }
            if (client.Connected == false)
            {
                return false;
            }
            // send

            NetworkStream stream = client.GetStream();

            try
            {
                stream.Write(bytes, 0, count);
            }
            catch (Exception )
            {
            }
            return true;
        }

        /// <summary>
        /// Write request for Modbus frame.
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public bool WriteModbus(byte[] bytes, int count)
        {
            // count is the frame length without CRC; limiting it to 2..254 keeps the two appended
            // CRC bytes within 256, and the caller's array must have room for them. A 6-byte
            // request goes out as 8 bytes.
            if ((count < 2) || (count > 254))
            {
                return false;
            }

            // Byte 0 is replaced by the address from Open whatever the caller put there, and the
            // CRC is computed afterwards so it covers the address.
            bytes[0] = adr;

            ushort crc = Modbus.CRC(bytes, count);

            // The CRC is sent low byte first, which is the order the read side's zero-residue
            // check over the whole frame expects.
            bytes[count++] = (byte)(crc);
            bytes[count++] = (byte)(crc >> 8);

            return WriteRAW( bytes, count);
        }

        // the longest thread
        public string[] UpdateDeviceList()
        {
            // destroy device list
            Device.Paths = null;
            // The Device arrays are cleared first, so they stay null when discovery returns
            // nothing; if every probe fails they end up as empty arrays.
            Device.Infos = null;
            Device.InfoTables = null;

            List<string> workDeviceStr = new List<string>();
            List<string> workPaths = new List<string>();
            List<Device.TALBEZOInfo> workInfos = new List<Device.TALBEZOInfo>();
            List<DataTable> workInfoTables = new List<DataTable>();

            // lockObj guards the four work lists that the parallel probes append to; each device's
            // entries are added in one locked block, so index i refers to the same device in every
            // list.
            object lockObj = new object();

            IPRecord[] FoundDevices = FindDevices();

            if ((FoundDevices == null) || (FoundDevices.Length == 0))
            {
                return null;
            }


            // Up to 16 devices are probed at once, each on its own TcpClient from OpenThread,
            // which is closed after GetInfoThread; devices that refuse, fail the handshake or give
            // fewer than two table rows are left out.
            Parallel.ForEach(FoundDevices, new ParallelOptions { MaxDegreeOfParallelism = 16 }, (record) =>
            {
                TcpClient _client = OpenThread(record.IPstr);
                if (_client == null)
                {
                    return;
                }

                System.Data.DataTable tb;
                Device.TALBEZOInfo inf;

                GetInfoThread(_client, out tb, out inf);
                _client.Close();

                if (tb.Rows.Count < 2)
                {
                    return;
                }
                string str = " S/N " + tb.Rows[1][1].ToString();
                string addr = record.IPstr.PadRight(16, ' ');
                lock (lockObj)
                {
                    workPaths.Add(record.IPstr);
                    workInfos.Add(inf);
                    workInfoTables.Add(tb);

                    workDeviceStr.Add(addr + record.DevName + str);
                }
            }
            );

            // after parallel processing sort by IP address

            var sortedIndex = (from i in Enumerable.Range(0, workPaths.Count)
                               orderby BitConverter.ToUInt32(IPAddress.Parse(workPaths[i]).GetAddressBytes().Reverse().ToArray(), 0)
                               select i).ToList();

            Device.Paths = sortedIndex.Select(i => workPaths[i]).ToArray();
            Device.Infos = sortedIndex.Select(i => workInfos[i]).ToArray();
            Device.InfoTables = sortedIndex.Select(i => workInfoTables[i]).ToArray();

            return sortedIndex.Select(i => workDeviceStr[i]).ToArray();
        }

        /// <summary>
        /// Fills the Device arrays for one known address over the main connection: Open,
        /// Device.GetInfo, then Close whatever the outcome. The Device arrays stay null on failure,
        /// and unlike UpdateDeviceList the display line has no address prefix.
        /// </summary>
        public string[] UpdateSingleDevice(string ip)
        {
            // destroy device list
            Device.Paths = null;
            Device.Infos = null;
            Device.InfoTables = null;

            List<string> workDeviceStr = new List<string>();
            List<string> workPaths = new List<string>();
            List<Device.TALBEZOInfo> workInfos = new List<Device.TALBEZOInfo>();
            List<System.Data.DataTable> workInfoTables = new List<DataTable>();

            if ( Open(ip) == false)
            {
                Close();
                return null;
            }

            System.Data.DataTable tb;
            Device.TALBEZOInfo inf;

            Device.GetInfo(out tb, out inf);

            Close();

            // Fewer than two rows means there is no serial row, so nothing is listed.
            if (tb.Rows.Count < 2)
            {
                return null;
            }

            string str = " S/N " + tb.Rows[1][1].ToString();
            string DevName = Locale.Brand.DeviceName;

            workPaths.Add(ip);

            workInfos.Add(inf);
            workInfoTables.Add(tb);

            workDeviceStr.Add(DevName + str);

            Device.Paths = workPaths.ToArray();
            Device.Infos = workInfos.ToArray();
            Device.InfoTables = workInfoTables.ToArray();

            return workDeviceStr.ToArray();
        }
    }
}
