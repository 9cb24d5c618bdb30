#!/usr/bin/python3
"""TALBEZO meter stand-in: a simulated meter for developing and testing NorreTo. It is not a real
device and not the maker's firmware; it answers every request NorreTo sends (shared/protocol.md,
and those of Modbus.Authorize and the DIO, TimeControl and RSTP pages) from a JSON file. Needs
/usr/bin/python3 (Debian) with python3-cryptography (AES for login and password change): `apt-get install python3-cryptography`.

Usage (meter.json beside this script is the default device file):
  TCP:    stubs/meter/meter.py --tcp 5020 -v [stubs/meter/meter.json]
          Settings: connection TCP, autoscan off, address 127.0.0.1:5020, any TCP/IP mode
          (Server = text handshake, Client = leading 00 byte, RS485 = gateway packet; any address).
  Search: stubs/meter/netns.sh up [-v]      (as root; `stubs/meter/netns.sh down` removes it)
          runs the stand-in in network namespace talbezo-meter at 10.200.0.2, TCP port 80 and
          UDP device search on 4553, reached through interface tbmeter0 (10.200.0.1/24).
          Settings: connection TCP, autoscan on, network interface tbmeter0.
  Serial: make -C stubs/meter; stubs/meter/meter.py --pty [--addr 1] [--modem] -v
          prints the pty path, e.g. /dev/pts/5. Settings: connection COM, port /dev/pts/5,
          Modbus address (comAddr) = --addr; with --modem also CSD on (any phone number).
          Start the program with LD_PRELOAD=$PWD/stubs/meter/libptyshim.so so that Mono's
          SerialPort can open a pty.
  Logins (access level: password): 1: "" (the program's default), 2: "2222", 3: "3333".
  -v logs one line per request to stderr.

Derived, not copied from the JSON: the FC 105 waveform (sine waves from Ua..Ic RMS and the angles
φU1a..φI1c), the fundamental slot of FC 106 (U1a..I1c, φU1a..φI1c), stored energies (FC 103,
growing with P/Q/S since start; "total" and the active tariff with P,Q,S, "fundamental" with
P1,Q1,S1, "positive" with Pp,Qp,Sp; counts of 0.001 Wh at KU = KI = 1), the device clock (host clock
+ clock.offsetMs), Uptime/LifeTime, the Ethernet/RS-485 byte counters (JSON value + real traffic),
the login lockout (Errors bit 4, AuthBlockTime).
Energy rows are [Pp, Pm, Qp, Qm, Q1, Q2, Q3, Q4, Sp, Sm]. Waveform samples are secondary values,
assuming the program scales them by KU/1000^unitU (KI/1000^unitI). Without "interharmonics" the
device refuses FC 106 starts >= 50; without "rstp" it refuses RSTP (code 2). Firmware update needs
a login of level >= 2; after a good check value "firmware.check" selects the answer: "ok" (8 bytes),
"confirm" (code 2, then the 0x0C command) or "emulator" (code 8); a wrong check value gets code 7.
"""
import argparse, fcntl, hashlib, json, math, os, pty, select, socket, struct, sys, threading, time, tty
from cryptography.hazmat.primitives.ciphers import Cipher, algorithms, modes

NAMES = ("Ua Ub Uc U Uab Ubc Uca Ul Ia Ib Ic I Pa Pb Pc P Qa Qb Qc Q Sa Sb Sc S Fa Fb Fc F "
         "U1a U1b U1c U1 U1ab U1bc U1ca Ul1 I1a I1b I1c I1 P1a P1b P1c P1 Q1a Q1b Q1c Q1 "
         "S1a S1b S1c S1 φU1a φU1b φU1c φI1a φI1b φI1c φUab φUbc φUca φIa φIb φIc φSa φSb φSc "
         "φIz φIp φIn cosA cosB cosC cos tgA tgB tgC tg Uz Up Un Iz Ip In Pz Pp Pn Qz Qp Qn "
         "Sz Sp Sn KuUz KuUn KuIz KuIn KdUa KdUb KdUc KdU KdIa KdIb KdIc KdI "
         "THDpa THDpb THDpc THDp THDqa THDqb THDqc THDq THDsa THDsb THDsc THDs Uzr Izr Pzr Qzr Szr "
         "DFa DFb DFc DF Psta Pstb Pstc Pst Plta Pltb Pltc Plt Bx By Bz B T Vbat Diag1 Diag2 "
         "Rsrv1 Rsrv2 Rsrv3 Rsrv4 Rsrv5 Rsrv6 Rsrv7 DWp DWq DWs").split()   # register 128 + index
