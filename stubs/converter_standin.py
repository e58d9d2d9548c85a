#!/usr/bin/env python3
"""Stand-in for an RS485 fuel-level converter on a serial port (no device is rebuilt here).

It answers the converter protocol on a pseudo-terminal linked as /dev/ttyUSB<n>, so that
SerialPort.GetPortNames() lists it, and removes the link when it ends.
A request is 0x31, the address, the command and a CRC-8 (the settings write has 9 bytes);
it answers its own address or 255: 6 -> level and temperature, 240 -> address, average and
startup, 241 -> stores the three and echoes them. Each reply has 9 bytes and ends in a CRC-8.
--garble N spoils the CRC of the first N replies (line noise); --split MS sends each reply in two
parts with a pause of MS milliseconds between them (a slow line).
"""
import argparse
import os
import signal
import sys
import time
import tty


def crc8(data):
    """Dallas/Maxim CRC-8 (reflected polynomial 0x8C)."""
    crc = 0
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0x8C if crc & 1 else crc >> 1
    return crc


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("--address", type=int, default=1)
    ap.add_argument("--average", type=int, default=10)
    ap.add_argument("--startup", type=int, default=20)
    ap.add_argument("--level", type=int, default=1234)
    ap.add_argument("--temp", type=int, default=21)
    ap.add_argument("--garble", type=int, default=0)
    ap.add_argument("--split", type=int, default=0)
    ap.add_argument("--link", help="path of the link (default: the first free /dev/ttyUSB<n>)")
    a = ap.parse_args()

    master, slave = os.openpty()
    tty.setraw(slave)
    link = a.link
    n = 0
    while link is None:
        if not os.path.lexists("/dev/ttyUSB%d" % n):
            link = "/dev/ttyUSB%d" % n
        n += 1
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    print(link, flush=True)

    state = {"addr": a.address, "average": a.average, "startup": a.startup}
    buf = b""
    try:
        while True:
            buf += os.read(master, 64)
            while buf:
                if buf[0] != 0x31:
                    buf = buf[1:]
                    continue
                size = 9 if len(buf) > 2 and buf[2] == 241 else 4
                if len(buf) < size:
                    break
                frame, buf = buf[:size], buf[size:]
                addr, cmd = frame[1], frame[2]
                if crc8(frame) != 0 or addr not in (state["addr"], 255):
                    continue
                if cmd == 6:
                    t = a.temp & 0xFF
                    data = [t, a.level & 0xFF, a.level >> 8]
                elif cmd in (240, 241):
                    if cmd == 241:
                        state.update(addr=frame[3], average=frame[4], startup=frame[5])
                    data = [state["addr"], state["average"], state["startup"]]
                else:
                    continue
                reply = bytes([0x3E, state["addr"], cmd] + data + [0, 0])
                reply += bytes([crc8(reply) ^ (0xFF if a.garble > 0 else 0)])
                a.garble -= 1
                if a.split:
                    os.write(master, reply[:4])
                    time.sleep(a.split / 1000)
                    reply = reply[4:]
                os.write(master, reply)
    finally:
        os.remove(link)


if __name__ == "__main__":
    main()
