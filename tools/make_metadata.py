#!/usr/bin/env python3
"""Makes the metadata files the game downloads from their readable sources:

    assets/metadata/configs/all.json   -> assets/metadata/configs/all.txt
    assets/metadata/templates/all.json -> assets/metadata/templates/all.txt

Each source is a JSON list of records. A record is an object whose "type" names the class; its
other keys are that class's fields in the order the class loads them (base part first). The
output is the gzip of the records as .NET's BinaryReader reads them: the type name, then each
field; a key that starts with "server_" is the server stand-in's alone (what an item sells for) and
is not written. Strings are a 7-bit encoded length and UTF-8 bytes, booleans one byte, integers 32-bit
little-endian, numbers written with a decimal point 32-bit floats, {"double": n} a 64-bit float; a list is a 32-bit count and
its elements; an object is a nested record's fields. A config's base part is its optional
"name": a boolean, then the name when it is there.

Run from the repository root: python3 tools/make_metadata.py
"""
import gzip
import json
import os
import struct

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..")


def string(text):
    data = text.encode("utf-8")
    n, prefix = len(data), bytearray()
    while n >= 0x80:
        prefix.append((n & 0x7F) | 0x80)
        n >>= 7
    prefix.append(n)
    return bytes(prefix) + data


def value(v):
    if isinstance(v, bool):
        return struct.pack("<?", v)
    if isinstance(v, int):
        return struct.pack("<i", v)
    if isinstance(v, float):
        return struct.pack("<f", v)
    if isinstance(v, str):
        return string(v)
    if isinstance(v, list):
        return struct.pack("<i", len(v)) + b"".join(value(e) for e in v)
    if isinstance(v, dict) and list(v) == ["double"]:
        return struct.pack("<d", v["double"])
    if isinstance(v, dict):
        return b"".join(value(e) for e in v.values())
    raise ValueError("no encoding for %r" % (v,))


def record(rec, is_config):
    rec = {key: v for key, v in rec.items() if not key.startswith("server_")}
    out = string(rec.pop("type"))
    if is_config:
        name = rec.pop("name", None)
        out += value(name is not None) + (string(name) if name is not None else b"")
    return out + value(rec)


def make(folder, is_config):
    base = os.path.join(ROOT, "assets", "metadata", folder)
    with open(os.path.join(base, "all.json"), encoding="utf-8") as f:
        records = json.load(f)
    data = b"".join(record(r, is_config) for r in records)
    with open(os.path.join(base, "all.txt"), "wb") as f:
        f.write(gzip.compress(data, mtime=0))


if __name__ == "__main__":
    make("configs", True)
    make("templates", False)