CHANNELS = ("Ua", "Ub", "Uc", "Ia", "Ib", "Ic")
ANGLES = ("φU1a", "φU1b", "φU1c", "φI1a", "φI1b", "φI1c")
FUNDAMENTALS = ("U1a", "U1b", "U1c", "I1a", "I1b", "I1c")
ENERGY_ROWS = {0xFF: "total", 0xFD: "fundamental", 0xFC: "positive", 0xFB: "bad"}
ENERGY_SOURCES = {"total": ("P", "Q", "S"), "fundamental": ("P1", "Q1", "S1"), "positive": ("Pp", "Qp", "Sp")}
RS485_PACKET = bytes.fromhex("9E0BA79C53B0A2304C8C01015345")   # first 14 bytes of the 17
IV = b"\x5a" * 16
LOCK_FAILS, LOCK_SECONDS, KEY_SECONDS = 5, 60, 30


def crc16(b):
    c = 0xFFFF
    for x in b:
        c ^= x
        for _ in range(8):
            c = (c >> 1) ^ 0xA001 if c & 1 else c >> 1
    return c


def frame(b):
    c = crc16(b)
    return bytes(b) + bytes([c & 0xFF, c >> 8])


def aes(password, data, encrypt):
    key = hashlib.md5(password.encode("utf-8")).digest()
    c = Cipher(algorithms.AES(key), modes.CBC(IV))
    x = c.encryptor() if encrypt else c.decryptor()
    return x.update(data) + x.finalize()


def ip4(s):
    return socket.inet_aton(s or "0.0.0.0")


def f32(x):
    return struct.unpack("<f", struct.pack("<f", x))[0]


def wave_encode(samples, mult, P, compress):
    """protocol.md 4.6: deltas, low bytes, zig-zag high bytes (RLE when compressed), 252-byte frames."""
    d, prev = [], 0
    for i, x in enumerate(samples):
        v = x if i == 0 else x - prev
        d.append(((v + 32768) & 0xFFFF) - 32768)
        prev = x
    lo = bytes(v & 0xFF for v in d)
    z = bytes(2 * (v >> 8) if (v >> 8) >= 0 else -2 * (v >> 8) - 1 for v in d)
    if compress:
        out, i = bytearray(), 0
        while i < len(z):
            j = i
            while j < len(z) and z[j] == z[i] and j - i < 15:
                j += 1
            out += bytes([((j - i) << 4) | z[i]]) if z[i] < 16 else bytes([j - i, z[i]])
            i = j
        z = bytes(out)
    body = lo + z
    L = 6 + len(body)
    stream = struct.pack("<fH", mult, (0x8000 if compress else 0) | (P << 10) | L) + body
    return [stream[k:k + 252] for k in range(0, L, 252)]


class Err(Exception):
    """Modbus exception reply with code args[0]."""


class Conn:
    """Per-connection state: access level, login key, waveform frames of the current read."""
    def __init__(self, name):
        self.name, self.level, self.key, self.key_t, self.wave, self.fw_confirm = name, 0, None, 0, {}, False


