#!/usr/bin/env python3
# Stand-in UPS device: stands in for the UPS(es) UPSUtilityService polls on a serial line (RS232) or USB (/dev/hidraw0).
# Megatec Q1 (addresses 1-4, the address byte before '\r' in N-UPS mode) and JBUS (Modbus RTU) on a pseudo-terminal.
#
#   python3 stubs/ups/ups.py [PATH]    PATH (default /tmp/ttyUPS0) becomes a symlink to the pty slave
#   python3 stubs/ups/ups.py --usb     PATH /dev/hidraw0 (as root)
# Set a UPS while it runs: append lines "<addr|all> [flags=b7..b0] [load=%] [on=0|1] [noise=n]" to the control file, e.g.
#   echo '1 flags=10000000 load=110' >> /tmp/ttyUPS0.ctl    (b7 power fail, b6 battery low, b4 UPS fail, b2 test; on=0: no replies;
#   noise=n: line noise turns a digit of the next n Q1 replies into '#')
# The file is emptied at start and re-applied, line by line, each time it changes. Each command received is logged to stdout and the log file.
# Control and log files: PATH.ctl, PATH.log; for a PATH in /dev: /tmp/<name>.ctl, /tmp/<name>.log.
import os, random, select, signal, sys, time, tty

args = [a for a in sys.argv[1:] if a != "--usb"]
PATH = args[0] if args else ("/dev/hidraw0" if "--usb" in sys.argv else "/tmp/ttyUPS0")
BASE = "/tmp/" + os.path.basename(PATH) if os.path.dirname(os.path.abspath(PATH)) == "/dev" else PATH
CTL, LOG = BASE + ".ctl", BASE + ".log"


class Ups:
    def __init__(self, addr):
        self.addr, self.flags, self.load, self.on = addr, "00000000", 25, True
        self.beep = 0
        self.noise = 0
        self.test_until = 0.0      # b2 while testing
        self.off_at = None         # shutdown pending (b1) -> output off at this time
        self.restore_at = None     # output back on at this time (R....)

    def tick(self, now):
        if self.test_until and now >= self.test_until:
            self.test_until = 0.0
        if self.restore_at and now >= self.restore_at:
            self.off_at = self.restore_at = None

    def output_off(self):
        return self.off_at is not None and time.time() >= self.off_at

    def bits(self):
        b = [int(c) for c in self.flags]
        b[5] |= 1 if self.test_until else 0
        b[6] |= 1 if self.off_at is not None else 0
        b[7] ^= self.beep
        return "".join(str(x) for x in b)

    def q1(self):
        j = random.uniform
        pf, low, off = self.flags[0] == "1", self.flags[1] == "1", self.output_off()
        vin = 0.0 if pf else 230.0 + j(-1, 1)
        vout = 0.0 if off else 230.0 + j(-0.5, 0.5)
        load = 0 if off else max(0, min(999, round(self.load * (1 + j(-0.02, 0.02)))))
        bat = 1.90 if low else 2.25 + j(-0.01, 0.01)
        return "(%05.1f %05.1f %05.1f %03d %04.1f %4.2f %04.1f %s\r" % (
            vin, vin, vout, load, 50.0 + j(-0.1, 0.1), bat, 30.0 + j(-0.3, 0.3), self.bits())

    def command(self, cmd):
        """Megatec commands; returns the reply or None."""
        now = time.time()
        if cmd == "Q1":
            q = self.q1()
            if self.noise:
                self.noise -= 1
                q = q[:2] + "#" + q[3:]
            return q
        if cmd == "Q2":
            return "(" + self.bits() + "\r"
        if cmd == "I":
            return "#%-15s %-10s %-10s\r" % ("MEGATEC STANDIN", "UPS-%d" % self.addr, "V1.0")
        if cmd == "F":
            return "#230.0 004 24.00 50.0\r"
        if cmd == "Q":
            self.beep ^= 1
        elif cmd == "T":
            self.test_until = now + 10
        elif cmd == "TL":
            self.test_until = now + 60
        elif cmd.startswith("T") and len(cmd) == 3:
            self.test_until = now + minutes(cmd[1:]) * 60
        elif cmd == "CT":
            self.test_until = 0.0
        elif cmd == "C":
            self.off_at = self.restore_at = None
        elif cmd.startswith("S") and len(cmd) >= 3:
            self.off_at = now + minutes(cmd[1:3]) * 60
            r = minutes(cmd[4:8]) if cmd[3:4] == "R" else 0
            self.restore_at = self.off_at + r * 60 if r else None
        return None

    def registers(self, start, n):
        """JBUS registers: readings at 0x1060.., status bits at 0x1020, the rest 0."""
        q = self.q1()
        vals = {0x1020: int(self.bits(), 2)}
        for i, (a, b, k) in enumerate([(1, 6, 10), (7, 12, 10), (13, 18, 10), (19, 22, 1), (23, 27, 10), (28, 32, 100), (33, 37, 10)]):
            vals[0x1060 + i] = int(round(float(q[a:b]) * k))
        return [vals.get(start + i, 0) for i in range(n)]


