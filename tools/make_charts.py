#!/usr/bin/env python3
"""Makes the charts the game downloads from their readable sources:

    assets/notes/notes<N>.json -> assets/notes/notes<N>.unity3d   (the chart of music N)

A chart is read by ChartConfig.Load with .NET's BinaryReader: integers 32-bit little-endian, floats
32-bit, booleans one byte, strings a 7-bit encoded length and UTF-8 bytes. Its layout:

    version, firstBar
    9 layers (the kinds of ItemKind), each a group count and its groups:
      1 "stars"     star notes, one group a track (six: tap, tap, slide, slide, long, long):
                    a note count, then each note [position, lane, length, x, y, z]
      3 "showTimes" show-time sections: weight 0, a count, then each [position, length, lane, lines, long]
      4 "keyLanes"  key lanes: weight 0, key code, advance, active, a note count, then each
                    [position, length, skipped, lane, flag]
      the other layers are empty
    steps: a count, then each [clip, start, capacity, scroll speed, beats, segment beats]
    end position, ending flag

Positions are ticks, 96 to a beat. Run from the repository root: python3 tools/make_charts.py
"""
import glob
import json
import os
import struct

from make_metadata import string

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..")


def ints(*values):
    return struct.pack("<%di" % len(values), *values)


def stars(tracks):
    out = b""
    for notes in tracks:
        out += ints(len(notes))
        for position, lane, length, x, y, z in notes:
            out += ints(position, lane, length) + struct.pack("<3f", x, y, z)
    return out


def show_times(groups):
    out = b""
    for marks in groups:
        out += ints(0, len(marks))
        for position, length, lane, lines, long in marks:
            out += ints(position, length, lane, len(lines)) + b"".join(string(l) for l in lines)
            out += struct.pack("<?", long)
    return out


def key_lanes(lanes):
    out = b""
    for lane in lanes:
        out += ints(0, lane["key"], lane.get("advance", 0), lane.get("active", 1), len(lane["notes"]))
        for position, length, skipped, index, flag in lane["notes"]:
            out += ints(position, length, skipped, index) + struct.pack("<?", flag)
    return out


def chart(source):
    out = ints(9, source.get("firstBar", 0))
    layers = {1: ("stars", stars), 3: ("showTimes", show_times), 4: ("keyLanes", key_lanes)}
    for kind in range(9):
        name, write = layers.get(kind, (None, None))
        groups = source.get(name, []) if name else []
        out += ints(len(groups)) + (write(groups) if groups else b"")
    out += ints(len(source["steps"]))
    for clip, start, capacity, speed, beats, segments in source["steps"]:
        out += string(clip) + ints(start, capacity) + struct.pack("<f", speed) + ints(beats, len(segments), *segments)
    return out + ints(source["end"]) + struct.pack("<?", source.get("ending", False))


if __name__ == "__main__":
    for path in glob.glob(os.path.join(ROOT, "assets", "notes", "*.json")):
        with open(path, encoding="utf-8") as f:
            data = chart(json.load(f))
        with open(path[:-len(".json")] + ".unity3d", "wb") as f:
            f.write(data)