class Meter:
    def __init__(self, cfg, verbose):
        unknown = set(cfg.get("meters", {})) - set(NAMES)
        if unknown:
            sys.exit("meter.json: unknown meters names: " + " ".join(sorted(unknown)))
        self.cfg, self.verbose, self.t0 = cfg, verbose, time.time()
        self.lock = threading.Lock()
        self.passwords = {int(k): v for k, v in cfg.get("passwords", {}).items()}
        self.fails, self.locked_until = 0, 0.0
        self.fw = None                      # block index -> 128 bytes while an update runs
        self.traffic = {"EthRx": 0, "EthTx": 0, "RS1Rx": 0, "RS1Tx": 0}
        self.prp = dict(cfg.get("prp", {}))
        self.sockets = [dict(s) for s in cfg.get("sockets", [])]

    def log(self, text):
        if self.verbose:
            print(time.strftime("%H:%M:%S ") + text, file=sys.stderr, flush=True)

    def val(self, name):
        return self.cfg.get("meters", {}).get(name, 0.0)

    def info(self):
        i = self.cfg["info"]
        flags = i.get("flags", 0) | (1 if i.get("connectionName") else 0)
        return struct.pack("<I4B8Bff8BI", i["serial"], *i["software"], i["hardware"], i["iface"], i["power"],
                           i["dsp"], i.get("mod", 0), i["nominalU"], i["nominalI"], i["nominalF"], i["KU"],
                           i["KI"], i.get("unitU", 0), i.get("unitI", 0), i.get("unitP", 0), i.get("etLimits", 0),
                           i.get("etNominals", 0), i.get("accuracy", 0), flags, i.get("revmod", 0),
                           i.get("revision", 0))

    def now_ms(self):
        return int(time.time() * 1000) + self.cfg.get("clock", {}).get("offsetMs", 0)

    # ---- request dispatch -------------------------------------------------------------------------
    def request(self, c, q):
        """q = address, function, payload (no CRC). Returns the reply frame."""
        with self.lock:
            try:
                fn = getattr(self, "fc%d" % q[1], None)
                if fn is None:
                    raise Err(1)
                rep = frame(q[:2] + fn(c, q))
                what = "%d B" % len(rep)
            except Err as e:
                rep = frame(bytes([q[0], q[1] | 0x80, e.args[0]]))
                what = "exception %d" % e.args[0]
            except (IndexError, struct.error):
                rep = frame(bytes([q[0], q[1] | 0x80, 3]))
                what = "exception 3 (malformed)"
            except Exception as e:           # e.g. a key missing in the JSON
                rep = frame(bytes([q[0], q[1] | 0x80, 4]))
                what = "exception 4 (%s: %s)" % (type(e).__name__, e)
        self.log("%s <- %s -> %s" % (c.name, q[:16].hex(" ").upper() + (" …" if len(q) > 16 else ""), what))
        return rep

    def regs(self, q):
        return struct.unpack(">HH", q[2:6])

    # FC 100: register blocks (exact start and size)
    def fc100(self, c, q):
        reg, cnt = self.regs(q)
        blocks = {0x0008: (8, self.auth_key), 0x0022: (16, self.calibration), 0x0100: (122, self.diagnostic),
                  0x0244: (22, self.prp_status), 0x025C: (90, self.sv), 0x039F: (37, self.tampers),
                  0x0300: (12, self.clock), 0x0400: (6, self.rstp)}
        if len(q) != 6 or blocks.get(reg, (None,))[0] != cnt:
            raise Err(2)
        data = blocks[reg][1](c)
        return bytes([len(data) & 0xFF]) + data

    def auth_key(self, c):
        c.key, c.key_t = os.urandom(16), time.time()
        return c.key

    def calibration(self, c):
        k = self.cfg.get("calibration", {})
        return struct.pack("<8f", *k.get("ku", [1.0] * 4), *k.get("ki", [1.0] * 4))

    def diagnostic(self, c):
        d, el = self.cfg.get("diagnostic", {}), int(time.time() - self.t0)
        cnt = lambda n: d.get(n, 0) + self.traffic.get(n, 0)
        clients = b"".join(struct.pack("<4sBBHHH", ip4(s.get("ip")), s.get("status", 0), s.get("protocol", 255),
                                       s.get("timeout", 0), s.get("localPort", 0), s.get("remotePort", 0))
                           for s in (d.get("clients", []) + [{}] * 8)[:8])
        errors, block = d.get("Errors", 0), 0
        left = self.locked_until - time.time()
        if left > 0:
            errors, block = errors | 0x10, min(0xFFFF, int(left * 1000 / 262))
        ext = d.get("ext", [])[:10]
        return (struct.pack("<8Q3I2H2f", *(cnt(n) for n in ("RS1Rx", "RS2Rx", "RS1Tx", "RS2Tx", "EthRx", "EthTx",
                                                           "USBRx", "USBTx")),
                            d.get("Uptime", 0) + el, d.get("DICount", 0), d.get("DOCount", 0),
                            d.get("FiltersTime", 0), d.get("FiltersTimeMax", 0), d.get("MainCycleTimeAv", 0),
                            d.get("MainCycleTimeMax", 0))
                + clients
                + struct.pack("<4IH2B2I2h10s10sq", errors, d.get("ErrorsReserv", 0), d.get("Status", 0),
                              d.get("DspErrorCnt", 0), block, d.get("V12P", 0), d.get("V12M", 0),
                              d.get("SdramUsage", 0), d.get("LifeTime", 0) + el, 0, len(ext),
                              bytes(e.get("type", 0) for e in ext), bytes(e.get("status", 0) for e in ext),
                              d.get("ExtPollCycleTime", 0)))

    PRP_FIELDS = ("DiscardUsedCount", "DiscardMaxCount", "TotalTxA", "TotalTxB", "TotalRxA", "TotalRxB",
                  "TotalErrorsA", "TotalErrorsB", "TotalLostA", "TotalLostB")

    def prp_status(self, c):
        return struct.pack("<B3x10I", self.prp.get("enabled", 0), *(self.prp.get(n, 0) for n in self.PRP_FIELDS))

    def sv(self, c):
        s = self.cfg.get("sv", {})
        streams = s.get("streams", [])[:4]
        data = struct.pack("<4B", len(streams), s.get("UseReservStream", 0), s.get("NoValidStreams", 0), 0)
        for st in (streams + [{}] * 4)[:4]:
            data += struct.pack("<I34s6B", st.get("PacketCntError", 0), st.get("MsvId", "").encode()[:34],
                                st.get("IsAlive", 0), st.get("IsSynced", 0), st.get("IngressPort", 0),
                                st.get("Status", 0), 0, 0)
        return data

    TAMPER_FIELDS = ("cfgCnt cfgStamp calStamp calAct timeSet fwStamp caseCnt caseStamp caseDur caseTotal "
                     "capCnt capStamp capDur capTotal magCnt magStamp magDur magTotal").split()

    def tampers(self, c):
        t = self.cfg.get("tampers", {})
        return struct.pack("<18I2B", *(t.get(n, 0) for n in self.TAMPER_FIELDS), t.get("flags", 0), 0)

    def clock(self, c):
        k = self.cfg.get("clock", {})
        return struct.pack("<qiHHq", self.now_ms(), k.get("shift", 0), k.get("syncCount", 0), 0,
                           k.get("shiftTotal", 0))

    def rstp(self, c):
        r = self.cfg.get("rstp")
        if not r:
            raise Err(2)
        ports = r.get("ports", [])[:8]
        return struct.pack("<B3x8s", len(ports), bytes(ports))

    # FC 101: register writes
    def fc101(self, c, q):
        reg, cnt = self.regs(q)
        data = q[7:]
        if q[6] != len(data) or len(data) != 2 * cnt:
            raise Err(3)
        if (reg, cnt) == (0x0243, 1) and data == b"SE":
            for n in self.PRP_FIELDS[2:]:
                self.prp[n] = 0
        elif (reg, cnt) == (0x0498, 1) and data == b"SE":
            for s in self.sockets:
                s.update(tx=0, rx=0, retransmit=0)
        elif (reg, cnt) == (0x000A, 0x18):
            self.set_password(c, data)
        elif (reg, cnt) == (0x0008, 9):
            self.login(c, data)
        else:
            raise Err(2)
        return q[2:6]

    def set_password(self, c, data):
        if c.level not in self.passwords:
            raise Err(1)
        plain = aes(self.passwords[c.level], data, False)
        if crc16(plain) != 0:
            raise Err(3)
        level = plain[44]
        if not 1 <= level <= c.level:
            raise Err(1)
        self.passwords[level] = plain[8:40].rstrip(b"\0").decode("utf-8", "replace")
        self.log("%s: password of level %d changed" % (c.name, level))

    def login(self, c, data):
        level, answer, now = data[0], data[2:18], time.time()
        key, c.key = c.key, None                   # a key serves one login
        if now < self.locked_until:
            raise Err(4)
        if not 1 <= level <= 3:
            raise Err(1)
        if key is None or now - c.key_t > KEY_SECONDS:
            raise Err(3)
        if answer != aes(self.passwords.get(level, ""), key, True):
            self.fails += 1
            if self.fails >= LOCK_FAILS:
                self.fails, self.locked_until = 0, now + LOCK_SECONDS
            raise Err(2)
        self.fails, c.level = 0, level

    # FC 102: the 151 live values
    def fc102(self, c, q):
        start, cnt = self.regs(q)
        if len(q) != 6 or not 1 <= cnt <= 63 or start < 128 or start + cnt > 128 + len(NAMES):
            raise Err(2)
        names = NAMES[start - 128:start - 128 + cnt]
        return bytes([4 * cnt]) + b"".join(struct.pack("<I", int(self.val(n))) if n.startswith("Diag")
                                           else struct.pack("<f", self.val(n)) for n in names)

    # FC 103: stored energy of a tariff
    def fc103(self, c, q):
        if len(q) != 8 or q[2] != 0 or any(q[4:8]) or not (q[3] < 8 or q[3] in ENERGY_ROWS):
            raise Err(2)
        row = ENERGY_ROWS.get(q[3], "T%d" % (q[3] + 1))
        e = self.cfg.get("energy", {})
        w = list(e.get(row, [0] * 10))
        src = ENERGY_SOURCES.get("total" if row == e.get("activeTariff", "T1") else row)
        if src:
            i = self.cfg["info"]
            k = (time.time() - self.t0) / 3600 * 1000 * 1000 ** i.get("unitP", 0) / (i["KU"] * i["KI"])
            p, r, s = (self.val(n) * k for n in src)
            w[0 if p >= 0 else 1] += abs(p)
            w[2 if r >= 0 else 3] += abs(r)
            w[(4 if p >= 0 else 5) if r >= 0 else (7 if p >= 0 else 6)] += abs(r)
            w[8 if p >= 0 else 9] += abs(s)
        return bytes([80, q[3]]) + struct.pack("<10Q", *(int(x) for x in w))

    # FC 104: firmware update
    def fc104(self, c, q):
        sub, n = q[4], q[5]
        if len(q) != 6 + n:
            raise Err(3)
        if sub == 0x0A and n == 0:
            if c.level < 2:
                raise Err(1)
            self.fw, c.fw_confirm = {}, False
        elif sub == 0x0B and n == 128:
            bi = struct.unpack(">H", q[2:4])[0]
            if self.fw is None:
                raise Err(4)
            if not 0x0200 <= bi <= 0x1FFF:
                raise Err(2)
            self.fw[bi] = q[6:]
        elif sub == 0x0D and n == 8:
            if not self.fw:
                raise Err(4)
            crc, m, M = 0, 1, (1 << 64) - 1
            for bi in sorted(self.fw):
                for b in self.fw[bi]:
                    crc, m = (crc + b * m) & M, (m * 7) & M
            if crc != struct.unpack("<Q", q[6:14])[0]:
                raise Err(7)
            self.log("%s: firmware of %d KiB received, check value ok" % (c.name, len(self.fw) // 8))
            self.fw, mode = None, self.cfg.get("firmware", {}).get("check", "ok")
            if mode == "emulator":
                raise Err(8)
            if mode == "confirm":
                c.fw_confirm = True
                raise Err(2)
        elif sub == 0x0C and n == 0 and c.fw_confirm:
            c.fw_confirm = False
        else:
            raise Err(2)
        return q[2:6]

    # FC 105: waveform samples of one channel, two periods
    def fc105(self, c, q):
        ch, zoom, k = q[2] & 0x0F, q[2] >> 4, q[3]
        if len(q) != 4 or ch > 5 or zoom > 3:
            raise Err(2)
        if k == 0:
            w, i = self.cfg.get("waveform", {}), self.cfg["info"]
            P = w.get("P", 18)
            ppp = (P * 8) >> zoom
            ratio = i["KU"] / 1000 ** i.get("unitU", 0) if ch < 3 else i["KI"] / 1000 ** i.get("unitI", 0)
            amp = self.val(CHANNELS[ch]) * math.sqrt(2) / ratio
            mult = f32(amp / 30000) if amp else 1.0
            phi = math.radians(self.val(ANGLES[ch]))
            samples = [max(-32767, min(32767, round(amp * math.sin(2 * math.pi * j / ppp + phi) / mult)))
                       for j in range(2 * ppp)]
            c.wave[q[2]] = wave_encode(samples, mult, P, w.get("compress", True))
        frames = c.wave.get(q[2], [])
        if k >= len(frames):
            raise Err(2)
        return frames[k]

    # FC 106: harmonics (slots 0..49, order slot+1) and interharmonics (slots 50..99, order slot-50+0.5)
    def fc106(self, c, q):
        start, cnt = q[3], q[5]
        inter = self.cfg.get("interharmonics")
        if len(q) != 6 or q[2] or q[4] or not 1 <= cnt <= 5 or (start < 50 < start + cnt) or start + cnt > 100 \
                or (start >= 50 and inter is None):
            raise Err(2)
        out = bytes([start, cnt])
        for s in range(start, start + cnt):
            for p, ch in enumerate(CHANNELS):
                if s == 0:
                    a, ph = self.val(FUNDAMENTALS[p]), self.val(ANGLES[p])
                elif s < 50:
                    a, ph = self.cfg.get("harmonics", {}).get(ch, {}).get(str(s + 1), (0.0, 0.0))
                else:
                    a, ph = inter.get(ch, {}).get("%d.5" % (s - 50), (0.0, 0.0))
                out += struct.pack("<2f", a, ph)
        return out

    # FC 108: device info block, or connection name with argument 1
    def fc108(self, c, q):
        if len(q) == 2:
            return bytes([36]) + self.info()
        if q[2:] == b"\x01":
            return self.cfg["info"].get("connectionName", "").encode()
        raise Err(2)

    # FC 109: DIO list (sub 0) and states (sub 1), as Controls/DIO.cs sends them
    def fc109(self, c, q):
        dio = self.cfg.get("dio", [])[:64]
        if len(q) == 4 and q[2] == 0:
            recs = [struct.pack("<4B28s", 0, q[3] + j, d.get("type", 0), 0, d.get("description", "").encode()[:28])
                    for j, d in enumerate(dio[q[3]:q[3] + 7])]
            if len(recs) < 7:
                recs.append(b"\x01" + bytes(31))
            return bytes([len(recs)]) + b"".join(recs)
        if q[2:] == b"\x01\x00":
            return bytes([len(dio)]) + b"".join(bytes([d.get("state", 0), d.get("quality", 1)]) for d in dio)
        raise Err(2)

    # FC 110: external-device registers, 16-byte records ending with an empty one
    def fc110(self, c, q):
        if len(q) != 3:
            raise Err(2)
        ext, start, t = self.cfg.get("external", [])[:64], q[2], self.now_ms()
        recs = [struct.pack("<6BHIf", 0, start + j, e.get("quality", 1), e.get("extDevIndex", 0),
                            e.get("extDevID", 0), e.get("extReg", 0), t % 1000, t // 1000, e.get("value", 0.0))
                for j, e in enumerate(ext[start:start + 14])]
        if start + len(recs) >= len(ext):
            recs.append(b"\x01" + bytes(15))
        return bytes([len(recs)]) + b"".join(recs)

    # FC 111: socket table, at most 6 records of 40 bytes per reply
    def fc111(self, c, q):
        socks = self.sockets[:30]
        recs = socks[q[3]:q[3] + 6] if len(q) == 4 and q[2] == 0 else []
        if not recs:
            raise Err(2)
        out = bytes([len(recs), 1 if q[3] + len(recs) >= len(socks) else 0])
        for s in recs:
            out += struct.pack("<12sBBH4sHHIIII", s.get("name", "").encode()[:12],
                               s.get("protocol", 0) | s.get("lanCfg", 0) << 2 | s.get("lanOpen", 0) << 5,
                               s.get("clientIndex", 0), s.get("state", 0), ip4(s.get("remoteIP")),
                               s.get("localPort", 0), s.get("remotePort", 0), s.get("tx", 0), s.get("rx", 0),
                               s.get("retransmit", 0), s.get("open", 0))
        return out

    # ---- UDP device search (protocol.md 1.2.4) ---------------------------------------------------
    def search_record(self, addr):
        n, i = self.cfg.get("network", {}), self.cfg["info"]
        name = n.get("name", "TALBEZO").encode("ascii")[:15].ljust(15)
        return (b"ES" + bytes([50, 0, 1, 0]) + struct.pack("<II", 0x45535301, i["serial"])
                + bytes.fromhex(n.get("mac", "02:00:00:00:00:01").replace(":", "")) + ip4(addr)
                + ip4(n.get("mask", "255.255.255.0")) + ip4(n.get("gateway")) + bytes([n.get("dhcp", 0)])
                + bytes([n.get("defaultName", 0)]) + name + b"\0")


# ---- transports ----------------------------------------------------------------------------------
def serve_tcp(m, lsock):
    while True:
        s, peer = lsock.accept()
        s.setsockopt(socket.IPPROTO_TCP, socket.TCP_NODELAY, 1)
        threading.Thread(target=tcp_conn, args=(m, s, "tcp %s:%d" % peer), daemon=True).start()


def tcp_conn(m, s, name):
    c, buf, first = Conn(name), b"", True
    m.log(name + " connected")
    with s:
        while True:
            if select.select([s], [], [], 0.1 if buf else None)[0]:
                try:
                    d = s.recv(4096)
                except OSError:
                    d = b""
                if not d:
                    break
                m.traffic["EthRx"] += len(d)
                buf += d
            elif buf:                       # gap: an incomplete frame or a bad CRC gets no reply
                m.log("%s <- %s: bad CRC, no reply" % (name, buf[:16].hex(" ").upper()))
                buf = b""
            while buf:
                if buf.startswith(b"POST modbus\r\n"):
                    s.sendall(b"POST modbus OK\r\n")
                    m.log(name + " <- POST modbus -> POST modbus OK")
                    buf = buf[13:]
                elif buf.startswith(RS485_PACKET) or (len(buf) < 14 and RS485_PACKET.startswith(buf)):
                    if len(buf) < 17:
                        break
                    m.log("%s <- RS485 packet, address %d, %02X" % (name, buf[14], buf[15]))
                    buf = buf[17:]
                elif first and buf == b"\x00":
                    m.log(name + " <- leading 00")
                    buf = b""
                elif len(buf) >= 4 and crc16(buf) == 0:
                    rep = m.request(c, buf[:-2])
                    s.sendall(rep)
                    m.traffic["EthTx"] += len(rep)
                    buf = b""
                else:
                    break
                first = False
    m.log(name + " closed")


def udp_socket(addr):
    """Broadcasts reach only a socket bound to 0.0.0.0, so it is tied to the interface of addr."""
    u = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    dev = next((n for _, n in socket.if_nameindex() if if_addr(u, n) == addr), None)
    if dev is None:
        sys.exit("--udp: no interface has address " + addr)
    u.setsockopt(socket.SOL_SOCKET, socket.SO_BINDTODEVICE, dev.encode())
    u.bind(("", 4553))
    return u


def serve_udp(m, u, addr):
    while True:
        d, peer = u.recvfrom(512)
        if d == b"ES\x06\x00\x00\x00":
            u.sendto(m.search_record(addr), peer)
            m.log("udp %s:%d <- search -> 50 B" % peer)


def if_addr(s, name):
    try:
        return socket.inet_ntoa(fcntl.ioctl(s.fileno(), 0x8915, struct.pack("256s", name.encode()))[20:24])
    except OSError:
        return None


def serve_pty(m, addr, modem):
    mfd, sfd = pty.openpty()     # sfd stays open here, so the master never sees a hang-up
    tty.setraw(sfd)
    print(os.ttyname(sfd), flush=True)
    c, buf, online = Conn("pty"), b"", not modem
    say = lambda text: (os.write(mfd, text.encode() + b"\r\n"), m.log("pty modem -> " + text))
    while True:
        if select.select([mfd], [], [], 0.005 if buf else None)[0]:
            buf += os.read(mfd, 4096)
            continue
        chunk, buf = buf, b""          # a gap of 5 ms ends a frame
        m.traffic["RS1Rx"] += len(chunk)
        if modem and chunk == b"+++":
            online = False
            say("OK")
        elif not online:
            for line in chunk.replace(b"\r", b"\n").decode("latin-1").split("\n"):
                cmd = line.strip().upper()
                if cmd:
                    m.log("pty modem <- " + (cmd if cmd.startswith("AT") else "%r, ignored" % line))
                if cmd.startswith("ATD"):
                    online, c = True, Conn("pty")
                    say("CONNECT 9600")
                elif cmd.startswith("AT"):
                    say("OK")
        elif len(chunk) < 4 or crc16(chunk) != 0:
            m.log("pty <- %s: bad CRC, no reply" % chunk[:16].hex(" ").upper())
        elif chunk[0] != addr:
            m.log("pty <- frame for address %d, not answered" % chunk[0])
        else:
            rep = m.request(c, chunk[:-2])
            os.write(mfd, rep)
            m.traffic["RS1Tx"] += len(rep)


def main():
    ap = argparse.ArgumentParser(description="TALBEZO meter stand-in for NorreTo development and tests")
    ap.add_argument("config", nargs="?", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "meter.json"))
    ap.add_argument("--tcp", type=int, metavar="PORT", help="serve Modbus over TCP on this port")
    ap.add_argument("--bind", default="127.0.0.1", metavar="ADDR", help="address for TCP and UDP (127.0.0.1)")
    ap.add_argument("--udp", action="store_true", help="answer the UDP device search on port 4553")
    ap.add_argument("--pty", action="store_true", help="serve Modbus RTU on a pseudo-terminal")
    ap.add_argument("--addr", type=int, default=1, help="Modbus address on the pty (1)")
    ap.add_argument("--modem", action="store_true", help="CSD modem dialogue on the pty before Modbus")
    ap.add_argument("-v", action="store_true", help="log one line per request to stderr")
    a = ap.parse_args()
    if not (a.tcp or a.udp or a.pty):
        ap.error("give --tcp PORT, --udp and/or --pty")
    with open(a.config, encoding="utf-8") as f:
        m = Meter(json.load(f), a.v)
    threads = []
    if a.tcp:
        ls = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
        ls.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
        ls.bind((a.bind, a.tcp))
        ls.listen(16)
        m.log("TCP on %s:%d" % (a.bind, a.tcp))
        threads.append(threading.Thread(target=serve_tcp, args=(m, ls), daemon=True))
    if a.udp:
        threads.append(threading.Thread(target=serve_udp, args=(m, udp_socket(a.bind), a.bind), daemon=True))
    if a.pty:
        threads.append(threading.Thread(target=serve_pty, args=(m, a.addr, a.modem), daemon=True))
    for t in threads:
        t.start()
    try:
        while all(t.is_alive() for t in threads):
            time.sleep(0.5)
    except KeyboardInterrupt:
        return
    sys.exit(1)


if __name__ == "__main__":
    main()