def minutes(s):
    try:
        return float(s)
    except ValueError:
        return 0.0


def crc16(data):
    crc = 0xFFFF
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return bytes([crc & 0xFF, crc >> 8])


UPS = {a: Ups(a) for a in (1, 2, 3, 4)}
logf = open(LOG, "w")


def log(s):
    line = time.strftime("%H:%M:%S ") + s
    print(line, flush=True)
    logf.write(line + "\n")
    logf.flush()


def megatec(frame):
    addr = None
    if frame and frame[-1] < 0x20:
        addr, frame = frame[-1], frame[:-1]
    cmd = frame.decode("ascii", "replace")
    targets = [UPS[addr]] if addr in UPS else list(UPS.values()) if addr in (None, 0) else []
    reply = None
    for i, u in enumerate(targets):
        r = u.command(cmd)
        if i == 0 and u.on and r:
            reply = r
    log("@%s %s -> %s" % ("-" if addr is None else addr, cmd, repr(reply) if reply else "(no reply)"))
    return reply.encode("ascii") if reply else None


def jbus(frame):
    sid, fn = frame[0], frame[1]
    start, n = frame[2] << 8 | frame[3], frame[4] << 8 | frame[5]
    u = UPS.get(sid)
    if not u or not u.on:
        reply = None
    elif fn == 3:
        body = bytes([sid, 3, 2 * n]) + b"".join(v.to_bytes(2, "big") for v in u.registers(start, n))
        reply = body + crc16(body)
    else:
        reply = frame
    log("@%d JBUS %s -> %s" % (sid, frame.hex(" "), reply.hex(" ") if reply else "(no reply)"))
    return reply


def handle(buf):
    """Takes whole frames off buf; returns (rest, replies)."""
    out = []
    while buf:
        if len(buf) >= 8 and buf[1] in (3, 6) and crc16(buf[:6]) == buf[6:8]:
            r, buf = jbus(buf[:8]), buf[8:]
        elif 0x41 <= buf[0] <= 0x5A:
            i = buf.find(b"\r")
            if i < 0:
                break
            r, buf = megatec(buf[:i]), buf[i + 1:]
        elif len(buf) >= 8:
            log("junk %s" % buf[:1].hex())
            r, buf = None, buf[1:]
        else:
            break
        if r:
            out.append(r)
    return buf, out


def apply_ctl():
    for line in open(CTL):
        p = line.split()
        if not p:
            continue
        for u in (UPS.values() if p[0] == "all" else [UPS[int(p[0])]]):
            for kv in p[1:]:
                k, v = kv.split("=", 1)
                if k == "flags":
                    u.flags = v.zfill(8)[-8:]
                elif k == "load":
                    u.load = int(v)
                elif k == "on":
                    u.on = v == "1"
                elif k == "noise":
                    u.noise = int(v)
        log("ctl " + line.strip())


def main():
    master, slave = os.openpty()
    tty.setraw(slave)
    os.set_blocking(master, False)
    name = os.ttyname(slave)
    if os.path.islink(PATH):
        os.unlink(PATH)
    os.symlink(name, PATH)

    def stop(*_):
        if os.path.islink(PATH) and os.readlink(PATH) == name:
            os.unlink(PATH)
        sys.exit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    open(CTL, "w").close()
    log("UPS stand-in on %s -> %s, control %s, log %s" % (PATH, name, CTL, LOG))
    buf, last, seen = b"", 0.0, None
    while True:
        r, _, _ = select.select([master], [], [], 0.2)
        now = time.time()
        if r:
            buf += os.read(master, 4096)
            last = now
            buf, replies = handle(buf)
            for rep in replies:
                try:
                    os.write(master, rep)
                except BlockingIOError:
                    pass
        elif buf and now - last > 1:
            log("junk %s" % buf.hex(" "))
            buf = b""
        for u in UPS.values():
            u.tick(now)
        try:
            st = os.stat(CTL)
            key = (st.st_mtime_ns, st.st_size)
            if key != seen:
                seen = key
                apply_ctl()
        except (OSError, ValueError, KeyError) as e:
            log("ctl error: %s" % e)


if __name__ == "__main__":
    main()
